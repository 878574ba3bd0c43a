/*
 * Monster tile moving in 16 steps; every ImageIndex read advances its counter, alternating Monster
 * and Monster2 every 16 reads.
 */
namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of Monster.
	/// </summary>
	public class Monster : Tile, IKillsRepton, IRollInto, IReptonMoveInto, IPersist
	{
		int tick = 0;

		public Monster() : base(TilesEnum.Monster, 16)
		{
		}

		public override int ImageIndex
		{
			get
			{
				if (++tick >= 32)
				{
					tick = 0;
				}
				return (int)TilesEnum.Monster + tick / 16;
			}
		}
	}
}
