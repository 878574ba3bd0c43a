namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of IMonsterMoveInto.
	/// </summary>
	public interface IMonsterMoveInto
	{
	}
}
