/*
 * Checks the dial control on its own by hosting it at 300 by 300 pixels on a plain form, rendering
 * it with DrawToBitmap and sampling pixels along the needle's path with At. The tests cover the
 * face and needle colours, the needle angle for a value, MoveTo, the rule that tick labels must
 * match the tick count, and the context menu text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using melneNor.Instruments;
using Xunit;

/// <summary>
/// The dial as another program hosts it: on a form, drawn by its own paint.
/// </summary>
public class DialTests
{
	static Form Host(Inst360 dial)
	{
		Form f = new Form();
		f.ClientSize = new Size(320, 300);
		// At assumes this 300-pixel size: the centre sits at 150,150 of the dial's own bitmap, and
		// 60 pixels out stays on the face.
		dial.Location = new Point(10, 0);
		dial.Size = new Size(300, 300);
		f.Controls.Add(dial);
		f.Show();
		Ui.Pump(100);
		return f;
	}

	static Bitmap Draw(Inst360 dial)
	{
		Bitmap b = new Bitmap(dial.Width, dial.Height);
		dial.DrawToBitmap(b, new Rectangle(0, 0, dial.Width, dial.Height));
		return b;
	}

	/// <summary>
	/// The pixel halfway out from the centre at a dial angle (0 at 12 o'clock, clockwise).
	/// </summary>
	static int At(Bitmap b, double degrees)
	{
		double a = degrees * Math.PI / 180;
		// Screen y grows downward, so the cosine is subtracted. For example, 90 degrees gives
		// pixel (210, 150), which is three o'clock.
		return b.GetPixel(150 + (int)(60 * Math.Sin(a)), 150 - (int)(60 * Math.Cos(a))).ToArgb();
	}

	[Fact]
	public void DrawsTintedFaceAndNeedle()
	{
		Inst360 dial = new Inst360();
		dial.XtraColor = Color.FromArgb(200, 100, 50);
		dial.XtraNeedleColor = Color.Blue;
		dial.XtraDefaultValue = 5;
		using (Host(dial))
		using (Bitmap b = Draw(dial))
		{
			// With the default scale a value of 5 points straight up, while the point at 180
			// degrees shows only the face tint.
			Assert.Equal(Color.Blue.ToArgb(), At(b, 0));
			Assert.Equal(Color.FromArgb(200, 100, 50).ToArgb(), At(b, 180));

			// A whole circle of 0..8 with 9 ticks, 40 degrees apart: 4 stands at the fifth.
			dial.XtraMinAngle = 0;
			dial.XtraMaxAngle = 360;
			dial.XtraNTicks = 9;
			dial.XtraMaxValue = 8;
			dial.XtraDefaultValue = 4;
			dial.XtraFlatLayout = false;
			using (Bitmap c = Draw(dial))
				Assert.Equal(Color.Blue.ToArgb(), At(c, 160));
		}
	}

	[Fact]
	public void MoveToMovesTheNeedleAndKeepsIt()
	{
		Inst360 dial = new Inst360();
		dial.XtraNeedleColor = Color.Blue;
		dial.XtraDefaultValue = 5;
		using (Form f = Host(dial))
		{
			dial.MoveTo(10);
			using (Bitmap b = Draw(dial))
			{
				// Going from 5 at 0 degrees to 10 at 120 degrees means the default scale turns 24
				// degrees per unit. The old position is left clear, so the move is drawn and not
				// only stored.
				Assert.Equal(Color.Blue.ToArgb(), At(b, 120));
				Assert.NotEqual(Color.Blue.ToArgb(), At(b, 0));
			}
		}
	}

	[Fact]
	public void TickLabelsMustMatchTheTickCount()
	{
		Inst360 dial = new Inst360();
		dial.XtraNTicks = 3;
		dial.XtraMaxValue = 2;
		using (Form f = Host(dial))
		{
			Bitmap numbers = Draw(dial);
			// A label count that differs from XtraNTicks brings up a message and drops the labels.
			// The message form is closed as soon as it shows.
			Form[] message = Ui.WhenOpen<Form>(m => m.Close(), f);
			// Two labels for three ticks is rejected.
			dial.XtraTickLabels = new[] { "lo", "hi" };
			Assert.NotNull(message[0]);
			Assert.Null(dial.XtraTickLabels);

			// Three labels match three ticks and are kept.
			dial.XtraTickLabels = new[] { "lo", "mid", "hi" };
			Bitmap labels = Draw(dial);
			// The row through the top label differs.
			Assert.Contains(Enumerable.Range(0, 300), x => numbers.GetPixel(x, 58) != labels.GetPixel(x, 58));
		}
	}

	[Fact]
	public void ContextMenuShowsVersionAndAddress()
	{
		Inst360 dial = new Inst360();
		Version v = typeof(Inst360).Assembly.GetName().Version;
		Assert.Equal("Version: " + v.Major + "." + v.Minor + "." + v.Revision, dial.ContextMenu.MenuItems[1].Text);
		Assert.Equal("www.melneNor.com", dial.ContextMenu.MenuItems[0].Text);
	}
}
