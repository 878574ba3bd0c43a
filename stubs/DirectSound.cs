// Stand-in for Managed DirectX DirectSound and AudioVideoPlayback, which no registry serves and
// which run on Windows only: silent devices that take the sounds and tracks and play nothing.
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
	public enum CooperativeLevel
	{
		Normal
	}

	public enum BufferPlayFlags
	{
		Default
	}

	public class Device
	{
		public void SetCooperativeLevel(Control owner, CooperativeLevel level)
		{
		}

		public void Dispose()
		{
		}
	}

	public class SecondaryBuffer
	{
		public SecondaryBuffer(Stream source, Device device)
		{
			source.CopyTo(Stream.Null);
		}

		public void Play(int priority, BufferPlayFlags flags)
		{
		}

		public void Dispose()
		{
		}
	}
}

namespace Microsoft.DirectX.AudioVideoPlayback
{
	// Play, Pause and Stop do nothing, so they are kept from being inlined: a traced run
	// (mono --trace) still shows the program's calls to its music.
	public class Audio
	{
		public Audio(string fileName)
		{
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException("Track not found", fileName);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Play()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Pause()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Stop()
		{
		}
	}
}
