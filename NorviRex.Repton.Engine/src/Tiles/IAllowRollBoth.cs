namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IAllowRollBoth.
	/// </summary>
	public interface IAllowRollBoth
	{
	}
}
