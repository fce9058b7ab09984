/*
 * A small, always-on-top, centered window showing a localized loading message beside an image. Msg
 * replaces the text, and LoadForm shows the window without blocking while ignoring any exception
 * from Show. The button is also the Accept and Cancel button, so Enter, Escape or a click closes
 * the window.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SystemFramework.Dictionary;


namespace CommonForms
{
	public class Wait : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.Button button1;
		private System.ComponentModel.Container components = null;
		private static Assembly asm=Assembly.LoadFrom(SystemFramework.Global.ResourceDll);
		private Dictionary Dictionary = new Dictionary(asm, SystemFramework.Global.LanguageTag);
		
		public Wait()
		{
			InitializeComponent();
			// Replaces the designer text with the dictionary entry for the current language.
			lblMsg.Text=Dictionary["LoadingData"];
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		public string Msg
		{
			set
			{
				lblMsg.Text=value;
			}
		}
		public void LoadForm()
		{
			try
			{
				this.Show();
			}
			catch{}
		}

		#region WinForm设计工具生成的代码 
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Wait));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblMsg = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(52, 15);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(34, 36);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// lblMsg
			// 
			this.lblMsg.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.lblMsg.Location = new System.Drawing.Point(92, 28);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(284, 20);
			this.lblMsg.TabIndex = 1;
			this.lblMsg.Text = "正在加载数据,请稍候...";
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Location = new System.Drawing.Point(48, 28);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(40, 16);
			this.button1.TabIndex = 2;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// Wait
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.CancelButton = this.button1;
			this.ClientSize = new System.Drawing.Size(390, 103);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.lblMsg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Wait";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "请稍候...";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
