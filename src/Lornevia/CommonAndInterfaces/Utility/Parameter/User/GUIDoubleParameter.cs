using System;
using System.Windows.Forms;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	/// <summary>
	/// A double parameter kept in step with a NumericUpDown: values from the server are shown in
	/// the control, and edits of the control become local changes.
	/// </summary>
	public class GUIDoubleParameter : DoubleParameterProxy
	{
		private NumericUpDown control;
		private bool showing = false;

		public void Attach(NumericUpDown control)
		{
			this.control = control;
			control.ValueChanged += new EventHandler(control_ValueChanged);
		}

		protected override void OnValueChange(ValueChangeEventArgs args)
		{
			if (control != null && args.parameterValue != null)
			{
				object value = args.parameterValue;
				if (control.InvokeRequired)
				{
					control.BeginInvoke(new MethodInvoker(delegate { Show(value); }));
				}
				else
				{
					Show(value);
				}
			}
			base.OnValueChange(args);
		}

		private void Show(object value)
		{
			showing = true;
			try
			{
				control.Value = (decimal)Convert.ToDouble(value);
			}
			finally
			{
				showing = false;
			}
		}

		private void control_ValueChanged(object sender, EventArgs e)
		{
			if (!showing)
			{
				SetValue(Convert.ToDouble(control.Value));
			}
		}
	}
}
