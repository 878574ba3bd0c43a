/*
 * Exercises the game rules on screens of the PRELUDE episode, read from the placeholder disk
 * image. Each test takes a fresh Map from Screen, which resets the static GameData before building
 * it, so score, counters and game state start clean. Tests then change tiles, advance time with
 * MoveTiles, and check tiles, GameData and GameTimer. A Repton step is made by asserting the move
 * is legal, setting the Repton tile's MoveDirection, and ticking eight times.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using NorviRex.Repton.Engine;
using NorviRex.Repton.Engine.Tiles;
using Xunit;

namespace NorviRex.Tests
{
	/// <summary>
	/// The rules of play through Map as Episode builds it from the placeholder disk.
	/// </summary>
	public class MapTests
	{
		/// <summary>
		/// Loaded once and shared by every test; each lookup by episode name and screen index
		/// builds a new Map.
		/// </summary>
		private static readonly Episodes episodes = new Episodes();

		private static Map Screen(int number)
		{
			// The reset must come before indexing, because building a screen adds its diamonds and
			// monsters to GameData, as the counts checked in the first test show.
			GameData.Reset();
			GameData.GameState = GameState.InGame;
			return episodes["PRELUDE"][number];
		}

		private static MapPoint P(int x, int y)
		{
			return new MapPoint(x, y);
		}

		private static void Tick(Map map, int times)
		{
			for (int i = 0; i < times; i++)
			{
				map.MoveTiles();
			}
		}

		private static void Move(Map map, Direction direction)
		{
			// A refused move fails here, instead of ticking on with Repton standing still.
			Assert.True(map.IsLegalReptonMove(direction));
			map[map.ReptonPoint].MoveDirection = direction;
			// These tests allow eight ticks for one step to finish.
			Tick(map, 8);
		}

		[Fact]
		public void EpisodeDecodesThePlaceholderScreens()
		{
			Episode prelude = episodes["PRELUDE"];
			GameData.Reset();
			Map a = prelude[0];
			Assert.Equal("AMBER", a.Password);
			Assert.Equal(4500, a.TimeLimit);
			Assert.Equal(P(1, 1), a.RestartPoint);
			Assert.IsType<Wall>(a[P(0, 0)]);
			Assert.IsType<Diamond>(a[P(2, 1)]);
			Assert.IsType<Crown>(a[P(3, 1)]);
			Assert.IsType<Bomb>(a[P(5, 1)]);
			Assert.Equal(2, GameData.DiamondsLeft);
			Assert.Equal(1, GameData.MonstersLeft);

			// Resetting again makes the counts reflect screen 1 alone, 4 diamonds and no monsters,
			// not a sum with screen 0.
			GameData.Reset();
			Map b = prelude[1];
			Assert.Equal(4, GameData.DiamondsLeft);
			Assert.Equal(0, GameData.MonstersLeft);
			Assert.Equal(600, prelude[6].TimeLimit);
			Assert.Equal("CINDER", prelude[2].Password);
			Assert.Equal(P(20, 18), ((Teleport)prelude[4][P(5, 2)]).Destination);
		}

		[Fact]
		public void DiskImagesInTheStartFolderAddTheirEpisodes()
		{
			byte[] image;
			using (Stream stream = Assembly.Load("DiskImages").GetManifestResourceStream("DiskImages.placeholder.ssd"))
			{
				image = new BinaryReader(stream).ReadBytes((int)stream.Length);
			}
			// The first catalogue entry, PRELUDE, renamed.
			Encoding.ASCII.GetBytes("MINE   ").CopyTo(image, 8);
			// The copy is written under the working directory, so the Episodes built below finds
			// it and offers the renamed episode as MINE.
			Directory.CreateDirectory("DiskImages");
			File.WriteAllBytes("DiskImages/test-mine.ssd", image);
			try
			{
				Assert.NotNull(new Episodes()["MINE"]);
			}
			finally
			{
				File.Delete("DiskImages/test-mine.ssd");
				// The folder is removed only when the test's file was the last thing in it, so
				// images already there are kept.
				if (Directory.GetFileSystemEntries("DiskImages").Length == 0)
				{
					Directory.Delete("DiskImages");
				}
			}
		}

		[Fact]
		public void RocksAndEggsFallAndRollAndAnEggCracksWhereItLands()
		{
			Map map = Screen(0);
			map[P(4, 2)] = new Egg();
			Tick(map, 40);
			Assert.IsType<Rock>(map[P(8, 3)]);
			Assert.IsType<Empty>(map[P(8, 1)]);
			Assert.IsType<Rock>(map[P(11, 3)]);
			Assert.IsType<Empty>(map[P(12, 2)]);
			Egg egg = Assert.IsType<Egg>(map[P(4, 3)]);
			Assert.True(egg.IsBroken);
		}

		[Fact]
		public void AFallingRockKillsRepton()
		{
			Map map = Screen(0);
			map[P(1, 2)] = new Empty();
			map[P(1, 3)] = new NorviRex.Repton.Engine.Tiles.Repton();
			map[P(1, 1)] = new Rock();
			Tick(map, 10);
			Assert.Equal(GameState.ReptonDying, GameData.GameState);
		}

		[Fact]
		public void ReptonPushesOnlySidewaysAndOnlyIntoSpace()
		{
			Map map = Screen(0);
			map[P(2, 1)] = new Rock();
			Assert.False(map.IsLegalReptonMove(Directions.Right));
			map[P(3, 1)] = new Empty();
			map[P(1, 2)] = new Rock();
			Assert.False(map.IsLegalReptonMove(Directions.Down));
			Move(map, Directions.Right);
			Assert.Equal(P(2, 1), map.ReptonPoint);
			Assert.IsType<Rock>(map[P(3, 1)]);
		}

		[Fact]
		public void DiamondsScoreAndTheBombOpensOnlyWithTheCrownAndNoDiamondsLeft()
		{
			Map noCrown = Screen(0);
			noCrown[P(1, 2)] = new Bomb();
			// With the diamond count forced to zero, only the missing crown can make the bomb
			// refuse Repton.
			GameData.DiamondsLeft = 0;
			Assert.False(noCrown.IsLegalReptonMove(Directions.Down));

			Map map = Screen(0);
			Move(map, Directions.Right);
			// The first step right takes the diamond at (2,1): score 0 to 5 and diamonds 2 to 1;
			// the second takes the crown at (3,1): 5 + 50 = 55. The bomb then put under Repton
			// still refuses him while one diamond is left.
			Assert.Equal(5, GameData.Score);
			Assert.Equal(1, GameData.DiamondsLeft);
			Move(map, Directions.Right);
			Assert.Equal(55, GameData.Score);
			map[P(3, 2)] = new Bomb();
			Assert.False(map.IsLegalReptonMove(Directions.Down));
			Move(map, Directions.Right);
			Assert.Equal(0, GameData.DiamondsLeft);
			Move(map, Directions.Right);
			Assert.Equal(GameState.EndLevel, GameData.GameState);
		}

		[Fact]
		public void TheKeyTurnsSafesIntoDiamondsAndATimeCapsuleRestartsTheCountdown()
		{
			Map map = Screen(1);
			Move(map, Directions.Right);
			Move(map, Directions.Right);
			Assert.IsType<Diamond>(map[P(2, 3)]);
			Assert.Equal(4, GameData.DiamondsLeft);

			GameTimer.Init();
			GameTimer.TimerLength = map.TimeLimit;
			GameTimer.Start();
			// Over a second passes so the countdown has visibly dropped before the capsule is
			// collected.
			Thread.Sleep(1100);
			Assert.True(GameTimer.GetSecondsLeft() < map.TimeLimit);
			Move(map, Directions.Right);
			Move(map, Directions.Right);
			Move(map, Directions.Right);
			Assert.Equal(map.TimeLimit, GameTimer.GetSecondsLeft());
		}

		[Fact]
		public void ACrackedEggHatchesAMonsterThatChasesReptonAndARockKillsAMonster()
		{
			Map map = Screen(0);
			map[P(4, 2)] = new Egg();
			Tick(map, 10);
			// Broken eggs are turned into monsters only through ReplaceBrokenEggs, not MoveTiles;
			// 51 calls are given here.
			for (int i = 0; i < 51; i++)
			{
				map.ReplaceBrokenEggs();
			}
			Assert.IsType<Monster>(map[P(4, 3)]);
			Tick(map, 16);
			Assert.IsType<Monster>(map[P(4, 2)]);
			Tick(map, 16 * 5);
			Assert.Equal(GameState.ReptonDying, GameData.GameState);

			map = Screen(0);
			map[P(10, 10)] = new Monster();
			map[P(9, 10)] = new Wall();
			map[P(10, 9)] = new Rock();
			GameData.MonstersLeft = 1;
			// The rock above the monster falls onto it within four ticks, and the monster count
			// drops from 1 to 0.
			Tick(map, 4);
			Assert.IsType<Rock>(map[P(10, 10)]);
			Assert.Equal(0, GameData.MonstersLeft);
		}

		[Fact]
		public void ASpiritFollowsTheWallsIntoACageThatBecomesADiamond()
		{
			Map map = Screen(5);
			Tick(map, 16 * 17);
			Assert.IsType<Diamond>(map[P(15, 10)]);
		}

		[Fact]
		public void FungusSpreadsIntoSpace()
		{
			Map map = Screen(3);
			Tick(map, 6000);
			Assert.IsType<Fungus>(map[P(5, 9)]);
			// Each fungus tile must carry its own position, including ones made by spreading.
			Assert.Equal(P(5, 8), map[P(5, 8)].MapPoint);
			Assert.Equal(P(5, 9), map[P(5, 9)].MapPoint);
		}

		[Fact]
		public void SkullsKillAndTransportersMoveRepton()
		{
			Map map = Screen(4);
			Move(map, Directions.Right);
			Move(map, Directions.Right);
			Move(map, Directions.Right);
			Move(map, Directions.Down);
			Move(map, Directions.Right);
			// Through the transporter at (5,2), Repton lands on its destination (20,18), and the
			// restart point moves there too.
			Assert.Equal(P(20, 18), map.ReptonPoint);
			Assert.Equal(P(20, 18), map.RestartPoint);

			map[P(21, 18)] = new Skull();
			Move(map, Directions.Right);
			Assert.Equal(GameState.ReptonDying, GameData.GameState);
		}
	}
}
