namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Solid draws every pixel; Transparent leaves black pixels see-through.
	/// </summary>
	public enum BitmapType
	{
		Solid,
		Transparent
	}
}
