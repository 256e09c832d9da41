using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// One window system for the whole run: the tests take their turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives forms as a user would: shows them, pumps their messages, presses keys, clicks, and
/// answers a modal dialog once it is open.
/// </summary>
static class Ui
{
	/// <summary>
	/// A fresh working folder, holding ApplicationSettings.xml when xml is given.
	/// </summary>
	public static void Folder(string xml)
	{
		string dir = Path.Combine(Path.GetTempPath(), "clocktest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.CurrentDirectory = dir;
		if (xml != null)
			File.WriteAllText("ApplicationSettings.xml", "<ApplicationSettings>" + xml + "</ApplicationSettings>");
	}

	public static void Pump(int ms)
	{
		DateTime end = DateTime.Now.AddMilliseconds(ms);
		do
		{
			Application.DoEvents();
			Thread.Sleep(10);
		} while (DateTime.Now < end);
	}

	public static T Get<T>(Control parent, string name) where T : Control
	{
		return (T)parent.Controls.Find(name, true)[0];
	}

	/// <summary>
	/// Raises an event of the control the way a user's action does, through its protected On... method.
	/// </summary>
	public static void Raise(Control c, string method, EventArgs e)
	{
		c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
	}

	public static void Key(Form f, Keys key)
	{
		Raise(f, "OnKeyDown", new KeyEventArgs(key));
		Pump(50);
	}

	public static MenuItem Menu(Form f, string text)
	{
		foreach (MenuItem mi in f.Menu.MenuItems)
			if (mi.Text.Replace("&", "") == text)
				return mi;
		throw new ArgumentException(text);
	}

	/// <summary>
	/// Answers the first form of type T (or any other form than the one given) once it is shown;
	/// the answer runs inside its modal loop. The returned array holds the form once answered.
	/// </summary>
	public static Form[] WhenOpen<T>(Action<T> answer, Form besides = null) where T : Form
	{
		Form[] seen = new Form[1];
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			foreach (Form f in Application.OpenForms)
				if (f is T && f != besides && f.Visible)
				{
					timer.Stop();
					seen[0] = f;
					answer((T)f);
					return;
				}
		};
		timer.Start();
		return seen;
	}
}
