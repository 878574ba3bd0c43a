namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Crown.
	/// </summary>
	public class Crown : Tile, IAllowRollBoth, IAllowRollLeft, IAllowRollRight, IReptonMoveInto {

		/// <summary>
		/// Keeps the base default of 8 move steps per cell.
		/// </summary>
		public Crown() : base(TilesEnum.Crown)
		{
		}
	}
}
