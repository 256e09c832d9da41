/*
 * A fixed help dialog that shows instructions in a read-only-looking multiline text box, with an
 * OK button that closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChessClock
{
	public class FHelp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private System.ComponentModel.Container components = null;

		public FHelp()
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
			this.button1 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(336, 192);
			this.button1.Name = "button1";
			this.button1.TabIndex = 0;
			this.button1.Text = "&OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(8, 16);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(400, 168);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "Instructions:\r\n<SPACE> - Press to start clock. Press again to switch player count" +
				"-down.\r\n<PAUSE> - Pauses game. Press again to continue. \r\n\r\nFeatures:\r\n- Sc" +
				"ale to size.\r\n- Different sound for each player.\r\n- Show number of moves.\r\n- Ea" +
				"ch player can have different time.\r\n- Both times are alignmed to max. time.\r\n-" +
				" Title can be customized.\r\n- Player names can be shown and saved.\r\n- Fullscreen" +
				" mode.\r\n- Colors can be customized.\r\n\r\nChess Clock from www.clockmaker.example\r" +
				"\nCopyright 2004";
			// 
			// FHelp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(418, 224);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FHelp";
			this.Text = "Help";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Close on a form shown with ShowDialog only hides it; Help_Click disposes it afterwards.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
		this.Close();
		}
	}
}
