namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IPersist.
	/// </summary>
	public interface IPersist
	{
	}
}
