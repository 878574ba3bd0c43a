using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using DirectX;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Owns the main loop: the public constructor does not return until the loop ends, so creating
	/// a Game runs the whole session.
	/// </summary>
	public class Game : IRenderTarget
	{
		protected InputHandler		inputHandler;
		protected GraphicsHandler	graphicsHandler;
		protected SoundHandler		soundHandler;
		
		protected Control		renderTarget = null;

		protected double		loopDuration = 0;

		protected Episodes		episodes = null;
		protected BitmapObject	repton = null;
		protected Map			map = null;

		protected bool			showMap = false;
		protected bool			previousMapKeyState = false;

		protected string		versionDetails = "";

		protected BitmapObject	titleScreen = null;
		protected InGameMenu	inGameMenu = null;

		private Game()
		{
			GameData.GameState = GameState.Initializing;
			
			episodes = new Episodes();
			inGameMenu = new InGameMenu();

			versionDetails = System.Reflection.Assembly.GetExecutingAssembly().FullName;
		}

		/// <summary>
		/// Initializes game components, then runs the game loop
		/// </summary>
		public Game(Control renderTarget) : this()
		{
			// attempt initialization
			try
			{
				this.renderTarget = renderTarget;
				// Regaining focus after a full-screen switch can lose DirectDraw surfaces, so
				// every bitmap surface is restored here.
				this.renderTarget.GotFocus += new EventHandler(RestoreSurfaces);

				// Initialize the inputhandler first, since we'll need it to
				// tell us to exit if anything goes wrong.
				inputHandler = new InputHandler(this);

				// initialize graphics and sound
				graphicsHandler = new GraphicsHandler(this);
				// The sound handler is created after the graphics handler, so a failure in
				// graphics setup leaves it null.
				soundHandler = new SoundHandler(this);
				soundHandler.InitMusic(Application.StartupPath + "\\media", new string[] {"0.wma", "1.wma", "2.wma", "3.wma", "4.wma", "5.wma", "6.wma", "7.wma", "8.wma"});

				// assign device to surface
				Font gdiFont = new Font("Tahoma", 10, FontStyle.Bold, GraphicsUnit.Pixel);
				graphicsHandler.RenderSurface.FontHandle = gdiFont.ToHfont();

				// load the bitmaps
				titleScreen = new BitmapObject("NorviRex.Repton.Images.repton.net.jpg", BitmapType.Solid, graphicsHandler.DDDevice);
				
				// The level must be loaded before the loop starts, because the loop calls map
				// methods without a null check.
				LoadLevel();

				// Initialize the timer
				try
				{
					DXTimer.Init();
					GameTimer.Init();
				}
				catch (Exception ex)
				{
						// On a timer failure the constructor returns without running the loop, but
						// the finally block still leaves full-screen mode.
						MessageBox.Show("Error while initializing: " + ex.Message);
						return;
				}

				GameData.GameState = GameState.TitleScreen;
				
				// we're done initializing, someone has to run the game!
				DoGameLoop();
			}
			finally // make sure we exit windowed mode afterwards
			{
				// This runs on every exit path, including exceptions, unless the graphics handler
				// was never created.
				if (graphicsHandler != null)
					graphicsHandler.DDDevice.FlipToGdiSurface();
			}
		}

		protected void ProcessInput()
		{
			KeyboardState keys = inputHandler.GetKeyboardState();

			if (keys != null)
			{
				// Shift+R is checked before any state test, so it restarts from any screen: lives
				// go to 0 and the dying state ends the game.
				if (keys[Key.R] && (keys[Key.LeftShift] || keys[Key.RightShift]))
				{
					soundHandler.PlaySound(Sounds.Repton_Die);
					GameData.GameState = GameState.ReptonDying;
					GameData.Lives = 0;
					return;
				}

				// Escape exits only from the start menu. In play it is handled further down as
				// self-kill.
				if (keys[Key.Escape] && GameData.GameState == GameState.StartMenu)
				{
					GameData.GameState = GameState.Exiting;
					return;
				}

				if (keys[Key.Space])
				{
					// Space resumes both the timer and the music. Pause and restart must stay
					// paired with the Return handler below.
					if (GameData.GameState == GameState.InGameMenu || GameData.GameState == GameState.StartMenu)
					{
						GameData.GameState = GameState.InGame;
						GameTimer.Start();
						soundHandler.PlayMusic();
						return;
					}
				}

				if (keys[Key.P] && GameData.GameState == GameState.StartMenu)
				{
					// The modal dialog cannot show over the exclusive full-screen surface, so the
					// GDI surface is flipped in first.
					graphicsHandler.DDDevice.FlipToGdiSurface();
					PasswordForm f = new PasswordForm();
					DialogResult dr = f.ShowDialog(renderTarget);
					if (dr == DialogResult.OK)
					{
						GameData.GameState = GameState.PasswordEntered;
						// The level itself is loaded by the render switch in the PasswordEntered
						// state, not here.
						GameData.EnteredPassword = f.Password;
					}
					f.Dispose();

					return;
				}

				if (keys[Key.S] && GameData.GameState == GameState.StartMenu)
				{
					GameData.GameState = GameState.EpisodeSelection;
					return;
				}

				// Every letter is tested in turn, so when several keys are held, the last one in
				// A..R order wins. P and R also act here, since the start-menu and Shift+R checks
				// above do not apply in this state.
				if (GameData.GameState == GameState.EpisodeSelection)
				{
					bool episodeChosen = false;
					
					if (keys[Key.A])
					{
						GameData.EpisodeName = "PRELUDE";
						episodeChosen = true;
					}
					if (keys[Key.B])
					{
						GameData.EpisodeName = "TOCCATA";
						episodeChosen = true;
					}
					if (keys[Key.C])
					{
						GameData.EpisodeName = "FINALE";
						episodeChosen = true;
					}
					if (keys[Key.D])
					{
						GameData.EpisodeName = "NOW";
						episodeChosen = true;
					}
					if (keys[Key.E])
					{
						GameData.EpisodeName = "FUTURE";
						episodeChosen = true;
					}
					if (keys[Key.F])
					{
						GameData.EpisodeName = "PREHIST";
						episodeChosen = true;
					}
					if (keys[Key.G])
					{
						GameData.EpisodeName = "AMERICA";
						episodeChosen = true;
					}
					if (keys[Key.H])
					{
						GameData.EpisodeName = "AFRICA";
						episodeChosen = true;
					}
					if (keys[Key.I])
					{
						GameData.EpisodeName = "ARCTIC";
						episodeChosen = true;
					}
					if (keys[Key.J])
					{
						GameData.EpisodeName = "ORIENT";
						episodeChosen = true;
					}
					if (keys[Key.K])
					{
						GameData.EpisodeName = "OCEANS";
						episodeChosen = true;
					}
					if (keys[Key.L])
					{
						GameData.EpisodeName = "EGYPT";
						episodeChosen = true;
					}
					if (keys[Key.M])
					{
						GameData.EpisodeName = "VICTORI";
						episodeChosen = true;
					}
					if (keys[Key.N])
					{
						GameData.EpisodeName = "BABY";
						episodeChosen = true;
					}
					if (keys[Key.O])
					{
						GameData.EpisodeName = "SCHOOL";
						episodeChosen = true;
					}
					if (keys[Key.P])
					{
						GameData.EpisodeName = "TEENAGE";
						episodeChosen = true;
					}
					if (keys[Key.Q])
					{
						GameData.EpisodeName = "WORK";
						episodeChosen = true;
					}
					if (keys[Key.R])
					{
						GameData.EpisodeName = "OAP";
						episodeChosen = true;
					}

					if (episodeChosen)
					{
						// Choosing an episode restarts from its first screen with fresh lives and
						// score.
						GameData.Reset();
						LoadLevel();
						GameData.GameState = GameState.StartMenu;
						return;
					}
				}

				// Once a map is loaded, this block always returns, so nothing below it would run.
				if (map != null)
				{
					if (GameData.GameState == GameState.InGame) // if we're in play, we can kill repton, move repton and go into the game menu
					{
						if (keys[Key.Escape])
						{
							soundHandler.PlaySound(Sounds.Repton_Die);
							GameData.GameState = GameState.ReptonDying;
						}
						
						if (keys[Key.Up] || keys[Key.Apostrophe])
						{
							if (map.IsLegalReptonMove(Directions.Up))
							{
								// Only the direction of Repton's tile is set here. map.MoveTiles
								// performs the move on the next loop pass.
								map[map.ReptonPoint].MoveDirection = Directions.Up;
							}
						}

						if (keys[Key.Down] || keys[Key.Slash])
						{
							if (map.IsLegalReptonMove(Directions.Down))
							{
								map[map.ReptonPoint].MoveDirection = Directions.Down;
							}
						}

						if (keys[Key.Left] || keys[Key.Z])
						{
							if (map.IsLegalReptonMove(Directions.Left))
							{
								map[map.ReptonPoint].MoveDirection = Directions.Left;
							}
						}

						if (keys[Key.Right] || keys[Key.X])
						{
							if (map.IsLegalReptonMove(Directions.Right))
							{
								map[map.ReptonPoint].MoveDirection = Directions.Right;
							}
						}

						if (keys[Key.Return])
						{
							GameData.GameState = GameState.InGameMenu;
							soundHandler.PauseMusic();
							GameTimer.Pause();
						}
					}

					// The previous state of the M key is compared so that one press toggles the
					// map once and does not flicker while the key is held. In any other state, such
					// as a menu or while Repton dies, M does nothing.
					if (keys[Key.M] && !previousMapKeyState)
					{
						if (GameData.GameState == GameState.InGame)
							GameData.GameState = GameState.ShowingMap;
						else if (GameData.GameState == GameState.ShowingMap)
							GameData.GameState = GameState.InGame;
					}
					
					previousMapKeyState = keys[Key.M];
					
					return;
				}
			}
			else
				previousMapKeyState = false;
		}

		protected void DoGameLoop()
		{
			loopDuration = 0.0;

			// start the timer
			DXTimer.Start();

			while (renderTarget.Created) // renderTarget = Your Form 
			{
				// While the window is unfocused, the loop throttles to about ten passes per second
				// and does no rendering or input.
				if (!renderTarget.Focused)
				{
					Thread.Sleep(100);
					Application.DoEvents();
					continue;
				}

				// how long has it been since the last loop?
				loopDuration = DXTimer.GetElapsedMilliseconds();

				// A timeout is treated like self-kill: the dying state hands over to map logic,
				// which is expected to set ReptonKilled.
				if (GameData.GameState == GameState.InGame && GameTimer.GetSecondsLeft() <= 0)
				{
					soundHandler.PlaySound(Sounds.Repton_Die);
					GameData.GameState = GameState.ReptonDying;
				}

				if (GameData.GameState == GameState.InGame)
				{
					// move everything that's supposed to be moving
					map.MoveTiles();
				}

				// get input
				ProcessInput();

				if (GameData.GameState == GameState.Exiting)
					// get out of the game!
					return;

				// clean the rendering surface
				graphicsHandler.RenderSurface.ColorFill(Color.Black);
				
				// make all the appropriate specific rendering calls
				switch (GameData.GameState)
				{
					case GameState.TitleScreen:
						titleScreen.DrawBitmap(graphicsHandler.RenderSurface, 0, 0);
						graphicsHandler.Flip();
						// The title screen blocks the loop for 3 s and then moves straight to the
						// start menu, so input is ignored during it.
						Thread.Sleep(3000);
						GameData.GameState = GameState.StartMenu;
						break;
					case GameState.InGame:
					case GameState.ReptonDying:
					{
						map.Render(graphicsHandler.RenderSurface);
					}
						break;
					case GameState.ShowingMap:
					{
						map.RenderMap(graphicsHandler.RenderSurface);
						graphicsHandler.RenderSurface.DrawText(10, 460, versionDetails, false);
					}
						break;
					case GameState.StartMenu:
						inGameMenu.Render(graphicsHandler.RenderSurface);
						break;
					case GameState.InGameMenu:
						inGameMenu.Render(graphicsHandler.RenderSurface);
						break;
					case GameState.EpisodeSelection:
						inGameMenu.Render(graphicsHandler.RenderSurface);
						break;
					case GameState.PasswordScreen:
						inGameMenu.Render(graphicsHandler.RenderSurface);
						break;
					case GameState.PasswordEntered:
						// LoadLevel(password) sets CurrentLevel to -1 when the password is
						// unknown. The menu render reads that value to choose its message, and the
						// status screen then shows the screen that is loaded.
						LoadLevel(GameData.EnteredPassword);
						inGameMenu.Render(graphicsHandler.RenderSurface);
						graphicsHandler.Flip();
						Thread.Sleep(1000);
						GameData.CurrentLevel = episodes[GameData.EpisodeName].MapNumber;
						GameData.GameState = GameState.InGameMenu;
						break;
					case GameState.EndLevel:
						// Moves on to the next screen of the same episode. Past the last screen the
						// game ends as it does when the last life is lost.
						GameData.CurrentLevel++;
						soundHandler.PauseMusic();
						GameTimer.Pause();
						if (GameData.CurrentLevel >= map.Episode.Levels)
						{
							GameData.Lives = 0;
							GameData.GameState = GameState.ReptonKilled;
							break;
						}
						GameData.MonstersLeft = 0;
						LoadLevel();
						GameData.GameState = GameState.InGameMenu;
						inGameMenu.Render(graphicsHandler.RenderSurface);
						break;
					case GameState.ReptonKilled:
						soundHandler.PauseMusic();
						GameTimer.Pause();
						GameData.Lives--;

						// Lives are decremented first, so with 1 life left the check below ends
						// the game.
						map.ResetReptonStartPosition();

						if (GameData.Lives <= 0)
						{
							GameData.GameState = GameState.EndGame;
							
							// write some stuff!
							inGameMenu.Render(graphicsHandler.RenderSurface);
							graphicsHandler.Flip();
							Thread.Sleep(2000);

							// Music is reset to the first track so that a new game starts from
							// track 0.
							soundHandler.CurrentFile = 0;
							soundHandler.StopMusic();

							GameData.Reset();
							LoadLevel();
							GameData.GameState = GameState.StartMenu;
						}
						else
						{
							GameData.GameState = GameState.InGameMenu;
							// The timer is refilled to the full limit of the map after each death,
							// not resumed from where it stopped.
							GameTimer.TimerLength = map.TimeLimit;
							inGameMenu.Render(graphicsHandler.RenderSurface);
						}
						break;
				}
				
				// display the results!
				graphicsHandler.Flip();

				// Any exception from egg replacement is swallowed so that one frame's failure
				// cannot stop the loop.
				try
				{
					map.ReplaceBrokenEggs();
				}
				catch {}
				
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Load the current level into the map(s)
		/// </summary>
		protected void LoadLevel()
		{
			// On the first load, map is still null, so the reset throws and is deliberately
			// ignored.
			try
			{
				map.Reset();
			}
			catch{}

			Episode e = episodes[GameData.EpisodeName];
			map = e[GameData.CurrentLevel];
			map.Sound = soundHandler;

			// The time limit is only stored here. The countdown begins when Space calls
			// GameTimer.Start.
			GameTimer.TimerLength = map.TimeLimit;
		}

		/// <summary>
		/// Load the map based on a password
		/// </summary>
		/// <param name="password"></param>
		protected void LoadLevel(string password)
		{
			Episode e = episodes[GameData.EpisodeName];
			// The password is looked up only within the currently selected episode; an unknown one
			// keeps the loaded map and its counts.
			if (e[password] == null)
			{
				GameData.CurrentLevel = -1;
				return;
			}

			// e.MapNumber is the index of the map found by the password lookup; it is loaded afresh
			// with only its own counts.
			GameData.CurrentLevel = e.MapNumber;
			GameData.DiamondsLeft = 0;
			GameData.MonstersLeft = 0;
			LoadLevel();
		}

		protected void RestoreSurfaces(Object Sender, EventArgs e)
		{
			if (map != null) 
			{
				map.RestoreSurfaces();
			}

			if (titleScreen != null)
			{
				titleScreen.RestoreSurface();
			}

			if (inGameMenu != null)
			{
				inGameMenu.RestoreSurface();
			}

			// The sound handler is recreated on each focus gain, the old one is released and the
			// map is handed the new one; the music is shared by every handler, so it carries over.
			soundHandler.Dispose();
			soundHandler = new SoundHandler(this);
			if (map != null)
			{
				map.Sound = soundHandler;
			}
		}

		#region IRenderTarget specific items

		public Control RenderTarget
		{
			get
			{
				return this.renderTarget;
			}
		}

		#endregion
	}
}
