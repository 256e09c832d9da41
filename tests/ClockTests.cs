/*
 * Checks the chess clock end to end by starting the main window against a settings file in a fresh
 * temporary folder, then driving it with keys, menu items, clicks and resizes. Each test reads
 * back labels, dial properties and the saved XML. Ui.Folder must run before FMain is built,
 * because the window reads ApplicationSettings.xml from the current folder. Dialogs that the
 * window opens are answered by Ui.WhenOpen timers, which must be armed before the click or
 * construction that shows them. Tests run one at a time because they share the message loop and
 * the working folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using ChessClock;
using melneNor.Instruments;
using Xunit;

/// <summary>
/// The clock's jobs, each through FMain as Main builds it, with the settings file it reads.
/// </summary>
public class ClockTests
{
	/// <summary>
	/// A format string in which {0} and {1} take the left and right times in minutes, and Ui.Folder
	/// wraps the result in the ApplicationSettings root element.
	/// </summary>
	const string Settings = "<title>Blitz</title><lusername>Ann</lusername><rusername>Bob</rusername>"
		+ "<ltime>{0}</ltime><rtime>{1}</rtime><lwhite>true</lwhite>"
		+ "<backcolor><ColorInt>-16744448</ColorInt></backcolor><forecolor><ColorInt>-1</ColorInt></forecolor>";

	static FMain Start(int ltime, int rtime)
	{
		Ui.Folder(string.Format(Settings, ltime, rtime));
		FMain f = new FMain();
		f.Show();
		// Pumping lets the shown window handle its pending messages before the test reads it.
		Ui.Pump(200);
		return f;
	}

	static Inst360 Dial(FMain f, string name)
	{
		return Ui.Get<Inst360>(f, name);
	}

	[Fact]
	public void StartShowsTheSettingsFile()
	{
		using (FMain f = Start(3, 7))
		{
			Assert.Equal("Blitz", f.Text);
			Assert.Equal("Ann", Ui.Get<Label>(f, "ll").Text);
			Assert.Equal("Bob", Ui.Get<Label>(f, "lr").Text);
			Assert.Equal(Color.FromArgb(-16744448), Dial(f, "il").XtraColor);
			Assert.Equal(Color.White.ToArgb(), Dial(f, "ir").XtraNeedleColor.ToArgb());
			// Each dial's value is the time left in minutes, so before any start it equals the
			// configured time.
			Assert.Equal(3.0, Dial(f, "il").XtraDefaultValue);
			Assert.Equal(7.0, Dial(f, "ir").XtraDefaultValue);
			// Both dials share one scale. With times 3 and 7 the left dial also runs to 7, and the
			// right dial shows 8 ticks, which gives seven intervals of one minute.
			Assert.Equal(7f, Dial(f, "il").XtraMaxValue);
			Assert.Equal(8, Dial(f, "ir").XtraNTicks);
			// Each dial and name holds its half of the window.
			Assert.Equal(f.ClientSize.Width / 2, Dial(f, "il").Width);
			Assert.Equal(f.ClientSize.Width / 2, Ui.Get<Label>(f, "lr").Left);
		}
	}

	[Fact]
	public void MissingSettingsGiveDefaultsAndOpenSetup()
	{
		// With no settings file the window falls back to defaults and opens Setup by itself, so
		// the answer is armed before construction.
		Ui.Folder(null);
		string shown = null;
		Ui.WhenOpen<FSetup>(s =>
		{
			shown = Ui.Get<TextBox>(s, "tbLeftName").Text + "/" + Ui.Get<NumericUpDown>(s, "nudRightTime").Value;
			// The answer runs inside Setup's modal loop, and pressing OK there lets construction
			// or Show return.
			Ui.Get<Button>(s, "button1").PerformClick();
		});
		using (FMain f = new FMain())
		{
			f.Show();
			Ui.Pump(200);
			Assert.Equal("Left Player/5", shown);
			Assert.Equal("Right Player", Ui.Get<Label>(f, "lr").Text);
			Assert.Equal(Color.Goldenrod.ToArgb(), f.BackColor.ToArgb());
			Assert.Equal(Color.Black.ToArgb(), Dial(f, "il").XtraNeedleColor.ToArgb());
			// OK in Setup leads to the defaults being written into the fresh folder.
			Assert.True(File.Exists("ApplicationSettings.xml"));
		}

		// A broken file is closed after reading, so OK in Setup can write over it.
		Ui.Folder("<title>Bl");
		Ui.WhenOpen<FSetup>(s => Ui.Get<Button>(s, "button1").PerformClick());
		using (FMain f = new FMain())
		{
			f.Show();
			Ui.Pump(200);
			Assert.Equal("Left Player", Ui.Get<Label>(f, "ll").Text);
			// The broken file has been replaced by one holding the default 5 minutes.
			Assert.Contains("<ltime>5</ltime>", File.ReadAllText("ApplicationSettings.xml"));
		}
	}

	[Fact]
	public void SetupWritesShowsAndResets()
	{
		using (FMain f = Start(5, 5))
		{
			// The Setup menu item shows the dialog modally, so the answer must already be waiting
			// when the click comes.
			Ui.WhenOpen<FSetup>(s =>
			{
				Ui.Get<TextBox>(s, "tbTitle").Text = "Rapid";
				Ui.Get<TextBox>(s, "tbRightName").Text = "Cleo";
				Ui.Get<NumericUpDown>(s, "nudLeftTime").Value = 15;
				Ui.Get<CheckBox>(s, "cbLeftWhite").Checked = false;
				Ui.Get<Label>(s, "lSample").BackColor = Color.Navy;
				Ui.Get<Label>(s, "lSample").ForeColor = Color.Yellow;
				Ui.Get<Button>(s, "button1").PerformClick();
			});
			Ui.Menu(f, "Setup").PerformClick();
			Ui.Pump(100);

			ApplicationSettings saved;
			using (StreamReader r = new StreamReader("ApplicationSettings.xml"))
				saved = (ApplicationSettings)new XmlSerializer(typeof(ApplicationSettings)).Deserialize(r);
			// Only the fields changed in Setup differ: the left name Ann and the right time 5 come
			// through from the file.
			Assert.Equal("Rapid/Ann/Cleo/15/5/False", string.Join("/", saved.title, saved.lusername, saved.rusername, saved.ltime, saved.rtime, saved.lwhite));
			Assert.Equal(Color.Navy.ToArgb(), saved.backcolor.ColorInt);
			Assert.Equal(Color.Yellow.ToArgb(), saved.forecolor.ColorInt);

			Assert.Equal("Rapid", f.Text);
			Assert.Equal("Cleo", Ui.Get<Label>(f, "lr").Text);
			// Setup's back colour tints the dial faces, and its fore colour draws the ticks.
			Assert.Equal(Color.Navy.ToArgb(), Dial(f, "ir").XtraColor.ToArgb());
			Assert.Equal(Color.Yellow.ToArgb(), Dial(f, "il").XtraTickColor.ToArgb());
			// The larger time, now 15, sets the scale of both dials.
			Assert.Equal(15f, Dial(f, "ir").XtraMaxValue);
			Assert.Equal(15.0, Dial(f, "il").XtraDefaultValue);

			// lwhite off: the right clock runs first.
			Ui.Key(f, Keys.Space);
			Ui.Pump(1200);
			Assert.Equal(15.0, Dial(f, "il").XtraDefaultValue);
			Assert.True(Dial(f, "ir").XtraDefaultValue < 5);
		}
	}

	[Fact]
	public void StartAndStop()
	{
		using (FMain f = Start(5, 5))
		{
			// Space before the first start starts the left clock.
			Ui.Key(f, Keys.Space);
			Assert.Equal("&Stop", Ui.Menu(f, "Stop").Text);
			Assert.Equal("Chess Clock - Running...", f.Text);
			Ui.Pump(1200);
			// After 1.2 seconds the left dial has lost exactly one second, 1/60 of a minute: 5 −
			// 1/60 ≈ 4.9833 to four places, so time is taken off in whole seconds.
			Assert.Equal(5 - 1 / 60.0, Dial(f, "il").XtraDefaultValue, 4);
			Assert.Equal(5.0, Dial(f, "ir").XtraDefaultValue);
			Assert.NotEqual(Ui.Get<Label>(f, "lr").Font.Size, Ui.Get<Label>(f, "ll").Font.Size);

			Ui.Menu(f, "Stop").PerformClick();
			Assert.Equal("&Start", Ui.Menu(f, "Start").Text);
			double stopped = Dial(f, "il").XtraDefaultValue;
			// Space after the first start no longer starts it.
			Ui.Key(f, Keys.Space);
			Ui.Pump(1200);
			Assert.Equal(stopped, Dial(f, "il").XtraDefaultValue);

			// Start resumes from the stopped value instead of restoring the full time.
			Ui.Menu(f, "Start").PerformClick();
			Ui.Pump(1200);
			Assert.True(Dial(f, "il").XtraDefaultValue < stopped);
		}
	}

	[Fact]
	public void SpacePassesTheTurnAndCountsMoves()
	{
		using (FMain f = Start(5, 5))
		{
			Ui.Menu(f, "Start").PerformClick();
			// The move count rises when the left player's turn ends: the first press gives 1, the
			// second still 1, the third 2.
			Ui.Key(f, Keys.Space);
			Assert.Equal("1", Ui.Get<Label>(f, "lMoves").Text);
			Ui.Pump(1200);
			Assert.Equal(5.0, Dial(f, "il").XtraDefaultValue);
			Assert.True(Dial(f, "ir").XtraDefaultValue < 5);

			Ui.Key(f, Keys.Space);
			Assert.Equal("1", Ui.Get<Label>(f, "lMoves").Text);
			Ui.Key(f, Keys.Space);
			Assert.Equal("2", Ui.Get<Label>(f, "lMoves").Text);
		}
	}

	[Fact]
	public void PauseAndContinue()
	{
		using (FMain f = Start(5, 5))
		{
			// Pause does nothing until the clock has been started.
			Ui.Key(f, Keys.Pause);
			Assert.Equal("Blitz", f.Text);

			Ui.Menu(f, "Start").PerformClick();
			Ui.Key(f, Keys.Pause);
			Assert.Equal("Chess Clock - PAUSED", f.Text);
			Ui.Pump(1200);
			Assert.Equal(5.0, Dial(f, "il").XtraDefaultValue);

			// The Pause menu item turns the running state back on.
			Ui.Menu(f, "Pause").PerformClick();
			Assert.Equal("Chess Clock - Running...", f.Text);
			Ui.Pump(1200);
			Assert.True(Dial(f, "il").XtraDefaultValue < 5);
		}
	}

	[Fact]
	public void ResetRestoresFullTime()
	{
		using (FMain f = Start(5, 5))
		{
			Ui.Menu(f, "Start").PerformClick();
			Ui.Pump(1200);
			Ui.Key(f, Keys.Space);
			Ui.Menu(f, "Reset").PerformClick();
			Assert.Equal("0", Ui.Get<Label>(f, "lMoves").Text);
			Assert.Equal(5.0, Dial(f, "il").XtraDefaultValue);
			Assert.Equal("&Start", Ui.Menu(f, "Start").Text);
			Assert.Equal("Blitz", f.Text);
			// After Reset no clock runs, so the right dial keeps its full time while messages
			// pump.
			Ui.Pump(1200);
			Assert.Equal(5.0, Dial(f, "ir").XtraDefaultValue);
		}
	}

	[Fact]
	public void TimeRunningOutShowsTheWinner()
	{
		// A left time of 0 runs out on the first tick of the left clock.
		using (FMain f = Start(0, 5))
		{
			Ui.Menu(f, "Start").PerformClick();
			Ui.Pump(1200);
			Label winner = Ui.Get<Label>(f, "lwinner");
			Assert.True(winner.Visible);
			// The left player ran out: the banner stands over the right half.
			Assert.True(winner.Left + winner.Width / 2 > f.ClientSize.Width / 2);
			// Once one player has lost, the dials stop moving.
			double left = Dial(f, "il").XtraDefaultValue;
			Ui.Pump(1200);
			Assert.Equal(left, Dial(f, "il").XtraDefaultValue);
		}
	}

	[Fact]
	public void HelpOpensAndCloses()
	{
		using (FMain f = Start(5, 5))
		{
			Ui.Menu(f, "Start").PerformClick();
			Ui.Pump(1200);
			// Armed before the Help click, because that click shows the dialog modally.
			Form[] help = Ui.WhenOpen<FHelp>(h => Ui.Get<Button>(h, "button1").PerformClick());
			Ui.Menu(f, "Help").PerformClick();
			Assert.NotNull(help[0]);
			Assert.True(help[0].IsDisposed);
			// The game goes on where it was.
			Assert.True(Dial(f, "il").XtraDefaultValue < 5);
		}
	}

	[Fact]
	public void ClickTogglesFullScreen()
	{
		using (FMain f = Start(5, 5))
		{
			// Ui.Raise calls the protected OnClick as a click on the window does. The first click
			// goes full screen and the second restores the menu, border and z-order.
			Ui.Raise(f, "OnClick", EventArgs.Empty);
			Assert.Null(f.Menu);
			Assert.Equal(FormBorderStyle.None, f.FormBorderStyle);
			// Maximizing needs a window manager, which the tests' Xvfb has not.
			Assert.True(f.TopMost);

			Ui.Raise(f, "OnClick", EventArgs.Empty);
			Assert.NotNull(f.Menu);
			Assert.Equal(FormBorderStyle.Sizable, f.FormBorderStyle);
			Assert.False(f.TopMost);
		}
	}

	[Fact]
	public void ResizeScalesAndPicksTicks()
	{
		using (FMain f = Start(25, 10))
		{
			Ui.Menu(f, "Start").PerformClick();
			Ui.Pump(1200);
			Ui.Key(f, Keys.Space);
			// Resized while the right clock runs after the left player moved.
			f.ClientSize = new Size(700, 406);
			Ui.Pump(100);
			Inst360 il = Dial(f, "il");
			// The waiting player's dial keeps the time left.
			Assert.True(il.XtraDefaultValue < 25);
			// 25 minutes near scale 1: five intervals of 5 minutes.
			Assert.Equal(6, il.XtraNTicks);
			Assert.Equal(6, Dial(f, "ir").XtraNTicks);
			// Fonts scale with the dial's smaller side against a base of 350 pixels, so the name
			// font is 24 points times that ratio.
			float scale = Math.Min(il.Width, il.Height) / 350f;
			Assert.Equal(24f * scale, Ui.Get<Label>(f, "ll").Font.Size, 1);

			f.ClientSize = new Size(1400, 812);
			Ui.Pump(100);
			// At twice the size the scale doubles, so the name font passes 40 points and the tick
			// font passes 25.
			Assert.True(Ui.Get<Label>(f, "ll").Font.Size > 40);
			Assert.True(il.XtraTickFont.Size > 25);
		}
	}
}
