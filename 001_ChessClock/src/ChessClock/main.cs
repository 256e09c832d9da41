/*
 * Runs a two-sided chess clock window: each half shows one player's dial and name, and a
 * one-second timer subtracts 1/60 minute from whichever side m_bl marks as running. Space starts
 * the clock and then hands the turn over, Pause toggles the timer, and each handover plays an
 * embedded WAV resource through winmm. Settings are read from ApplicationSettings.xml at startup
 * and applied by ShowSettings. The setup dialog edits them, after which they are saved and the
 * clock is reset. AutoTicks rescales fonts and tick counts whenever the form is resized or
 * settings change. Clicking the form toggles a borderless fullscreen mode, marked by Menu being
 * null.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using melneNor.Instruments;

/// <summary>
/// Imports winmm's sndPlaySound with a byte-array argument, so PlaySound can pass an in-memory WAV
/// image instead of a file name.
/// </summary>
public class Win32API
{
	//required for playing sounds from a stream
	[DllImport("winmm.dll", EntryPoint="sndPlaySound")]
	public static extern bool sndPlaySound(Byte[] pbyte, int param);
}

namespace ChessClock
{
	public class FMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private Inst360 il;
		private melneNor.Instruments.Inst360 ir;
		private System.Windows.Forms.Label ll;
		private System.Windows.Forms.Label lr;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Timer t;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Minutes left for the left and right player; fractional, since each tick takes off 1/60.
		/// </summary>
		private float m_lm;
		private float m_rm;
		/// <summary>
		/// True while the left player's clock is the one counting down.
		/// </summary>
		private bool m_bl;
		/// <summary>
		/// Set by Start and cleared by Reset; Space and Pause do nothing to a game that has not
		/// been started.
		/// </summary>
		private bool m_started;
		/// <summary>
		/// 0 while play goes on, 1 when the left time has run out, 2 when the right has.
		/// </summary>
		private int m_winner;
		private System.Windows.Forms.MenuItem miSetup;
		private System.Windows.Forms.MenuItem miStart;
		private System.Windows.Forms.Label lwinner;
		private ApplicationSettings m_settings;
		/// <summary>
		/// Set by ReadSettings when no settings could be loaded, so FMain_Load opens setup.
		/// </summary>
		private bool m_show_setup;
		private System.Windows.Forms.Label lMoves;
		private int m_moves;
		/// <summary>
		/// Name label sizes for the idle and highlighted state; AutoTicks rescales both with the
		/// dial.
		/// </summary>
		private float m_namefontsizenormal;
		private float m_namefontsizeraised;
		private System.Windows.Forms.MenuItem miReset;
		private System.Windows.Forms.MenuItem miPause;
		private System.Windows.Forms.MenuItem miHelp;
		/// <summary>
		/// Pinned handle for the WAV buffer now playing; it is freed when the next sound starts.
		/// </summary>
		private GCHandle m_wav;
		
		public FMain()
		{
		InitializeComponent();

			m_show_setup=false;

			m_lm=m_rm=5;
			m_bl=true;
			m_winner=0;
			m_started=false;
			m_moves=0;
			m_namefontsizenormal=24;
			m_namefontsizeraised=30;

			// Created before ReadSettings so its fallback branch has an object to fill in.
			m_settings=new ApplicationSettings();

			ReadSettings();
			ShowSettings();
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
		this.components = new System.ComponentModel.Container();
		this.panel1 = new System.Windows.Forms.Panel();
		this.lr = new System.Windows.Forms.Label();
		this.ll = new System.Windows.Forms.Label();
		this.il = new melneNor.Instruments.Inst360();
		this.ir = new melneNor.Instruments.Inst360();
		this.mainMenu1 = new System.Windows.Forms.MainMenu();
		this.miStart = new System.Windows.Forms.MenuItem();
		this.miSetup = new System.Windows.Forms.MenuItem();
		this.miReset = new System.Windows.Forms.MenuItem();
		this.miPause = new System.Windows.Forms.MenuItem();
		this.miHelp = new System.Windows.Forms.MenuItem();
		this.t = new System.Windows.Forms.Timer(this.components);
		this.lwinner = new System.Windows.Forms.Label();
		this.lMoves = new System.Windows.Forms.Label();
		this.panel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// panel1
		// 
		this.panel1.Controls.Add(this.lr);
		this.panel1.Controls.Add(this.ll);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
		this.panel1.Location = new System.Drawing.Point(0, 0);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(680, 56);
		this.panel1.TabIndex = 0;
		// 
		// lr
		// 
		this.lr.Font = new System.Drawing.Font("Book Antiqua", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lr.Location = new System.Drawing.Point(352, 10);
		this.lr.Name = "lr";
		this.lr.Size = new System.Drawing.Size(312, 48);
		this.lr.TabIndex = 1;
		this.lr.Text = "Right Player";
		this.lr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// ll
		// 
		this.ll.Font = new System.Drawing.Font("Book Antiqua", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.ll.Location = new System.Drawing.Point(0, 10);
		this.ll.Name = "ll";
		this.ll.Size = new System.Drawing.Size(336, 48);
		this.ll.TabIndex = 0;
		this.ll.Text = "Left Player";
		this.ll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// il
		// 
		this.il.BackColor = System.Drawing.Color.Goldenrod;
		this.il.Dock = System.Windows.Forms.DockStyle.Left;
		this.il.Location = new System.Drawing.Point(0, 56);
		this.il.Name = "il";
		this.il.Size = new System.Drawing.Size(336, 350);
		this.il.TabIndex = 1;
		this.il.XtraColor = System.Drawing.Color.Goldenrod;
		this.il.XtraDefaultValue = 5;
		this.il.XtraFlatLayout = true;
		this.il.XtraMaxAngle = 120;
		this.il.XtraMaxValue = 5F;
		this.il.XtraMinAngle = -120;
		this.il.XtraMinValue = 0F;
		this.il.XtraNeedleColor = System.Drawing.Color.Black;
		this.il.XtraNTicks = 6;
		this.il.XtraSubTicks = 10;
		this.il.XtraSubTitle = "Minutes";
		this.il.XtraSubTitleFont = new System.Drawing.Font("Book Antiqua", 12F);
		this.il.XtraTickColor = System.Drawing.Color.Black;
		this.il.XtraTickFont = new System.Drawing.Font("Book Antiqua", 18F);
		this.il.XtraTickLabels = null;
		this.il.XtraTitle = "Time left";
		this.il.XtraTitleFont = new System.Drawing.Font("Book Antiqua", 18F);
		// 
		// ir
		// 
		this.ir.BackColor = System.Drawing.SystemColors.Control;
		this.ir.Dock = System.Windows.Forms.DockStyle.Right;
		this.ir.Location = new System.Drawing.Point(336, 56);
		this.ir.Name = "ir";
		this.ir.Size = new System.Drawing.Size(344, 350);
		this.ir.TabIndex = 2;
		this.ir.XtraColor = System.Drawing.Color.Goldenrod;
		this.ir.XtraDefaultValue = 5;
		this.ir.XtraFlatLayout = true;
		this.ir.XtraMaxAngle = 120;
		this.ir.XtraMaxValue = 5F;
		this.ir.XtraMinAngle = -120;
		this.ir.XtraMinValue = 0F;
		this.ir.XtraNeedleColor = System.Drawing.Color.Black;
		this.ir.XtraNTicks = 6;
		this.ir.XtraSubTicks = 10;
		this.ir.XtraSubTitle = "Minutes";
		this.ir.XtraSubTitleFont = new System.Drawing.Font("Book Antiqua", 12F);
		this.ir.XtraTickColor = System.Drawing.Color.Black;
		this.ir.XtraTickFont = new System.Drawing.Font("Book Antiqua", 18F);
		this.ir.XtraTickLabels = null;
		this.ir.XtraTitle = "Time left";
		this.ir.XtraTitleFont = new System.Drawing.Font("Book Antiqua", 18F);
		// 
		// mainMenu1
		// 
		this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.miStart,
																				  this.miSetup,
																				  this.miReset,
																				  this.miPause,
																				  this.miHelp});
		// 
		// miStart
		// 
		this.miStart.Index = 0;
		this.miStart.Text = "&Start";
		this.miStart.Click += new System.EventHandler(this.Start_Click);
		// 
		// miSetup
		// 
		this.miSetup.Index = 1;
		this.miSetup.Text = "Set&up";
		this.miSetup.Click += new System.EventHandler(this.Setup_Click);
		// 
		// miReset
		// 
		this.miReset.Index = 2;
		this.miReset.Text = "&Reset";
		this.miReset.Click += new System.EventHandler(this.Reset_Click);
		// 
		// miPause
		// 
		this.miPause.Index = 3;
		this.miPause.Text = "&Pause";
		this.miPause.Click += new System.EventHandler(this.Pause_Click);
		// 
		// miHelp
		// 
		this.miHelp.Index = 4;
		this.miHelp.Text = "&Help";
		this.miHelp.Click += new System.EventHandler(this.Help_Click);
		// 
		// t
		// 
		this.t.Interval = 1000;
		this.t.Tick += new System.EventHandler(this.t_Tick);
		// 
		// lwinner
		// 
		this.lwinner.AutoSize = true;
		this.lwinner.BackColor = System.Drawing.Color.White;
		this.lwinner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.lwinner.Font = new System.Drawing.Font("Book Antiqua", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lwinner.Location = new System.Drawing.Point(48, 216);
		this.lwinner.Name = "lwinner";
		this.lwinner.Size = new System.Drawing.Size(227, 42);
		this.lwinner.TabIndex = 3;
		this.lwinner.Text = "The Winner !!!";
		this.lwinner.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.lwinner.Visible = false;
		// 
		// lMoves
		// 
		this.lMoves.AutoSize = true;
		this.lMoves.Font = new System.Drawing.Font("Book Antiqua", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lMoves.Location = new System.Drawing.Point(328, 64);
		this.lMoves.Name = "lMoves";
		this.lMoves.Size = new System.Drawing.Size(28, 42);
		this.lMoves.TabIndex = 4;
		this.lMoves.Text = "0";
		this.lMoves.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// FMain
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.Goldenrod;
		this.ClientSize = new System.Drawing.Size(680, 406);
		this.Controls.Add(this.lMoves);
		this.Controls.Add(this.lwinner);
		this.Controls.Add(this.ir);
		this.Controls.Add(this.il);
		this.Controls.Add(this.panel1);
		this.KeyPreview = true;
		this.Menu = this.mainMenu1;
		this.Name = "FMain";
		this.Text = "Chess Clock";
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FMain_KeyDown);
		this.Resize += new System.EventHandler(this.FMain_Resize);
		this.Click += new System.EventHandler(this.FMain_Click);
		this.Load += new System.EventHandler(this.FMain_Load);
		this.panel1.ResumeLayout(false);
		this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
		Application.Run(new FMain());
		}

		private void FMain_Resize(object sender, System.EventArgs e)
		{
			// Each half takes half the client width, so a player's dial and name stay in line.
			ll.Width=ClientSize.Width/2;
			lr.Left=ClientSize.Width/2;
			lr.Width=ClientSize.Width/2;

			il.Width=ClientSize.Width/2;
			ir.Width=ClientSize.Width/2;

			// AutoTicks reads m_settings, so it is skipped while that is still null.
			if(m_settings!=null)
				AutoTicks();
		}

		private void ShowWinner(bool left)
		{
			// Centres the label over the chosen half: a quarter or three quarters of the width,
			// minus half the label width; its top edge sits at mid height.
			lwinner.Left=left?ClientSize.Width/4:3*ClientSize.Width/4;
			lwinner.Left-=lwinner.Size.Width/2;
			lwinner.Top=ClientSize.Height/2;

			lwinner.Visible=true;
		}

		private void t_Tick(object sender, System.EventArgs e)
		{
			if(m_bl)
			{
				// Passing "font is normal" as the raised flag toggles the running side between
				// raised name with gray needle and normal name with fore-colour needle, so it
				// blinks once a second.
				ShowActive(ll.Font.Size==m_namefontsizenormal, false);
				// One tick per second takes 1/60 minute, so 5 minutes reach zero after about 300
				// ticks.
				m_lm-=1.0f/60.0f;
				m_winner=m_lm<=0?1:0;
				il.MoveTo(m_lm);
			}

			if(!m_bl)
			{
				ShowActive(false, lr.Font.Size==m_namefontsizenormal);
				m_rm-=1.0f/60.0f;
				m_winner=m_rm<=0?2:0;
				ir.MoveTo(m_rm);
			}

			if(m_winner!=0)
			{
				// The label goes over the player who still has time: code 2 (right ran out) puts
				// it on the left half.
				ShowWinner(m_winner==2);
				PlaySound("ChessClock.DONE.WAV");
				// m_started stays true, so Space cannot start the clock again until Reset.
				t.Enabled=false;
			}
		}

		private void Start_Click(object sender, System.EventArgs e)
		{
			lwinner.Visible=false;

			m_started=true;
			// The same item starts and stops; title and menu text change only while the menu is
			// shown, not in fullscreen.
			t.Enabled=!t.Enabled;

			if(Menu!=null)
			{
				miStart.Text=t.Enabled?"&Stop":"&Start";
				Text=t.Enabled?"Chess Clock - Running...":"Chess Clock - PAUSED";
			}
		}

		private void ShowActive(bool l, bool r)
		{
			// New Font objects are needed because a Font's size cannot be changed.
			ll.Font=new Font(ll.Font.FontFamily, l?m_namefontsizeraised:m_namefontsizenormal, FontStyle.Bold);
			lr.Font=new Font(lr.Font.FontFamily, r?m_namefontsizeraised:m_namefontsizenormal, FontStyle.Bold);
			il.XtraNeedleColor=l?Color.Gray:m_settings.forecolor.Color;
			ir.XtraNeedleColor=r?Color.Gray:m_settings.forecolor.Color;
		}

		private void PlaySound(String wavres)
		{
			Assembly a=Assembly.GetExecutingAssembly();

			Stream s		= a.GetManifestResourceStream(wavres);
			Byte[] wav	= new Byte[s.Length];
			s.Read(wav,0,(int)s.Length);

			// The stream is assumed to exist; a wrong resource name makes s null.
			// Playback reads the array after the call returns, so it stays pinned until the next
			// sound, which stops this one, has started.
			GCHandle played=m_wav;
			m_wav=GCHandle.Alloc(wav, GCHandleType.Pinned);
			Win32API.sndPlaySound(wav, 5);  
			if(played.IsAllocated)
				played.Free();
		}

		private void FMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Space:
					// While stopped, Space only starts a fresh game; after a pause or a finished
					// game it does nothing.
					if(!t.Enabled)
					{
						if(!m_started)
							Start_Click(null, null);
					}
					else
					{
						// Hands the turn to the other side; the move count rises each time the
						// turn passes to the right player.
						m_bl=!m_bl;
						if(!m_bl)
							lMoves.Text=(++m_moves).ToString();					
						// Plays the sound for the side that is now running.
						PlaySound(m_bl?"ChessClock.LEFT.WAV":"ChessClock.RIGHT.WAV");
						// Both names return to normal size so the blinking in t_Tick starts fresh
						// on the new side.
						ShowActive(false, false);
					}
					break;
				case Keys.Pause:
					Pause_Click(null, null);
					break;
			}
		}	

		private void Setup_Click(object sender, System.EventArgs e)
		{
			FSetup setup=new FSetup();
			// The dialog gets m_settings by reference; whatever it holds afterwards is saved,
			// applied and followed by a full reset, so changing setup ends any running game.
			setup.Settings(ref m_settings);
			setup.ShowDialog();
			setup.Dispose();

			WriteSettings();
			ShowSettings();
			Reset_Click(null, null);
		}

		private void Reset_Click(object sender, System.EventArgs e)
		{
			lwinner.Visible=false;
			m_winner=0;
			m_started=false;
			t.Enabled=false;
			miStart.Text="&Start";
			// Times, starting side and title come back from settings, and m_started is cleared so
			// Space can start again.
			m_lm=m_settings.ltime;
			m_rm=m_settings.rtime;
			m_bl=m_settings.lwhite;
			il.MoveTo(m_lm);
			ir.MoveTo(m_rm);
			ll.ForeColor=m_settings.forecolor.Color;
			lr.ForeColor=m_settings.forecolor.Color;
			m_moves=0;
			lMoves.Text=m_moves.ToString();
			Text=m_settings.title;
		}

		private void Pause_Click(object sender, System.EventArgs e)
		{
			if(!m_started)
				return;
			
			// Highlights the running side while stopped; once the timer resumes, the blinking in
			// t_Tick takes over.
			ShowActive(m_bl, !m_bl);
			t.Enabled=!t.Enabled;			

			if(Menu!=null)
			{
				if(t.Enabled)
					Text="Chess Clock - Running...";
				else
					Text="Chess Clock - PAUSED";
			}
		}

		private void Help_Click(object sender, System.EventArgs e)
		{
			FHelp help=new FHelp();
			help.ShowDialog();
			help.Dispose();
		}

		#region STORE APP. SETTINGS

		private void WriteSettings()
		{		
			XmlSerializer serializer = new XmlSerializer(typeof(ApplicationSettings));
			// A relative path, so the file goes to the current working directory, where
			// ReadSettings also looks.
			TextWriter writer  = new StreamWriter("ApplicationSettings.xml");
			serializer.Serialize(writer, m_settings);
			writer.Close();
		}

		private void ReadSettings()
		{
			// Any failure, such as a missing or malformed file, falls through to the defaults
			// below; m_settings is replaced only by a successful read.
			try
			{
				XmlSerializer deserializer = new XmlSerializer(typeof(ApplicationSettings));

				using(TextReader reader = new StreamReader("ApplicationSettings.xml"))
					m_settings=(ApplicationSettings)deserializer.Deserialize(reader);
			}
			catch
			{
				// Fills the constructor's object with 5-minute clocks, left to start, black on
				// goldenrod, and asks for setup at load.
				m_settings.lusername="Left Player";
				m_settings.rusername="Right Player";
				m_settings.ltime=5;
				m_settings.rtime=5;
				m_settings.lwhite=true;
				m_settings.title="Chess Clock powered by melneNor";
				if(m_settings.backcolor==null)
					m_settings.backcolor=new ColorData();
				if(m_settings.forecolor==null)
					m_settings.forecolor=new ColorData();
				m_settings.backcolor.Color=Color.Goldenrod;
				m_settings.forecolor.Color=Color.Black;

				m_show_setup=true;
			}
		}

		private void ShowSettings()
		{
			ll.Text=m_settings.lusername;
			lr.Text=m_settings.rusername;
			// m_lm and m_rm are set before AutoTicks, which copies them to the dials as default
			// values.
			m_lm=m_settings.ltime;
			m_rm=m_settings.rtime;

			m_bl=m_settings.lwhite;

			il.XtraTickColor=m_settings.forecolor.Color;
			ir.XtraTickColor=m_settings.forecolor.Color;

			il.XtraNeedleColor=m_settings.forecolor.Color;
			ir.XtraNeedleColor=m_settings.forecolor.Color;

			il.XtraColor=m_settings.backcolor.Color;
			ir.XtraColor=m_settings.backcolor.Color;
			BackColor=m_settings.backcolor.Color;

			ll.ForeColor=m_settings.forecolor.Color;
			lr.ForeColor=m_settings.forecolor.Color;
			lMoves.ForeColor=m_settings.forecolor.Color;

			AutoTicks();
			Text=m_settings.title;
		}
		#endregion

		/// <summary>
		/// Setup is opened here rather than in the constructor, so the main form exists first. The
		/// halves are laid out again first, since auto-scaling on load (Mono's default font scales
		/// the form) resizes the controls after FMain_Resize has placed them.
		/// </summary>
		private void FMain_Load(object sender, System.EventArgs e)
		{
			FMain_Resize(null, null);
			if(m_show_setup)
				Setup_Click(null, null);
		}

		/// <summary>
		/// Every size is scaled against the 350 px designed dial. For example, a dial of 350 px
		/// gives scale 1 and tick fonts of sqrt(350), about 18.7 pt. Both dials share the larger
		/// time as maximum, so they read on the same scale, and each needle stays at its player's
		/// time left.
		/// </summary>
		private void AutoTicks()
		{
			#region MAX & DEFAULT VALUES

			// Both dials take the larger setting as their maximum.
			int time_max=
				m_settings.ltime>m_settings.rtime?m_settings.ltime:m_settings.rtime;

			il.XtraMaxValue=time_max;
			ir.XtraMaxValue=time_max;
			il.XtraDefaultValue=m_lm;
			ir.XtraDefaultValue=m_rm;

			#endregion

			int dialsize = Math.Min(il.Size.Height, il.Size.Width);
			float scale=dialsize/350.0f;

			float fontsize=(float)Math.Sqrt(dialsize);

			il.XtraTickFont=new Font("Book Antiqua", fontsize, FontStyle.Bold, GraphicsUnit.Point, 0);
			ir.XtraTickFont=new Font("Book Antiqua", fontsize, FontStyle.Bold, GraphicsUnit.Point, 0);
			il.XtraTitleFont=new Font("Book Antiqua", fontsize, FontStyle.Bold, GraphicsUnit.Point, 0);
			ir.XtraTitleFont=new Font("Book Antiqua", fontsize, FontStyle.Bold, GraphicsUnit.Point, 0);
			il.XtraSubTitleFont=new Font("Book Antiqua", 0.7f*fontsize, FontStyle.Bold, GraphicsUnit.Point, 0);
			ir.XtraSubTitleFont=new Font("Book Antiqua", 0.7f*fontsize, FontStyle.Bold, GraphicsUnit.Point, 0);
			m_namefontsizenormal=24.0f*scale;
			m_namefontsizeraised=30.0f*scale;

			ll.Font=new Font("Book Antiqua", m_namefontsizenormal, FontStyle.Bold, GraphicsUnit.Point, 0);
			lr.Font=new Font("Book Antiqua", m_namefontsizenormal, FontStyle.Bold, GraphicsUnit.Point, 0);
			lMoves.Font=new Font("Book Antiqua", m_namefontsizenormal, FontStyle.Bold, GraphicsUnit.Point, 0);

			// Heights follow the designed 56 and 48 px; a 175 px dial gives scale 0.5, a 28 px
			// panel and 12 pt names.
			panel1.Height=(int)(56.0f*scale);
			ll.Height=(int)(48.0f*scale);
			lr.Height=(int)(48.0f*scale);
			lMoves.Height=(int)(48.0f*scale);

			// The move counter sits just below the name row, centred across the form.
			lMoves.Top=ll.Top+ll.ClientSize.Height;
			lMoves.Left=ClientSize.Width/2-lMoves.ClientSize.Width/2;
			
			#region AUTO TICKS
			
			// Up to 10 minutes there is one tick per minute plus zero: 5 gives 6 ticks, 0 to 5.
			if(time_max<=10)
				il.XtraNTicks=time_max+1;
			else
			{
				// Otherwise it starts from 10 intervals per 350 px and searches up and down for
				// the nearest count that divides time_max evenly.
				il.XtraNTicks=(int)(scale*10);

				float x1 = il.XtraNTicks;
				float x2 = time_max/x1;

				float xadd=0.0f;

				// Counts above time_max give steps below 1, so the upward search only runs when
				// the step is at least 1.
				bool add=x2>=1;
				while(add && x2-Math.Floor(x2)>0.001)
				{
					xadd+=1.0f;
					x2 = time_max/(x1+xadd);
				}

				float xsub=0.0f;
				x2 = time_max/x1;

				while(x2-Math.Floor(x2)>0.001)
				{
					xsub+=1.0f;
					x2 = time_max/(x1-xsub);
				}

				// Example at 350 px with 15 minutes: 10 intervals give 1.5; upward the first even
				// split is 15 (xadd 5), downward 5 (xsub 5); a tie takes the downward count.
				if(xadd<xsub && add)
					il.XtraNTicks+=(int)xadd;
				else
					il.XtraNTicks-=(int)xsub;

				// Adds the tick at zero, so 5 intervals become 6 ticks: 0, 3, 6, 9, 12, 15.
				il.XtraNTicks+=1;
			}
			ir.XtraNTicks=il.XtraNTicks;
			
			#endregion
		}

		private void FMain_Click(object sender, System.EventArgs e)
		{
			// Menu being null marks fullscreen; Start_Click and Pause_Click check it and leave the
			// title alone.
			if(Menu!=null)
			{
				FormBorderStyle=FormBorderStyle.None;
				WindowState=FormWindowState.Maximized;
				TopMost=true;
				Menu=null;
			}
			else
			{
				FormBorderStyle=FormBorderStyle.Sizable;
				WindowState=FormWindowState.Normal;
				TopMost=false;
				Menu=mainMenu1;
			}
		}
		
	}
}
