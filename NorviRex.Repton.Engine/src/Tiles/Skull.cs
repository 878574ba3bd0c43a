namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Skull.
	/// </summary>
	public class Skull : Tile, IReptonMoveInto, IAllowRollBoth, IAllowRollLeft, IAllowRollRight, IPersist, IKillsRepton {

		/// <summary>
		/// Keeps 8 move steps; marked both IReptonMoveInto and IKillsRepton.
		/// </summary>
		public Skull() : base(TilesEnum.Skull)
		{
		}
	}
}
