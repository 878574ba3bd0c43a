namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IReptonMoveInto.
	/// </summary>
	public interface IReptonMoveInto
	{
	}
}
