namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IAllowRollLeft.
	/// </summary>
	public interface IAllowRollLeft
	{
	}
}
