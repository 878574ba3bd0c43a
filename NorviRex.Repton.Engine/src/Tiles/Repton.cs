/*
 * Player tile whose ImageIndex read advances a 0 to 63 counter and picks the frame: while
 * Stationary it changes idle look each time the counter wraps; moving left or right it steps
 * through four frames of 16 reads, up or down through two of 32.
 */
namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Repton.
	/// </summary>
	public class Repton : Tile, ISpriteMoveInto, IMonsterMoveInto {
		/// <summary>
		/// Static, so every Repton instance advances the same counter and idle look.
		/// </summary>
		private static int tick = 0;
		private static TilesEnum currentImageIndex = TilesEnum.Repton;

		public Repton() : base(TilesEnum.Repton)
		{
		}

		public override int ImageIndex
		{
			get
			{
				if (++tick >= 64)
				{
					tick = 0;
				}
				if (MoveDirection == Directions.Stationary)
				{
					// Stand still some of the time in different ways!
					if (tick == 0)
					{
						if (currentImageIndex == TilesEnum.Repton)
						{
							// The idle look goes from Repton to LookLeft, then alternates LookLeft
							// and LookRight on each wrap.
							currentImageIndex = TilesEnum.ReptonLookLeft;
						}
						else if (currentImageIndex == TilesEnum.ReptonLookLeft)
						{
							currentImageIndex = TilesEnum.ReptonLookRight;
						}
						else if (currentImageIndex == TilesEnum.ReptonLookRight)
						{
							currentImageIndex = TilesEnum.ReptonLookLeft;
						}
					}

					return (int)currentImageIndex;

				}
				else
				{
					// After moving, standing still shows Repton again until the next wrap turns it
					// to LookLeft.
					currentImageIndex = TilesEnum.Repton;

					// Moving
					if (MoveDirection == Directions.Left)
					{
						return (int)TilesEnum.ReptonGoLeft1 + tick / 16;
					}
					else if (MoveDirection == Directions.Right)
					{
						return (int)TilesEnum.ReptonGoRight1 + tick / 16;
					}
					else if (MoveDirection == Directions.Up || MoveDirection == Directions.Down)
					{
						return (int)TilesEnum.ReptonGoUpDown1 + tick / 32;
					}
				}

				return base.ImageIndex;
			}
		}
	}
}
