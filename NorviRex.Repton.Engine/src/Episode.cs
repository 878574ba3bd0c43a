/*
 * Holds one episode's raw blocks from a BBC Micro disk file and decodes one level into a Map on
 * each int indexer read: password, time limit, palette, 48 sprite bitmaps, a 5-bit tile grid and
 * teleport destinations. Each read builds a new Map and new bitmaps, sets MapNumber and adds that
 * level's eggs to GameData.MonstersLeft.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Description of Episode.
	/// </summary>
	public partial class Episode : IComparable
	{
		private string displayName = null;
		private int levels = 0;
		private int mapNumber = 0;
		private byte[] passwordBytes;
		private byte[] timeLimits;
		private byte[] editorCodesBytes;
		private byte[] transporterBytes;
		private byte[] paletteBytes;
		private byte[] mapDataBytes;
		private byte[] spritesBytes;

		/// <summary>
		/// Create a default episode
		/// </summary>
		private Episode()
		{
		}

		/// <summary>
		/// Create an episode from the specified file
		/// </summary>
		public Episode(NorviRex.BBCMicro.BBCDiskFile diskFile) : this()
		{
			displayName = diskFile.Filename;
			// Every decoder below assumes eight levels per file.
			levels = 8;
			try
			{
				// Block sizes add to 9761, so from the 9760-byte files Episodes accepts, the last
				// read gets 6144 bytes, exactly 48 sprites of 128 bytes, because ReadBytes returns
				// what is left rather than throwing.
				BinaryReader sr = new BinaryReader(new MemoryStream(diskFile.Data));
				passwordBytes = sr.ReadBytes(64);
				timeLimits = sr.ReadBytes(16);
				editorCodesBytes = sr.ReadBytes(16);
				transporterBytes = sr.ReadBytes(128);
				paletteBytes = sr.ReadBytes(32);
				mapDataBytes = sr.ReadBytes(3360);
				spritesBytes = sr.ReadBytes(6145);
			}
			catch (Exception ex)
			{
				throw new Exception("An error occurred while reading the map file", ex);
			}
		}

		/// <summary>
		/// Gets the name of the map
		/// </summary>
		public string DisplayName
		{
			get { return displayName; }
		}

		/// <summary>
		/// Gets the number of levels in the episode
		/// </summary>
		public int Levels
		{
			get { return levels; }
		}

		/// <summary>
		/// Gets the map number
		/// </summary>
		public int MapNumber
		{
			get { return mapNumber; }
		}

		/// <summary>
		/// Find the map with the specified password
		/// </summary>
		public Map this[string password]
		{
			get
			{
				// Only the level whose password matches is decoded; returns null if none does, and
				// then leaves MapNumber and the counts in GameData as they were.
				string[] passwords = DecodePasswords(passwordBytes);
				for (int i = 0; i < 8; i+=1)
				{
					if (password.Equals(passwords[i]))
					{
						return this[i];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Load the map with the specified number from an episode
		/// </summary>
		/// <param name="mapNumber">The map number</param>
		/// <returns>A Map object representing the loaded map</returns>
		public Map this[int mapNumber]
		{
			get
			{
				if (mapNumber < 0 || mapNumber >= this.levels)
				{
					throw new IndexOutOfRangeException("Invalid map number");
				}
				this.mapNumber = mapNumber;

				Map map = new Map(this);
				map.Password = DecodePasswords(passwordBytes)[mapNumber];
				map.TimeLimit = DecodeTimeLimits(timeLimits)[mapNumber];
				Color[] palette = DecodePalette(paletteBytes)[mapNumber];
				// Logical colour 0 is drawn black whatever this level's palette says;
				// DecodePalette builds new arrays per call, so the change stays with this map.
				palette[0] = Color.Black;
				map.Images = new Bitmap[48];
				for (int i = 0; i < 48; i+=1)
				{
					map.Images[i] = DecodeSprite(spritesBytes, palette, i);
				}
				int[,] tileIndexes = DecodeMap(mapDataBytes, map.Size, mapNumber);
				for (sbyte y = 0; y < map.Size.Height; y+=1)
				{
					for (sbyte x = 0; x < map.Size.Width; x+=1)
					{
						Tiles.Tile tile = Tiles.TileFactory.GetTile(tileIndexes[x, y]);
						MapPoint mp = new MapPoint(x, y);
						map[mp] = tile;
						// Cells are visited row by row, so with several Repton tiles the last one
						// found sets RestartPoint.
						if (tile is Tiles.Repton)
						{
							map.RestartPoint = mp;
						}
						if (tile is Tiles.Egg)
						{
							// One count per egg is added; nothing here resets the total first.
							GameData.MonstersLeft += 1;
						}
					}
				}

				for (int i = 0; i < 4; i+=1)
				{
					MapPoint[] transports = DecodeTransporter(transporterBytes, mapNumber, i);
					// A source of -1 (byte 255) marks an unused entry, and a destination is
					// attached only if the source cell holds a Teleport: bytes 5, 3, 20, 10 send
					// the Teleport at (5,3) to (20,10).
					if (transports[0].X != -1 && transports[0].Y != -1 && map[transports[0]] is Tiles.Teleport)
					{
						Tiles.Teleport transporter = (Tiles.Teleport)map[transports[0]];
						transporter.Destination = transports[1];
					}
				}

				return map;
			}
		}

		/// <summary>
		/// Sprite n is bytes 128n to 128n+127, four 2-bit pixels per byte. Bytes run down eight
		/// rows, then step four pixels right to the band's top; after 16 pixels the next band
		/// starts, giving 16 by 32 pixels, each drawn as a 4 by 2 block of the 64 by 64 bitmap.
		/// </summary>
		private static Bitmap DecodeSprite(byte[] b, Color[] palette, int number)
		{
			int offset = 128 * number;

			Bitmap bitmap = new Bitmap(64, 64);

			int x = 0;
			int y = 0;

			int[] bitMasks = { 8, 4, 2, 1 };
			for (int i = 0; i < 128; i+=1)
			{
				for (int s = 0; s < 4; s+=1)
				{
					// The pixel under mask m takes its low bit from bit m and its high bit from
					// bit m<<4: byte 0x81 gives colour 2 for the leftmost pixel (mask 8) and 1 for
					// the rightmost.
					Color c = palette[((b[offset + i] & bitMasks[s]) / bitMasks[s]) + ((b[offset + i] & (bitMasks[s] << 4)) / (bitMasks[s] << 3))];
					bitmap.SetPixel((x + s) * 4, y * 2, c);
					bitmap.SetPixel((x + s) * 4 + 1, y * 2, c);
					bitmap.SetPixel((x + s) * 4 + 2, y * 2, c);
					bitmap.SetPixel((x + s) * 4 + 3, y * 2, c);
					bitmap.SetPixel((x + s) * 4, y * 2 + 1, c);
					bitmap.SetPixel((x + s) * 4 + 1, y * 2 + 1, c);
					bitmap.SetPixel((x + s) * 4 + 2, y * 2 + 1, c);
					bitmap.SetPixel((x + s) * 4 + 3, y * 2 + 1, c);
				}
				y+=1;
				if (y % 8 == 0)
				{
					x += 4;
					y = (y / 8 - 1) * 8;
					if (x == 16)
					{
						x = 0;
						y += 8;
					}
				}
			}

			return bitmap;
		}

		private static Color[][] DecodePalette(byte[] b)
		{
			int i = 0;
			Color[][] allPalettes = new Color[8][];
			for (int j = 0; j < 8; j+=1)
			{
				allPalettes[j] = new Color[4];
				for (int k = 0; k < 4; k+=1)
				{
					allPalettes[j][k] = LookupColor(b[i++]);
				}
			}
			return allPalettes;
		}

		private static int[] DecodeTimeLimits(byte[] b)
		{
			int[] limits = new int[8];
			for (int i = 0; i < 16; i += 2)
			{
				// Little-endian 16-bit values: bytes 44 and 1 give 44 + 256 = 300.
				limits[i / 2] = b[i] + b[i + 1] * 256;
			}
			return limits;
		}

		/// <summary>
		/// 8 levels × 4 entries × 4 signed bytes: source X, source Y, destination X, destination Y;
		/// a byte 255 reads as -1. Returns { source, destination }.
		/// </summary>
		private static MapPoint[] DecodeTransporter(byte[] b, int number, int i)
		{
			int offset = number * 16 + i * 4;
			return new MapPoint[] { new MapPoint((sbyte)b[offset], (sbyte)b[offset + 1]),
			                        new MapPoint((sbyte)b[offset + 2], (sbyte)b[offset + 3]) };
		}


		/// <summary>
		/// Eight 8-byte slots; byte j is XORed with 63 - j, e.g. first byte 126 ^ 63 = 65, 'A'. A
		/// carriage return ends the slot's password and later bytes are ignored; a slot without one
		/// stays null, which no password matches.
		/// </summary>
		private static string[] DecodePasswords(byte[] b)
		{
			string[] passwords = new string[8];
			StringBuilder sb = new StringBuilder();
			int j = 0;
			int map = -1;
			bool passwordEnded = false;
			for (int i = 63; i >= 0; i -= 1)
			{
				if (j % 8 == 0)
				{
					sb = new StringBuilder();
					passwordEnded = false;
					map +=1;
				}
				char c = (char)(b[j++] ^ i);
				if (c == '\r')
				{
					passwordEnded = true;
					passwords[map] = sb.ToString();
				}
				if (!passwordEnded)
				{
					sb.Append(c);
				}
			}
			return passwords;
		}

		/// <summary>
		/// Cells are packed 5 bits each, lowest bit first, across byte boundaries, and level number
		/// starts number * (Width*Height*5/8) bytes in. The first cell is byte 0 &amp; 31; the
		/// second takes byte 0's top three bits plus byte 1's low two.
		/// </summary>
		private static int[,] DecodeMap(byte[] b, MapSize s, int number)
		{
			int[,] tiles = new int[s.Width, s.Height];

			byte currentByte = 0;
			byte newByte = 0;
			int bitsLeft = 0;
			int offset = number * (s.Width * s.Height * 5 / 8);
			int cx = 0;
			int cy = 0;

			for (int i = 0; i < s.Width * s.Height; i+=1)
			{
				newByte = 0;
				for (int j = 0; j < 5; j +=1)		// Always decoding 5 bits at a time
				{
					if ((--bitsLeft) <= 0)
					{
						currentByte = b[offset++];
						bitsLeft = 8;
					}
					newByte = (byte)((newByte << 1) | (currentByte & 1));
					currentByte >>= 1;
				}

				newByte = Episode.ReverseBits(newByte, 5);
				tiles[cx, cy] = newByte;
				if ((++cx) >= s.Width)
				{
					cx = 0;
					cy += 1;
				}
			}

			return tiles;
		}

		/// <summary>
		/// Reverses the low n bits: 24 (11000) with n = 5 gives 3 (00011).
		/// </summary>
		private static byte ReverseBits(byte b, int n)
		{
			byte result = 0;
			for (int i = 0; i < n; i+=1)
			{
				result = (byte)((result << 1) | (b & 1));
				b >>= 1;
			}
			return result;
		}

		private static Color LookupColor(int c)
		{
			if (c < 0 || c >= 9)
			{
				throw new IndexOutOfRangeException("The specified index was outside the palette boundaries");
			}
			// Bits 0, 1 and 2 switch red, green and blue fully on, so 3 gives yellow and 7 white.
			return Color.FromArgb((c & 1) * 255, ((c & 2) >> 1) * 255, ((c & 4) >> 2) * 255);
		}

		/// <summary>
		/// Orders episodes by DisplayName for the sort in Episodes; o must be an Episode or the
		/// cast throws.
		/// </summary>
		int IComparable.CompareTo(object o)
		{
			Episode episode = (Episode)o;
			return this.DisplayName.CompareTo(episode.DisplayName);
		}
	}
}
