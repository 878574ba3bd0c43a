namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IKillsRepton.
	/// </summary>
	public interface IKillsRepton
	{
	}
}
