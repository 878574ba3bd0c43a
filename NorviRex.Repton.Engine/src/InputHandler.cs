using Microsoft.DirectX.DirectInput;
using System.Windows.Forms;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Encapsulates all keyboard interactions, using DirectInput
	/// </summary>
	public class InputHandler
	{
		protected Device keyboard = null;

		/// <summary>
		/// Constructor, which initializes the keyboard
		/// </summary>
		/// <param name="Owner">
		/// The parent Control, which owns the input. Data-in
		/// </param>
		public InputHandler(IRenderTarget Owner)
		{
			// create the controller
			keyboard = new Device(SystemGuid.Keyboard);
			keyboard.SetDataFormat(DeviceDataFormat.Keyboard);

			// Set the cooperative level
			keyboard.SetCooperativeLevel(Owner.RenderTarget, 
				CooperativeLevelFlags.Foreground | CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.NoWindowsKey);
			
			// acquire the device
			keyboard.Acquire();
		}

		/// <summary>
		/// All input goes into a KeyboardState object, and each key stored as a member of the array.
		/// </summary>
		/// <returns></returns>
		public KeyboardState GetKeyboardState()
		{
			KeyboardState state = null;

			// get the keystate, acquiring the device if necessary
			try
			{
				state = keyboard.GetCurrentKeyboardState();
			}
			catch (InputException)
			{
				// This blocks, pumping messages, until the keyboard can be reacquired. Any acquire
				// exception other than these two escapes to the caller.
				for(;;)
				{
					System.Windows.Forms.Application.DoEvents();
					try
					{
						keyboard.Acquire();
						break;
					}
					catch(Microsoft.DirectX.DirectInput.InputLostException) {}
					catch(Microsoft.DirectX.DirectInput.OtherApplicationHasPriorityException) {}
				}
			}
			
			// This is null after reacquiring, so callers must treat a null state as "no keys this
			// frame".
			return state;
		}
	}
}
