namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Wall.
	/// </summary>
	public class Wall : Tile {

		/// <summary>
		/// Plain wall image; the factory uses the other constructor for edges and corners.
		/// </summary>
		public Wall() : this(TilesEnum.Wall)
		{
		}

		public Wall(TilesEnum tilesEnum) : base (tilesEnum)
		{
		}
	}
}
