namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Bomb.
	/// </summary>
	public class Bomb : Tile, IAllowRollBoth, IAllowRollLeft, IAllowRollRight, IReptonMoveInto {

		/// <summary>
		/// Keeps the base default of 8 move steps per cell.
		/// </summary>
		public Bomb() : base(TilesEnum.Bomb)
		{
		}
	}
}
