using System.Windows.Forms;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Anything that owns the control the game draws on and reads keys from.
	/// </summary>
	public interface IRenderTarget
	{
		Control RenderTarget
		{
			get;
		}
	}
}
