/*
 * Blip tile moving in 16 steps whose image alternates Blip and Blip2 every 16 ImageIndex reads.
 */
namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Blip
	/// </summary>
	public class Sprite : Tile
	{
		int tick = 0;
		protected Direction previousMoveDirection = Directions.Stationary;
		public bool IsActive = true;

		public Sprite() : base(TilesEnum.Blip, 16)
		{
		}

		public override Direction MoveDirection
		{
			set
			{
				// Saving the old value first lets PreviousMoveDirection report the direction
				// before each assignment, even one that repeats it.
				previousMoveDirection = base.MoveDirection;
				base.MoveDirection = value;
			}
			get
			{
				return base.MoveDirection;
			}
		}

		public virtual Direction PreviousMoveDirection
		{
			set
			{
				previousMoveDirection = value;
			}
			get
			{
				return previousMoveDirection;
			}
		}

		public override int ImageIndex
		{
			get
			{
				if (++tick >= 32)
				{
					tick = 0;
				}
				return (int)TilesEnum.Sprite + tick / 16;
			}
		}
	}
}
