using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using NorviRex.Repton.Engine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorviRex.Tests
{
	/// <summary>
	/// The game's window, with keys raised on it as the keyboard would.
	/// </summary>
	public class KeyForm : Form
	{
		/// <summary>
		/// A script step: holds the keys until the condition is met, then lets them go.
		/// </summary>
		public Func<bool> Hold(Func<bool> until, params Keys[] keys)
		{
			return delegate
			{
				foreach (Keys key in keys)
				{
					OnKeyDown(new KeyEventArgs(key));
				}
				if (!until())
				{
					return false;
				}
				foreach (Keys key in keys)
				{
					OnKeyUp(new KeyEventArgs(key));
				}
				return true;
			};
		}
	}

	public static class GameDriver
	{
		public static Func<bool> State(GameState state)
		{
			return () => GameData.GameState == state;
		}

		public static Func<bool> Wait(int milliseconds)
		{
			Stopwatch clock = null;
			return delegate
			{
				clock = clock ?? Stopwatch.StartNew();
				return clock.ElapsedMilliseconds >= milliseconds;
			};
		}

		/// <summary>
		/// Starts a Game on a new window, as Program does, and steps the script from a timer while the
		/// game loop runs: each step yielded is waited for, up to 20 s, then the script goes on. The
		/// window is closed when the script ends, unless the game has quit first. Returns the final state.
		/// </summary>
		public static GameState Run(Func<KeyForm, IEnumerable<Func<bool>>> script, int width = 640, int height = 480)
		{
			GameData.Reset();
			GameData.EpisodeName = "PRELUDE";
			GameData.GameSettings.ScreenSize = new Point(width, height);
			GameData.GameSettings.Sound = true;

			KeyForm form = new KeyForm();
			form.Show();
			form.Focus();
			IEnumerator<Func<bool>> steps = script(form).GetEnumerator();
			bool more = steps.MoveNext();
			Exception failure = null;
			Stopwatch stepClock = Stopwatch.StartNew();
			Timer timer = new Timer();
			timer.Interval = 10;
			timer.Tick += delegate
			{
				try
				{
					while (more && steps.Current())
					{
						more = steps.MoveNext();
						stepClock.Restart();
					}
					if (more && stepClock.ElapsedMilliseconds > 20000)
					{
						throw new TimeoutException("Step timed out in state " + GameData.GameState + " " + GameData.CurrentLevel + " " + GameData.Password + " " + GameData.DiamondsLeft + " " + GameData.MonstersLeft);
					}
				}
				catch (Exception e)
				{
					failure = e;
					more = false;
				}
				if (!more)
				{
					timer.Stop();
					form.Close();
				}
			};
			timer.Start();
			new Game(form);
			timer.Dispose();
			form.Dispose();
			if (failure != null)
			{
				throw failure;
			}
			Assert.True(!more || GameData.GameState == GameState.Exiting, "The game ended before the script");
			return GameData.GameState;
		}
	}
}
