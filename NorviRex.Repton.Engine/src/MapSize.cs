namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Contains the Map Size
	/// </summary>
	public class MapSize
	{
		/// <summary>
		/// Both sides default to 0 with the parameterless constructor.
		/// </summary>
		public int Width = 0;
		public int Height = 0;

		public MapSize()
		{
		}
		
		public MapSize(int width, int height)
		{
		    Width = width;
			Height = height;
		}
	}
}
