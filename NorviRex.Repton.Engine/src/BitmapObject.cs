using System.Drawing;
using System.Reflection;
using Microsoft.DirectX.DirectDraw;

namespace NorviRex.Repton.Engine
{
	/// <summary>
	/// A bitmap held on its own DirectDraw surface, ready to be drawn onto another surface.
	/// </summary>
	public class BitmapObject
	{
		protected Bitmap bitmap = null;
		protected BitmapType bitmapType;
		protected Device device = null;
		protected Surface surface = null;

		/// <summary>
		/// Loads an image embedded in this assembly, such as "NorviRex.Repton.Images.repton.net.jpg".
		/// </summary>
		public BitmapObject(string resourceName, BitmapType bitmapType, Device device)
			: this(new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName)), bitmapType, device)
		{
		}

		public BitmapObject(Bitmap bitmap, BitmapType bitmapType, Device device)
		{
			this.bitmap = bitmap;
			this.bitmapType = bitmapType;
			this.device = device;
			RestoreSurface();
		}

		/// <summary>
		/// Rebuilds the surface from the bitmap; black is the source colour key of a transparent one.
		/// </summary>
		public void RestoreSurface()
		{
			SurfaceDescription description = new SurfaceDescription();
			description.SurfaceCaps.OffScreenPlain = true;
			surface = new Surface(bitmap, description, device);
			if (bitmapType == BitmapType.Transparent)
			{
				surface.SetColorKey(ColorKeyFlags.SourceDraw, new ColorKey());
			}
		}

		/// <summary>
		/// Draws the bitmap with its top left corner at (x, y), leaving out what falls off the target.
		/// </summary>
		public void DrawBitmap(Surface target, float x, float y)
		{
			Rectangle place = new Rectangle((int)x, (int)y, bitmap.Width, bitmap.Height);
			Rectangle visible = Rectangle.Intersect(place, new Rectangle(0, 0, target.SurfaceDescription.Width, target.SurfaceDescription.Height));
			if (visible.Width <= 0 || visible.Height <= 0)
			{
				return;
			}
			Rectangle source = new Rectangle(visible.X - place.X, visible.Y - place.Y, visible.Width, visible.Height);
			DrawFastFlags flags = (bitmapType == BitmapType.Transparent) ? DrawFastFlags.SourceColorKey | DrawFastFlags.Wait : DrawFastFlags.Wait;
			target.DrawFast(visible.X, visible.Y, surface, source, flags);
		}
	}
}
