/*
 * Lets the user edit a clock's title, two player names, two times in minutes, which side plays
 * white and two colours on a fixed-size dialog. The caller first passes the settings object to
 * Settings, which copies its fields into the controls. The colour buttons change only the sample
 * label. The OK button copies every control back into that same object and closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChessClock
{
	/// <summary>
	/// Modal setup dialog. It edits the ApplicationSettings object that FMain hands it, in place,
	/// so that FMain can save and show the same object once the dialog is closed.
	/// </summary>
	public class FSetup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbTitle;
		private System.Windows.Forms.TextBox tbLeftName;
		private System.Windows.Forms.TextBox tbRightName;
		private System.Windows.Forms.NumericUpDown nudLeftTime;
		private System.Windows.Forms.NumericUpDown nudRightTime;
		private System.Windows.Forms.CheckBox cbLeftWhite;
		private System.Windows.Forms.Label lSample;
		private System.Windows.Forms.Button bBackColor;
		private System.Windows.Forms.Button bForeColor;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button button1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Null until Settings runs, and the OK handler dereferences it, so Settings must be called
		/// before the dialog can be confirmed.
		/// </summary>
		private ApplicationSettings m_settings;

		public FSetup()
		{
			InitializeComponent();
		}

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
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.tbTitle = new System.Windows.Forms.TextBox();
			this.tbLeftName = new System.Windows.Forms.TextBox();
			this.tbRightName = new System.Windows.Forms.TextBox();
			this.nudLeftTime = new System.Windows.Forms.NumericUpDown();
			this.nudRightTime = new System.Windows.Forms.NumericUpDown();
			this.cbLeftWhite = new System.Windows.Forms.CheckBox();
			this.lSample = new System.Windows.Forms.Label();
			this.bBackColor = new System.Windows.Forms.Button();
			this.bForeColor = new System.Windows.Forms.Button();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudLeftTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRightTime)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 20);
			this.label1.Text = "&Title:";
			// 
			// tbTitle
			// 
			this.tbTitle.Location = new System.Drawing.Point(112, 16);
			this.tbTitle.Name = "tbTitle";
			this.tbTitle.Size = new System.Drawing.Size(224, 20);
			this.tbTitle.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 20);
			this.label2.Text = "&Left player:";
			// 
			// tbLeftName
			// 
			this.tbLeftName.Location = new System.Drawing.Point(112, 48);
			this.tbLeftName.Name = "tbLeftName";
			this.tbLeftName.Size = new System.Drawing.Size(152, 20);
			this.tbLeftName.TabIndex = 2;
			// 
			// nudLeftTime
			// 
			this.nudLeftTime.Location = new System.Drawing.Point(272, 48);
			this.nudLeftTime.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.nudLeftTime.Name = "nudLeftTime";
			this.nudLeftTime.Size = new System.Drawing.Size(64, 20);
			this.nudLeftTime.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 20);
			this.label3.Text = "&Right player:";
			// 
			// tbRightName
			// 
			this.tbRightName.Location = new System.Drawing.Point(112, 80);
			this.tbRightName.Name = "tbRightName";
			this.tbRightName.Size = new System.Drawing.Size(152, 20);
			this.tbRightName.TabIndex = 4;
			// 
			// nudRightTime
			// 
			this.nudRightTime.Location = new System.Drawing.Point(272, 80);
			this.nudRightTime.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.nudRightTime.Name = "nudRightTime";
			this.nudRightTime.Size = new System.Drawing.Size(64, 20);
			this.nudRightTime.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(272, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.Text = "minutes";
			// 
			// cbLeftWhite
			// 
			this.cbLeftWhite.Location = new System.Drawing.Point(112, 120);
			this.cbLeftWhite.Name = "cbLeftWhite";
			this.cbLeftWhite.Size = new System.Drawing.Size(224, 20);
			this.cbLeftWhite.TabIndex = 6;
			this.cbLeftWhite.Text = "Left player plays &white";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 152);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 20);
			this.label5.Text = "Colors:";
			// 
			// lSample
			// 
			this.lSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lSample.Location = new System.Drawing.Point(112, 152);
			this.lSample.Name = "lSample";
			this.lSample.Size = new System.Drawing.Size(224, 24);
			this.lSample.Text = "Chess Clock";
			this.lSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// bBackColor
			// 
			this.bBackColor.Location = new System.Drawing.Point(112, 184);
			this.bBackColor.Name = "bBackColor";
			this.bBackColor.Size = new System.Drawing.Size(108, 23);
			this.bBackColor.TabIndex = 7;
			this.bBackColor.Text = "&Back color...";
			this.bBackColor.Click += new System.EventHandler(this.bBackColor_Click);
			// 
			// bForeColor
			// 
			this.bForeColor.Location = new System.Drawing.Point(228, 184);
			this.bForeColor.Name = "bForeColor";
			this.bForeColor.Size = new System.Drawing.Size(108, 23);
			this.bForeColor.TabIndex = 8;
			this.bForeColor.Text = "&Fore color...";
			this.bForeColor.Click += new System.EventHandler(this.bForeColor_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(261, 224);
			this.button1.Name = "button1";
			this.button1.TabIndex = 0;
			this.button1.Text = "&OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// FSetup
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(344, 256);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbTitle);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbLeftName);
			this.Controls.Add(this.nudLeftTime);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbRightName);
			this.Controls.Add(this.nudRightTime);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbLeftWhite);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.lSample);
			this.Controls.Add(this.bBackColor);
			this.Controls.Add(this.bForeColor);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FSetup";
			this.Text = "Setup";
			((System.ComponentModel.ISupportInitialize)(this.nudLeftTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRightTime)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Keeps the object itself, not a copy, so that OK changes what FMain holds. The sample
		/// label holds the two colours while the dialog is open.
		/// </summary>
		public void Settings(ref ApplicationSettings settings)
		{
			m_settings=settings;

			tbTitle.Text=m_settings.title;
			tbLeftName.Text=m_settings.lusername;
			tbRightName.Text=m_settings.rusername;
			// The spin boxes allow 0 to 999, so a stored time outside that range makes the Value
			// setter throw.
			nudLeftTime.Value=m_settings.ltime;
			nudRightTime.Value=m_settings.rtime;
			cbLeftWhite.Checked=m_settings.lwhite;
			lSample.BackColor=m_settings.backcolor.Color;
			lSample.ForeColor=m_settings.forecolor.Color;
		}

		private void bBackColor_Click(object sender, System.EventArgs e)
		{
			// The one colour dialog starts at the sample's current colour, so cancelling it leaves
			// the label, and later the saved colour, unchanged.
			colorDialog1.Color=lSample.BackColor;
			if(colorDialog1.ShowDialog()==DialogResult.OK)
				lSample.BackColor=colorDialog1.Color;
		}

		private void bForeColor_Click(object sender, System.EventArgs e)
		{
			// Same pattern as the back colour: it is seeded from the label and written back only
			// on OK.
			colorDialog1.Color=lSample.ForeColor;
			if(colorDialog1.ShowDialog()==DialogResult.OK)
				lSample.ForeColor=colorDialog1.Color;
		}

		/// <summary>
		/// Writes the controls back only here: closing the window any other way keeps the settings
		/// as they were. Times are whole minutes.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			m_settings.title=tbTitle.Text;
			m_settings.lusername=tbLeftName.Text;
			m_settings.rusername=tbRightName.Text;
			// Value is a decimal, and the cast to int drops any fraction.
			m_settings.ltime=(int)nudLeftTime.Value;
			m_settings.rtime=(int)nudRightTime.Value;
			m_settings.lwhite=cbLeftWhite.Checked;
			// The colours come from the sample label, which holds whatever the colour buttons
			// picked while the dialog was open.
			m_settings.backcolor.Color=lSample.BackColor;
			m_settings.forecolor.Color=lSample.ForeColor;
			this.Close();
		}
	}
}
