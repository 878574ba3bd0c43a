/*
 * Drives whole game sessions through GameDriver.Run, whose script is a list of steps polled in
 * turn: a state to reach, keys held until a condition holds, a pause or a check. A plain check is
 * a step too, so it is retried until it is true or the 20 second limit fails the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NorviRex.Repton.Engine;
using Xunit;
using static NorviRex.Tests.GameDriver;

namespace NorviRex.Tests
{
	/// <summary>
	/// The jobs through Game on a window, with screen A of PRELUDE: Repton at (1, 1), then a diamond,
	/// the crown, a diamond and the bomb to his right.
	/// </summary>
	public class GameTests
	{
		[Fact]
		public void TitleShowsForThreeSecondsThenTheStartMenu()
		{
			Stopwatch clock = Stopwatch.StartNew();
			// The clock starts before the game is built, so the second step reads the time since
			// Run began, and the episode that Run sets, PRELUDE, must be unchanged.
			Run(form => new Func<bool>[] { State(GameState.StartMenu), () => clock.ElapsedMilliseconds >= 3000 && GameData.EpisodeName == "PRELUDE" });
		}

		private static IEnumerable<Func<bool>> Play(KeyForm form)
		{
			yield return State(GameState.StartMenu);
			yield return form.Hold(State(GameState.InGame), Keys.Space);
		}

		[Fact]
		public void SpaceStartsPlayAndTheArrowsMoveReptonOntoADiamond()
		{
			// Right is let go as soon as the first diamond makes the score 5, leaving one of the
			// screen's two diamonds.
			Run(form => Play(form).Concat(new Func<bool>[] {
				form.Hold(() => GameData.Score == 5, Keys.Right),
				Wait(1200),
				() => GameData.DiamondsLeft == 1 && GameTimer.GetSecondsLeft() < 4500 }));
		}

		[Fact]
		public void ReturnPausesOnTheStatusScreenAndSpaceResumes()
		{
			long time = 0;
			// The seconds left are read on the status screen and must not change over 1.2 seconds
			// there, so the clock is paused.
			Run(form => Play(form).Concat(new Func<bool>[] {
				form.Hold(State(GameState.InGameMenu), Keys.Return),
				() => { time = GameTimer.GetSecondsLeft(); return true; },
				Wait(1200),
				() => GameTimer.GetSecondsLeft() == time && GameData.CurrentLevel == 0 && GameData.Password == "AMBER",
				form.Hold(State(GameState.InGame), Keys.Space) }));
		}

		[Fact]
		public void MShowsTheMapAndMReturnsToPlay()
		{
			Run(form => new Func<bool>[] {
				State(GameState.StartMenu),
				form.Hold(Wait(200), Keys.M), Wait(200),
				State(GameState.StartMenu) }.Concat(Play(form)).Concat(new Func<bool>[] {
				form.Hold(State(GameState.ShowingMap), Keys.M), Wait(200),
				form.Hold(State(GameState.InGame), Keys.M) }));
		}

		[Fact]
		public void EscapeCostsALifeAndTheLastOneReturnsToTheStartMenu()
		{
			// Each Escape costs a life, going from 3 to 2 to 1; after the last one the game
			// returns to the start menu with lives back at 3.
			Run(form => Play(form).Concat(new Func<bool>[] {
				form.Hold(State(GameState.ReptonDying), Keys.Escape),
				() => GameData.GameState == GameState.InGameMenu && GameData.Lives == 2,
				form.Hold(State(GameState.InGame), Keys.Space),
				form.Hold(State(GameState.ReptonDying), Keys.Escape),
				() => GameData.GameState == GameState.InGameMenu && GameData.Lives == 1,
				form.Hold(State(GameState.InGame), Keys.Space),
				form.Hold(State(GameState.ReptonDying), Keys.Escape),
				() => GameData.GameState == GameState.StartMenu && GameData.Lives == 3 }));
		}

		[Fact]
		public void RunningOutOfTimeKillsRepton()
		{
			// Shortening the timer to 15 while playing runs it out, which must cost a life and
			// show the status screen.
			Run(form => Play(form).Concat(new Func<bool>[] {
				() => { GameTimer.TimerLength = 15; return true; },
				() => GameData.GameState == GameState.InGameMenu && GameData.Lives == 2 }));
		}

		[Fact]
		public void ShiftRRestartsFromTheStatusScreen()
		{
			// Scoring first makes the reset of the score to 0 visible; ShiftKey sets both shift
			// keys in the keyboard state.
			Run(form => Play(form).Concat(new Func<bool>[] {
				form.Hold(() => GameData.Score == 5, Keys.Right),
				form.Hold(State(GameState.InGameMenu), Keys.Return),
				form.Hold(State(GameState.ReptonDying), Keys.ShiftKey, Keys.R),
				() => GameData.GameState == GameState.StartMenu && GameData.Score == 0 && GameData.Lives == 3 }));
		}

		[Fact]
		public void SThenBSelectsTheSecondEpisode()
		{
			Run(form => new Func<bool>[] {
				State(GameState.StartMenu),
				form.Hold(State(GameState.EpisodeSelection), Keys.S),
				form.Hold(() => GameData.GameState == GameState.StartMenu && GameData.EpisodeName == "TOCCATA", Keys.B) });
		}

		[Fact]
		public void EscapeAtTheStartMenuEndsTheGame()
		{
			// A hold whose condition never holds keeps the script unfinished, which Run accepts
			// only when the game has quit to Exiting.
			Assert.Equal(GameState.Exiting, Run(form => new Func<bool>[] { State(GameState.StartMenu), form.Hold(() => false, Keys.Escape) }));
		}

		[Fact]
		public void TheWindowTakesTheScreenSizeOfTheSettings()
		{
			KeyForm window = null;
			Run(form => { window = form; return Play(form).Concat(new Func<bool>[] { Wait(300), () => window.ClientSize == new Size(1024, 768) }); }, 1024, 768);
		}

		/// <summary>
		/// Holds P until the password dialog opens, then types the password and presses OK.
		/// </summary>
		private static Func<bool> EnterPassword(KeyForm form, string password)
		{
			Func<bool> open = form.Hold(() => Application.OpenForms.OfType<PasswordForm>().Any(), Keys.P);
			return delegate
			{
				if (!open())
				{
					return false;
				}
				PasswordForm dialog = Application.OpenForms.OfType<PasswordForm>().First();
				// The dialog's only TextBox is its password box, and DialogResult is set to OK, as
				// its OK button does.
				dialog.Controls.OfType<TextBox>().First().Text = password;
				dialog.DialogResult = DialogResult.OK;
				return true;
			};
		}

		[Fact]
		public void APasswordLoadsItsScreenAndAnUnknownOneKeepsTheScreenLoaded()
		{
			// An unknown password leaves screen A, AMBER, loaded; after Shift R returns to the
			// menu, GRANITE loads screen 6 with its own counts.
			Run(form => new Func<bool>[] {
				State(GameState.StartMenu),
				EnterPassword(form, "WRONG"),
				() => GameData.GameState == GameState.InGameMenu && GameData.CurrentLevel == 0 && GameData.Password == "AMBER" && GameData.DiamondsLeft == 2,
				form.Hold(State(GameState.InGame), Keys.Space),
				Wait(300),
				form.Hold(State(GameState.ReptonDying), Keys.ShiftKey, Keys.R),
				State(GameState.StartMenu),
				EnterPassword(form, "GRANITE"),
				() => GameData.GameState == GameState.InGameMenu && GameData.CurrentLevel == 6 && GameData.Password == "GRANITE",
				() => GameData.DiamondsLeft == 2 && GameData.MonstersLeft == 0 && GameTimer.GetSecondsLeft() == 600 });
		}

		[Fact]
		public void TheBombLoadsTheNextScreenWithItsOwnCounts()
		{
			// Walking right along the row reaches the bomb, which must load screen 1, BASALT, with
			// four diamonds.
			Run(form => Play(form).Concat(new Func<bool>[] {
				form.Hold(() => GameData.GameState == GameState.InGameMenu && GameData.CurrentLevel == 1, Keys.Right),
				() => GameData.DiamondsLeft == 4 && GameData.MonstersLeft == 0 && GameData.Password == "BASALT" }));
		}

		[Fact]
		public void FinishingTheLastScreenEndsTheGame()
		{
			// Screen 7 is finished by setting EndLevel from the script, after which the game must
			// go back to the start menu at screen 0 with three lives.
			Run(form => new Func<bool>[] {
				State(GameState.StartMenu),
				EnterPassword(form, "HARBOUR"),
				() => GameData.GameState == GameState.InGameMenu && GameData.CurrentLevel == 7,
				form.Hold(State(GameState.InGame), Keys.Space),
				() => { GameData.GameState = GameState.EndLevel; return true; },
				() => GameData.GameState == GameState.StartMenu && GameData.CurrentLevel == 0 && GameData.Lives == 3 });
		}
	}
}
