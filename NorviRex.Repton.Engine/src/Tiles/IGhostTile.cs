namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IGhostTile.
	/// </summary>
	public interface IGhostTile
	{
	}
}
