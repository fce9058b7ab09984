/*
 * Lets the user activate, save, rename and delete stored setting files through the state file
 * manager service. AcquireServices locates that service, reads the file extension and directories
 * from it when it also provides parameters, and then FillUserLists fills a factory-defaults list
 * and a user-settings list. The two lists' selection handlers keep only one list selected and
 * enable Apply, Edit and Delete to match. Apply activates the selected entry by its name plus the
 * extension. Save, rename and delete act on the user list only, and rename and delete touch the
 * files whose paths GetFullSettingFileName builds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.StateManager;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace Lornevia.FormsAndControls.CommonForms
{
	/// <summary>
	/// Summary description for UserSettingForm.
	/// </summary>
	public class UserSettingForm : BaseForm
	{
		/// <summary>
		/// If the locator returns nothing, FillUserLists throws inside AcquireServices' try block
		/// and only a debug message is logged.
		/// </summary>
		private IStateFileManager stateFileManager;
		private ImageList imageListFactoryDefaults;
		private ImageList imageListUserSettings;
		private GroupBox groupBox1;
		private Button buttonEdit;
		private Button buttonDelete;
		private ListView listViewUserSettings;
		private ListView listViewFactoryDefaults;
		private Label labelUserSettings;
		private Label labelFactoryDeafults;
		private Button buttonSaveSetting;
		private Button buttonSaveUserSetting;
		private IContainer components;
		/// <summary>
		/// Replaced by the provider's "SettingFileExt" when available; appended to list names when
		/// activating, saving and building paths.
		/// </summary>
		private string extension = ".set";
		/// <summary>
		/// Both directories stay empty until AcquireServices reads them; each may be rooted or
		/// relative to the data root (see GetFullSettingFileName).
		/// </summary>
		string userSettingFilePath = "";
		string factorySettingFilePath = "";

		public UserSettingForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			HelpId = "mbs_para_user_setting.html";
		}

		// Clean up any resources being used
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSettingForm));
			this.imageListFactoryDefaults = new System.Windows.Forms.ImageList(this.components);
			this.imageListUserSettings = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonSaveUserSetting = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.listViewUserSettings = new System.Windows.Forms.ListView();
			this.listViewFactoryDefaults = new System.Windows.Forms.ListView();
			this.labelUserSettings = new System.Windows.Forms.Label();
			this.labelFactoryDeafults = new System.Windows.Forms.Label();
			this.buttonSaveSetting = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButtonHelp
			// 
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			// 
			// ButtonApply
			// 
			resources.ApplyResources(this.ButtonApply, "ButtonApply");
			// 
			// ButtonOk
			// 
			resources.ApplyResources(this.ButtonOk, "ButtonOk");
			// 
			// imageListFactoryDefaults
			// 
			this.imageListFactoryDefaults.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFactoryDefaults.ImageStream")));
			this.imageListFactoryDefaults.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListFactoryDefaults.Images.SetKeyName(0, "");
			// 
			// imageListUserSettings
			// 
			this.imageListUserSettings.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListUserSettings.ImageStream")));
			this.imageListUserSettings.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListUserSettings.Images.SetKeyName(0, "");
			this.imageListUserSettings.Images.SetKeyName(1, "");
			this.imageListUserSettings.Images.SetKeyName(2, "");
			this.imageListUserSettings.Images.SetKeyName(3, "");
			this.imageListUserSettings.Images.SetKeyName(4, "");
			this.imageListUserSettings.Images.SetKeyName(5, "");
			this.imageListUserSettings.Images.SetKeyName(6, "");
			this.imageListUserSettings.Images.SetKeyName(7, "");
			this.imageListUserSettings.Images.SetKeyName(8, "");
			this.imageListUserSettings.Images.SetKeyName(9, "");
			this.imageListUserSettings.Images.SetKeyName(10, "");
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.buttonSaveUserSetting);
			this.groupBox1.Controls.Add(this.buttonEdit);
			this.groupBox1.Controls.Add(this.buttonDelete);
			this.groupBox1.Controls.Add(this.listViewUserSettings);
			this.groupBox1.Controls.Add(this.listViewFactoryDefaults);
			this.groupBox1.Controls.Add(this.labelUserSettings);
			this.groupBox1.Controls.Add(this.labelFactoryDeafults);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// buttonSaveUserSetting
			// 
			this.buttonSaveUserSetting.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(this.buttonSaveUserSetting, "buttonSaveUserSetting");
			this.buttonSaveUserSetting.ImageList = this.imageListFactoryDefaults;
			this.buttonSaveUserSetting.Name = "buttonSaveUserSetting";
			this.buttonSaveUserSetting.UseVisualStyleBackColor = false;
			this.buttonSaveUserSetting.Click += new System.EventHandler(this.buttonSaveUserSetting_Click);
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonDelete
			// 
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// listViewUserSettings
			// 
			this.listViewUserSettings.BackColor = System.Drawing.SystemColors.Window;
			this.listViewUserSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewUserSettings.HideSelection = false;
			this.listViewUserSettings.LargeImageList = this.imageListUserSettings;
			resources.ApplyResources(this.listViewUserSettings, "listViewUserSettings");
			this.listViewUserSettings.Name = "listViewUserSettings";
			this.listViewUserSettings.SmallImageList = this.imageListUserSettings;
			this.listViewUserSettings.StateImageList = this.imageListUserSettings;
			this.listViewUserSettings.UseCompatibleStateImageBehavior = false;
			this.listViewUserSettings.Enter += new System.EventHandler(this.listView_Enter);
			this.listViewUserSettings.SelectedIndexChanged += new System.EventHandler(this.listViewUserSettings_SelectedIndexChanged);
			// 
			// listViewFactoryDefaults
			// 
			this.listViewFactoryDefaults.BackColor = System.Drawing.SystemColors.Window;
			this.listViewFactoryDefaults.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewFactoryDefaults.HideSelection = false;
			this.listViewFactoryDefaults.LargeImageList = this.imageListFactoryDefaults;
			resources.ApplyResources(this.listViewFactoryDefaults, "listViewFactoryDefaults");
			this.listViewFactoryDefaults.Name = "listViewFactoryDefaults";
			this.listViewFactoryDefaults.SmallImageList = this.imageListFactoryDefaults;
			this.listViewFactoryDefaults.StateImageList = this.imageListFactoryDefaults;
			this.listViewFactoryDefaults.UseCompatibleStateImageBehavior = false;
			this.listViewFactoryDefaults.Enter += new System.EventHandler(this.listView_Enter);
			this.listViewFactoryDefaults.SelectedIndexChanged += new System.EventHandler(this.listViewFactoryDefaults_SelectedIndexChanged);
			// 
			// labelUserSettings
			// 
			resources.ApplyResources(this.labelUserSettings, "labelUserSettings");
			this.labelUserSettings.Name = "labelUserSettings";
			// 
			// labelFactoryDeafults
			// 
			resources.ApplyResources(this.labelFactoryDeafults, "labelFactoryDeafults");
			this.labelFactoryDeafults.Name = "labelFactoryDeafults";
			// 
			// buttonSaveSetting
			// 
			resources.ApplyResources(this.buttonSaveSetting, "buttonSaveSetting");
			this.buttonSaveSetting.Name = "buttonSaveSetting";
			// 
			// UserSettingForm
			// 
			this.AcceptButton = this.ButtonOk;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBox1);
			this.Name = "UserSettingForm";
			this.Load += new System.EventHandler(this.UserSettingForm_Load);

			this.Controls.SetChildIndex(this.ButtonHelp, 0);
			this.Controls.SetChildIndex(this.ButtonCancel, 0);
			this.Controls.SetChildIndex(this.ButtonApply, 0);
			this.Controls.SetChildIndex(this.ButtonOk, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// Handle injection of services
		// <param name="locator">Service locator to check required services from</param>
		protected override void AcquireServices(ServiceLocator locator, object[] parameters)
		{
			// Query for required services
			MsgLog.Initialize(locator.LocateService(typeof(IStatusMessageSink2)));
			stateFileManager = locator.LocateService(typeof(IStateFileManager)) as IStateFileManager;
			IParameterProvider ip = null;
			try
			{
				if (stateFileManager != null)
				{
					ip = stateFileManager as IParameterProvider;
				}
				if (ip != null)
				{
					// A value that is not a string throws InvalidCastException here, which the
					// catch below logs, and FillUserLists is then skipped.
					extension = (string)ip.GetParameter("SettingFileExt");
					userSettingFilePath = (string)ip.GetParameter("SettingFileDir");
					factorySettingFilePath = (string)ip.GetParameter("FactoryFileDir");
				}
				// Called inside the try, so an enumeration failure is logged and the base class
				// still gets its services.
				FillUserLists();
			}
			catch(Exception ex)
			{
				MsgLog.LogDebugMessage("LoadSettingForm failed to get new state name"+ex.Message);
			}
			// Let base classes inject additional services
			base.AcquireServices(locator, parameters);
		}
		#region Overrides to handle apply and cancel buttons
		// Overridden by derived classes to accept changes
		// Returns true if window shall be closed after accept ie "OK" and false after "Apply"
		protected override bool AcceptChanges()
		{
			// Apply is enabled only while exactly one entry is selected, so only then is a state
			// activated; false is returned in every case.
			if(ButtonApply.Enabled)
			{
				ApplyChanges();
			}
			return false;
		}
		/// <summary>
		/// User states are read first and then default states. The entry "Lornevia Factory Defaults"
		/// goes to the factory list under its full name. Other names lose their extension, so
		/// "Survey.set" shows as "Survey" and "Survey.v2.set" as "Survey.v2".
		/// </summary>
		private void FillUserLists()
		{
			Object enumerator = null;
			// The user-state pass also clears both lists and resets the buttons, but only when its
			// enumerator is OK; otherwise default states are appended to what is already shown.
			stateFileManager.EnumListOfUserStates(ref enumerator);
			ComEnumString string_enumerator = new ComEnumString(enumerator);
			if(string_enumerator.IsOK())
			{
				listViewFactoryDefaults.Items.Clear();
				listViewUserSettings.Items.Clear();
				ButtonApply.Enabled = false;
				buttonEdit.Enabled = false;
				buttonDelete.Enabled = false;
				int nopOfUserSettings = 0;
				int nopOfFactorySettings = 0;
				foreach(string s in string_enumerator)
				{
					if(s == "Lornevia Factory Defaults")
					{
						ListViewItem lvi = listViewFactoryDefaults.Items.Add(s);
						// The nth entry gets image n while n is below the image count, otherwise
						// image 0; if the list holds 11 images, the 12th entry (counter 11) gets
						// image 0.
						if(nopOfFactorySettings < imageListFactoryDefaults.Images.Count)
						{
							lvi.ImageIndex = nopOfFactorySettings;
						}
						else
						{
							lvi.ImageIndex = 0;
						}
						nopOfFactorySettings += 1;
					}
					else
					{													
						ListViewItem lvi = listViewUserSettings.Items.Add(Path.GetFileNameWithoutExtension(s));
						if(nopOfUserSettings < imageListUserSettings.Images.Count)
						{
							lvi.ImageIndex = nopOfUserSettings;
						}
						else
						{
							lvi.ImageIndex = 0;
						}
						nopOfUserSettings += 1;
					}
				}
			}
			// Reset so the second enumeration starts from a null reference, as the first one did.
			enumerator = null;
			stateFileManager.EnumListOfDefaultStates(ref enumerator);
			ComEnumString string_enumerator2 = new ComEnumString(enumerator);
			if(string_enumerator2.IsOK())
			{
				// A fresh counter, so default states number their images from 0 again even after
				// "Lornevia Factory Defaults" has used index 0.
				int nopOfFactorySettings = 0;
				foreach(string s in string_enumerator2)
				{
					ListViewItem lvi = listViewFactoryDefaults.Items.Add(Path.GetFileNameWithoutExtension(s));
					if(nopOfFactorySettings < imageListFactoryDefaults.Images.Count)
					{
						lvi.ImageIndex = nopOfFactorySettings;
					}
					else
					{
						lvi.ImageIndex = 0;
					}
					nopOfFactorySettings += 1;
				}
			}
		}
		/// <summary>
		/// The factory list is checked first; the selection handlers normally leave only one list
		/// selected. The name gets the extension back, e.g. "Survey" + ".set" gives "Survey.set".
		/// </summary>
		private void ApplyChanges()
		{
			try
			{
				// The old cursor is restored on every path: by the finally block after activation,
				// or by the else branch when nothing is selected.
				Cursor oldCursor = Cursor;
				Cursor = Cursors.WaitCursor;
				string settingFile = null;
				if(listViewFactoryDefaults.SelectedItems.Count == 1)
				{
					settingFile = listViewFactoryDefaults.SelectedItems[0].Text + extension;
				}
				else if(listViewUserSettings.SelectedItems.Count == 1)
				{
					settingFile = listViewUserSettings.SelectedItems[0].Text + extension;
				}
				if(settingFile != null)
				{
					try
					{
						stateFileManager.ActivateState(settingFile, false, null, false);
					}
					catch(Exception)
					{
						// A failed activation is logged and shown, and the buttons stay as they are.
						MsgLog.LogDebugMessage("Failed when activating state: "+settingFile);
						MessageBox.Show(this, "Failed when activating state: "+settingFile, "Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					finally
					{
						Cursor = oldCursor;
					}
					// Reached only after a successful activation, so Apply cannot resend the same
					// state until a new selection.
					ButtonApply.Enabled = false;
					buttonEdit.Enabled = false;
					buttonDelete.Enabled = false;
				}
				else
				{
					Cursor = oldCursor;
				}
			}
			catch(Exception exc)
			{
				MsgLog.LogDebugMessage("LoadSettingForm failed to ApplyChanges: "+exc.Message);
			}
		}
		/// <summary>
		/// Returns null for a null or empty name. A rooted directory is concatenated directly, so
		/// it needs its own trailing separator, e.g. "C:\\Set\\" + "Survey" + ".set". A relative
		/// one is placed under the data root, or the installation root when the data root is empty,
		/// and normalized: "D:\\Data" with "Settings" and "Survey" gives
		/// "D:\\Data\\Settings\\Survey.set".
		/// </summary>
		private string GetFullSettingFileName(string settingName, bool isFactorySetting)
		{
			if(settingName == null)
			{
				return null;
			}
			if(settingName.Length == 0)
			{
				return null;
			}
			IInstallationInfo2 info = (IInstallationInfo2)Integrator;
			string applicationDataRootCatalog = info.ApplicationDataRootCatalog;
			if(applicationDataRootCatalog.Length == 0)
			{
				applicationDataRootCatalog = info.InstallationRootCatalog;
			}
			if(isFactorySetting && Path.IsPathRooted(factorySettingFilePath))
			{
				return factorySettingFilePath+settingName+extension;
			}
			else if(!isFactorySetting && Path.IsPathRooted(userSettingFilePath))
			{
				return userSettingFilePath+settingName+extension;
			}
			return Path.GetFullPath(applicationDataRootCatalog+"/"+(isFactorySetting?factorySettingFilePath:userSettingFilePath)+"/"+settingName+extension);
		}
		private void buttonSaveUserSetting_Click(object sender, System.EventArgs e)
		{
			// An empty name or a cancelled dialog saves nothing; after a save both lists are
			// rebuilt so the new entry shows up.
			SettingNameForm saveSettingForm = new SettingNameForm();
			if(DialogResult.OK == saveSettingForm.ShowDialog(this))
			{					
				if(saveSettingForm.SettingName.Length > 0)
				{
					stateFileManager.SaveCurrentStateAs(saveSettingForm.SettingName+extension, (int)IStateFileManager2.StateChangeType.UserState);
					FillUserLists();
				}
			}
		}


		#endregion overrides to handle apply and cancel buttons

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, only the buttons are reset.
			if(listViewUserSettings.SelectedItems.Count > 0)
			{
				string confirmText = "User settings:\n\n";
				foreach(ListViewItem lvi in listViewUserSettings.SelectedItems)
				{
					confirmText += "\"" + lvi.Text + "\"\n";
				}
				confirmText += "\nwill be deleted.";
				if(DialogResult.OK == MessageBox.Show(this, confirmText, "Delete Settings", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
				{
					foreach(ListViewItem lvi in listViewUserSettings.SelectedItems)
					{
						// Only the user directory is looked up: a factory default of the same name
						// stays.
						string userFilePath = GetFullSettingFileName(lvi.Text, false);
						// Entries whose file is not found stay in the list.
						if(File.Exists(userFilePath))
						{
							File.Delete(userFilePath);
							listViewUserSettings.Items.Remove(lvi);
						}
					}
				}
			}
			else
			{
				ButtonApply.Enabled = false;
				buttonEdit.Enabled = false;
			}
			// Delete is disabled after every click, whether or not anything was removed.
			buttonDelete.Enabled = false;
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// Renaming needs exactly one selected user setting.
			if(listViewUserSettings.SelectedItems.Count == 1)
			{
				SettingNameForm renameSettingForm = new SettingNameForm();
				ListViewItem lvi = listViewUserSettings.SelectedItems[0];
				renameSettingForm.SettingName = lvi.Text;
				// The old path is taken before the dialog can change SettingName. An empty name
				// renames nothing.
				string oldFilePath = GetFullSettingFileName(renameSettingForm.SettingName, false);
				if(DialogResult.OK == renameSettingForm.ShowDialog(this) && renameSettingForm.SettingName.Length > 0)
				{
					// The file is moved first and the list text changes only after the move
					// returns, so a throwing move leaves the entry's text as it was.
					File.Move(oldFilePath, GetFullSettingFileName(renameSettingForm.SettingName, false));
					lvi.Text = renameSettingForm.SettingName;
				}
			}
		}

		private void listViewFactoryDefaults_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing the other list keeps a single selection source for ApplyChanges.
			listViewUserSettings.SelectedItems.Clear();
			if(listViewFactoryDefaults.SelectedItems.Count > 0)
			{
				// Factory defaults are never offered for renaming or deletion.
				buttonDelete.Enabled = false;
				if(listViewFactoryDefaults.SelectedItems.Count == 1)
				{
					ButtonApply.Enabled = true;
					buttonEdit.Enabled = false;
				}
				else
				{
					ButtonApply.Enabled = false;
					buttonEdit.Enabled = false;
				}
			}
			else
			{
				// With no selection, only Apply is disabled; Edit and Delete keep their state.
				ButtonApply.Enabled = false;
			}
		}

		private void listViewUserSettings_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Mirrors the factory handler, but user settings may also be deleted, and renamed when
			// exactly one is selected.
			listViewFactoryDefaults.SelectedItems.Clear();
			if(listViewUserSettings.SelectedItems.Count > 0)
			{
				buttonDelete.Enabled = true;
				if(listViewUserSettings.SelectedItems.Count == 1)
				{
					ButtonApply.Enabled = true;
					buttonEdit.Enabled = true;
				}
				else
				{
					ButtonApply.Enabled = false;
					buttonEdit.Enabled = false;
				}
			}
			else
			{
				ButtonApply.Enabled = false;
			}
		}

		private void UserSettingForm_Load(object sender, System.EventArgs e)
		{
		
		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// When a list gets focus, the item under the mouse pointer is selected right away, so the
		/// click that focuses the list also selects that item.
		/// </summary>
		private void listView_Enter(object sender, System.EventArgs e)
		{
			ListView view = sender as ListView;
			Point mousepos = view.PointToClient(Control.MousePosition);
			ListViewItem item = view.GetItemAt(mousepos.X, mousepos.Y);
			if(item != null)
			{
				item.Selected = true;
			}
		}
	}
}
