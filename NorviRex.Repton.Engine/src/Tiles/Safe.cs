namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Safe.
	/// </summary>
	public class Safe : Tile, ICountAsDiamond {

		/// <summary>
		/// Uses the Strongbox image and is marked ICountAsDiamond like Diamond.
		/// </summary>
		public Safe() : base(TilesEnum.Strongbox)
		{
		}
	}
}
