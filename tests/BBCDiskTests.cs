/*
 * Checks that BBCDisk reads the same catalogue from a file path and from a stream: the disk title
 * split over two sectors, only the named entries in order, and each entry's directory, lock flag,
 * addresses, start sector and data.
 */
using System.IO;
using System.Text;
using NorviRex.BBCMicro;
using Xunit;

namespace NorviRex.Tests
{
	public class BBCDiskTests
	{
		/// <summary>
		/// A two-sector catalogue: title "DISKTITLE123", a blank entry between two files, the second
		/// file locked and starting at sector 0x12A (298).
		/// </summary>
		private static byte[] MakeDisk()
		{
			byte[] image = new byte[300 * 256];
			// The title is split over the two catalogue sectors, with eight characters at the
			// start of the first and four at the start of the second, and it must come back
			// joined.
			Encoding.ASCII.GetBytes("DISKTITL").CopyTo(image, 0);
			Encoding.ASCII.GetBytes("E123").CopyTo(image, 256);
			// Spaces pad the names and leave the middle entry at offset 16 blank, which must be
			// skipped, so two files are expected.
			for (int i = 8; i < 256; i++)
			{
				image[i] = 32;
			}
			Encoding.ASCII.GetBytes("FIRST  $").CopyTo(image, 8);
			new byte[] { 0x00, 0x19, 0x23, 0x80, 3, 0, 0, 2 }.CopyTo(image, 256 + 8);
			Encoding.ASCII.GetBytes("THIRD  ").CopyTo(image, 24);
			image[31] = (byte)('A' | 128);
			new byte[] { 0xE0, 0x31, 0, 0, 2, 0, 0xFD, 0x2A }.CopyTo(image, 256 + 24);
			new byte[] { 1, 2, 3 }.CopyTo(image, 2 * 256);
			new byte[] { 7, 9 }.CopyTo(image, 298 * 256);
			return image;
		}

		[Fact]
		public void ReadsTitleAndNamedCatalogueEntriesInOrder()
		{
			string path = Path.GetTempFileName();
			File.WriteAllBytes(path, MakeDisk());
			BBCDisk fromFile = new BBCDisk(path);
			BBCDisk disk = new BBCDisk(new MemoryStream(MakeDisk()));

			Assert.Equal("DISKTITLE123", fromFile.DiskTitle);
			Assert.Equal(2, fromFile.Files.Length);
			Assert.Equal("DISKTITLE123", disk.DiskTitle);
			BBCDiskFile[] files = disk.Files;
			Assert.Equal(new[] { "FIRST", "THIRD" }, new[] { files[0].Filename, files[1].Filename });

			Assert.Equal('$', files[0].Directory);
			Assert.False(files[0].IsLocked);
			Assert.Equal(0x1900, files[0].LoadAddress);
			Assert.Equal(0x8023, files[0].ExecutionAddress);
			Assert.Equal(new byte[] { 1, 2, 3 }, files[0].Data);

			Assert.Equal('A', files[1].Directory);
			Assert.True(files[1].IsLocked);
			Assert.Equal(298, files[1].StartSector);
			Assert.Equal(new byte[] { 7, 9 }, files[1].Data);
		}
	}
}
