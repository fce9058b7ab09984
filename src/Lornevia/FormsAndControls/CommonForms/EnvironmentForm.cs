/*
 * Shows and edits the own-ship environment parameters under OwnShip/EnvironmentData/ on a
 * parameter server: water-column sound speed and its source, salinity, temperature,
 * transducer-face sound speed, and a sound-speed profile file. AcquireServices must run first. It
 * builds a ParameterProxySet, binds some proxies to controls, hooks change handlers and
 * subscribes. From then on, server changes reach the controls through handlers marshaled onto the
 * UI thread, and control edits go back through SetValue. Absorption, and in Calculated mode sound
 * speed, are recomputed through IEnvironmentCalculations whenever an input changes. A profile read
 * from file can supply mean values, is written to the server and is drawn in a CtdCurve;
 * AcceptChanges commits the set and ReleaseServices tears it down.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;

using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.OwnShip;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;

using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace Lornevia.FormsAndControls.CommonForms
{
  /// <summary>
  /// The OK, Cancel, Apply and Help buttons and HelpId used below are not declared in this class
  /// and come from BaseForm; this class only wires the three environment tabs to the parameters.
  /// </summary>
  public class EnvironmentForm : BaseForm
  {
    #region Private Fields

    /// <summary>
    /// Owns every proxy below once InitializeParameters has run; it is null before AcquireServices
    /// and again after ReleaseServices.
    /// </summary>
    private ParameterProxySet parameterSet = null;
    /// <summary>
    /// Passed to Subscribe and also prepended to the profile path written directly to the server in
    /// textBoxProfileName_TextChanged, so both address the same server namespace.
    /// </summary>
    private string serverApplicationPrefix = "Local";
    /// <summary>
    /// Kept after InitializeParameters because the profile array is written straight to the server
    /// rather than through _soundProfile.
    /// </summary>
    private IParameterServerDN _parameterServer = null;
    private IEnvironmentCalculations environmentCalculations = null;

    /// <summary>
    /// The GUI proxies are bound to controls with Attach in InitializeParameters; the plain proxies
    /// below are copied to and from controls by hand in the event handlers.
    /// </summary>
    private GUIDoubleParameter soundSpeed = new GUIDoubleParameter();
    private GUIStringParameter profileName = new GUIStringParameter();

    private GUIDoubleParameter soundSpeedTransducerProfileMaxDifference = new GUIDoubleParameter();
    private DoubleParameterProxy soundSpeedTransducer = new DoubleParameterProxy();
    private DoubleParameterProxy temperature = new DoubleParameterProxy();
    private StringParameterProxy soundSpeedSource = new StringParameterProxy();
    private StringParameterProxy soundSpeedTransducerSource = new StringParameterProxy();
    /// <summary>
    /// Salinity is held here as the control value divided by 1000, e.g. 35.0 on screen is stored as
    /// 0.035; every read multiplies by 1000 again.
    /// </summary>
    private DoubleParameterProxy salinity = new DoubleParameterProxy();
    private DoubleParameterProxy acidity = new DoubleParameterProxy();
    private DoubleParameterProxy depthForCalculations = new DoubleParameterProxy();

    /// <summary>
    /// Mirrors which water-column radio button is active; it is kept so that loading a profile can
    /// re-apply the same mode to the controls.
    /// </summary>
    private enum EnvironmentSource { Profile, Calculated, Manual };
    private EnvironmentSource environmentSource = EnvironmentSource.Manual;

    /// <summary>
    /// Holds the last profile read from file, its mean values, and the FromLan flag that decides
    /// whether profiles sent by the server are drawn.
    /// </summary>
    private readonly XBT _xbt = new XBT();
    private readonly DoubleArrayParameterProxy _soundProfile = new DoubleArrayParameterProxy();

    /// <summary>
    /// True only while buttonBrowseFile_Click assigns the chosen file name, so a read failure is
    /// reported by message box only for browsed files.
    /// </summary>
    private bool browsing = false;

    private System.Windows.Forms.TabControl tabControlEnvironment;
    private System.Windows.Forms.TabPage tabPageWaterColumn;
    private System.Windows.Forms.TabPage tabPageTransducerFace;
    private System.Windows.Forms.TabPage tabPageProfile;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton radioButtonCalculate;
    private System.Windows.Forms.RadioButton radioButtonManual;
    private System.Windows.Forms.RadioButton radioButtonProfile;
    private System.Windows.Forms.Label labelAbsorption;
    private System.Windows.Forms.Label labelFrequency;
    private System.Windows.Forms.NumericUpDown numericUpDownFrequency;
    private System.Windows.Forms.NumericUpDown numericUpDownSoundSpeed;
    private System.Windows.Forms.NumericUpDown numericUpDownSalinity;
    private System.Windows.Forms.NumericUpDown numericUpDownTemperature;
    private System.Windows.Forms.Label labelSoundSpeed;
    private System.Windows.Forms.Label labelSalinity;
    private System.Windows.Forms.Label labelTemperature;
    private System.Windows.Forms.Label labelAbsorptionValue;
    private System.Windows.Forms.Label labelProfileFilename;
    private System.Windows.Forms.Label labelInfo;
    private System.Windows.Forms.Label labelProfile;
    private System.Windows.Forms.Button buttonBrowseFile;
    private System.Windows.Forms.OpenFileDialog openFileDialogXBTProfile;
    private System.Windows.Forms.TextBox textBoxProfileName;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RadioButton radioButtonTransducerManual;
    private System.Windows.Forms.RadioButton radioButtonTransducerProfile;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.NumericUpDown numericUpDownTransducerSoundSpeed;
    private System.Windows.Forms.Label labelTransducerSoundSpeed;
    private System.Windows.Forms.Label labelTransducerProfileName;
    private System.Windows.Forms.RadioButton radioButtonTransducerProbe;
    private CtdCurve ctdCurve1;
    private System.Windows.Forms.NumericUpDown numericUpDownSVTransducerProbeMaxDifference;
    private System.Windows.Forms.Label labelSVTransducerProbeMaxDifference;
    private System.Windows.Forms.Button buttonProfilePortSetting;
    private System.ComponentModel.Container components = null;
    #endregion


    #region Public Methods

    public EnvironmentForm()
    {
      // Set current culture to invariant so that decimal separator is always a '.'
      System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

      // Designer layout comes first; the curve control is created afterwards because it is added
      // to tabPageProfile, which exists only once InitializeComponent has run.
      InitializeComponent();

      // Create and add the CtdCurve Control
      ctdCurve1 = new CtdCurve();
      this.tabPageProfile.Controls.Add(this.ctdCurve1);

      // Set properties
      this.ctdCurve1.Location = new System.Drawing.Point(8, 115);
      this.ctdCurve1.Size = new System.Drawing.Size(312, 350);
      // Anchored on all four sides so the curve grows and shrinks with the profile tab.
      this.ctdCurve1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));

      HelpId = "mbs_para_environment.html";
    }
    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvironmentForm));
      this.tabControlEnvironment = new System.Windows.Forms.TabControl();
      this.tabPageWaterColumn = new System.Windows.Forms.TabPage();
      this.labelInfo = new System.Windows.Forms.Label();
      this.labelProfileFilename = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.labelAbsorptionValue = new System.Windows.Forms.Label();
      this.labelAbsorption = new System.Windows.Forms.Label();
      this.labelFrequency = new System.Windows.Forms.Label();
      this.numericUpDownFrequency = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownSoundSpeed = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownSalinity = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownTemperature = new System.Windows.Forms.NumericUpDown();
      this.labelSoundSpeed = new System.Windows.Forms.Label();
      this.labelSalinity = new System.Windows.Forms.Label();
      this.labelTemperature = new System.Windows.Forms.Label();
      this.radioButtonCalculate = new System.Windows.Forms.RadioButton();
      this.radioButtonManual = new System.Windows.Forms.RadioButton();
      this.radioButtonProfile = new System.Windows.Forms.RadioButton();
      this.tabPageTransducerFace = new System.Windows.Forms.TabPage();
      this.buttonProfilePortSetting = new System.Windows.Forms.Button();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.numericUpDownSVTransducerProbeMaxDifference = new System.Windows.Forms.NumericUpDown();
      this.labelSVTransducerProbeMaxDifference = new System.Windows.Forms.Label();
      this.numericUpDownTransducerSoundSpeed = new System.Windows.Forms.NumericUpDown();
      this.labelTransducerSoundSpeed = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.labelTransducerProfileName = new System.Windows.Forms.Label();
      this.radioButtonTransducerProbe = new System.Windows.Forms.RadioButton();
      this.radioButtonTransducerManual = new System.Windows.Forms.RadioButton();
      this.radioButtonTransducerProfile = new System.Windows.Forms.RadioButton();
      this.tabPageProfile = new System.Windows.Forms.TabPage();
      this.buttonBrowseFile = new System.Windows.Forms.Button();
      this.button1 = new System.Windows.Forms.Button();
      this.textBoxProfileName = new System.Windows.Forms.TextBox();
      this.labelProfile = new System.Windows.Forms.Label();
      this.openFileDialogXBTProfile = new System.Windows.Forms.OpenFileDialog();
      this.tabControlEnvironment.SuspendLayout();
      this.tabPageWaterColumn.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSoundSpeed)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSalinity)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTemperature)).BeginInit();
      this.tabPageTransducerFace.SuspendLayout();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSVTransducerProbeMaxDifference)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTransducerSoundSpeed)).BeginInit();
      this.tabPageProfile.SuspendLayout();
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
      // tabControlEnvironment
      // 
      resources.ApplyResources(this.tabControlEnvironment, "tabControlEnvironment");
      this.tabControlEnvironment.Controls.Add(this.tabPageWaterColumn);
      this.tabControlEnvironment.Controls.Add(this.tabPageTransducerFace);
      this.tabControlEnvironment.Controls.Add(this.tabPageProfile);
      this.tabControlEnvironment.Multiline = true;
      this.tabControlEnvironment.Name = "tabControlEnvironment";
      this.tabControlEnvironment.SelectedIndex = 0;
      // 
      // tabPageWaterColumn
      // 
      this.tabPageWaterColumn.Controls.Add(this.labelInfo);
      this.tabPageWaterColumn.Controls.Add(this.labelProfileFilename);
      this.tabPageWaterColumn.Controls.Add(this.groupBox1);
      this.tabPageWaterColumn.Controls.Add(this.radioButtonCalculate);
      this.tabPageWaterColumn.Controls.Add(this.radioButtonManual);
      this.tabPageWaterColumn.Controls.Add(this.radioButtonProfile);
      resources.ApplyResources(this.tabPageWaterColumn, "tabPageWaterColumn");
      this.tabPageWaterColumn.Name = "tabPageWaterColumn";
      // 
      // labelInfo
      // 
      resources.ApplyResources(this.labelInfo, "labelInfo");
      this.labelInfo.Name = "labelInfo";
      // 
      // labelProfileFilename
      // 
      resources.ApplyResources(this.labelProfileFilename, "labelProfileFilename");
      this.labelProfileFilename.Name = "labelProfileFilename";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.labelAbsorptionValue);
      this.groupBox1.Controls.Add(this.labelAbsorption);
      this.groupBox1.Controls.Add(this.labelFrequency);
      this.groupBox1.Controls.Add(this.numericUpDownFrequency);
      this.groupBox1.Controls.Add(this.numericUpDownSoundSpeed);
      this.groupBox1.Controls.Add(this.numericUpDownSalinity);
      this.groupBox1.Controls.Add(this.numericUpDownTemperature);
      this.groupBox1.Controls.Add(this.labelSoundSpeed);
      this.groupBox1.Controls.Add(this.labelSalinity);
      this.groupBox1.Controls.Add(this.labelTemperature);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // labelAbsorptionValue
      // 
      this.labelAbsorptionValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      resources.ApplyResources(this.labelAbsorptionValue, "labelAbsorptionValue");
      this.labelAbsorptionValue.Name = "labelAbsorptionValue";
      // 
      // labelAbsorption
      // 
      resources.ApplyResources(this.labelAbsorption, "labelAbsorption");
      this.labelAbsorption.Name = "labelAbsorption";
      // 
      // labelFrequency
      // 
      resources.ApplyResources(this.labelFrequency, "labelFrequency");
      this.labelFrequency.Name = "labelFrequency";
      // 
      // numericUpDownFrequency
      // 
      resources.ApplyResources(this.numericUpDownFrequency, "numericUpDownFrequency");
      this.numericUpDownFrequency.Maximum = new decimal(new int[] {
                1000,
                0,
                0,
                0});
      this.numericUpDownFrequency.Name = "numericUpDownFrequency";
      this.numericUpDownFrequency.Value = new decimal(new int[] {
                38,
                0,
                0,
                0});
      this.numericUpDownFrequency.ValueChanged += new System.EventHandler(this.numericUpDownFrequency_ValueChanged);
      this.numericUpDownFrequency.Leave += new System.EventHandler(this.numericUpDownFrequency_Leave);
      // 
      // numericUpDownSoundSpeed
      // 
      this.numericUpDownSoundSpeed.DecimalPlaces = 1;
      resources.ApplyResources(this.numericUpDownSoundSpeed, "numericUpDownSoundSpeed");
      this.numericUpDownSoundSpeed.Increment = new decimal(new int[] {
                1,
                0,
                0,
                65536});
      this.numericUpDownSoundSpeed.Maximum = new decimal(new int[] {
                1700,
                0,
                0,
                0});
      this.numericUpDownSoundSpeed.Minimum = new decimal(new int[] {
                1390,
                0,
                0,
                0});
      this.numericUpDownSoundSpeed.Name = "numericUpDownSoundSpeed";
      this.numericUpDownSoundSpeed.Value = new decimal(new int[] {
                1400,
                0,
                0,
                0});
      this.numericUpDownSoundSpeed.ValueChanged += new System.EventHandler(this.numericUpDownSoundSpeed_ValueChanged);
      // 
      // numericUpDownSalinity
      // 
      this.numericUpDownSalinity.DecimalPlaces = 1;
      this.numericUpDownSalinity.Increment = new decimal(new int[] {
                1,
                0,
                0,
                65536});
      resources.ApplyResources(this.numericUpDownSalinity, "numericUpDownSalinity");
      this.numericUpDownSalinity.Name = "numericUpDownSalinity";
      this.numericUpDownSalinity.ValueChanged += new System.EventHandler(this.numericUpDownSalinity_ValueChanged);
      this.numericUpDownSalinity.Leave += new System.EventHandler(this.numericUpDownSalinity_Leave);
      // 
      // numericUpDownTemperature
      // 
      this.numericUpDownTemperature.DecimalPlaces = 1;
      this.numericUpDownTemperature.Increment = new decimal(new int[] {
                1,
                0,
                0,
                65536});
      resources.ApplyResources(this.numericUpDownTemperature, "numericUpDownTemperature");
      this.numericUpDownTemperature.Maximum = new decimal(new int[] {
                30,
                0,
                0,
                0});
      this.numericUpDownTemperature.Minimum = new decimal(new int[] {
                2,
                0,
                0,
                -2147483648});
      this.numericUpDownTemperature.Name = "numericUpDownTemperature";
      this.numericUpDownTemperature.ValueChanged += new System.EventHandler(this.numericUpDownTemperature_ValueChanged);
      this.numericUpDownTemperature.Leave += new System.EventHandler(this.numericUpDownTemperature_Leave);
      // 
      // labelSoundSpeed
      // 
      resources.ApplyResources(this.labelSoundSpeed, "labelSoundSpeed");
      this.labelSoundSpeed.Name = "labelSoundSpeed";
      // 
      // labelSalinity
      // 
      resources.ApplyResources(this.labelSalinity, "labelSalinity");
      this.labelSalinity.Name = "labelSalinity";
      // 
      // labelTemperature
      // 
      resources.ApplyResources(this.labelTemperature, "labelTemperature");
      this.labelTemperature.Name = "labelTemperature";
      // 
      // radioButtonCalculate
      // 
      resources.ApplyResources(this.radioButtonCalculate, "radioButtonCalculate");
      this.radioButtonCalculate.Name = "radioButtonCalculate";
      this.radioButtonCalculate.CheckedChanged += new System.EventHandler(this.radioButtonCalculate_CheckedChanged);
      // 
      // radioButtonManual
      // 
      resources.ApplyResources(this.radioButtonManual, "radioButtonManual");
      this.radioButtonManual.Name = "radioButtonManual";
      this.radioButtonManual.CheckedChanged += new System.EventHandler(this.radioButtonManual_CheckedChanged);
      // 
      // radioButtonProfile
      // 
      resources.ApplyResources(this.radioButtonProfile, "radioButtonProfile");
      this.radioButtonProfile.Name = "radioButtonProfile";
      this.radioButtonProfile.CheckedChanged += new System.EventHandler(this.radioButtonProfile_CheckedChanged);
      // 
      // tabPageTransducerFace
      // 
      this.tabPageTransducerFace.Controls.Add(this.buttonProfilePortSetting);
      this.tabPageTransducerFace.Controls.Add(this.groupBox2);
      this.tabPageTransducerFace.Controls.Add(this.label1);
      this.tabPageTransducerFace.Controls.Add(this.labelTransducerProfileName);
      this.tabPageTransducerFace.Controls.Add(this.radioButtonTransducerProbe);
      this.tabPageTransducerFace.Controls.Add(this.radioButtonTransducerManual);
      this.tabPageTransducerFace.Controls.Add(this.radioButtonTransducerProfile);
      resources.ApplyResources(this.tabPageTransducerFace, "tabPageTransducerFace");
      this.tabPageTransducerFace.Name = "tabPageTransducerFace";
      // 
      // buttonProfilePortSetting
      // 
      resources.ApplyResources(this.buttonProfilePortSetting, "buttonProfilePortSetting");
      this.buttonProfilePortSetting.Name = "buttonProfilePortSetting";
      this.buttonProfilePortSetting.UseVisualStyleBackColor = true;
      this.buttonProfilePortSetting.Click += new System.EventHandler(this.buttonProfilePortSetting_Click);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.numericUpDownSVTransducerProbeMaxDifference);
      this.groupBox2.Controls.Add(this.labelSVTransducerProbeMaxDifference);
      this.groupBox2.Controls.Add(this.numericUpDownTransducerSoundSpeed);
      this.groupBox2.Controls.Add(this.labelTransducerSoundSpeed);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // numericUpDownSVTransducerProbeMaxDifference
      // 
      this.numericUpDownSVTransducerProbeMaxDifference.DecimalPlaces = 2;
      resources.ApplyResources(this.numericUpDownSVTransducerProbeMaxDifference, "numericUpDownSVTransducerProbeMaxDifference");
      this.numericUpDownSVTransducerProbeMaxDifference.Increment = new decimal(new int[] {
                1,
                0,
                0,
                65536});
      this.numericUpDownSVTransducerProbeMaxDifference.Name = "numericUpDownSVTransducerProbeMaxDifference";
      this.numericUpDownSVTransducerProbeMaxDifference.Value = new decimal(new int[] {
                1,
                0,
                0,
                0});
      this.numericUpDownSVTransducerProbeMaxDifference.ValueChanged += new System.EventHandler(this.numericUpDownSVTransducerProbeMaxDifference_ValueChanged);
      // 
      // labelSVTransducerProbeMaxDifference
      // 
      resources.ApplyResources(this.labelSVTransducerProbeMaxDifference, "labelSVTransducerProbeMaxDifference");
      this.labelSVTransducerProbeMaxDifference.Name = "labelSVTransducerProbeMaxDifference";
      // 
      // numericUpDownTransducerSoundSpeed
      // 
      this.numericUpDownTransducerSoundSpeed.DecimalPlaces = 2;
      resources.ApplyResources(this.numericUpDownTransducerSoundSpeed, "numericUpDownTransducerSoundSpeed");
      this.numericUpDownTransducerSoundSpeed.Increment = new decimal(new int[] {
                1,
                0,
                0,
                65536});
      this.numericUpDownTransducerSoundSpeed.Maximum = new decimal(new int[] {
                1700,
                0,
                0,
                0});
      this.numericUpDownTransducerSoundSpeed.Minimum = new decimal(new int[] {
                1380,
                0,
                0,
                0});
      this.numericUpDownTransducerSoundSpeed.Name = "numericUpDownTransducerSoundSpeed";
      this.numericUpDownTransducerSoundSpeed.Value = new decimal(new int[] {
                1400,
                0,
                0,
                0});
      this.numericUpDownTransducerSoundSpeed.ValueChanged += new System.EventHandler(this.numericUpDownTransducerSoundSpeed_ValueChanged);
      // 
      // labelTransducerSoundSpeed
      // 
      resources.ApplyResources(this.labelTransducerSoundSpeed, "labelTransducerSoundSpeed");
      this.labelTransducerSoundSpeed.Name = "labelTransducerSoundSpeed";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // labelTransducerProfileName
      // 
      resources.ApplyResources(this.labelTransducerProfileName, "labelTransducerProfileName");
      this.labelTransducerProfileName.Name = "labelTransducerProfileName";
      // 
      // radioButtonTransducerProbe
      // 
      resources.ApplyResources(this.radioButtonTransducerProbe, "radioButtonTransducerProbe");
      this.radioButtonTransducerProbe.Name = "radioButtonTransducerProbe";
      this.radioButtonTransducerProbe.CheckedChanged += new System.EventHandler(this.radioButtonTransducerProbe_CheckedChanged);
      // 
      // radioButtonTransducerManual
      // 
      this.radioButtonTransducerManual.Checked = true;
      resources.ApplyResources(this.radioButtonTransducerManual, "radioButtonTransducerManual");
      this.radioButtonTransducerManual.Name = "radioButtonTransducerManual";
      this.radioButtonTransducerManual.TabStop = true;
      this.radioButtonTransducerManual.CheckedChanged += new System.EventHandler(this.radioButtonTransducerManual_CheckedChanged);
      // 
      // radioButtonTransducerProfile
      // 
      resources.ApplyResources(this.radioButtonTransducerProfile, "radioButtonTransducerProfile");
      this.radioButtonTransducerProfile.Name = "radioButtonTransducerProfile";
      this.radioButtonTransducerProfile.CheckedChanged += new System.EventHandler(this.radioButtonTransducerProfile_CheckedChanged);
      // 
      // tabPageProfile
      // 
      this.tabPageProfile.Controls.Add(this.buttonBrowseFile);
      this.tabPageProfile.Controls.Add(this.button1);
      this.tabPageProfile.Controls.Add(this.textBoxProfileName);
      this.tabPageProfile.Controls.Add(this.labelProfile);
      resources.ApplyResources(this.tabPageProfile, "tabPageProfile");
      this.tabPageProfile.Name = "tabPageProfile";
      // 
      // buttonBrowseFile
      // 
      resources.ApplyResources(this.buttonBrowseFile, "buttonBrowseFile");
      this.buttonBrowseFile.Name = "buttonBrowseFile";
      this.buttonBrowseFile.Click += new System.EventHandler(this.buttonBrowseFile_Click);
      // 
      // button1
      // 
      resources.ApplyResources(this.button1, "button1");
      this.button1.Name = "button1";
      // 
      // textBoxProfileName
      // 
      resources.ApplyResources(this.textBoxProfileName, "textBoxProfileName");
      this.textBoxProfileName.Name = "textBoxProfileName";
      this.textBoxProfileName.TextChanged += new System.EventHandler(this.textBoxProfileName_TextChanged);
      // 
      // labelProfile
      // 
      resources.ApplyResources(this.labelProfile, "labelProfile");
      this.labelProfile.Name = "labelProfile";
      // 
      // EnvironmentForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.tabControlEnvironment);
      this.Name = "EnvironmentForm";
      this.Controls.SetChildIndex(this.tabControlEnvironment, 0);
      this.Controls.SetChildIndex(this.ButtonHelp, 0);
      this.Controls.SetChildIndex(this.ButtonCancel, 0);
      this.Controls.SetChildIndex(this.ButtonApply, 0);
      this.Controls.SetChildIndex(this.ButtonOk, 0);
      this.tabControlEnvironment.ResumeLayout(false);
      this.tabPageWaterColumn.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequency)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSoundSpeed)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSalinity)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTemperature)).EndInit();
      this.tabPageTransducerFace.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSVTransducerProbeMaxDifference)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTransducerSoundSpeed)).EndInit();
      this.tabPageProfile.ResumeLayout(false);
      this.tabPageProfile.PerformLayout();
      this.ResumeLayout(false);

    }
    /// <summary>
    /// Binds the form to external services.
    /// </summary>
    protected override void AcquireServices(ServiceLocator locator, object[] parameters)
    {
      environmentCalculations = locator.LocateService(typeof(IEnvironmentCalculations)) as IEnvironmentCalculations;
      _parameterServer = locator.LocateService(typeof(IParameterServerDN)) as IParameterServerDN;
      // Parameters are set up before the base call, so the proxy set already exists when the base
      // class continues.
      InitializeParameters(_parameterServer);

      base.AcquireServices(locator, parameters);
    }
    /// <summary>
    /// Is invoked by base class prior to Close after DialogResult.OK has been selected.
    /// </summary>
    /// <returns>true to allow the form to close, otherwise false</returns>
    protected override bool AcceptChanges()
    {
      // Commits the proxy set's pending edits before the base class decides whether the form may
      // close.
      parameterSet.AcceptChanges();
      return base.AcceptChanges();
    }
    protected override void ReleaseServices()
    {
      if (parameterSet != null)
      {
        // Unsubscribe comes first so no more server events arrive, then Terminate; clearing the
        // field makes a second call do nothing.
        parameterSet.Unsubscribe();
        parameterSet.Terminate();
        parameterSet = null;
      }
    }
    private void InitializeParameters(IParameterServerDN parameterServer)
    {
      // Each proxy is initialized with its full path and added to one set, so subscribe, accept
      // and teardown act on all of them together.
      parameterSet = new ParameterProxySet(parameterServer);
      String parameterPath = "OwnShip/EnvironmentData/";

      parameterSet.Add(soundSpeed.Initialize(parameterPath + "SoundVelocity"));
      parameterSet.Add(soundSpeedSource.Initialize(parameterPath + "SoundVelocitySource"));
      parameterSet.Add(soundSpeedTransducerSource.Initialize(parameterPath + "SoundVelocityTransducerSource"));
      parameterSet.Add(soundSpeedTransducerProfileMaxDifference.Initialize(parameterPath + "SVTransducerProfileMaxDifference"));
      parameterSet.Add(soundSpeedTransducer.Initialize(parameterPath + "SoundVelocityTransducer"));
      parameterSet.Add(temperature.Initialize(parameterPath + "Temperature"));
      parameterSet.Add(salinity.Initialize(parameterPath + "Salinity"));
      parameterSet.Add(acidity.Initialize(parameterPath + "Acidity"));
      parameterSet.Add(profileName.Initialize(parameterPath + "SoundVelocityProfileFileName"));
      parameterSet.Add(depthForCalculations.Initialize(parameterPath + "DepthForSVandAbsorptionCalculations"));
      parameterSet.Add(_soundProfile.Initialize(parameterPath + "SoundVelocityProfile"));

      // Only these three proxies are bound to controls; the rest are moved between proxies and
      // controls by the handlers below.
      soundSpeed.Attach(numericUpDownSoundSpeed);
      soundSpeedTransducerProfileMaxDifference.Attach(numericUpDownSVTransducerProbeMaxDifference);

      profileName.Attach(textBoxProfileName);

      // Handlers are attached before Subscribe so that values delivered once the subscription
      // starts reach them.
      soundSpeedSource.ValueChangeEvent += soundSpeedSource_ValueChangeEvent;
      soundSpeedTransducerSource.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(soundSpeedTransducerSource_ValueChangeEvent);
      acidity.ValueChangeEvent += acidity_ValueChangeEvent;
      salinity.ValueChangeEvent += salinity_ValueChangeEvent;
      temperature.ValueChangeEvent += temperature_ValueChangeEvent;
      soundSpeedTransducer.ValueChangeEvent += soundSpeedTransducer_ValueChangeEvent;
      depthForCalculations.ValueChangeEvent += depthForCalculations_ValueChangeEvent;
      _soundProfile.ValueChangeEvent += SoundProfileValueChangeEvent;

      parameterSet.StateChanged += ParamSetStateChanged;
      parameterSet.Subscribe(serverApplicationPrefix);
    }

    #region Calculations
    /// <summary>
    /// Called from almost every input's change handler, so absorption and, in Calculated mode,
    /// sound speed follow each edit.
    /// </summary>
    void UpdateCalculate()
    {
      UpdateCalculateAbsorption();
      UpdateCalculateSoundSpeed();
    }
    void UpdateCalculateAbsorption()
    {
      // Frequency comes only from the control and is not a server parameter; it is scaled by 1000
      // before the call, e.g. 38 becomes 38000.
      double freq = Convert.ToDouble(numericUpDownFrequency.Value) * 1000;
      // Converts salinity back from its stored form, e.g. 0.035 becomes 35.
      double salinity = this.salinity.GetValue() * 1000.0;
      double depth = depthForCalculations.GetValue();
      double ph = acidity.GetValue();
      double soundVelocity = soundSpeed.GetValue();
      double temp = temperature.GetValue();

      double absorption = environmentCalculations.CalculateAbsorption(freq, salinity, depth, ph, soundVelocity, temp);

      // Scaled by 1000 and rounded to three decimals for display only, e.g. 0.0101234 becomes
      // 10.123; nothing is written back to the server.
      absorption = Math.Round(absorption * 1000, 3);
      labelAbsorptionValue.Text = System.Convert.ToString(absorption);
    }

    void UpdateCalculateSoundSpeed()
    {
      // Sound speed is derived only in Calculated mode; otherwise the value from the server, the
      // profile or the user stands.
      if (radioButtonCalculate.Checked)
      {
        double salinity = this.salinity.GetValue() * 1000.0;
        // A stored salinity of zero or less is reported to the calculation as absent.
        bool doHaveSalinity = salinity > 0;
        double soundVelocity = environmentCalculations.CalculateSoundSpeed(doHaveSalinity, salinity, depthForCalculations.GetValue(), temperature.GetValue());
        // The result goes to the parameter first, then the control is refreshed from the parameter
        // so that both show the same number.
        this.soundSpeed.SetValue(soundVelocity);
        numericUpDownSoundSpeed.Value = (decimal)this.soundSpeed.GetValue();
      }
    }
    #endregion

    /// <summary>
    /// Records the mode and sets which inputs the user may edit. In Profile mode, each quantity the
    /// profile carries is locked and overwritten with the profile mean, while quantities it lacks
    /// stay editable.
    /// </summary>
    private void SetEnvironmentSource(EnvironmentSource source)
    {
      environmentSource = source;
      switch (environmentSource)
      {
        case EnvironmentSource.Profile:
          if (_xbt.HasSalinity)
          {
            numericUpDownSalinity.Enabled = false;
            // Setting the control value can also raise its ValueChanged handler, which writes the
            // same conversion to the parameter.
            numericUpDownSalinity.Value = (decimal)_xbt.MeanSalinity;
            // Stored in the divided form used for salinity, e.g. a mean of 34.5 is stored as
            // 0.0345.
            salinity.SetValue(_xbt.MeanSalinity / 1000.0);
          }
          else
          {
            numericUpDownSalinity.Enabled = true;
          }

          if (_xbt.HasTemperature)
          {
            numericUpDownTemperature.Enabled = false;
            numericUpDownTemperature.Value = (decimal)_xbt.MeanTemperature;
            temperature.SetValue(_xbt.MeanTemperature);
          }
          else
          {
            numericUpDownTemperature.Enabled = true;
          }

          if (_xbt.HasSoundSpeed)
          {
            numericUpDownSoundSpeed.Enabled = false;
            numericUpDownSoundSpeed.Value = (decimal)_xbt.MeanSoundSpeed;
            this.soundSpeed.SetValue(_xbt.MeanSoundSpeed);

          }
          else
          {
            numericUpDownSoundSpeed.Enabled = true;
          }
          break;

        case EnvironmentSource.Calculated:
          numericUpDownSalinity.Enabled = true;
          numericUpDownTemperature.Enabled = true;
          // Sound speed is locked because UpdateCalculateSoundSpeed writes it from salinity,
          // temperature and depth.
          numericUpDownSoundSpeed.Enabled = false;
          break;

        case EnvironmentSource.Manual:
          numericUpDownSalinity.Enabled = true;
          numericUpDownTemperature.Enabled = true;
          numericUpDownSoundSpeed.Enabled = true;
          break;
      }
    }

    #region Event Handling
    /// <summary>
    /// Invoked when a parameter has changed state, enables the Apply button.
    /// </summary>
    private void ParamSetStateChanged(object sender, EventArgs args)
    {
      // Nothing in this form turns Apply off again.
      base.ButtonApply.Enabled = true;
    }

    /// <summary>
    /// Invoked when the sound speed source has been set
    /// </summary>
    private void soundSpeedSource_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      // Events may arrive on a non-UI thread; the handler reposts itself with the same arguments
      // through BeginInvoke and returns, so the code below runs on the UI thread on the second
      // pass.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(soundSpeedSource_ValueChangeEvent), new object[] { sender, args });
        return;
      }
      // Recalculation runs before the timeout and null checks, so even a timeout refreshes the
      // derived values.
      UpdateCalculate();

      if (args.changeType == ParameterProxy.ChangeType.Timeout)
        return;

      if (args.parameterValue == null)
        return;


      // Checking a radio button raises its CheckedChanged handler, which writes the same source
      // string back and applies the mode; strings other than the three known ones leave the
      // buttons unchanged.
      if (args.parameterValue as String == "Profile")
      {
        radioButtonProfile.Checked = true;
      }
      else
        if (args.parameterValue as String == "Calculated")
        {
          radioButtonCalculate.Checked = true;
        }
        else
          if (args.parameterValue as String == "Manual")
          {
            radioButtonManual.Checked = true;
          }
    }

    /// <summary>
    /// Invoked when the transducer sound speed source has been set
    /// </summary>
    private void soundSpeedTransducerSource_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      // Timeout and null are filtered before marshaling here, so such events never reach the UI
      // thread.
      if (args.changeType == ParameterProxy.ChangeType.Timeout)
        return;

      if (args.parameterValue == null)
        return;

      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(soundSpeedTransducerSource_ValueChangeEvent), new object[] { sender, args });
        return;
      }

      // Each case sets the same enable state as the matching radio button handler, so the controls
      // agree whether the change came from the server or the user; unknown strings change nothing.
      switch (args.parameterValue as String)
      {
        case "Profile":
          numericUpDownTransducerSoundSpeed.Enabled = false;
          radioButtonTransducerProfile.Checked = true;
          numericUpDownSVTransducerProbeMaxDifference.Enabled = true;
          break;

        case "Probe":
          numericUpDownTransducerSoundSpeed.Enabled = false;
          radioButtonTransducerProbe.Checked = true;
          numericUpDownSVTransducerProbeMaxDifference.Enabled = true;
          break;

        case "Manual":
          numericUpDownTransducerSoundSpeed.Enabled = true;
          radioButtonTransducerManual.Checked = true;
          numericUpDownSVTransducerProbeMaxDifference.Enabled = true;
          break;
      }

    }

    /// <summary>
    /// Invoked when acidity value changes.
    /// </summary>
    private void acidity_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(acidity_ValueChangeEvent), new object[] { sender, args });
        return;
      }
      // Acidity has no control on this form; its changes only feed the absorption calculation.
      UpdateCalculate();

      if (args.changeType == ParameterProxy.ChangeType.Timeout)
        return;

    }

    /// <summary>
    /// Invoked when the depth for calculations value changes.
    /// </summary>
    private void depthForCalculations_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(depthForCalculations_ValueChangeEvent), new object[] { sender, args });
        return;
      }
      // Depth likewise has no control here and only drives recalculation.
      UpdateCalculate();

      if (args.changeType == ParameterProxy.ChangeType.Timeout)
        return;

    }

    /// <summary>
    /// Invoked when the salinity value changes.
    /// </summary>
    private void salinity_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(salinity_ValueChangeEvent), new object[] { sender, args });
        return;
      }
      UpdateCalculate();

      if (args.changeType == ParameterProxy.ChangeType.Timeout)
        return;

      if (args.parameterValue == null)
        return;

      // Converts the stored form back to the displayed one, e.g. 0.035 shows as 35.0; a changed
      // value raises numericUpDownSalinity_ValueChanged, which writes the same number back.
      numericUpDownSalinity.Value = (decimal)((double)args.parameterValue * 1000);
    }

    /// <summary>
    /// Invoked when the temperature value changes.
    /// </summary>
    private void temperature_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(temperature_ValueChangeEvent), new object[] { sender, args });
        return;
      }
      UpdateCalculate();

      if (args.changeType == ParameterProxy.ChangeType.Timeout)
        return;

      if (args.parameterValue == null)
        return;

      // Temperature is stored unscaled, so the value is shown as delivered.
      numericUpDownTemperature.Value = (decimal)((double)args.parameterValue);
    }

    /// <summary>
    /// Invoked when the sound speed transducer value changes.
    /// </summary>
    private void soundSpeedTransducer_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      // Only a null value is ignored here; any other value is copied to the control, whose
      // ValueChanged handler writes it back to the proxy.
      if (args.parameterValue == null)
        return;

      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(soundSpeedTransducer_ValueChangeEvent), new object[] { sender, args });
        return;
      }

      numericUpDownTransducerSoundSpeed.Value = (decimal)((double)args.parameterValue);
    }

    #endregion
    #region User Interface Event Handling

    /// <summary>
    /// Writes the source string to the server and applies the mode. The handler does not test
    /// Checked, so it also runs when this button is cleared because a sibling was checked.
    /// </summary>
    private void radioButtonProfile_CheckedChanged(object sender, System.EventArgs e)
    {
      soundSpeedSource.SetValue("Profile");
      SetEnvironmentSource(EnvironmentSource.Profile);
    }

    private void radioButtonCalculate_CheckedChanged(object sender, System.EventArgs e)
    {
      soundSpeedSource.SetValue("Calculated");
      SetEnvironmentSource(EnvironmentSource.Calculated);
    }

    private void radioButtonManual_CheckedChanged(object sender, System.EventArgs e)
    {
      soundSpeedSource.SetValue("Manual");
      SetEnvironmentSource(EnvironmentSource.Manual);
    }

    /// <summary>
    /// Transducer speed is locked for the profile and probe sources and editable only for Manual;
    /// the max-difference input stays enabled in all three.
    /// </summary>
    private void radioButtonTransducerProfile_CheckedChanged(object sender, EventArgs e)
    {
      numericUpDownTransducerSoundSpeed.Enabled = false;
      numericUpDownSVTransducerProbeMaxDifference.Enabled = true;
      soundSpeedTransducerSource.SetValue("Profile");
    }

    private void radioButtonTransducerProbe_CheckedChanged(object sender, EventArgs e)
    {
      numericUpDownTransducerSoundSpeed.Enabled = false;
      numericUpDownSVTransducerProbeMaxDifference.Enabled = true;
      soundSpeedTransducerSource.SetValue("Probe");
    }

    private void radioButtonTransducerManual_CheckedChanged(object sender, EventArgs e)
    {
      numericUpDownTransducerSoundSpeed.Enabled = true;
      numericUpDownSVTransducerProbeMaxDifference.Enabled = true;
      soundSpeedTransducerSource.SetValue("Manual");
    }

    /// <summary>
    /// Converts the displayed value to the stored form, e.g. 35.0 becomes 0.035.
    /// </summary>
    private void numericUpDownSalinity_ValueChanged(object sender, System.EventArgs e)
    {
      salinity.SetValue(Convert.ToDouble(numericUpDownSalinity.Value) / 1000.0);
    }

    /// <summary>
    /// Repeats the ValueChanged write when focus moves away from the control.
    /// </summary>
    private void numericUpDownSalinity_Leave(object sender, System.EventArgs e)
    {
      salinity.SetValue(Convert.ToDouble(numericUpDownSalinity.Value) / 1000.0);
    }

    private void numericUpDownTemperature_ValueChanged(object sender, System.EventArgs e)
    {
      temperature.SetValue(Convert.ToDouble(numericUpDownTemperature.Value));
    }

    private void numericUpDownTemperature_Leave(object sender, EventArgs e)
    {
      temperature.SetValue(Convert.ToDouble(numericUpDownTemperature.Value));
    }

    /// <summary>
    /// Only recalculates; this handler writes no parameter itself.
    /// </summary>
    private void numericUpDownSoundSpeed_ValueChanged(object sender, System.EventArgs e)
    {
      UpdateCalculate();
    }

    private void numericUpDownTransducerSoundSpeed_ValueChanged(object sender, System.EventArgs e)
    {
      // Transducer speed has no Attach binding, so the control value is copied to its proxy here.
      soundSpeedTransducer.SetValue(Convert.ToDouble(numericUpDownTransducerSoundSpeed.Value));
    }

    /// <summary>
    /// Frequency changes only affect the displayed absorption.
    /// </summary>
    private void numericUpDownFrequency_ValueChanged(object sender, System.EventArgs e)
    {
      UpdateCalculate();
    }

    private void numericUpDownFrequency_Leave(object sender, System.EventArgs e)
    {
      UpdateCalculate();
    }

    private void buttonBrowseFile_Click(object sender, System.EventArgs e)
    {
      // The filter offers .edf, .asvp and .000 profile files or any file, and the dialog starts at
      // the root of the current drive.
      openFileDialogXBTProfile.Filter = "Profile Files(*.edf;*.asvp;*.000;)|*.edf;*.asvp;*.000; | All Files (*.*)|*.*";
      openFileDialogXBTProfile.InitialDirectory = "\\";
      // Preselects the profile already loaded, if there is one.
      if (_xbt.HasProfile)
        openFileDialogXBTProfile.FileName = _xbt.ProfileName;

      if (openFileDialogXBTProfile.ShowDialog(this) == DialogResult.OK)
      {
        // This is set before the text assignment because TextChanged runs inside that assignment
        // and reads the flag, and cleared after it. Only a browse shows the invalid-file warning;
        // typed names fail silently.
        browsing = true;
        textBoxProfileName.Text = openFileDialogXBTProfile.FileName;
        browsing = false;
      }
    }

    /// <summary>
    /// Profiles sent by the server are drawn only after the profile name LanInput has set FromLan;
    /// file-loaded profiles are drawn in textBoxProfileName_TextChanged instead. The FromLan test
    /// is made before marshaling.
    /// </summary>
    void SoundProfileValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
    {
      if (_xbt.FromLan == false)
        return;

      if (this.InvokeRequired)
      {
        this.BeginInvoke(new ParameterProxy.ValueChangeEventHandler(SoundProfileValueChangeEvent), new object[] { sender, args });
        return;
      }

      if (this.ctdCurve1 != null)
      {
        this.ctdCurve1.SetProfile((double[])args.parameterValue);
        this.ctdCurve1.Invalidate(true);
      }
    }


    /// <summary>
    /// Runs on every text change, whether from typing, browsing, the Attach binding or the revert
    /// below, and tries to read the text as a profile file.
    /// </summary>
    private void textBoxProfileName_TextChanged(object sender, System.EventArgs e)
    {
      // The name LanInput selects server-supplied profiles: no file is read and the labels are not
      // updated.
      if (textBoxProfileName.Text.Equals("LanInput"))
      {
        _xbt.FromLan = true;
        return;
      }

      if (_xbt.ReadProfile(textBoxProfileName.Text))
      {
        // Re-applies the current mode so that, in Profile mode, the newly read means replace the
        // old ones and the locks match what the file carries.
        SetEnvironmentSource(environmentSource);
        _xbt.FromLan = false;
        String paramName = serverApplicationPrefix + "/OwnShip/EnvironmentData/SoundVelocityProfile";
        int result = 0;
        // The profile array is written straight to the server under the prefixed path; a negative
        // result is only logged, and the curve is still updated.
        _parameterServer.SetParameterNC_r(paramName, _xbt.SoundSpeedProfile, ref result);
        if (result < 0)
          MsgLog.LogDebugMessage("SetParameterNC_r " + paramName + " failed, returned " + result.ToString());

        if (this.ctdCurve1 != null)
        {
          this.ctdCurve1.SetProfile(_xbt.SoundSpeedProfile);
          this.ctdCurve1.Invalidate(true);
        }
      }
      else
      {
        if (browsing)
        {
          MessageBox.Show(this, textBoxProfileName.Text + " is not a valid Profile file", "File input error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          // Cleared before the revert below because the revert can re-enter this handler, which
          // would otherwise show a second warning.
          browsing = false;
        }
        // Falls back to the name the parameter holds; if that differs from the current text, the
        // assignment re-enters this handler and reads that file.
        textBoxProfileName.Text = profileName.GetValue();
      }
      // Both tabs show the name that stands after any revert.
      labelProfileFilename.Text = textBoxProfileName.Text;
      labelTransducerProfileName.Text = textBoxProfileName.Text;
    }

    private void numericUpDownSVTransducerProbeMaxDifference_ValueChanged(object sender, EventArgs e)
    {
    }

    private void buttonProfilePortSetting_Click(object sender, EventArgs e)
    {
      // Loads the forms assembly from the application's bin folder at run time and creates the
      // dialog by its full type name; if the type is absent or is not an IFormControl, the click
      // does nothing.
      Assembly commonForms = Assembly.LoadFrom(ApplicationProperties.ApplicationRootPath + "\\bin\\CommonForms.dll");
      IFormControl dialog = commonForms.CreateInstance("Lornevia.FormsAndControls.CommonForms.SoundVelocityPort") as IFormControl;
      if (dialog != null)
      {
        var parameters = new object[2];

        // The dialog receives the form's Integrator and its own ProbePortSetting storage key, and
        // is then initialized and activated.
        parameters[0] = Integrator;
        parameters[1] = StateStorage.OpenKey("ProbePortSetting");
        dialog.Initialize(parameters);
        dialog.Activate(0);
      }
    }
    #endregion

    #endregion
  }
}
