/*
 * Wall corner marked IAllowRollLeft; TileFactory uses it for both north-west corner images.
 */
namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of WallLeft.
	/// </summary>
	public class WallLeft : Tile, IAllowRollLeft {

		public WallLeft() : this(TilesEnum.WallNorthWest)
		{
		}

		public WallLeft(TilesEnum tilesEnum) : base (tilesEnum)
		{
		}
	}
}
