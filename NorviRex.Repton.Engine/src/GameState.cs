namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// The screens and phases the game loop switches between.
	/// </summary>
	public enum GameState
	{
		Initializing,
		TitleScreen,
		StartMenu,
		EpisodeSelection,
		PasswordScreen,
		PasswordEntered,
		InGame,
		InGameMenu,
		ShowingMap,
		TileDisplay,
		ReptonDying,
		ReptonKilled,
		EndLevel,
		EndGame,
		Exiting
	}
}
