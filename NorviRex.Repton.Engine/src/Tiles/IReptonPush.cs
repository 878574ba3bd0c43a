namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IReptonPush.
	/// </summary>
	public interface IReptonPush
	{
	}
}
