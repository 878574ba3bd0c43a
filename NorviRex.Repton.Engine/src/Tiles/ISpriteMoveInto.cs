namespace NorviRex.Repton.Engine.Tiles
{
	/// <summary>
	/// Description of ISpriteMoveInto.
	/// </summary>
	public interface ISpriteMoveInto
	{
	}
}
