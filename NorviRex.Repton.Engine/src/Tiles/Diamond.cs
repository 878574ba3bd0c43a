namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Diamond.
	/// </summary>
	public class Diamond : Tile, IReptonMoveInto, IAllowRollBoth, IAllowRollLeft, IAllowRollRight, ICountAsDiamond {

		/// <summary>
		/// Marked ICountAsDiamond, like Safe and Trap; keeps 8 move steps.
		/// </summary>
		public Diamond() : base(TilesEnum.Diamond)
		{
		}
	}
}
