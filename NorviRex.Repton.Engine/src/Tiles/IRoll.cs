namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IRoll.
	/// </summary>
	public interface IRoll
	{
	}
}
