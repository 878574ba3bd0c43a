/*
 * Builds a name-sorted list of episodes from .ssd images in a DiskImages folder under the working
 * directory and from every resource in the assembly named DiskImages, keeping only files in
 * directory '$' loaded at 0x31E0 and 9760 bytes long. Unreadable folder images are skipped
 * silently, but failing to load the assembly or read a resource escapes the constructor.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using NorviRex.BBCMicro;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Description of Episodes.
	/// </summary>
	public class Episodes : IEnumerable
	{
		private Episode[] episodes = null;

		public Episodes()
		{
			ArrayList episodeList = new ArrayList();
			LoadEpisodesFromDirectory(episodeList);
			LoadEpisodesFromAssembly(episodeList, "DiskImages");
			episodeList.Sort();
			this.episodes = (Episode[])episodeList.ToArray(typeof(Episode));
		}

		private void LoadEpisodesFromDirectory(IList list)
		{
			try
			{
				DirectoryInfo di = new DirectoryInfo("DiskImages");
				FileInfo[] fis = di.GetFiles("*.ssd");
				foreach (FileInfo fi in fis)
				{
					try
					{
						BBCDisk bbcDisk = new BBCDisk(fi.FullName);
						foreach (BBCDiskFile file in bbcDisk.Files)
						{
							if (file.Directory == '$' && file.LoadAddress == 0x31e0 && file.Length == 9760)
							{
								System.Diagnostics.Trace.WriteLine(file.ToString());
								list.Add(new Episode(file));
							}
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		private void LoadEpisodesFromAssembly(IList list, String assemblyName)
		{
			Assembly a = Assembly.Load(assemblyName);
			string[] names = a.GetManifestResourceNames();
			foreach (string name in names)
			{
				BBCDisk bbcDisk = new BBCDisk(a.GetManifestResourceStream(name));
				foreach (BBCDiskFile file in bbcDisk.Files)
				{
					// 12768 is 0x31E0, the same filter as the folder scan.
					if (file.Directory == '$' && file.LoadAddress == 12768 && file.Length == 9760)
					{
						list.Add(new Episode(file));
					}
				}
			}
		}

		/// <summary>
		/// Case-sensitive linear search by DisplayName; null if no episode matches.
		/// </summary>
		public Episode this[string name]
		{
			get
			{
				foreach (Episode m in episodes)
				{
					if (name.Equals(m.DisplayName))
					{
						return m;
					}
				}
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return episodes.GetEnumerator();
		}
	}
}
