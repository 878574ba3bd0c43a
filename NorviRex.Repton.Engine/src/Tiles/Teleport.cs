/*
 * Transporter tile; Episode fills in Destination from the level's transporter table while decoding
 * the map.
 */
namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Teleport.
	/// </summary>
	public class Teleport : Tile, IReptonMoveInto, IPersist {
		private MapPoint destination;

		public Teleport() : base(TilesEnum.Transport)
		{
		}

		public MapPoint Destination
		{
			get { return destination; }
			set { destination = value; }
		}
	}
}
