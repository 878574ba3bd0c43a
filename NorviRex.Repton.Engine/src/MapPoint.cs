/*
 * A whole-number grid position that can be offset by another point or by a Direction's X and Y. It
 * can also be subtracted to give a per-axis difference and compared by both coordinates. The
 * neighbour properties each step one cell along the matching Directions constant, and the
 * bracketed string form also supplies the hash code.
 */
namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// A position on the map
	/// </summary>
	public struct MapPoint
	{
		public int X;
		public int Y;

		public MapPoint(int x, int y)
		{
			X = x;
			Y = y;
		}

		public static MapPoint operator +(MapPoint point1, MapPoint point2)
		{
			return new MapPoint(point1.X + point2.X, point1.Y + point2.Y);
		}

		public static MapPoint operator +(MapPoint p, Direction d)
		{
			return new MapPoint(p.X + d.X, p.Y + d.Y);
		}

		/// <summary>
		/// The result is a per-axis difference, not a position; e.g. (5, 3) - (2, 7) gives (3, -4),
		/// so the signs show where point1 lies relative to point2.
		/// </summary>
		public static MapPoint operator -(MapPoint point1, MapPoint point2)
		{
			return new MapPoint(point1.X - point2.X, point1.Y - point2.Y);
		}

		public static MapPoint operator -(MapPoint p, Direction d)
		{
			return new MapPoint(p.X - d.X, p.Y - d.Y);
		}

		public static bool operator ==(MapPoint point1, MapPoint point2)
		{
			return point1.X == point2.X && point1.Y == point2.Y;
		}

		public static bool operator !=(MapPoint point1, MapPoint point2)
		{
			return !(point1 == point2);
		}

		public static implicit operator string(MapPoint p)
		{
			return string.Format("[{0}, {1}]", p.X, p.Y);
		}

		/// <summary>
		/// Unboxing null or any non-MapPoint object throws, and the catch turns that into false.
		/// </summary>
		public override bool Equals(object o)
		{
			try
			{
				return this == (MapPoint)o;
			}
			catch
			{
				return false;
			}
		}

		public override string ToString()
		{
			return (string)this;
		}

		/// <summary>
		/// Equal points format to the same text, so their hashes match as Equals requires.
		/// </summary>
		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public MapPoint Up
		{
			get
			{
				return this + Directions.Up;
			}
		}

		public MapPoint Down
		{
			get
			{
				return this + Directions.Down;
			}
		}

		public MapPoint Left
		{
			get
			{
				return this + Directions.Left;
			}
		}

		public MapPoint Right
		{
			get
			{
				return this + Directions.Right;
			}
		}

		public MapPoint UpLeft
		{
			get
			{
				return this + Directions.UpLeft;
			}
		}

		public MapPoint UpRight
		{
			get
			{
				return this + Directions.UpRight;
			}
		}

		public MapPoint DownLeft
		{
			get
			{
				return this + Directions.DownLeft;
			}
		}

		public MapPoint DownRight
		{
			get
			{
				return this + Directions.DownRight;
			}
		}
	}
}
