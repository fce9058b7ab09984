using System;

namespace SystemFramework
{
	/// <summary>
	/// What the user may do on a screen.
	/// </summary>
	public class UserPermissions
	{
		public bool IsAddable;
		public bool IsEditable;
		public bool IsDeleteable;
		public bool IsCheckable;
	}
}
