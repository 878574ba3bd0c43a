using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Starts the game in a window sized by the settings in App.config.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			GameData.GameSettings.ScreenSize = new Point(int.Parse(ConfigurationManager.AppSettings["ScreenWidth"]), int.Parse(ConfigurationManager.AppSettings["ScreenHeight"]));
			GameData.GameSettings.Sound = bool.Parse(ConfigurationManager.AppSettings["Sound"]);
			GameData.GameSettings.Music = bool.Parse(ConfigurationManager.AppSettings["Music"]);

			Form form = new Form();
			form.Text = "NorviRex";
			form.Show();
			form.Focus();
			// The Game constructor runs the whole session and returns when it ends.
			new Game(form);
		}
	}
}
