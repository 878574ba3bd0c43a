namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of WallRight.
	/// </summary>
	public class WallRight : Tile, IAllowRollRight {

		/// <summary>
		/// This form falls through to the Empty image, not a wall corner.
		/// </summary>
		public WallRight()
		{
		}

		public WallRight(TilesEnum tilesEnum) : base (tilesEnum)
		{
		}
	}
}
