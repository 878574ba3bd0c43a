namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IRollInto.
	/// </summary>
	public interface IRollInto
	{
	}
}
