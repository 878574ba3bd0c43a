namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// A unit step on the map; the instances live in Directions, so == compares them.
	/// </summary>
	public class Direction
	{
		private string name;
		public readonly int X;
		public readonly int Y;

		public Direction(string name, int x, int y)
		{
			this.name = name;
			X = x;
			Y = y;
		}

		/// <summary>
		/// Turns 90 degrees to the mover's left on screen: Right, Up, Left, Down, Right...
		/// </summary>
		public Direction RotateLeft()
		{
			return Find(Y, -X);
		}

		public Direction RotateRight()
		{
			return Find(-Y, X);
		}

		private static Direction Find(int x, int y)
		{
			Direction[] all = { Directions.Stationary, Directions.Left, Directions.Right, Directions.Up, Directions.Down,
			                    Directions.UpLeft, Directions.UpRight, Directions.DownLeft, Directions.DownRight };
			foreach (Direction d in all)
			{
				if (d.X == x && d.Y == y)
				{
					return d;
				}
			}
			return Directions.Stationary;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
