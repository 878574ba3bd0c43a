/*
 * TilesEnum numbers the 48 sprite images in the order Episode decodes them, and its first 32
 * values are also the level tile codes TileFactory turns into classes. Tile is every cell's base:
 * image index, direction and step counter, from which MoveSegmentX and MoveSegmentY give the
 * fraction of a cell moved; MoveStep 2 of 4 heading Left gives -0.5 and 0.
 */
namespace NorviRex.Repton.Engine.Tiles
{
	public enum TilesEnum
	{
		Rock = 0,
		Diamond = 1,
		Ground1 = 2,
		Ground2 = 3,
		Time = 4,
		Skull = 5,
		Empty = 6,
		Wall = 7,
		WallWest = 8,
		WallEast = 9,
		WallNorth = 10,
		WallSouth = 11,
		WallNorthWest = 12,
		WallNorthEast = 13,
		WallSouthWest = 14,
		WallSouthEast = 15,
		FilledWall = 16,
		FilledWallNorthWest = 17,
		FilledWallNorthEast = 18,
		FilledWallSouthWest = 19,
		FilledWallSouthEast = 20,
		WallMirror = 21,
		Strongbox = 22,
		Cage = 23,
		Egg = 24,
		Key = 25,
		Plant = 26,
		Bomb = 27,
		Transport = 28,
		Crown = 29,
		Repton = 30,
		Sprite = 31,

		// Sprites
		Blip = 0 + Sprite,
		/// <summary>
		/// Blip shares value 31 with Sprite; Blip2 is 32.
		/// </summary>
		Blip2 = 1 + Sprite,

		Monster = 33,
		Monster2 = 1 + Monster,

		ReptonLookLeft = 35,
		ReptonLookRight = 36,
		ReptonGoRight1 = 37,
		ReptonGoRight2 = 38,
		ReptonGoRight3 = 39,
		ReptonGoRight4 = 40,
		ReptonGoLeft1 = 41,
		ReptonGoLeft2 = 42,
		ReptonGoLeft3 = 43,
		ReptonGoLeft4 = 44,
		ReptonGoUpDown1 = 45,
		ReptonGoUpDown2 = 46,

		DeadMonster = 47,
	}

	/// <summary>
	/// Description of Tile.
	/// </summary>
	public abstract class Tile
	{
		public int MoveSteps = 4;
		public int MoveStep	= 0;

		protected int imageIndex = 0;
		public MapPoint MapPoint;
		public Direction moveDirection = Directions.Stationary;

		/// <summary>
		/// Tiles that pass no step count move in 8 steps.
		/// </summary>
		public Tile() : this(TilesEnum.Empty, 8)
		{
		}

		public Tile(TilesEnum tilesEnum) : this(tilesEnum, 8)
		{
		}
		
		public Tile(TilesEnum tilesEnum, int moveSteps)
		{
			imageIndex = (int)tilesEnum;
			MoveSteps = moveSteps;
		}

		/// <summary>
		/// Animated subclasses change state on every read of this property.
		/// </summary>
		public virtual int ImageIndex
		{
			get
			{
				return imageIndex;
			}
		}

		public virtual Direction MoveDirection
		{
			get
			{
				return moveDirection;
			}
			set
			{
				moveDirection = value;
			}
		}

		public float MoveSegment
		{
			get
			{
				return (float)MoveStep / (float)MoveSteps;
			}
		}

		public float MoveSegmentX
		{
			get
			{
				return MoveSegment * MoveDirection.X;
			}
		}

		public float MoveSegmentY
		{
			get
			{
				return MoveSegment * MoveDirection.Y;
			}
		}
	}

}
