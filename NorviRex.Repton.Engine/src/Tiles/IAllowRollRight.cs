namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IAllowRollRight.
	/// </summary>
	public interface IAllowRollRight
	{
	}
}
