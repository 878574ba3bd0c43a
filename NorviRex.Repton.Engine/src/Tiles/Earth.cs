/*
 * Ground tile; the default constructor uses Ground1, and TileFactory passes Ground2 for its second
 * look.
 */
namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of Earth.
	/// </summary>
	public class Earth : Tile, IReptonMoveInto, ISpriteMoveInto, IMonsterMoveInto
	{

		public Earth() : this(TilesEnum.Ground1)
		{
		}

		public Earth(TilesEnum tilesEnum) : base (tilesEnum)
		{
		}
	}
}
