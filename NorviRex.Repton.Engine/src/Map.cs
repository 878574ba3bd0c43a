using System;
using System.Drawing;
using System.Collections;
using Microsoft.DirectX.DirectDraw;
using NorviRex.Repton.Engine.Tiles;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Tile grid for one level. Moving sprites are kept in spriteList rather than in the grid, so
	/// every grid cell holds a non-sprite tile.
	/// </summary>
	[Serializable]
	public class Map
	{
		private Tile[,] tileMap;
		private MapSize mapSize;
		private Episode episode;
		private MapPoint restartPoint;
		private MapPoint reptonPoint;
		private Bitmap[] images;

		/// <summary>
		/// The default level is 28 columns by 24 rows.
		/// </summary>
		public Map(Episode episode) : this(new MapSize(28, 24), episode)
		{
		}

		private ArrayList spriteList = new ArrayList();
		[NonSerialized] private BitmapObject[] bitmapObject = null;
		[NonSerialized] private BitmapObject[] smallBitmapObject = null;
		[NonSerialized] private BitmapObject[] deathAnim = null;
		/// <summary>
		/// Each entry is an index into deathAnim (frames 0 to 5), and Render uses one entry per
		/// call. The 21 entries make the explosion last 21 renders, with earlier frames held
		/// longer, before the state becomes ReptonKilled.
		/// </summary>
		private int[] deathSteps = new int[] 
							 {0, 0, 0, 0, 0, 
							  1, 1, 1, 1, 
							  2, 2, 2, 
							  3, 3, 3, 
							  4, 4, 4, 
							  5, 5, 5};
		private int deathStep = 0;
		private bool crownCollected = false;
		private Random random = new Random();
		private string password = "";
		private int timeLimit = 0;
		private static ArrayList ignoreTiles = new ArrayList(10);
		[NonSerialized] private SoundHandler sound = null;

		public Map(MapSize size, Episode episode)
		{
			mapSize = size;
			this.episode = episode;
			this.tileMap = new Tile[size.Width, size.Height];
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				// Also copied into GameData.Password, so the stored password follows whichever map
				// set it last.
				password = value;
				GameData.Password = value;
			}
		}
		
		public int TimeLimit
		{
			get
			{
				return timeLimit;
			}
			set
			{
				timeLimit = value;
			}
		}
		
		public MapSize Size
		{
			get
			{
				return mapSize;
			}
		}

		public Episode Episode
		{
			get
			{
				return episode;
			}
		}

		public MapPoint RestartPoint
		{
			get
			{
				return restartPoint;
			}
			set
			{
				restartPoint = value;
			}
		}

		public MapPoint ReptonPoint
		{
			get
			{
				return reptonPoint;
			}
			set
			{
				reptonPoint = value;
			}
		}

		public Bitmap[] Images
		{
			get
			{
				return images;
			}
			set
			{
				images = value;
			}
		}

		public SoundHandler Sound
		{
			set
			{
				sound = value;
			}
		}

		public void Reset()
		{
			crownCollected = false;
		}

		/// <summary>
		/// Reading never fails for off-grid points: a fresh Wall is returned and not stored. A null
		/// cell is filled with Empty on first read, so callers never see null.
		/// </summary>
		public Tile this[MapPoint p]
		{
			get
			{
				// Check if this is within the bounds of the array
				if (p.X < 0 || p.X >= mapSize.Width || p.Y < 0 || p.Y >= mapSize.Height)
				{
					// Then return a wall
					return new NorviRex.Repton.Engine.Tiles.Wall();
				}
				

				Tile t = tileMap[p.X, p.Y];
				
				// If this is null, initialise it as an empty tile
				if (t == null)
				{
					this[p] = new NorviRex.Repton.Engine.Tiles.Empty();
					return this[p];
				}
				else
				{
					return t;
				}
			}
			// Every assignment has side effects. It stamps the tile's MapPoint and records
			// Repton's position. It adds one to DiamondsLeft for each ICountAsDiamond placed,
			// including a diamond re-placed by a move. It also diverts sprites to spriteList and
			// leaves Empty in the cell.
			set
			{
				// Set the array
				tileMap[p.X, p.Y] = value;

				// And make sure that this value know where it is placed!
				tileMap[p.X, p.Y].MapPoint = p;

				// If we are adding in a Repton then store the reptonPoint
				if (value is NorviRex.Repton.Engine.Tiles.Repton)
				{
					this.reptonPoint = p;
				}

				// If this is a Diamond, increment the diamond count
				if (value is NorviRex.Repton.Engine.Tiles.ICountAsDiamond)
				{
					GameData.DiamondsLeft++;
				}

				// If this value is an Sprite object then add it to the sprite list and
				// set the map value for this position to "Empty"
				if (value is NorviRex.Repton.Engine.Tiles.Sprite)
				{
					this.spriteList.Add(tileMap[p.X, p.Y]);
					this[p] = new NorviRex.Repton.Engine.Tiles.Empty();
				}
			}
		}

		/// <summary>
		/// With checkMoving, this scans the 8 neighbours row by row and returns the first tile
		/// whose current move ends on p. This lets a cell that is about to be filled be treated as
		/// occupied. If no such tile is found, it returns the tile at p.
		/// </summary>
		public Tile this[MapPoint p, bool checkMoving]
		{
			get
			{
				if (!checkMoving)
				{
					return this[p];
				}
				
				int y = p.Up.Y;
				while (y <= p.Down.Y)
				{
					int x = p.Left.X;
					while (x <= p.Right.X)
					{
						MapPoint mp = new MapPoint(x, y);
						if (mp == p) {x++; continue;}

						if (mp + this[mp].MoveDirection == p)
						{
							return this[mp];
						}
						x++;
					}
					y++;
				}
				return this[p];
			}		
		}

		/// <summary>
		/// Advances a tile one step. Only after MoveSteps calls does the tile actually change
		/// cells.
		/// </summary>
		public void MoveTile(Tile tile)
		{
			// If this tile is the repton then he may need to push a tile
			if (tile is NorviRex.Repton.Engine.Tiles.Repton)
			{
				// A pushed tile takes Repton's direction and is stepped in the same call, so it
				// keeps pace with him.
				Tile pushTile = this[this.reptonPoint + tile.MoveDirection];
				if (pushTile is IReptonPush)
				{
					pushTile.MoveDirection = tile.MoveDirection;
					MoveTile(this[this.reptonPoint + tile.MoveDirection]);
				}
			}

			// Onto the next move step
			if (++tile.MoveStep >= tile.MoveSteps)
			{
				// Make sure this isn't the Repton - which means he is moving into a new positon
				if (!(tile is NorviRex.Repton.Engine.Tiles.Repton))
				{
					// If this is a monster, then decrement the counter
					if (this[tile.MapPoint + tile.MoveDirection] is Monster)
					{
						GameData.MonstersLeft--;
					}

                    // While it moves, tile.MapPoint is still the rock's old cell, so two steps
                    // down is the cell below its landing spot.
                    if(tile is Rock)
                    {
                         if (sound != null) sound.PlaySound(Sounds.Rock_Fall);

						// Check for Repton possibly under this rock
						if (tile.MoveDirection == Directions.Down &&
							this[tile.MapPoint + tile.MoveDirection + tile.MoveDirection] is NorviRex.Repton.Engine.Tiles.Repton)
						{
							if (sound != null) sound.PlaySound(Sounds.Repton_Die);
	                        GameData.GameState = GameState.ReptonDying;
						}
                    }

					// Place the new tile: First clear
					tile.MoveStep = 0;
					// Fungus leaves its old cell untouched and a new fungus grows into the next one,
					// so the fungus spreads rather than moves.
					if (!(tile is Fungus)) { this[tile.MapPoint] = new NorviRex.Repton.Engine.Tiles.Empty(); }
                    // After this assignment, a moved tile's MapPoint is the new cell.
                    this[tile.MapPoint + tile.MoveDirection] = (tile is Fungus) ? new Fungus() : tile;
                    try {tile.MoveDirection = Directions.Stationary;}
                    catch {}
				}
				else
				{
					// Check if this moves into a sprite
					foreach (Sprite sprite in spriteList)
					{
						if (sprite.MapPoint == tile.MapPoint + tile.MoveDirection)
						{
							if (sound != null) sound.PlaySound(Sounds.Repton_Die);
							GameData.GameState = GameState.ReptonDying;
							return;
						}
					}

					// Place the new tile: First clear
					Tile targetTile = this[tile.MapPoint + tile.MoveDirection];

					// Check the new tile: Pick up or kill
					if (targetTile is Teleport)
					{
						// The Repton and the teleport cells are both cleared. Placing Repton at
						// the destination moves reptonPoint through the setter.
						this[tile.MapPoint] = new Empty();
						this[targetTile.MapPoint] = new Empty();
						this.RestartPoint = ((Teleport)targetTile).Destination;
						this[((Teleport)targetTile).Destination] = new NorviRex.Repton.Engine.Tiles.Repton();
					}
					else if (targetTile is Skull)
					{
						if (sound != null) sound.PlaySound(Sounds.Repton_Die);
						GameData.GameState = GameState.ReptonDying;						
					}
					else if (targetTile is Fungus)
					{
						if (sound != null) sound.PlaySound(Sounds.Repton_Die);
						GameData.GameState = GameState.ReptonDying;						
					}
					else if (targetTile is Monster)
					{
						if (sound != null) sound.PlaySound(Sounds.Repton_Die);
						GameData.GameState = GameState.ReptonDying;						
					}
					else
					{
						PickUpTile(targetTile);
						tile.MoveStep = 0;
						this[tile.MapPoint] = new NorviRex.Repton.Engine.Tiles.Empty();
						this[tile.MapPoint + tile.MoveDirection] = tile;
						tile.MoveDirection = Directions.Stationary;
					}
				}
			}
		}
        
        /// <summary>
        /// Moves all the tiles along
        /// </summary>
		public void MoveTiles()
		{
			// Runs one tick of world movement, and does nothing while the death animation plays.
			if (GameData.GameState == GameState.ReptonDying)
			{
				return;
			}

			// Clear the ignore list
			ignoreTiles.Clear();

			bool tIgnored = false;

			// Move all the sprites
			ArrayList removeSprites = new System.Collections.ArrayList();
			foreach (Sprite sprite in this.spriteList)
			{
				// First check whether we need to find one on the fly
				if (sprite.MoveDirection == Directions.Stationary && 
					sprite.PreviousMoveDirection == Directions.Stationary)
				{
					Direction direction = Directions.Down;
					bool goDown = true;

					while (this[sprite.MapPoint + direction] is ISpriteMoveInto)
					{
						direction = direction.RotateLeft();
						if (direction == Directions.Down)
						{
							goDown = false;
							break;
						}
					}
					if (goDown)	sprite.PreviousMoveDirection = direction.RotateRight();
				}

				// Create a temp direction to try and find one
				if (sprite.MoveDirection == Directions.Stationary && sprite.PreviousMoveDirection != Directions.Stationary)
				{
					// Given a previous move direction, find the next suitable empty 
					// spot that we can try and move into
					int tryCount = 0;
					Direction firstTryDirection = sprite.PreviousMoveDirection;
					// Search order is left of the previous heading first, then turning right, for
					// at most 4 tries. This makes the sprite follow the wall on its left.
					Direction newDirection = firstTryDirection.RotateLeft();
					while (tryCount < 4 && !(this[sprite.MapPoint + newDirection] is ISpriteMoveInto))
					{
						newDirection = newDirection.RotateRight();
						tryCount++;
					}

					// Only change to this direction if one was found
					if (tryCount != 4) sprite.MoveDirection = newDirection;
				}
				
				// If we are moving, then increment the counter
				if (sprite.MoveDirection != Directions.Stationary)
				{
					if (++sprite.MoveStep >= sprite.MoveSteps)
					{
						// This means we have moved onto the next destination
						sprite.MoveStep = 0;
						sprite.MapPoint = sprite.MapPoint + sprite.MoveDirection;

						// Reset the move indicator
						sprite.MoveDirection = Directions.Stationary;

						// Now check whether this has moved into a trap.  In this case replace the trap
						// with a diamond and remove the sprite from the list.
						if (this[sprite.MapPoint] is Trap)
						{
							// Written straight into tileMap, so the setter does not run and
							// DiamondsLeft is not raised for this diamond.
							this.tileMap[sprite.MapPoint.X, sprite.MapPoint.Y] = new Diamond();
							removeSprites.Add(sprite);
						}

						// Check if we are colliding with Repton himself!
						if (this[sprite.MapPoint] is NorviRex.Repton.Engine.Tiles.Repton)
						{
							if (sound != null) sound.PlaySound(Sounds.Repton_Die);
							GameData.GameState = GameState.ReptonDying;
							break;
						}
					}
				}
			}
			
			// Removal is deferred because spriteList cannot change during the foreach above.
			foreach (Sprite sprite in removeSprites)
			{
				this.spriteList.Remove(sprite);
			}

			if (GameData.GameState == GameState.ReptonDying)
			{
				return;
			}

			// Pick a random point - only a fungus at this point may grow this time round
			MapPoint startPoint = new MapPoint(this.random.Next(this.mapSize.Width), this.random.Next(this.mapSize.Height));
			foreach (Tile tempTile in this.tileMap)
			{
				// First check whether we need to find a destination for a monster
				if (tempTile is Monster)
				{
					tempTile.MoveDirection = FindMonsterPath(tempTile);
				}

				// Check for fungus
				if (tempTile is Fungus && tempTile.MapPoint == startPoint)
				{
					tempTile.MoveDirection = FindFungusPath(tempTile);
				}

				// Check for tiles which roll
				if (tempTile.MoveDirection == Directions.Stationary &&
					tempTile is IRoll)
				{
					// Fall down if possible, otherwise roll to the left or right
					if (this[tempTile.MapPoint.Down, true] is IRollInto)
					{
						tempTile.MoveDirection = Directions.Down;
						// Check for eggs which will break next time
						Tile tileBelow = this[tempTile.MapPoint.Down];
						if (tempTile is Egg &&
							!(this[tileBelow.MapPoint.Down] is IRollInto))
						{
							if (sound != null) sound.PlaySound(Sounds.Egg_Crack);
							((Egg)tempTile).IsBroken = true;
						}
					}
					else  if (this[tempTile.MapPoint.DownLeft, true] is IRollInto &&
						this[tempTile.MapPoint.Left, true] is IRollInto &&
						this[tempTile.MapPoint.Down, true] is IAllowRollLeft)
					{
						tempTile.MoveDirection = Directions.Left;
					}
					else if (this[tempTile.MapPoint.DownRight, true] is IRollInto &&
						this[tempTile.MapPoint.Right, true] is IRollInto &&
						this[tempTile.MapPoint.Down, true] is IAllowRollRight)
					{
						tempTile.MoveDirection = Directions.Right;
					}
				}

                // A tile moved into a cell that the scan has not reached yet would otherwise be
                // moved again in the same tick. Cells entered this tick are recorded in
                // ignoreTiles and skipped.
                if (tempTile.MoveDirection != Directions.Stationary)
                {
                    // Check the ignore list - check to see if we have already moved a tile here
                    MapPoint mp = tempTile.MapPoint;
                    tIgnored = false;

                    foreach (MapPoint tp in ignoreTiles)
                    {
                        if (tp == mp)
                        {
                            tIgnored = true;
                            break;
                        }
                    }

                    if (!tIgnored)
                    {
                        // Now try and move the tile
                        this.MoveTile(tempTile);

                        if (mp != tempTile.MapPoint)
                            ignoreTiles.Add(tempTile.MapPoint);
                    }
				}
			}
		}

		/// <summary>
		/// Vertical steps toward Repton are tried before horizontal ones. A zero distance means the
		/// monster is on Repton's cell, which kills him. If no wanted neighbour is
		/// IMonsterMoveInto, the monster stays put.
		/// </summary>
		private Direction FindMonsterPath(Tile tile)
		{
			Direction tDirection = Directions.Stationary;

			MapPoint distance = this.reptonPoint - tile.MapPoint;
			if (distance.X < 0)
			{
				if (distance.Y < 0)
				{
					if (this[tile.MapPoint + Directions.Up] is IMonsterMoveInto)
					{
						tDirection = Directions.Up;
					}
					else if (this[tile.MapPoint + Directions.Left] is IMonsterMoveInto)
					{
						tDirection = Directions.Left;
					}
				}
				else if (distance.Y == 0)
				{
					if (this[tile.MapPoint + Directions.Left] is IMonsterMoveInto)
					{
						tDirection = Directions.Left;
					}
				}
				else
				{
					if (this[tile.MapPoint + Directions.Down] is IMonsterMoveInto)
					{
						tDirection = Directions.Down;
					}
					else if (this[tile.MapPoint + Directions.Left] is IMonsterMoveInto)
					{
						tDirection = Directions.Left;
					}
				}
			}
			else if (distance.X == 0)
			{
				if (distance.Y < 0)
				{
					if (this[tile.MapPoint + Directions.Up] is IMonsterMoveInto)
					{
						tDirection = Directions.Up;
					}
				}
				else if (distance.Y == 0)
				{
					if (sound != null) sound.PlaySound(Sounds.Repton_Die);
					GameData.GameState = GameState.ReptonDying;
				}
				else 
				{
					if (this[tile.MapPoint + Directions.Down] is IMonsterMoveInto)
					{
						tDirection = Directions.Down;
					}
				}
			}
			else
			{
				if (distance.Y < 0)
				{
					if (this[tile.MapPoint + Directions.Up] is IMonsterMoveInto)
					{
						tDirection = Directions.Up;
					}
					else if (this[tile.MapPoint + Directions.Right] is IMonsterMoveInto)
					{
						tDirection = Directions.Right;
					}
				}
				else if (distance.Y == 0)
				{
					if (this[tile.MapPoint + Directions.Right] is IMonsterMoveInto)
					{
						tDirection = Directions.Right;
					}
				}
				else
				{
					if (this[tile.MapPoint + Directions.Down] is IMonsterMoveInto)
					{
						tDirection = Directions.Down;
					}
					else if (this[tile.MapPoint + Directions.Right] is IMonsterMoveInto)
					{
						tDirection = Directions.Right;
					}
				}
			}			
			return tDirection;
		}

		/// <summary>
		/// Fungus spreads only into Empty cells, tried in the order down, right, up, left.
		/// </summary>
		private Direction FindFungusPath(Tile tile)
		{
			Direction tDirection = Directions.Stationary;

			if (this[tile.MapPoint + Directions.Down] is Empty)
			{
				tDirection = Directions.Down;
			}
			else if (this[tile.MapPoint + Directions.Right] is Empty)
			{
				tDirection = Directions.Right;
			}
			else if (this[tile.MapPoint + Directions.Up] is Empty)
			{
				tDirection = Directions.Up;
			}
			else if (this[tile.MapPoint + Directions.Left] is Empty)
			{
				tDirection = Directions.Left;
			}
			return tDirection;
		}

		/// <summary>
		/// Full-size images are for the scrolling view, and the 16x16 copies are for the mini-map.
		/// The 6 explosion frames must cover every value in deathSteps.
		/// </summary>
		private void GenerateBitmaps(Surface surface)
		{
			// Cache the bitmaps
			this.bitmapObject = new BitmapObject[this.images.Length];
			this.smallBitmapObject = new BitmapObject[this.images.Length];

			this.deathAnim = new BitmapObject[6];

			for (int i = 0; i < this.images.Length; i++)
			{
				this.bitmapObject[i] = new BitmapObject(this.images[i], BitmapType.Transparent, surface.DrawDevice);
				this.smallBitmapObject[i] = new BitmapObject(new Bitmap(this.images[i], 16, 16), BitmapType.Transparent, surface.DrawDevice);
			}

			// Cache the death sequence
			for (int i = 0; i < this.deathAnim.Length; i++)
			{
				this.deathAnim[i] = new BitmapObject(string.Format("NorviRex.Repton.Images.explosion{0}.jpg", i), BitmapType.Solid, surface.DrawDevice);
			}
		}

		/// <summary>
		/// Bitmaps are not kept with the serialized map, so they are rebuilt on first render after
		/// loading.
		/// </summary>
		public void Render(Surface surface)
		{
			// Check if we need to generate the bitmaps - this will be
			// the case when a game is loaded from the disk
			if (this.bitmapObject == null)
			{
				this.GenerateBitmaps(surface);
			}

			// Store our smooth movment offset

			int medOffsetX = 32 - (int)(this[this.reptonPoint].MoveSegmentX * 64);
			int medOffsetY = 16 - (int)(this[this.reptonPoint].MoveSegmentY * 64);

			// Work out the max size of the map to render
			int xOrigin;
			int yOrigin;
			int xWidthHalf;
			int yHeightHalf;
			// For example, at 800x600 a stationary Repton's column is drawn at 32 + 5*64 = 352 px.
			// The view covers Repton's column plus or minus 7 and his row plus or minus 6.
			if (GameData.GameSettings.ScreenSize == new System.Drawing.Point(800, 600))
			{
				xOrigin = this.reptonPoint.X-5;
				yOrigin = this.reptonPoint.Y-4;
				xWidthHalf = 7;
				yHeightHalf = 6;
			}
			else if (GameData.GameSettings.ScreenSize == new System.Drawing.Point(1024, 768))
			{
				xOrigin = this.reptonPoint.X-6;
				yOrigin = this.reptonPoint.Y-5;
				xWidthHalf = 9;
				yHeightHalf = 7;
			}
			else
			{
				xOrigin = this.reptonPoint.X-4;
				yOrigin = this.reptonPoint.Y-3;
				xWidthHalf = 6;
				yHeightHalf = 5;
			}


			// Start the render
			MapPoint p = new MapPoint(0, this.reptonPoint.Y - yHeightHalf);
			// Tiles are drawn from bottom-right to top-left. Repton's cell is skipped here and
			// drawn afterwards, then sprites, so both appear on top.
			p.Y = this.reptonPoint.Y + yHeightHalf;
			while (p.Y >= (this.reptonPoint.Y - yHeightHalf))
			{
				p.X = this.reptonPoint.X + xWidthHalf;
				while (p.X >= (this.reptonPoint.X - xWidthHalf))
				{
					if (!(p == this.reptonPoint))
					{
						Tile tile = this[p];
						BitmapObject tBitmap = this.bitmapObject[tile.ImageIndex];
						tBitmap.DrawBitmap(surface, medOffsetX + ((p.X - xOrigin) * 64)  + (tile.MoveSegmentX * 64), (medOffsetY + (p.Y - yOrigin) * 64 + 64 * tile.MoveSegmentY));
					}
					p.X--;
				}
				p.Y--;
			}

			// Render Repton
			BitmapObject tBitmapObject = null;

			if (GameData.GameState != GameState.ReptonDying)
			{
				tBitmapObject = this.bitmapObject[this[this.reptonPoint].ImageIndex];
			}
			else
			{
				tBitmapObject = this.deathAnim[this.deathSteps[this.deathStep]];
				// Each render advances one death frame, and the last frame hands over to
				// ReptonKilled.
				if (++this.deathStep >= this.deathSteps.Length)
				{
					GameData.GameState = GameState.ReptonKilled;
					this.deathStep = 0;
				}
			}

			tBitmapObject.DrawBitmap(surface, medOffsetX + ((this.reptonPoint.X - xOrigin) * 64) + (this[this.reptonPoint].MoveSegmentX * 64), (medOffsetY + (this.reptonPoint.Y - yOrigin) * 64) + 64 * this[this.reptonPoint].MoveSegmentY);

			foreach (Sprite tile in this.spriteList)
			{
				BitmapObject tBitmap = this.bitmapObject[tile.ImageIndex];

				tBitmap.DrawBitmap(surface, medOffsetX + ((tile.MapPoint.X - xOrigin) * 64)  + (tile.MoveSegmentX * 64), (medOffsetY + (tile.MapPoint.Y - yOrigin) * 64 + 64 * tile.MoveSegmentY));
			}

			this.RenderStatistics(surface);
		}

		public void RenderMap(Surface surface)
		{
			// Check if we need to generate the bitmaps - this will be
			// the case when a game is loaded from the disk
			if (this.bitmapObject == null)
			{
				this.GenerateBitmaps(surface);
			}

			// Start the render
			for (int y = -5; y < this.mapSize.Height + 5; y++)
			{
				for (int x = -6; x < this.mapSize.Width + 5; x++)
				{
					Tile tile = this[new MapPoint(x, y)];
					BitmapObject tBitmap = this.smallBitmapObject[tile.ImageIndex];

					tBitmap.DrawBitmap(surface, 96 + (x * 16)  + (tile.MoveSegmentX * 16), (46 + y * 16 + 16 * tile.MoveSegmentY));
				}
			}

			foreach (Sprite tile in this.spriteList)
			{
				BitmapObject tBitmap = this.smallBitmapObject[tile.ImageIndex];

				tBitmap.DrawBitmap(surface, 96 + (tile.MapPoint.X * 16)  + (tile.MoveSegmentX * 16), (46 + tile.MapPoint.Y * 16 + 16 * tile.MoveSegmentY));
			}

			this.RenderStatistics(surface);
		}

		public void RenderStatistics(Surface surface)
		{
			surface.ForeColor = System.Drawing.Color.WhiteSmoke;
			surface.DrawText(10, 10, string.Format("Diamonds : {0}", GameData.DiamondsLeft), false);
			surface.DrawText(10, 30, string.Format("Time Left: {0}", GameTimer.GetSecondsLeft()), false);
		}

		public void RenderTiles(Surface surface)
		{
			// Check if we need to generate the bitmaps - this will be
			// the case when a game is loaded from the disk
			if (this.bitmapObject == null)
			{
				this.GenerateBitmaps(surface);
			}

			// Fill in the surface
			surface.ColorFill(System.Drawing.Color.Black);

			// Setup tile mapping
			Hashtable tileIds = new Hashtable();
			tileIds.Add("Repton", TilesEnum.Repton);
			tileIds.Add("Egg", TilesEnum.Egg);
			tileIds.Add("Monster", TilesEnum.Monster);
			tileIds.Add("Diamond", TilesEnum.Diamond);
			tileIds.Add("Key", TilesEnum.Key);
			tileIds.Add("Safe", TilesEnum.Strongbox);
			tileIds.Add("Sprite", TilesEnum.Blip);
			tileIds.Add("Cage", TilesEnum.Cage);

			foreach (string tileId in tileIds.Keys)
			{
				TilesEnum tEnum = (TilesEnum)tileIds[tileId];
			}

		}

		internal void RestoreSurfaces()
		{
			// Render the new surfaces onto the screen
			this.RestoreSurfaces(this.bitmapObject);
			this.RestoreSurfaces(this.smallBitmapObject);
			this.RestoreSurfaces(this.deathAnim);
		}

		internal void RestoreSurfaces(BitmapObject[] objectList)
		{
			if (objectList != null)
			{
				foreach (BitmapObject tBitmapObject in objectList)
				{
					tBitmapObject.RestoreSurface();
				}
			}
		}

		/// <summary>
		/// A move is refused while one is in progress. The bomb can be entered only with the crown
		/// taken and no diamonds left. Pushing works only sideways, and only into an IRollInto cell
		/// beyond.
		/// </summary>
		public bool IsLegalReptonMove(Direction direction)
		{
			// Can only make a move if one is not already in progress
			if (this[this.reptonPoint].MoveDirection != Directions.Stationary)
			{
				return false;
			}

			Tile pointDir = this[this.reptonPoint + direction];
			Tile pointDirDir = this[this.reptonPoint + direction + direction];

			// Check the target tile - if we can move into it then it is
			// legal
			if (pointDir is IReptonMoveInto)
			{
				if (pointDir is Bomb)
				{
					if (crownCollected && GameData.DiamondsLeft == 0)
					{
						return true;
					}
					return false;
				}
				else
				{
					return true;
				}
			}

			// If this is a push-able block then check if we can
			// push it
			if (pointDir is IReptonPush &&
				pointDirDir is IRollInto)
			{
				if (direction == Directions.Left ||
					direction == Directions.Right)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Moves Repton back to restartPoint, which a teleport may have updated.
		/// </summary>
		public void ResetReptonStartPosition()
		{
			this[this.reptonPoint] = new Empty();
			this[this.restartPoint] = new NorviRex.Repton.Engine.Tiles.Repton();
		}

		public void ReplaceBrokenEggs()
		{
			// Run through the tile map and make any broken eggs that have
			// waited long enough into a monster
			foreach (Tile t in this.tileMap)
			{
				if (t is Egg)
				{
					Egg egg = (Egg)t;
					if (egg.IsBroken)
					{
						// A broken egg hatches into a monster on its 51st call here.
						if (++egg.ReplaceCount > 50)
						{
							this[egg.MapPoint] = new Monster();
						}
					}
				}
			}
		}

		/// <summary>
		/// Diamonds score 5 and the crown scores 50. The bomb ends the level, and a Time tile
		/// restarts GameTimer.
		/// </summary>
		private void PickUpTile(Tile tile)
		{
			if (tile is ICountAsDiamond)
			{
				if (sound != null) sound.PlaySound(Sounds.Diamond);
				
				GameData.DiamondsLeft--;
				GameData.Score += 5;
			}

			if (tile is Crown)
			{
				crownCollected = true;
				GameData.Crowns++;
				GameData.Score += 50;
			}

			if (tile is Key)
			{
				if (sound != null) sound.PlaySound(Sounds.Key);

				// Change all safes into diamonds
				MapPoint p = new MapPoint(0, 0);
				while (p.Y < this.mapSize.Height)
				{
					p.X = 0;
					while (p.X < this.mapSize.Width)
					{
						if (this[p] is Safe)
						{
							// Written directly, so diamonds made from safes are not added to
							// DiamondsLeft.
							this.tileMap[p.X, p.Y] = new Diamond();
						}
						p.X++;
					}
					p.Y++;
				}
			}

			if (tile is Bomb)
			{
				GameData.GameState = GameState.EndLevel;
			}

			if (tile is Time)
			{
				if (sound != null) sound.PlaySound(Sounds.Time);
				GameTimer.Start();
			}
		}
	}
}
