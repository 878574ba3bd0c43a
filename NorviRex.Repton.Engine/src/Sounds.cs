namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// The sound effects; SoundHandler loads one for each value.
	/// </summary>
	public enum Sounds
	{
		Repton_Die,
		Rock_Fall,
		Egg_Crack,
		Diamond,
		Key,
		Time
	}
}
