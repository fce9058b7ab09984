/*
 * Shows the fifteen installation parameters in numeric up-down controls on three tabs and writes
 * them back by name: six transducer values, three GPS offsets and six MRU values. AcquireServices
 * locates the parameter service, fills each control by parameter name and then disables Apply. Any
 * edit, or leaving any of the controls, turns Apply on again. AcceptChanges writes all fifteen
 * values back as doubles. The service reference exists only between AcquireServices and
 * ReleaseServices, so AcceptChanges depends on being called inside that window.
 */
using System;
using Lornevia.CommonAndInterfaces.Interop.OwnShip;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace Lornevia.FormsAndControls.CommonForms
{
  /// <summary>
  /// ATM only used for equipment testing, but will in the future be used to let the user
  /// adjust the installation parameters for drivers running in IOL.
  /// </summary>
  public class InstrumentPositionForm : BaseForm, IParameterSubscriber2
  {
    public InstrumentPositionForm()
    {
      InitializeComponent();

      //We draft to make the arrow non-transparenet, but that creates a white square
      //around the image in the forms. Tho we tell it to turn the white color (only) to
      //transparent. Note that the image has to be saved in true 16 color mode, alpha
      //transparency is not enough. Also note, the png should be saved as a png, not bmp -
      //seems to be a bug because it's extention is based on the file extention, so the
      //project cannot be recompiled if changes are made.
      System.Drawing.Bitmap image = Properties.Resources.alphay;
      // MakeTransparent changes this bitmap in place, and the same instance is then given to two
      // labels, so both labels show the transparent version.
      image.MakeTransparent( System.Drawing.Color.White );
      label12.Image = image;
      label17.Image = image;
      // The variable is reused, and each new bitmap gets its own MakeTransparent call before it is
      // assigned.
      image = Properties.Resources.alphax;
      image.MakeTransparent( System.Drawing.Color.White );
      label11.Image = image;
      label16.Image = image;
      image = Properties.Resources.alphaz;
      image.MakeTransparent( System.Drawing.Color.White );
      label37.Image = image;
      label35.Image = image;

      HelpId = "mbs_para_instrument_offsets.html";
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentPositionForm));
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.transducer = new System.Windows.Forms.TabPage();
      this.label38 = new System.Windows.Forms.Label();
      this.label37 = new System.Windows.Forms.Label();
      this.label29 = new System.Windows.Forms.Label();
      this.label28 = new System.Windows.Forms.Label();
      this.label27 = new System.Windows.Forms.Label();
      this.label26 = new System.Windows.Forms.Label();
      this.label25 = new System.Windows.Forms.Label();
      this.label13 = new System.Windows.Forms.Label();
      this.transducerZUpDown = new System.Windows.Forms.NumericUpDown();
      this.transducerAlphaXUpDown = new System.Windows.Forms.NumericUpDown();
      this.transducerAlphaYUpDown = new System.Windows.Forms.NumericUpDown();
      this.transducerAlphaZUpDown = new System.Windows.Forms.NumericUpDown();
      this.label11 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.transducerXUpDown = new System.Windows.Forms.NumericUpDown();
      this.label6 = new System.Windows.Forms.Label();
      this.transducerYUpDown = new System.Windows.Forms.NumericUpDown();
      this.gpsOffset = new System.Windows.Forms.TabPage();
      this.label24 = new System.Windows.Forms.Label();
      this.label23 = new System.Windows.Forms.Label();
      this.label22 = new System.Windows.Forms.Label();
      this.label14 = new System.Windows.Forms.Label();
      this.gpsZUpDown = new System.Windows.Forms.NumericUpDown();
      this.label7 = new System.Windows.Forms.Label();
      this.gpsXUpDown = new System.Windows.Forms.NumericUpDown();
      this.label8 = new System.Windows.Forms.Label();
      this.gpsYUpDown = new System.Windows.Forms.NumericUpDown();
      this.mruOffset = new System.Windows.Forms.TabPage();
      this.label36 = new System.Windows.Forms.Label();
      this.label35 = new System.Windows.Forms.Label();
      this.label33 = new System.Windows.Forms.Label();
      this.label34 = new System.Windows.Forms.Label();
      this.label30 = new System.Windows.Forms.Label();
      this.label31 = new System.Windows.Forms.Label();
      this.label32 = new System.Windows.Forms.Label();
      this.mruAlphaXUpDown = new System.Windows.Forms.NumericUpDown();
      this.mruAlphaYUpDown = new System.Windows.Forms.NumericUpDown();
      this.mruAlphaZUpDown = new System.Windows.Forms.NumericUpDown();
      this.label16 = new System.Windows.Forms.Label();
      this.label17 = new System.Windows.Forms.Label();
      this.label15 = new System.Windows.Forms.Label();
      this.mruZUpDown = new System.Windows.Forms.NumericUpDown();
      this.label9 = new System.Windows.Forms.Label();
      this.mruXUpDown = new System.Windows.Forms.NumericUpDown();
      this.label10 = new System.Windows.Forms.Label();
      this.mruYUpDown = new System.Windows.Forms.NumericUpDown();
      this.tabControl1.SuspendLayout();
      this.transducer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.transducerZUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerAlphaXUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerAlphaYUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerAlphaZUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerXUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerYUpDown)).BeginInit();
      this.gpsOffset.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gpsZUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gpsXUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gpsYUpDown)).BeginInit();
      this.mruOffset.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mruAlphaXUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruAlphaYUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruAlphaZUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruZUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruXUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruYUpDown)).BeginInit();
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
      // tabControl1
      // 
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.Controls.Add(this.transducer);
      this.tabControl1.Controls.Add(this.gpsOffset);
      this.tabControl1.Controls.Add(this.mruOffset);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
      // 
      // transducer
      // 
      this.transducer.Controls.Add(this.label38);
      this.transducer.Controls.Add(this.label37);
      this.transducer.Controls.Add(this.label29);
      this.transducer.Controls.Add(this.label28);
      this.transducer.Controls.Add(this.label27);
      this.transducer.Controls.Add(this.label26);
      this.transducer.Controls.Add(this.label25);
      this.transducer.Controls.Add(this.label13);
      this.transducer.Controls.Add(this.transducerZUpDown);
      this.transducer.Controls.Add(this.transducerAlphaXUpDown);
      this.transducer.Controls.Add(this.transducerAlphaYUpDown);
      this.transducer.Controls.Add(this.transducerAlphaZUpDown);
      this.transducer.Controls.Add(this.label11);
      this.transducer.Controls.Add(this.label12);
      this.transducer.Controls.Add(this.label5);
      this.transducer.Controls.Add(this.transducerXUpDown);
      this.transducer.Controls.Add(this.label6);
      this.transducer.Controls.Add(this.transducerYUpDown);
      resources.ApplyResources(this.transducer, "transducer");
      this.transducer.Name = "transducer";
      this.transducer.UseVisualStyleBackColor = true;
      // 
      // label38
      // 
      resources.ApplyResources(this.label38, "label38");
      this.label38.Name = "label38";
      // 
      // label37
      // 
      this.label37.Image = global::Lornevia.FormsAndControls.CommonForms.Properties.Resources.alphaz;
      resources.ApplyResources(this.label37, "label37");
      this.label37.Name = "label37";
      // 
      // label29
      // 
      resources.ApplyResources(this.label29, "label29");
      this.label29.Name = "label29";
      // 
      // label28
      // 
      resources.ApplyResources(this.label28, "label28");
      this.label28.Name = "label28";
      // 
      // label27
      // 
      resources.ApplyResources(this.label27, "label27");
      this.label27.Name = "label27";
      // 
      // label26
      // 
      resources.ApplyResources(this.label26, "label26");
      this.label26.Name = "label26";
      // 
      // label25
      // 
      resources.ApplyResources(this.label25, "label25");
      this.label25.Name = "label25";
      // 
      // label13
      // 
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      // 
      // transducerZUpDown
      // 
      this.transducerZUpDown.DecimalPlaces = 2;
      this.transducerZUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.transducerZUpDown, "transducerZUpDown");
      this.transducerZUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.transducerZUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.transducerZUpDown.Name = "transducerZUpDown";
      this.transducerZUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.transducerZUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // transducerAlphaXUpDown
      // 
      this.transducerAlphaXUpDown.DecimalPlaces = 1;
      this.transducerAlphaXUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.transducerAlphaXUpDown, "transducerAlphaXUpDown");
      this.transducerAlphaXUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
      this.transducerAlphaXUpDown.Name = "transducerAlphaXUpDown";
      this.transducerAlphaXUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.transducerAlphaXUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // transducerAlphaYUpDown
      // 
      this.transducerAlphaYUpDown.DecimalPlaces = 1;
      this.transducerAlphaYUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.transducerAlphaYUpDown, "transducerAlphaYUpDown");
      this.transducerAlphaYUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
      this.transducerAlphaYUpDown.Name = "transducerAlphaYUpDown";
      this.transducerAlphaYUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.transducerAlphaYUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // transducerAlphaZUpDown
      // 
      this.transducerAlphaZUpDown.DecimalPlaces = 1;
      this.transducerAlphaZUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.transducerAlphaZUpDown, "transducerAlphaZUpDown");
      this.transducerAlphaZUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
      this.transducerAlphaZUpDown.Name = "transducerAlphaZUpDown";
      this.transducerAlphaZUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.transducerAlphaZUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // label11
      // 
      this.label11.Image = global::Lornevia.FormsAndControls.CommonForms.Properties.Resources.alphax;
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // label12
      // 
      this.label12.Image = global::Lornevia.FormsAndControls.CommonForms.Properties.Resources.alphay;
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // transducerXUpDown
      // 
      this.transducerXUpDown.Cursor = System.Windows.Forms.Cursors.Default;
      this.transducerXUpDown.DecimalPlaces = 2;
      this.transducerXUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.transducerXUpDown, "transducerXUpDown");
      this.transducerXUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.transducerXUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.transducerXUpDown.Name = "transducerXUpDown";
      this.transducerXUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.transducerXUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // transducerYUpDown
      // 
      this.transducerYUpDown.DecimalPlaces = 2;
      this.transducerYUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.transducerYUpDown, "transducerYUpDown");
      this.transducerYUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.transducerYUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.transducerYUpDown.Name = "transducerYUpDown";
      this.transducerYUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.transducerYUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // gpsOffset
      // 
      this.gpsOffset.Controls.Add(this.label24);
      this.gpsOffset.Controls.Add(this.label23);
      this.gpsOffset.Controls.Add(this.label22);
      this.gpsOffset.Controls.Add(this.label14);
      this.gpsOffset.Controls.Add(this.gpsZUpDown);
      this.gpsOffset.Controls.Add(this.label7);
      this.gpsOffset.Controls.Add(this.gpsXUpDown);
      this.gpsOffset.Controls.Add(this.label8);
      this.gpsOffset.Controls.Add(this.gpsYUpDown);
      resources.ApplyResources(this.gpsOffset, "gpsOffset");
      this.gpsOffset.Name = "gpsOffset";
      this.gpsOffset.UseVisualStyleBackColor = true;
      // 
      // label24
      // 
      resources.ApplyResources(this.label24, "label24");
      this.label24.Name = "label24";
      // 
      // label23
      // 
      resources.ApplyResources(this.label23, "label23");
      this.label23.Name = "label23";
      // 
      // label22
      // 
      resources.ApplyResources(this.label22, "label22");
      this.label22.Name = "label22";
      // 
      // label14
      // 
      resources.ApplyResources(this.label14, "label14");
      this.label14.Name = "label14";
      // 
      // gpsZUpDown
      // 
      this.gpsZUpDown.DecimalPlaces = 2;
      this.gpsZUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.gpsZUpDown, "gpsZUpDown");
      this.gpsZUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.gpsZUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.gpsZUpDown.Name = "gpsZUpDown";
      this.gpsZUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.gpsZUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // gpsXUpDown
      // 
      this.gpsXUpDown.DecimalPlaces = 2;
      this.gpsXUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.gpsXUpDown, "gpsXUpDown");
      this.gpsXUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.gpsXUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.gpsXUpDown.Name = "gpsXUpDown";
      this.gpsXUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.gpsXUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // gpsYUpDown
      // 
      this.gpsYUpDown.DecimalPlaces = 2;
      this.gpsYUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.gpsYUpDown, "gpsYUpDown");
      this.gpsYUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.gpsYUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.gpsYUpDown.Name = "gpsYUpDown";
      this.gpsYUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.gpsYUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // mruOffset
      // 
      this.mruOffset.Controls.Add(this.label36);
      this.mruOffset.Controls.Add(this.label35);
      this.mruOffset.Controls.Add(this.label33);
      this.mruOffset.Controls.Add(this.label34);
      this.mruOffset.Controls.Add(this.label30);
      this.mruOffset.Controls.Add(this.label31);
      this.mruOffset.Controls.Add(this.label32);
      this.mruOffset.Controls.Add(this.mruAlphaXUpDown);
      this.mruOffset.Controls.Add(this.mruAlphaYUpDown);
      this.mruOffset.Controls.Add(this.mruAlphaZUpDown);
      this.mruOffset.Controls.Add(this.label16);
      this.mruOffset.Controls.Add(this.label17);
      this.mruOffset.Controls.Add(this.label15);
      this.mruOffset.Controls.Add(this.mruZUpDown);
      this.mruOffset.Controls.Add(this.label9);
      this.mruOffset.Controls.Add(this.mruXUpDown);
      this.mruOffset.Controls.Add(this.label10);
      this.mruOffset.Controls.Add(this.mruYUpDown);
      resources.ApplyResources(this.mruOffset, "mruOffset");
      this.mruOffset.Name = "mruOffset";
      this.mruOffset.UseVisualStyleBackColor = true;
      // 
      // label36
      // 
      resources.ApplyResources(this.label36, "label36");
      this.label36.Name = "label36";
      // 
      // label35
      // 
      resources.ApplyResources(this.label35, "label35");
      this.label35.Name = "label35";
      // 
      // label33
      // 
      resources.ApplyResources(this.label33, "label33");
      this.label33.Name = "label33";
      // 
      // label34
      // 
      resources.ApplyResources(this.label34, "label34");
      this.label34.Name = "label34";
      // 
      // label30
      // 
      resources.ApplyResources(this.label30, "label30");
      this.label30.Name = "label30";
      // 
      // label31
      // 
      resources.ApplyResources(this.label31, "label31");
      this.label31.Name = "label31";
      // 
      // label32
      // 
      resources.ApplyResources(this.label32, "label32");
      this.label32.Name = "label32";
      // 
      // mruAlphaXUpDown
      // 
      this.mruAlphaXUpDown.DecimalPlaces = 1;
      this.mruAlphaXUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.mruAlphaXUpDown, "mruAlphaXUpDown");
      this.mruAlphaXUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
      this.mruAlphaXUpDown.Name = "mruAlphaXUpDown";
      this.mruAlphaXUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.mruAlphaXUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // mruAlphaYUpDown
      // 
      this.mruAlphaYUpDown.DecimalPlaces = 1;
      this.mruAlphaYUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.mruAlphaYUpDown, "mruAlphaYUpDown");
      this.mruAlphaYUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
      this.mruAlphaYUpDown.Name = "mruAlphaYUpDown";
      this.mruAlphaYUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.mruAlphaYUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // mruAlphaZUpDown
      // 
      this.mruAlphaZUpDown.DecimalPlaces = 1;
      this.mruAlphaZUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.mruAlphaZUpDown, "mruAlphaZUpDown");
      this.mruAlphaZUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
      this.mruAlphaZUpDown.Name = "mruAlphaZUpDown";
      this.mruAlphaZUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.mruAlphaZUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // label16
      // 
      resources.ApplyResources(this.label16, "label16");
      this.label16.Name = "label16";
      // 
      // label17
      // 
      resources.ApplyResources(this.label17, "label17");
      this.label17.Name = "label17";
      // 
      // label15
      // 
      resources.ApplyResources(this.label15, "label15");
      this.label15.Name = "label15";
      // 
      // mruZUpDown
      // 
      this.mruZUpDown.DecimalPlaces = 2;
      this.mruZUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.mruZUpDown, "mruZUpDown");
      this.mruZUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.mruZUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.mruZUpDown.Name = "mruZUpDown";
      this.mruZUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.mruZUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // mruXUpDown
      // 
      this.mruXUpDown.DecimalPlaces = 2;
      this.mruXUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.mruXUpDown, "mruXUpDown");
      this.mruXUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.mruXUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.mruXUpDown.Name = "mruXUpDown";
      this.mruXUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.mruXUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // mruYUpDown
      // 
      this.mruYUpDown.DecimalPlaces = 2;
      this.mruYUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      resources.ApplyResources(this.mruYUpDown, "mruYUpDown");
      this.mruYUpDown.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.mruYUpDown.Minimum = new decimal(new int[] {
            200,
            0,
            0,
            -2147483648});
      this.mruYUpDown.Name = "mruYUpDown";
      this.mruYUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
      this.mruYUpDown.Leave += new System.EventHandler(this.upDown_ValueChanged);
      // 
      // InstrumentPositionForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.tabControl1);
      this.Name = "InstrumentPositionForm";
      this.Controls.SetChildIndex(this.tabControl1, 0);
      this.Controls.SetChildIndex(this.ButtonHelp, 0);
      this.Controls.SetChildIndex(this.ButtonCancel, 0);
      this.Controls.SetChildIndex(this.ButtonApply, 0);
      this.Controls.SetChildIndex(this.ButtonOk, 0);
      this.tabControl1.ResumeLayout(false);
      this.transducer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.transducerZUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerAlphaXUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerAlphaYUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerAlphaZUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerXUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.transducerYUpDown)).EndInit();
      this.gpsOffset.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gpsZUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gpsXUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gpsYUpDown)).EndInit();
      this.mruOffset.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.mruAlphaXUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruAlphaYUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruAlphaZUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruZUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruXUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mruYUpDown)).EndInit();
      this.ResumeLayout( false );

    }
    #endregion

    // Private member variables.
    private System.Windows.Forms.TabControl tabControl1;
    /// <summary>
    /// The transducer and MRU pages each hold six up-downs (X, Y, Z and three alpha angles), while
    /// the GPS page holds only X, Y and Z.
    /// </summary>
    private System.Windows.Forms.TabPage transducer;
    private System.Windows.Forms.TabPage gpsOffset;
    private System.Windows.Forms.TabPage mruOffset;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Service to manage OwnShip position...
    /// </summary>
    private IParameterProvider ownShip;

    /// <summary>
    /// The X/Y/Z offset controls are set in InitializeComponent to the range -200 to 200, with two
    /// decimals and a step of 0.1. The designer's decimal array {1,0,0,65536} has scale 1 in bits
    /// 16–23, giving 1/10; a sign bit of -2147483648 on 200 gives -200.
    /// </summary>
    private System.Windows.Forms.NumericUpDown transducerXUpDown;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.NumericUpDown transducerYUpDown;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown gpsXUpDown;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.NumericUpDown gpsYUpDown;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.NumericUpDown mruXUpDown;
    private System.Windows.Forms.NumericUpDown mruYUpDown;
    /// <summary>
    /// The alpha controls have Minimum -100, show one decimal and step by 0.1, and their Maximum
    /// stays at the NumericUpDown default of 100.
    /// </summary>
    private System.Windows.Forms.NumericUpDown transducerAlphaXUpDown;
    private System.Windows.Forms.NumericUpDown transducerAlphaYUpDown;
    private System.Windows.Forms.NumericUpDown transducerAlphaZUpDown;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.NumericUpDown transducerZUpDown;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.NumericUpDown gpsZUpDown;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.NumericUpDown mruZUpDown;
    private System.Windows.Forms.NumericUpDown mruAlphaXUpDown;
    private System.Windows.Forms.NumericUpDown mruAlphaYUpDown;
    private System.Windows.Forms.NumericUpDown mruAlphaZUpDown;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.Label label23;
    private System.Windows.Forms.Label label24;
    private System.Windows.Forms.Label label25;
    private System.Windows.Forms.Label label26;
    private System.Windows.Forms.Label label27;
    private System.Windows.Forms.Label label28;
    private System.Windows.Forms.Label label29;
    private System.Windows.Forms.Label label30;
    private System.Windows.Forms.Label label31;
    private System.Windows.Forms.Label label32;
    private System.Windows.Forms.Label label33;
    private System.Windows.Forms.Label label34;
    private System.Windows.Forms.Label label35;
    private System.Windows.Forms.Label label36;
    private System.Windows.Forms.Label label37;
    private System.Windows.Forms.Label label38;
    private System.Windows.Forms.Label label8;

    /// <summary>
    /// If the located service is not an IParameterProvider, the as cast leaves ownShip null. Each
    /// fill then throws inside its own try and is logged, so the form opens with the designer
    /// defaults.
    /// </summary>
    protected override void AcquireServices(ServiceLocator locator, object[] parameters)
    {
      ownShip = locator.LocateService(typeof(IOwnShipSubscription)) as IParameterProvider;
      //fill the controls
      // Each control is filled on its own, so a value that fails leaves the others filled. Any
      // number type converts, and a value outside the control's Minimum/Maximum widens them, so
      // OK and Apply write back what was stored.
      Action<System.Windows.Forms.NumericUpDown, string> fill = delegate(System.Windows.Forms.NumericUpDown upDown, string name)
      {
        try
        {
          // Convert.ToDecimal accepts any numeric type the provider returns, and a null object
          // converts to 0.
          decimal value = Convert.ToDecimal(ownShip.GetParameter(name));
          // The range is widened before Value is set because setting Value outside Minimum/Maximum
          // throws. For example, a stored TransducerOffsetX of 250.5 keeps Minimum at -200, raises
          // Maximum to 250.5 and then sets Value to 250.5.
          upDown.Minimum = Math.Min(upDown.Minimum, value);
          upDown.Maximum = Math.Max(upDown.Maximum, value);
          upDown.Value = value;
        }
        catch(Exception ex)
        {
          MsgLog.LogDebugMessage(Name + " failed to get installation data. " + ex.Message);
        }
      };
      fill(transducerXUpDown, "TransducerOffsetX");
      fill(transducerYUpDown, "TransducerOffsetY");
      fill(transducerZUpDown, "TransducerOffsetZ");
      fill(transducerAlphaXUpDown, "TransducerAlphaX");
      fill(transducerAlphaYUpDown, "TransducerAlphaY");
      fill(transducerAlphaZUpDown, "TransducerAlphaZ");
      fill(gpsXUpDown, "GPSOffsetX");
      fill(gpsYUpDown, "GPSOffsetY");
      fill(gpsZUpDown, "GPSOffsetZ");
      fill(mruXUpDown, "MRUOffsetX");
      fill(mruYUpDown, "MRUOffsetY");
      fill(mruZUpDown, "MRUOffsetZ");
      fill(mruAlphaXUpDown, "MRUAlphaX");
      fill(mruAlphaYUpDown, "MRUAlphaY");
      fill(mruAlphaZUpDown, "MRUAlphaZ");
      // Setting Value (and possibly the range) fires ValueChanged, which enables Apply while the
      // controls are filled. Disabling it here means Apply starts off until the user touches a
      // control.
      ButtonApply.Enabled = false;
    }
    
    /// <summary>
    /// Once this runs, AcceptChanges hits a null reference on its first write, and that is caught
    /// and logged.
    /// </summary>
    protected override void ReleaseServices()
    {
      ownShip = null;
    }

    /// <summary>
    /// The writes happen in a fixed order, and an exception stops the remaining ones, so the values
    /// written before the failure stay set. The decimal-to-double cast can turn a value such as 0.1
    /// into the nearest double. The method returns false whether the writes succeed or fail.
    /// </summary>
    protected override bool AcceptChanges()
    {
      //what have changed, save it
      try
      {
        ownShip.SetParameter("TransducerOffsetX", (double)transducerXUpDown.Value);
        ownShip.SetParameter("TransducerOffsetY", (double)transducerYUpDown.Value);
        ownShip.SetParameter("TransducerOffsetZ", (double)transducerZUpDown.Value);
        ownShip.SetParameter("TransducerAlphaX", (double)transducerAlphaXUpDown.Value);
        ownShip.SetParameter("TransducerAlphaY", (double)transducerAlphaYUpDown.Value);
        ownShip.SetParameter("TransducerAlphaZ", (double)transducerAlphaZUpDown.Value);
        ownShip.SetParameter("GPSOffsetX", (double)gpsXUpDown.Value);
        ownShip.SetParameter("GPSOffsetY", (double)gpsYUpDown.Value);
        ownShip.SetParameter("GPSOffsetZ", (double)gpsZUpDown.Value);
        ownShip.SetParameter("MRUOffsetX", (double)mruXUpDown.Value);
        ownShip.SetParameter("MRUOffsetY", (double)mruYUpDown.Value);
        ownShip.SetParameter("MRUOffsetZ", (double)mruZUpDown.Value);
        ownShip.SetParameter("MRUAlphaX", (double)mruAlphaXUpDown.Value);
        ownShip.SetParameter("MRUAlphaY", (double)mruAlphaYUpDown.Value);
        ownShip.SetParameter("MRUAlphaZ", (double)mruAlphaZUpDown.Value);
      }
      catch(Exception ex)
      {
        MsgLog.LogDebugMessage(Name + " failed to set installation data. " + ex.Message);
      }
      return false;
    }

    #region IParameterSubscriber2 Members

    public void NotifyAttributeChanged(int lCookie, string bstrAttribName, object vAttribValue, object pIUnkParam)
    {
    }

    public void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam)
    {
    }

    #endregion

    /// <summary>
    /// One handler serves both ValueChanged and Leave for all fifteen up-downs. Leave fires even
    /// when nothing changed, so just tabbing through a control enables Apply.
    /// </summary>
    private void upDown_ValueChanged(object sender, EventArgs e)
    {
      ButtonApply.Enabled = true;
    }

    private void tabControl1_SelectedIndexChanged( object sender, EventArgs e )
    {
    }
  }
}
