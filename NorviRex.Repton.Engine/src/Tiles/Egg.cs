/*
 * Egg tile moving in 4 steps; once IsBroken is set, ImageIndex stays Egg for three reads and shows
 * DeadMonster from the fourth on.
 */
namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of Egg.
	/// </summary>
	public class Egg : Tile, IRoll, IReptonPush
	{
		public bool IsBroken = false;
		private int tick = 0;
		public int ReplaceCount = 0;

		public Egg() : base (TilesEnum.Egg, 4)
		{
		}

		public override int ImageIndex
		{
			get
			{
				if (IsBroken)
				{
					if (++tick >= 4)
					{
						return (int)TilesEnum.DeadMonster;
					}
				}
				return (int)TilesEnum.Egg;
			}
		}
	}
}
