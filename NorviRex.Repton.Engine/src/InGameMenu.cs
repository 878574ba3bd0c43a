/*
 * Draws the in-game overlay onto a DirectDraw surface: a background bitmap, then text chosen by
 * GameData.GameState. Render loads the background image and builds the GDI font on its first call,
 * sets the text colours, and then writes either the score, the status panel, the key help, the
 * episode list or the password screen. Any exception inside Render is caught and answered with
 * RestoreSurface, which restores the background bitmap once it has been loaded.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.DirectDraw;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Keeps no game values of its own; every figure shown is read from GameData or GameTimer on
	/// each render.
	/// </summary>
	public class InGameMenu
	{
		/// <summary>
		/// Stays null until the first Render, because loading needs the surface's DrawDevice;
		/// RestoreSurface checks for this.
		/// </summary>
		protected BitmapObject screen = null;
		/// <summary>
		/// The menu's font and its GDI handle, made on the first render and kept for every other.
		/// </summary>
		private Font gdiFont = null;
		private IntPtr fontHandle = IntPtr.Zero;
		/// <summary>
		/// Diamond counts above this are shown as "Plenty!" instead of a number.
		/// </summary>
		private static int plentyThreshold = 20;

		public InGameMenu()
		{
		}

		public void Render(Surface surface)
		{
			// get rid of the restoration exception
			try
			{
				// The bitmap is built here rather than in the constructor because the draw device
				// is only known once a surface is passed in.
				if (screen == null)
					screen = new BitmapObject("NorviRex.Repton.Images.repton.ingamemenu.jpg", BitmapType.Solid, surface.DrawDevice);

				// Drawn first at the top-left so that the text written below lands on top of it.
				screen.DrawBitmap(surface, 0, 0);

				// specify the font
				if (gdiFont == null)
				{
					gdiFont = new Font("Lucida Console", 20, FontStyle.Bold, GraphicsUnit.Pixel);
					fontHandle = gdiFont.ToHfont();
				}
				// These settings belong to the surface, not the menu, so they are applied again on
				// every call in case a different surface is passed.
				surface.FontHandle = fontHandle;
				surface.ForeColor = Color.Red;
				surface.FontBackColor = Color.Black;
				surface.FontTransparency = true;

				switch (GameData.GameState)
				{
					case GameState.EndGame:
						surface.DrawText(200, 240, "   Score : " + GameData.Score, false);
						break;
					case GameState.InGameMenu:
						surface.DrawText(150, 150, "The story so far...", false);
						// GetSecondsLeft throws if GameTimer.Init has not run; that exception is
						// caught below and turns this frame into a RestoreSurface call.
						surface.DrawText(200, 190, "    Time : " + GameTimer.GetSecondsLeft(), false);
						surface.DrawText(200, 215, "   Lives : " + GameData.Lives, false);
						surface.DrawText(200, 240, "   Score : " + GameData.Score, false);
						surface.DrawText(200, 265, "  Crowns : " + GameData.Crowns, false);
						// Converts the screen index to a letter: 0 becomes 'A' and 2 becomes 'C'.
						surface.DrawText(200, 290, "  Screen : " + Convert.ToString(Convert.ToChar(GameData.CurrentLevel + 65)), false);
						// With 25 diamonds left the text is "Plenty!", while with exactly 20 it is
						// "20".
						surface.DrawText(200, 315, "Diamonds : " + ((GameData.DiamondsLeft > plentyThreshold) ? "Plenty!" : GameData.DiamondsLeft.ToString()), false);
						surface.DrawText(200, 340, "Monsters : " + (GameData.MonstersLeft), false);
						surface.DrawText(200, 365, "Password : " + GameData.Password, false);
						surface.DrawText(200, 420, "Press Space to Play ", false);
						break;
					case GameState.StartMenu:
						surface.DrawText(150, 150, "Keys - " + GameData.EpisodeName, false);
						surface.DrawText(200, 190, "      View Status : Return", false);
						surface.DrawText(200, 215, "              Map : M", false);
						surface.DrawText(200, 240, "    Kill Yourself : Escape", false);
						surface.DrawText(200, 265, "        Play Game : Space", false);
						surface.DrawText(200, 290, "     Restart Game : Shift + R", false);
						surface.DrawText(200, 340, "   Enter Password : P", false);
						surface.DrawText(200, 365, "Episode Selection : S", false);
						break;
						
					case GameState.EpisodeSelection:
						surface.DrawText(150, 150, "Episode Selection", false);
						surface.DrawText(150, 190, "A. PRELUDE", false);
						surface.DrawText(150, 215, "B. TOCCATA", false);
						surface.DrawText(150, 240, "C. FINALE", false);
						surface.DrawText(150, 265, "D. NOW", false);
						surface.DrawText(150, 290, "E. FUTURE", false);
						surface.DrawText(150, 315, "F. PREHIST", false);
						surface.DrawText(150, 340, "G. AMERICA", false);
						surface.DrawText(150, 365, "H. AFRICA", false);
						surface.DrawText(150, 390, "I. ARCTIC", false);
						surface.DrawText(400, 190, "J. ORIENT", false);
						surface.DrawText(400, 215, "K. OCEANS", false);
						surface.DrawText(400, 240, "L. EGYPT", false);
						surface.DrawText(400, 265, "M. VICTORI", false);
						surface.DrawText(400, 290, "N. BABY", false);
						surface.DrawText(400, 315, "O. SCHOOL", false);
						surface.DrawText(400, 340, "P. TEENAGE", false);
						surface.DrawText(400, 365, "Q. WORK", false);
						surface.DrawText(400, 390, "R. OAP", false);
						break;

					case GameState.PasswordScreen:
						surface.DrawText(150, 150, "Enter Password", false);
						// A null EnteredPassword concatenates as empty, so the line shows "[]".
						surface.DrawText(200, 190, "[" + GameData.EnteredPassword + "]", false);
						break;

					case GameState.PasswordEntered:
						surface.DrawText(150, 150, "Enter Password", false);
						surface.DrawText(200, 190, "[" + GameData.EnteredPassword + "]", false);
						// -1 is the value LoadLevel(password) uses for a password it does not
						// recognise.
						if (GameData.CurrentLevel == -1)
							surface.DrawText(200, 240, "Password not recognised", false);
						else
							surface.DrawText(200, 240, "  Screen : " + Convert.ToString(Convert.ToChar(GameData.CurrentLevel + 65)), false);

						break;

					// In this state only the background bitmap is drawn.
					case GameState.TileDisplay:
						break;
				}
			}
			catch
			{
				// Any failure, such as a lost surface, skips this frame's menu and restores the
				// bitmap for the next one.
				RestoreSurface();
			}
		}

		internal void RestoreSurface()
		{
			// Nothing is restored before the first Render has loaded the bitmap.
			if (screen != null) 
			{
				screen.RestoreSurface();
			}
		}
	}
}
