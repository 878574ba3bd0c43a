namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Key.
	/// </summary>
	public class Key : Tile, IReptonMoveInto, IAllowRollBoth, IAllowRollLeft, IAllowRollRight {

		/// <summary>
		/// Keeps the base default of 8 move steps per cell.
		/// </summary>
		public Key() : base(TilesEnum.Key)
		{
		}
	}
}
