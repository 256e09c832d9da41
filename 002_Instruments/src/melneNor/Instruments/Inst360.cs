namespace melneNor.Instruments
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using System.Drawing.Imaging;
	using System.Drawing.Text;

	[ToolboxBitmap( typeof(resfinder), "Inst360.Inst360.bmp" )]

	public partial class Inst360 : UserControl
	{
		[DllImport("gdi32.dll")]
		static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, 
			                     int nWidth, int nHeight, IntPtr hdcSrc, 
			                     int nXSrc, int nYSrc, int dwRop);

		[DllImport("User32.dll")]
		static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("User32.dll")]
		static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		Image m_image;

		// Helpers
		private System.ComponentModel.Container components = null;
		FontFamily serifFontFamily;

		System.Drawing.Font m_tickFont;
		System.Drawing.Font m_titleFont;
		System.Drawing.Font m_subtitleFont;

		// Color Matrix to colorize the background image
		float[][] m_colorMatrixElements = {new float[] {1, 0, 0, 0, 0},
												  new float[] {0, 1, 0, 0, 0},
												  new float[] {0, 0, 1, 0, 0},
												  new float[] {0, 0, 0, 1, 0},
												  new float[] {0, 0, 0, 0, 1}};

		// Attributes
		Color m_color;
		Color m_needle_color;
		Color m_tick_color;

		string m_title;
		string m_subtitle;

		int m_nticks;
		int m_nsubticks;

		float m_min_value;
		float m_max_value;

		int m_min_angle;
		int m_max_angle;

		bool m_flat_layout;

		string[] m_ticklabels;

		// Drawing
		Rectangle m_crect;

		double m_last_v;

		bool m_resize;

		Bitmap m_bitmap;
		Bitmap m_cbitmap;
		Graphics m_gb;
		ImageAttributes m_imageAttributes;

		// Context Menu
		private System.Windows.Forms.ContextMenu CM;
		private System.Windows.Forms.MenuItem miVersion;
		private System.Windows.Forms.MenuItem miHTTP;
		
		public Inst360()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The control paints itself.
			SetStyle(ControlStyles.UserPaint, true); 
			
			// All painting is done in WM_PAINT; the erase background message is ignored
			// to reduce flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// Drawing is done through a buffer to reduce flicker.
			SetStyle(ControlStyles.DoubleBuffer, true) ;

			// Describe software
			AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
			Version version = assemblyName.Version;
			this.miVersion.Text = "Version: " + version.Major.ToString() + "." 
				+ version.Minor.ToString() + "." 
				+ version.Revision.ToString();

			// Setup fonts
			serifFontFamily = new FontFamily(GenericFontFamilies.Serif);
			m_tickFont = new System.Drawing.Font( serifFontFamily, 18 );			
			m_titleFont = new System.Drawing.Font( serifFontFamily, 18 );			
			m_subtitleFont = new System.Drawing.Font( serifFontFamily, 12 );			

			SetStyle(ControlStyles.Opaque,true);

			m_resize = true;

			m_imageAttributes = new ImageAttributes();

			// Default parameters
			m_color = Color.CornflowerBlue;
			m_tick_color = m_needle_color = Color.Black;
			m_nticks = 11;
			m_nsubticks = 10;
			m_min_value = 0.0f;
			m_max_value = 10.0f;
			m_min_angle = -120;
			m_max_angle = 120;
			m_last_v = 0.0;
			m_flat_layout = true;
			m_title = "r/min";
			m_subtitle = "x1000";
			m_ticklabels = null;
			m_cbitmap = null;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// The face and the tint are this control's own; the fonts may be the caller's.
				if(m_gb != null)
				{
					m_gb.Dispose();
					m_bitmap.Dispose();
					m_image.Dispose();
				}
				if(m_cbitmap != null)
					m_cbitmap.Dispose();
				m_imageAttributes.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.CM = new System.Windows.Forms.ContextMenu();
			this.miVersion = new System.Windows.Forms.MenuItem();
			this.miHTTP = new System.Windows.Forms.MenuItem();
			this.CM.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{miHTTP, miVersion});
			// 
			// miVersion
			// 
			this.miVersion.Enabled = false;
			this.miVersion.Index = 1;
			this.miVersion.Text = "Version";
			// 
			// miHTTP
			// 
			this.miHTTP.Index = 0;
			this.miHTTP.Text = "www.melneNor.com";
			this.miHTTP.Click += new System.EventHandler(this.miHTTP_Click);
			// 
			// Inst360
			//
			this.ContextMenu = CM;
			this.Name = "Inst360";
			this.Size = new System.Drawing.Size(288, 312);
			this.Resize += new System.EventHandler(this.Inst360_Resize);
			this.Paint += new PaintEventHandler(Inst360_Paint);
		}
		#endregion

		/// <summary>
		/// Builds the face into m_bitmap only when m_resize is set, then always draws the needle
		/// over it, so a plain repaint reuses the cached face.
		/// </summary>
		private void Inst360_Paint(object sender, PaintEventArgs e)
		{
			// Do painting
			Graphics g = e.Graphics;
			
			// The face is square and uses the smaller side, so a 288x312 control gets a 288 pixel
			// dial centred vertically.
			int d = (Width < Height)? Width : Height;

			if(m_resize)
			{
				// The previous face and its source image are released before new ones are made.
				if(m_gb != null)
				{
					m_gb.Dispose();
					m_bitmap.Dispose();
					m_image.Dispose();
				}

				if(m_flat_layout)
					m_image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Inst360.flat.jpg"));
				else
					m_image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Inst360.round.jpg"));
				
				// Scaling each channel by the chosen colour tints the face image; CornflowerBlue
				// (100,149,237) keeps about 39%, 58% and 93% of red, green and blue.
				m_colorMatrixElements[0][0] = (float)(m_color.R / 255.0);
				m_colorMatrixElements[1][1] = (float)(m_color.G / 255.0);
				m_colorMatrixElements[2][2] = (float)(m_color.B / 255.0);

				ColorMatrix cm = new ColorMatrix(m_colorMatrixElements);
				m_imageAttributes.SetColorMatrix(cm,ColorMatrixFlag.Default,ColorAdjustType.Bitmap);

				int dx = 1;
				int dy = 1;

				// Set region with min. image size
				GraphicsPath oCirclePath = new GraphicsPath();
                // The clip region is a circle one pixel in from the square's top left, so the
                // control is round and clicks outside the dial fall through.
                oCirclePath.AddEllipse((Width - d) / 2 + dx,(Height - d) / 2 + dy, d - dx, d - dy); 
				Region = new Region(oCirclePath);
				oCirclePath.Dispose();

				if(m_cbitmap != null)
				{
					m_cbitmap.Dispose();
					m_cbitmap = null;
				}

				m_bitmap = new Bitmap(d, d);
				m_gb = Graphics.FromImage(m_bitmap);
				m_gb.DrawImage(m_image,new Rectangle(0,0,d,d),0,0,m_image.Width,m_image.Height,GraphicsUnit.Pixel,m_imageAttributes);

				// Pen width grows by one pixel per 200 pixels of diameter, so a 288 pixel dial
				// gets 4 and sub ticks get 2.
				int penwidth = 3 + d / 200;
				// Tick length and the radius inset are given in pixels of the source image and
				// scaled to the drawn size; the length is kept at 2 or more so ticks stay visible.
				float ticklen = 10.0f * d / m_image.Width;
				ticklen = (ticklen < 2.0f) ? 2.0f : ticklen;
				Pen p = new Pen(Color.FromArgb(150,m_tick_color), penwidth);
				Pen p2;

				p2 = new Pen(Color.FromArgb(150,m_tick_color), penwidth / 2);
				SolidBrush brush = new SolidBrush(m_tick_color);

				float r0 = d / 2.0f - 30.0f * d / m_image.Width;

				// Property angles count from 12 o'clock while GDI+ angles count from 3 o'clock, so
				// 90 degrees is taken off; -120 becomes -210 degrees.
				float angleOffset = (float)Math.PI * (m_min_angle - 90) / 180.0f;
				float angleSpan = (float)Math.PI * (m_max_angle - m_min_angle) / 180.0f;

				// On a full or empty sweep the last tick would land on the first, so the span is
				// split into n steps instead of n-1.
				bool wholeCircle = (Math.Abs(angleSpan - 2 * Math.PI) < 1e-6) || (Math.Abs(angleSpan) < 1e-6);
				// With the defaults this is 10 steps over 240 degrees, 24 degrees per main tick.
				float wholeCircleDenom = wholeCircle ? (m_nticks) : (m_nticks - 1);

				int x0,y0,xr,yr;
				
				for(int i=0;i < m_nticks;i++)
				{
					float alpha = angleOffset + i * angleSpan / wholeCircleDenom;
					x0 = d / 2 + (int)((r0 - ticklen) * Math.Cos(alpha));
					y0 = d / 2 + (int)((r0 - ticklen) * Math.Sin(alpha));

					xr = d / 2 + (int)((r0) * Math.Cos(alpha));
					yr = d / 2 + (int)((r0) * Math.Sin(alpha));

					m_gb.DrawLine(p,x0,y0,xr,yr);
					
					// Tick values always spread min to max over n-1 steps; 11 ticks over 0..10
					// give 0, 1, ... 10. A single tick divides by zero here.
					float fvalue = m_min_value + (m_max_value - m_min_value) * i / (m_nticks - 1);

					string s = fvalue.ToString();

					// Labels shorter than the tick count fall back to the numeric value for the
					// remaining ticks.
					if(m_ticklabels != null)
						s = (i < m_ticklabels.Length)? m_ticklabels[i] : fvalue.ToString();

					SizeF len = m_gb.MeasureString(s, m_tickFont);

					// Location of string
					int sx = d / 2 + (int)((r0 - ticklen - 1.0f) * Math.Cos(alpha));
					int sy = d / 2 + (int)((r0 - ticklen - 1.0f) * Math.Sin(alpha));

					// Center around drawing point
					sx += (int)((len.Width / 2.0f) * Math.Sin(-Math.PI / 2 + alpha)) - (int)len.Width / 2;
					sy -= (int)((len.Height / 2.0f) * Math.Cos(-Math.PI / 2 + alpha)) + (int)len.Height / 2;

					m_gb.DrawString(s, m_tickFont, brush,sx,sy);


					// Center title string
					len = m_gb.MeasureString(m_title, m_titleFont);
					// Title and subtitle sit at one third and four fifths of the height; they are
					// redrawn on every pass of the tick loop onto the same spot.
					m_gb.DrawString(m_title, m_titleFont, brush,d/2 - len.Width / 2.0f,d/3 - len.Height / 2.0f);

					// Center subtitle string
					len = m_gb.MeasureString(m_subtitle, m_subtitleFont);
					m_gb.DrawString(m_subtitle, m_subtitleFont, brush,d/2 - len.Width / 2.0f,4*d/5 - len.Height / 2.0f);

					// Draw subticks (if available)
					float alphaDiff = angleSpan / wholeCircleDenom;

					// No sub ticks follow the last main tick, since nothing lies beyond it; j
					// starting at 0 redraws a short mark under each main tick.
					for(int j=0;(i < m_nticks-1) && (j < m_nsubticks);j++)
					{
						x0 = d / 2 + (int)((r0 - ticklen / 2.0f) * Math.Cos(alpha + j * alphaDiff / m_nsubticks));
						y0 = d / 2 + (int)((r0 - ticklen / 2.0f) * Math.Sin(alpha + j * alphaDiff / m_nsubticks));

						xr = d / 2 + (int)((r0) * Math.Cos(alpha + j * alphaDiff / m_nsubticks));
						yr = d / 2 + (int)((r0) * Math.Sin(alpha + j * alphaDiff / m_nsubticks));

						m_gb.DrawLine(p2,x0,y0,xr,yr);
					}
				}
				p.Dispose();
				p2.Dispose();
				brush.Dispose();

				// Cleared only after the whole face is built, so an exception mid-build leaves the
				// next paint rebuilding it.
				m_resize = false;
			}

			// The needle is drawn at the last value given, so a repaint does not lose the position
			// set by MoveTo.
			ShowNeedle(ref g,m_last_v,false);
		}

		/// <summary>
		/// Any size change invalidates the cached face, because every length is scaled from the
		/// diameter.
		/// </summary>
		private void Inst360_Resize(object sender, System.EventArgs e)
		{
			m_resize = true;
			Invalidate();
		}

		/// <summary>
		/// Draws right away through a fresh Graphics instead of waiting for a paint, then remembers
		/// the value for later repaints.
		/// </summary>
		public void MoveTo(double v)
		{
			Graphics g = this.CreateGraphics();

			ShowNeedle(ref g,v,true);

			m_last_v = v;
		}

		/// <summary>
		/// Paints the cached face with the needle at v over it, so the old needle is gone. With no
		/// face built yet there is nothing to draw, and the next paint shows m_last_v. GDI+ only,
		/// since the BitBlt imports above don't run under Mono. dispose marks a Graphics that
		/// nobody else disposes.
		/// </summary>
		private void ShowNeedle(ref Graphics g, double v, bool dispose)
		{
			if(m_bitmap != null)
			{
				int d = m_bitmap.Width;
				m_crect = new Rectangle((Width - d) / 2, (Height - d) / 2, d, d);
				if(m_cbitmap == null)
					m_cbitmap = new Bitmap(d, d);

				Graphics gc = Graphics.FromImage(m_cbitmap);
				gc.DrawImage(m_bitmap, 0, 0, d, d);

				// The value maps onto the angles as the ticks are placed, reaching in to their
				// inner ends.
				float angleSpan = (float)Math.PI * (m_max_angle - m_min_angle) / 180.0f;
				bool wholeCircle = (Math.Abs(angleSpan - 2 * Math.PI) < 1e-6) || (Math.Abs(angleSpan) < 1e-6);
				double alpha = Math.PI * (m_min_angle - 90) / 180.0
					+ (v - m_min_value) / (m_max_value - m_min_value) * angleSpan * (m_nticks - 1) / (wholeCircle ? m_nticks : m_nticks - 1);
				float r = d / 2.0f - 40.0f * d / m_image.Width;

				Pen p = new Pen(m_needle_color, 3 + d / 200);
				gc.DrawLine(p, d / 2.0f, d / 2.0f, d / 2.0f + r * (float)Math.Cos(alpha), d / 2.0f + r * (float)Math.Sin(alpha));
				p.Dispose();
				gc.Dispose();

				g.DrawImage(m_cbitmap, m_crect);
			}

			if(dispose)
				g.Dispose();
		}
		private void miHTTP_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.melneNor.com");
		}
	}
}
