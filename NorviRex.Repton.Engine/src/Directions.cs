/*
 * Shared Direction values, each pairing a name with a one-cell X and Y step; Y grows downward, so
 * Up is (0, -1) and DownRight is (1, 1). Tiles start Stationary, and Repton's animation compares
 * MoveDirection against these fields.
 */
namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Description of Directions.
	/// </summary>
	public class Directions
	{
		public static readonly Direction Stationary = new Direction("Stationary", 0, 0);
		public static readonly Direction Left = new Direction("Left", -1, 0);
		public static readonly Direction Right = new Direction("Right", 1, 0);
		public static readonly Direction Up = new Direction("Up", 0, -1);
		public static readonly Direction Down = new Direction("Down", 0, 1);
		public static readonly Direction UpLeft = new Direction("UpLeft", -1, -1);
		public static readonly Direction UpRight = new Direction("UpRight", 1, -1);
		public static readonly Direction DownLeft = new Direction("DownLeft", -1, 1);
		public static readonly Direction DownRight = new Direction("DownRight", 1, 1);
	}
}
