/*
 * Binds an integer parameter to a CheckBox in both directions. A value from the server sets
 * Checked, marshalled with BeginInvoke when it arrives off the control's thread, and a user click
 * becomes a local value of 1 or 0.
 */
using System;
using System.Windows.Forms;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
	/// <summary>
	/// An int parameter kept in step with a CheckBox: 0 unchecked, any other value checked.
	/// </summary>
	public class GUIIntParameter : ParameterProxy
	{
		private CheckBox control;
		private bool showing = false;

		public void Attach(CheckBox control)
		{
			this.control = control;
			control.CheckedChanged += new EventHandler(control_CheckedChanged);
		}

		protected override void OnValueChange(ValueChangeEventArgs args)
		{
			if (control != null && args.parameterValue != null)
			{
				bool value = Convert.ToInt32(args.parameterValue) != 0;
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

		private void Show(bool value)
		{
			// While showing is true, the CheckedChanged raised by this assignment is not written
			// back as a local change.
			showing = true;
			try
			{
				control.Checked = value;
			}
			finally
			{
				showing = false;
			}
		}

		private void control_CheckedChanged(object sender, EventArgs e)
		{
			if (!showing)
			{
				SetLocalValue(control.Checked ? 1 : 0);
			}
		}
	}
}
