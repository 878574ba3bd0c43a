using System;
using System.IO;
using System.Reflection;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.DirectX.DirectSound;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Plays the sound effects through DirectSound and the music tracks through AudioVideoPlayback.
	/// </summary>
	public class SoundHandler : IDisposable
	{
		protected Device soundDevice = null;
		protected SecondaryBuffer[] effects = null;
		// The music is one for the whole program, shared by every handler.
		protected static string[] musicFiles = null;
		protected static Audio music = null;
		protected static int currentFile = 0;

		/// <summary>
		/// Loads one effect for each Sounds value, from "NorviRex.Repton.Sounds.{name}.wav" in this assembly.
		/// </summary>
		public SoundHandler(IRenderTarget owner)
		{
			soundDevice = new Device();
			soundDevice.SetCooperativeLevel(owner.RenderTarget, CooperativeLevel.Normal);

			string[] names = Enum.GetNames(typeof(Sounds));
			effects = new SecondaryBuffer[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("NorviRex.Repton.Sounds." + names[i] + ".wav");
				effects[i] = new SecondaryBuffer(stream, soundDevice);
			}
		}

		/// <summary>
		/// Releases the effects and the sound device; the music is shared and stays.
		/// </summary>
		public void Dispose()
		{
			foreach (SecondaryBuffer effect in effects)
			{
				effect.Dispose();
			}
			soundDevice.Dispose();
		}

		/// <summary>
		/// The index of the track that PlayMusic opens.
		/// </summary>
		public int CurrentFile
		{
			get
			{
				return currentFile;
			}
			set
			{
				currentFile = value;
			}
		}

		public void PlaySound(Sounds sound)
		{
			if (GameData.GameSettings.Sound)
			{
				effects[(int)sound].Play(0, BufferPlayFlags.Default);
			}
		}

		/// <summary>
		/// Keeps the tracks of a folder; without this call no music plays.
		/// </summary>
		public void InitMusic(string folder, string[] files)
		{
			musicFiles = new string[files.Length];
			for (int i = 0; i < files.Length; i++)
			{
				musicFiles[i] = Path.Combine(folder, files[i]);
			}
		}

		public void PlayMusic()
		{
			if (GameData.GameSettings.Music && musicFiles != null)
			{
				if (music == null)
				{
					music = new Audio(musicFiles[currentFile]);
				}
				music.Play();
			}
		}

		public void PauseMusic()
		{
			if (GameData.GameSettings.Music && music != null)
			{
				music.Pause();
			}
		}

		public void StopMusic()
		{
			if (GameData.GameSettings.Music && music != null)
			{
				music.Stop();
				music = null;
			}
		}
	}
}
