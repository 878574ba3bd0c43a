/*
 * Reads a disk image laid out in 256-byte sectors into a title and a list of file records, each
 * holding its slot fields and its bytes. Either public constructor runs ProcessStream, which reads
 * the title and then up to 31 slots from sectors 0 and 1, seeking to each file's start sector to
 * copy its data. BBCDiskFile is a plain record filled in by that loop, and Files returns the
 * collected records.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace NorviRex.BBCMicro
{
	public class BBCDisk
	{
		protected string diskTitle;
		/// <summary>
		/// Holds BBCDiskFile records in slot order; only slots whose trimmed name is non-empty are
		/// added.
		/// </summary>
		protected ArrayList files = new ArrayList();

		private BBCDisk()
		{
		}

		public BBCDisk(string filename)
		{
			using (FileStream s = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				ProcessStream(s);
				s.Close();
			}
		}

		public BBCDisk(Stream stream)
		{
			ProcessStream(stream);
		}

		private void ProcessStream(Stream stream)
		{
			byte[] b = new byte[12];
			
			// read in title
			stream.Seek(SectorOffset(0), SeekOrigin.Begin);
			stream.Read(b, 0, 8);
			stream.Seek(SectorOffset(1), SeekOrigin.Begin);
			stream.Read(b, 8, 4);
			diskTitle = ByteToString(b);
			// Slot i uses bytes (i+1)*8 to (i+1)*8+7 in both sectors, so slot 0 starts at offset 8
			// and slot 30 ends at 255; a blank name skips the slot without ending the loop.
			for (int i = 0; i < 31; i++)
			{
				// first read in filename and directory
				stream.Seek(SectorOffset(0, (ushort)((i + 1) * 8)), SeekOrigin.Begin);
				b = new byte[7];
				stream.Read(b, 0, 7);
				string f = ByteToString(b);
				if (f.Length > 0)
				{
					// create disk file object
					BBCDiskFile df = new BBCDiskFile();
					df.Filename = f;
					b = new byte[1];
					stream.Read(b, 0, 1);
					// The low 7 bits give the directory character and the top bit the lock flag,
					// so 0xA4 reads as '$', locked.
					df.Directory = (char)(b[0] & 127);
					df.IsLocked = ((b[0] & 128) == 128);

					// The same slot offset in sector 1 holds three little-endian words, read in
					// this order, and then the start-sector bytes.
					stream.Seek(SectorOffset(1, (ushort)((i + 1) * 8)), SeekOrigin.Begin);
					df.LoadAddress = DecodeUShort(stream);
					df.ExecutionAddress = DecodeUShort(stream);
					df.Length = DecodeUShort(stream);
					b = new byte[2];
					stream.Read(b, 0, 2);
					// Only the low 2 bits of the first byte form the high part, giving sectors 0
					// to 1023; bytes 0x01 and 0x02 give sector 258, read from offset 66048.
					df.StartSector = (ushort)((b[0] & 3) * 256 + b[1]);

					stream.Seek(SectorOffset(df.StartSector), SeekOrigin.Begin);
					b = new byte[df.Length];
					stream.Read(b, 0, df.Length);
					df.Data = b;
					files.Add(df);
				}
			}
		}

		public string DiskTitle
		{
			get
			{
				return diskTitle;
			}
		}

		public BBCDiskFile[] Files
		{
			get
			{
				// Builds a new array on each call, so changing it does not change the disk's list.
				return (BBCDiskFile[])files.ToArray(typeof(BBCDiskFile));
			}
		}

		private ushort DecodeUShort(Stream s)
		{
			byte[] b = new byte[2];
			s.Read(b, 0, 2);
			// Little-endian: bytes 0x00 then 0x19 give 0x1900.
			return (ushort)(b[1] * 256 + b[0]);
		}

		private long SectorOffset(ushort sector)
		{
			return 256 * sector;
		}

		private long SectorOffset(ushort sector, ushort offset)
		{
			return SectorOffset(sector) + offset;
		}

		private string ByteToString(byte[] data)
		{
			StringBuilder sb = new StringBuilder(data.Length);
			foreach (byte b in data)
			{
				// Each byte maps to the char with the same code, so no text encoding is applied.
				sb.Append((char)b);
			}
			return sb.ToString().Trim();
		}
	}

	public class BBCDiskFile
	{
		protected char directory;
		protected string filename;
		protected bool isLocked;
		protected ushort loadAddress;
		protected ushort executionAddress;
		protected ushort length;
		protected ushort startSector;
		protected byte[] data;

		public BBCDiskFile()
		{
		}

		public char Directory
		{
			get
			{
				return directory;
			}
			set
			{
				directory = value;
			}
		}

		public string Filename
		{
			get
			{
				return filename;
			}
			set
			{
				filename = value;
			}
		}

		public bool IsLocked
		{
			get
			{
				return isLocked;
			}
			set
			{
				isLocked = value;
			}
		}

		public ushort LoadAddress
		{
			get
			{
				return loadAddress;
			}
			set
			{
				loadAddress = value;
			}
		}

		public ushort ExecutionAddress
		{
			get
			{
				return executionAddress;
			}
			set
			{
				executionAddress = value;
			}
		}

		public ushort Length
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}

		public ushort StartSector
		{
			get
			{
				return startSector;
			}
			set
			{
				startSector = value;
			}
		}

		public byte[] Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		public override string ToString()
		{
			// Gives D.NAME with the name padded to 7, a lock mark, three values in 6 hex digits
			// and the sector in 3.
			return String.Format("{0}.{1, -7} {2, -1} {3:X6} {4:X6} {5:X6} {6:X3}",
			                     Directory,
			                     Filename,
			                     IsLocked ? "L" : " ",
			                     LoadAddress,
			                     ExecutionAddress,
			                     Length,
			                     StartSector);
		}
	}
}
