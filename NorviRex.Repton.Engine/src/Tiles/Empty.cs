namespace NorviRex.Repton.Engine.Tiles {
	/// <summary>
	/// Description of Empty.
	/// </summary>
	public class Empty : Tile, IReptonMoveInto, IRollInto, ISpriteMoveInto, IMonsterMoveInto {

		/// <summary>
		/// The factory also falls back to this tile for any unmatched code.
		/// </summary>
		public Empty() : base(TilesEnum.Empty)
		{
		}
	}
}
