/*
 * Holds the game's shared progress in static fields, so every part of the engine reads and writes
 * one copy: lives, score, crowns, the current state, the episode and level, and the diamonds,
 * monsters and time left. Game steps its state machine through GameState. When a game ends or an
 * episode is chosen, Game calls Reset and then reloads the level from EpisodeName and
 * CurrentLevel.
 */
namespace NorviRex.Repton.Engine
{
    public class GameData
    {
        /// <summary>
        /// Starts at 3 and Reset sets it back to 3. The game loop ends the game once it reaches
        /// zero or below.
        /// </summary>
        static int lives = 3;
        public static int Lives
        {
            get { return GameData.lives; }
            set { GameData.lives = value; }
        }

        static int score = 0;
        public static int Score
        {
            get { return GameData.score; }
            set { GameData.score = value; }
        }

        static int crowns = 0;
        public static int Crowns
        {
            get { return GameData.crowns; }
            set { GameData.crowns = value; }
        }

        static GameState gameState;
        public static GameState GameState
        {
            get { return GameData.gameState; }
            set { GameData.gameState = value; }
        }

        /// <summary>
        /// The level inside the episode: 0 is shown as screen "A", and -1 means an unknown
        /// password.
        /// </summary>
        static int currentLevel;
        public static int CurrentLevel
        {
            get { return GameData.currentLevel; }
            set { GameData.currentLevel = value; }
        }

        /// <summary>
        /// Reset leaves this alone, so a chosen episode carries into the next game. The first
        /// episode is used until another is picked.
        /// </summary>
        static string episodeName = "PRELUDE";
        public static string EpisodeName
        {
            get { return GameData.episodeName; }
            set { GameData.episodeName = value; }
        }

        static int timeLeft;
        public static int TimeLeft
        {
            get { return GameData.timeLeft; }
            set { GameData.timeLeft = value; }
        }

        static int diamondsLeft;
        public static int DiamondsLeft
        {
            get { return GameData.diamondsLeft; }
            set { GameData.diamondsLeft = value; }
        }

        static int monstersLeft;
        public static int MonstersLeft
        {
            get { return GameData.monstersLeft; }
            set { GameData.monstersLeft = value; }
        }

        static string password;
        public static string Password
        {
            get { return GameData.password; }
            set { GameData.password = value; }
        }

        static string enteredPassword;
        public static string EnteredPassword
        {
            get { return GameData.enteredPassword; }
            set { GameData.enteredPassword = value; }
        }

        /// <summary>
        /// The graphics handler reads its screen size when it sets the display mode, so the
        /// settings must be final before that handler is built.
        /// </summary>
        static Settings settings = new Settings();
        public static Settings GameSettings
        {
            get { return GameData.settings; }
            set { GameData.settings = value; }
        }

        /// <summary>
        /// Clears only per-game progress. GameState, EpisodeName, TimeLeft and both passwords keep
        /// their values, so callers set the next state themselves.
        /// </summary>
        public static void Reset()
        {
            crowns = 0;
            score = 0;
            lives = 3;
            currentLevel = 0;
            monstersLeft = 0;
            diamondsLeft = 0;
        }

    }
}
