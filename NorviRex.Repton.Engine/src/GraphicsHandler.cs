using System.Windows.Forms;
using Microsoft.DirectX.DirectDraw;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// Encapsulates initialisation and rendering of DirectDraw surfaces
	/// </summary>
	public class GraphicsHandler
	{
		protected Control target = null;

		protected Device graphicsDevice = null;
		protected Clipper graphicsClipper = null;
		protected Surface surfacePrimary = null;
		protected Surface surfaceSecondary = null;
		protected GammaControl gammaControl = null;

		/// <summary>
		/// Initializes the graphics hardware
		/// </summary>
		/// <param name="RenderControl">
		/// The control to render to
		/// </param>
		public GraphicsHandler(IRenderTarget RenderControl)
		{
			target = RenderControl.RenderTarget;

			// create the device
			graphicsDevice = new Device();

			// set the cooperative level

			graphicsDevice.SetCooperativeLevel(target, CooperativeLevelFlags.FullscreenExclusive);
			// The display is a 16-bit mode at 60 Hz, sized by the settings. Bitmaps must be loaded
			// after this, since they depend on the display format.
			graphicsDevice.SetDisplayMode(GameData.GameSettings.ScreenSize.X, GameData.GameSettings.ScreenSize.Y, 16, 60, false);

			createSurfaces();
		}

		/// <summary>
		/// Get the DirectDraw device object
		/// </summary>
		public Device DDDevice
		{
			get
			{
				return this.graphicsDevice;
			}
		}

		/// <summary>
		/// Get the secondary drawing surface
		/// </summary>
		public Surface RenderSurface
		{
			get
			{
				return this.surfaceSecondary;
			}
		}

		public GammaControl GammaControl
		{
			get
			{
				return this.gammaControl;
			}
		}

		#region Privates

		protected void createSurfaces()
		{
			SurfaceDescription surfaceDescription = new SurfaceDescription();

			// create a clipper for the primary surface
			graphicsClipper = new Clipper(graphicsDevice);
			graphicsClipper.Window = target;

			// specify what the surface is going to look like
			surfaceDescription.SurfaceCaps.PrimarySurface = true;
			surfaceDescription.SurfaceCaps.Flip = true;
			// Complex with a back buffer count of 1 creates a flipping chain of two surfaces: the
			// primary and one back buffer.
			surfaceDescription.SurfaceCaps.Complex = true;
			surfaceDescription.BackBufferCount = 1;

			// create the primary surface
			surfacePrimary = new Surface(surfaceDescription, graphicsDevice);

			// set the clipper
			surfacePrimary.Clipper = graphicsClipper;
			// The gamma control is tied to the primary surface, so it is replaced whenever the
			// surfaces are recreated.
			gammaControl = new GammaControl(surfacePrimary);
			
			// set up a description for the back buffer
			surfaceDescription.Clear();
			surfaceDescription.SurfaceCaps.BackBuffer = true;

			// get a pointer to the back surface
			surfaceSecondary = surfacePrimary.GetAttachedSurface(surfaceDescription.SurfaceCaps);
		}

		#endregion

		/// <summary>
		/// This function actually renders our surfaces onto the screen
		/// </summary>
		public void Flip()
		{
			if (!target.Created)
				return;

			if (surfacePrimary == null || surfaceSecondary == null)
				return;

			// render the back buffer!
			try
			{
				surfacePrimary.Flip(surfaceSecondary, FlipFlags.Wait);
			}
			catch (SurfaceLostException)
			{
				// A lost surface is released with its clipper and gamma control and rebuilt, and
				// that frame is dropped. Bitmap surfaces are restored separately, when focus is
				// regained.
				gammaControl.Dispose();
				graphicsClipper.Dispose();
				surfacePrimary.Dispose();
				createSurfaces(); // restore lost surface
			}
		}
	}
}
