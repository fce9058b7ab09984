using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace Lornevia.FormsAndControls.CommonForms
{
  /// <summary>
  /// Draws a sound speed profile: depth downwards on the left scale, sound speed across on the
  /// top scale.
  /// </summary>
  public class CtdCurve : Control
  {
    #region Private Fields

    // Flat depth/speed pairs as XBT makes them, e.g. {0, 1500, 10, 1498}.
    private double[] profile = null;

    // Room for the scale texts left, top, right and bottom of the plot area.
    private const int marginLeft = 44;
    private const int marginTop = 30;
    private const int marginRight = 16;
    private const int marginBottom = 8;
    #endregion

    #region Public Methods

    public CtdCurve()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
      BackColor = Color.White;
    }

    /// <summary>
    /// Takes the profile to draw; null or fewer than one pair leaves an empty plot.
    /// </summary>
    public void SetProfile(double[] depthSpeedPairs)
    {
      profile = depthSpeedPairs;
      Invalidate();
    }
    #endregion

    #region Protected Methods

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      g.Clear(BackColor);
      Rectangle plot = new Rectangle(marginLeft, marginTop, Width - marginLeft - marginRight, Height - marginTop - marginBottom);
      if (plot.Width < 10 || plot.Height < 10)
        return;

      int count = (profile == null) ? 0 : profile.Length / 2;
      if (count == 0)
      {
        g.DrawRectangle(Pens.Gray, plot);
        g.DrawString("No profile", Font, Brushes.Gray, plot.Left + 4, plot.Top + 4);
        return;
      }

      // Ranges of the data, widened to whole scale steps.
      double minSpeed = double.MaxValue, maxSpeed = double.MinValue, maxDepth = 0;
      for (int i = 0; i < count; i++)
      {
        maxDepth = Math.Max(maxDepth, profile[i * 2]);
        minSpeed = Math.Min(minSpeed, profile[i * 2 + 1]);
        maxSpeed = Math.Max(maxSpeed, profile[i * 2 + 1]);
      }
      double speedStep = ScaleStep(maxSpeed - minSpeed);
      minSpeed = Math.Floor(minSpeed / speedStep) * speedStep;
      maxSpeed = Math.Max(Math.Ceiling(maxSpeed / speedStep) * speedStep, minSpeed + speedStep);
      double depthStep = ScaleStep(maxDepth);
      maxDepth = Math.Max(Math.Ceiling(maxDepth / depthStep) * depthStep, depthStep);

      // Grid lines and scale texts: depth on the left, sound speed on top.
      using (Pen grid = new Pen(Color.LightGray))
      {
        for (double d = 0; d <= maxDepth + depthStep / 2; d += depthStep)
        {
          float y = plot.Top + (float)(d / maxDepth * plot.Height);
          g.DrawLine(grid, plot.Left, y, plot.Right, y);
          string text = d.ToString("0.##", CultureInfo.InvariantCulture);
          SizeF size = g.MeasureString(text, Font);
          g.DrawString(text, Font, Brushes.Black, plot.Left - size.Width - 2, y - size.Height / 2);
        }
        for (double s = minSpeed; s <= maxSpeed + speedStep / 2; s += speedStep)
        {
          float x = plot.Left + (float)((s - minSpeed) / (maxSpeed - minSpeed) * plot.Width);
          g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
          string text = s.ToString("0.##", CultureInfo.InvariantCulture);
          SizeF size = g.MeasureString(text, Font);
          g.DrawString(text, Font, Brushes.Black, x - size.Width / 2, plot.Top - size.Height - 2);
        }
      }
      g.DrawRectangle(Pens.Black, plot);
      g.DrawString("m", Font, Brushes.Black, 2, 2);
      g.DrawString("m/s", Font, Brushes.Black, plot.Right - 20, 2);

      // The curve, point by point in depth order.
      PointF[] points = new PointF[count];
      for (int i = 0; i < count; i++)
      {
        points[i] = new PointF(plot.Left + (float)((profile[i * 2 + 1] - minSpeed) / (maxSpeed - minSpeed) * plot.Width),
                               plot.Top + (float)(profile[i * 2] / maxDepth * plot.Height));
      }
      using (Pen curve = new Pen(Color.Blue, 2))
      {
        if (count > 1)
          g.DrawLines(curve, points);
        else
          g.DrawEllipse(curve, points[0].X - 2, points[0].Y - 2, 4, 4);
      }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// A step of 1, 2 or 5 times a power of ten that cuts the range into about five parts.
    /// </summary>
    private static double ScaleStep(double range)
    {
      if (range <= 0)
        return 1;
      double raw = range / 5;
      double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
      double fraction = raw / power;
      return power * (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10);
    }
    #endregion
  }
}
