/*
 * Mirrors a string parameter in a TextBox or ComboBox in both directions. Values from the proxy
 * reach the control through Show, run on the control's thread with BeginInvoke when needed. User
 * edits come back through control_Changed as SetValue local changes. The showing flag, set during
 * Show, stops the control's own change events from echoing a received value back as a local
 * change. Values that arrive before Attach are not shown.
 */
using System;
using System.Windows.Forms;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	/// <summary>
	/// A string parameter kept in step with the text of a control (a TextBox, or a ComboBox whose
	/// item of that text is selected).
	/// </summary>
	public class GUIStringParameter : StringParameterProxy
	{
		private Control control;
		private bool showing = false;

		public void Attach(Control control)
		{
			this.control = control;
			control.TextChanged += new EventHandler(control_Changed);
			ComboBox comboBox = control as ComboBox;
			if (comboBox != null)
			{
				comboBox.SelectedIndexChanged += new EventHandler(control_Changed);
			}
		}

		protected override void OnValueChange(ValueChangeEventArgs args)
		{
			if (control != null && args.parameterValue != null)
			{
				string value = args.parameterValue.ToString();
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

		private void Show(string value)
		{
			showing = true;
			try
			{
				ComboBox comboBox = control as ComboBox;
				// FindStringExact gives -1 when no item matches, so an unlisted value or a TextBox
				// falls back to setting Text.
				int index = (comboBox == null) ? -1 : comboBox.FindStringExact(value);
				if (index >= 0)
				{
					comboBox.SelectedIndex = index;
				}
				else
				{
					control.Text = value;
				}
			}
			finally
			{
				showing = false;
			}
		}

		private void control_Changed(object sender, EventArgs e)
		{
			if (showing)
			{
				return;
			}
			ComboBox comboBox = control as ComboBox;
			if (comboBox != null && comboBox.SelectedIndex >= 0)
			{
				SetValue(comboBox.SelectedItem.ToString());
			}
			else
			{
				SetValue(control.Text);
			}
		}
	}
}
