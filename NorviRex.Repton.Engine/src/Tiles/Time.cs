namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Time.
	/// </summary>
	public class Time : Tile, IAllowRollBoth, IAllowRollLeft, IAllowRollRight, IReptonMoveInto {

		/// <summary>
		/// Keeps the base default of 8 move steps per cell.
		/// </summary>
		public Time() : base(TilesEnum.Time)
		{
		}
	}
}
