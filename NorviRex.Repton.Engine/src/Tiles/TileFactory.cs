/*
 * Turns a level's tile code into a new Tile: GetTile(int) shifts the code onto the characters 'A'
 * to '`', so 0 gives 'A' and 31 gives '`', and the char overload picks the class, passing a
 * TilesEnum value where one class covers several images.
 */
using NorviRex.Repton.Engine.Tiles;

namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of TileFactory.
	/// </summary>
	public class TileFactory
	{
		private TileFactory()
		{
		}

		public static Tile GetTile(int index)
		{
			// Example: 27 gives 'A' + 27 = '\\', a Bomb.
			return GetTile((char)('A' + index));
		}

		public static Tile GetTile(char index)
		{
			// Any other character, from codes below 0 or above 31, yields Empty rather than an
			// error.
			Tile tile = new Empty();

			switch (index)
			{
				case 'A':
					tile = new Rock();
					break;

				case 'B':
					tile = new Diamond();
					break;

				case 'C':
					tile = new Earth();
					break;

				case 'D':
					tile = new Earth(TilesEnum.Ground2);
					break;

				case 'E':
					tile = new Time();
					break;

				case 'F':
					tile = new Skull();
					break;

				case 'G':
					tile = new Empty();
					break;

				case 'H':
					tile = new Wall(TilesEnum.Wall);
					break;

				case 'I':
					tile = new Wall(TilesEnum.WallWest);
					break;

				case 'J':
					tile = new Wall(TilesEnum.WallEast);
					break;

				case 'K':
					tile = new Wall(TilesEnum.WallNorth);
					break;

				case 'L':
					tile = new Wall(TilesEnum.WallSouth);
					break;

				case 'M':
					// North-west and north-east corners use WallLeft and WallRight, which allow
					// rolling left or right, while south corners are plain Wall.
					tile = new WallLeft(TilesEnum.WallNorthWest);
					break;

				case 'N':
					tile = new WallRight(TilesEnum.WallNorthEast);
					break;

				case 'O':
					tile = new Wall(TilesEnum.WallSouthWest);
					break;

				case 'P':
					tile = new Wall(TilesEnum.WallSouthEast);
					break;

				case 'Q':
					tile = new Wall(TilesEnum.FilledWall);
					break;

				case 'R':
					tile = new WallLeft(TilesEnum.FilledWallNorthWest);
					break;

				case 'S':
					tile = new WallRight(TilesEnum.FilledWallNorthEast);
					break;

				case 'T':
					tile = new Wall(TilesEnum.FilledWallSouthWest);
					break;

				case 'U':
					tile = new Wall(TilesEnum.FilledWallSouthEast);
					break;

				case 'V':
					tile = new Wall(TilesEnum.WallMirror);
					break;

				case 'W':
					// Several classes show differently named images: Safe is Strongbox, Trap is
					// Cage, Fungus is Plant, Teleport is Transport.
					tile = new Safe();
					break;

				case 'X':
					tile = new Trap();
					break;

				case 'Y':
					tile = new Egg();
					break;

				case 'Z':
					tile = new Key();
					break;

				case '[':
					tile = new Fungus();
					break;

				case '\\':
					tile = new Bomb();
					break;

				case ']':
					tile = new Teleport();
					break;

				case '^':
					tile = new Crown();
					break;

				case '_':
					// Each call returns a new object, but Repton's animation state is static and
					// shared.
					tile = new Repton();
					break;

				case '`':
					tile = new Sprite();
					break;

			}

			return tile;
		}
	}
}
