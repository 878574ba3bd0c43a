namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Fungus.
	/// </summary>
	public class Fungus : Tile, IPersist, IKillsRepton, IReptonMoveInto {

		/// <summary>
		/// Drawn with the Plant image; keeps 8 move steps per cell.
		/// </summary>
		public Fungus() : base(TilesEnum.Plant)
		{
		}
	}
}
