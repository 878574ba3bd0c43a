/*
 * Holds game options as plain get/set properties: the screen size as a Point of pixel width and
 * height, plus on/off flags for sound and music.
 */
using System.Drawing;

namespace NorviRex.Repton.Engine
{
	public class Settings
	{
		private Point screenSize;
		private bool sound;
		private bool music;

		public Point ScreenSize
		{
			get
			{
				return screenSize;
			}
			set
			{
				screenSize = value;
			}
		}

		public bool Sound
		{
			get
			{
				return sound;
			}
			set
			{
				sound = value;
			}
		}

		public bool Music
		{
			get
			{
				return music;
			}
			set
			{
				music = value;
			}
		}
	}
}
