/*
 * Declares a screen class whose constructor and Render have empty bodies.
 */
using Microsoft.DirectX.DirectDraw;

namespace NorviRex.Repton.Engine
{
	public class PasswordScreen
	{
		public PasswordScreen()
		{
		}

		public void Render()
		{
		}
	}
}
