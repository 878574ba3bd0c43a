/*
 * Checks that RotateLeft and RotateRight are inverse quarter turns through Right, Up, Left and
 * Down, and that Stationary turns to itself.
 */
using NorviRex.Repton.Engine;
using Xunit;

namespace NorviRex.Tests
{
	public class DirectionTests
	{
		[Fact]
		public void TurnsGoRoundTheCompassAsTheSpiritsUseThem()
		{
			Direction[] leftTurns = { Directions.Right, Directions.Up, Directions.Left, Directions.Down, Directions.Right };
			for (int i = 0; i < 4; i++)
			{
				Assert.Same(leftTurns[i + 1], leftTurns[i].RotateLeft());
				Assert.Same(leftTurns[i], leftTurns[i + 1].RotateRight());
			}
			Assert.Same(Directions.Stationary, Directions.Stationary.RotateLeft());
		}
	}
}
