// Stand-in for Managed DirectX DirectInput, which no registry serves and which runs on Windows
// only: the keyboard state is the set of keys held in the window, from its key events.
using System;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
	/// <summary>
	/// Each key has the value of its Windows Forms key code.
	/// </summary>
	public enum Key
	{
		Return = 13, Escape = 27, Space = 32,
		Left = 37, Up = 38, Right = 39, Down = 40,
		A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftShift = 160, RightShift = 161,
		Slash = 191, Apostrophe = 222
	}

	public enum DeviceDataFormat
	{
		Keyboard
	}

	[Flags]
	public enum CooperativeLevelFlags
	{
		Foreground = 1,
		NonExclusive = 2,
		NoWindowsKey = 4
	}

	public class SystemGuid
	{
		public static readonly Guid Keyboard = Guid.NewGuid();
	}

	public class InputException : Exception
	{
	}

	public class InputLostException : InputException
	{
	}

	public class OtherApplicationHasPriorityException : InputException
	{
	}

	public class KeyboardState
	{
		private bool[] held;

		internal KeyboardState(bool[] held)
		{
			this.held = held;
		}

		public bool this[Key key]
		{
			get
			{
				return held[(int)key];
			}
		}
	}

	public class Device
	{
		private bool[] held = new bool[256];

		public Device(Guid device)
		{
		}

		public void SetDataFormat(DeviceDataFormat format)
		{
		}

		public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags)
		{
			window.KeyDown += delegate(object sender, KeyEventArgs e) { Hold(e.KeyCode, true); };
			window.KeyUp += delegate(object sender, KeyEventArgs e) { Hold(e.KeyCode, false); };
			// A key released while another window has focus is never seen, so all are let go.
			window.LostFocus += delegate { held = new bool[256]; };
		}

		private void Hold(Keys key, bool down)
		{
			if (key == Keys.ShiftKey)
			{
				held[(int)Key.LeftShift] = held[(int)Key.RightShift] = down;
			}
			else if ((int)key < held.Length)
			{
				held[(int)key] = down;
			}
		}

		public void Acquire()
		{
		}

		public KeyboardState GetCurrentKeyboardState()
		{
			return new KeyboardState((bool[])held.Clone());
		}
	}
}
