namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of Trap.
	/// </summary>
	public class Trap : Tile, ICountAsDiamond, ISpriteMoveInto
	{
		/// <summary>
		/// Uses the Cage image and is marked ICountAsDiamond like Safe.
		/// </summary>
		public Trap() : base(TilesEnum.Cage)
		{
		}
	}
}
