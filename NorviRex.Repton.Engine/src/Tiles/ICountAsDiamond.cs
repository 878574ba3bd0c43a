namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of ICountAsDiamond.
	/// </summary>
	public interface ICountAsDiamond
	{
	}
}
