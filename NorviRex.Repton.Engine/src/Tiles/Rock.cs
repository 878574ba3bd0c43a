namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of Rock.
	/// </summary>
	public class Rock : Tile, IReptonPush, IAllowRollBoth, IAllowRollLeft, IAllowRollRight, IRoll
	{
		/// <summary>
		/// Moves in 4 steps, half the base default of 8.
		/// </summary>
		public Rock() : base(TilesEnum.Rock, 4)
		{
		}
	}
}
