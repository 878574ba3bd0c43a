// Stand-in for Managed DirectX DirectDraw, which no registry serves and which runs on Windows only:
// a display over the Windows Forms control, with surfaces held as System.Drawing bitmaps.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectDraw
{
	public enum CooperativeLevelFlags
	{
		Normal,
		FullscreenExclusive
	}

	[Flags]
	public enum FlipFlags
	{
		Wait = 1
	}

	[Flags]
	public enum DrawFastFlags
	{
		Wait = 1,
		SourceColorKey = 2
	}

	public enum ColorKeyFlags
	{
		SourceDraw
	}

	/// <summary>
	/// A colour key as a 0xRRGGBB value; the default is black.
	/// </summary>
	public struct ColorKey
	{
		public int ColorSpaceLowValue;
	}

	public class SurfaceLostException : Exception
	{
	}

	public class SurfaceCaps
	{
		public bool PrimarySurface;
		public bool Flip;
		public bool Complex;
		public bool BackBuffer;
		public bool OffScreenPlain;
	}

	public class SurfaceDescription
	{
		public SurfaceCaps SurfaceCaps = new SurfaceCaps();
		public int BackBufferCount;
		public int Width;
		public int Height;

		public void Clear()
		{
			SurfaceCaps = new SurfaceCaps();
			BackBufferCount = Width = Height = 0;
		}
	}

	/// <summary>
	/// The display: the window given to SetCooperativeLevel, sized by SetDisplayMode.
	/// </summary>
	public class Device
	{
		internal Control Window;
		internal int RefreshRate = 60;

		public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags)
		{
			Window = window;
		}

		public void SetDisplayMode(int width, int height, int bitsPerPixel, int refreshRate, bool standardVgaMode)
		{
			Window.ClientSize = new Size(width, height);
			RefreshRate = refreshRate;
		}

		public void FlipToGdiSurface()
		{
		}
	}

	public class Clipper
	{
		public Clipper(Device device)
		{
		}

		public Control Window
		{
			get;
			set;
		}

		public void Dispose()
		{
		}
	}

	public class GammaControl
	{
		public GammaControl(Surface surface)
		{
		}

		public void Dispose()
		{
		}
	}

	public class Surface
	{
		private static Font plainFont = new Font(FontFamily.GenericMonospace, 16, FontStyle.Bold, GraphicsUnit.Pixel);
		private Device device;
		private Bitmap image;
		private Bitmap keyedImage;
		private Graphics graphics;
		private Surface backBuffer;
		private Stopwatch frameClock = Stopwatch.StartNew();

		public Clipper Clipper;
		public IntPtr FontHandle;
		public Color ForeColor = Color.White;
		public Color FontBackColor = Color.Black;
		public bool FontTransparency;

		/// <summary>
		/// A primary surface the size of the display, with its back buffer when one is asked for.
		/// </summary>
		public Surface(SurfaceDescription description, Device device)
			: this(new Bitmap(device.Window.ClientSize.Width, device.Window.ClientSize.Height), description, device)
		{
			if (description.BackBufferCount > 0)
			{
				backBuffer = new Surface(new Bitmap(image.Width, image.Height), new SurfaceDescription(), device);
			}
		}

		public Surface(Bitmap bitmap, SurfaceDescription description, Device device)
		{
			this.device = device;
			image = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
			graphics = Graphics.FromImage(image);
			graphics.DrawImage(bitmap, new Rectangle(0, 0, image.Width, image.Height));
		}

		public Device DrawDevice
		{
			get
			{
				return device;
			}
		}

		public SurfaceDescription SurfaceDescription
		{
			get
			{
				SurfaceDescription description = new SurfaceDescription();
				description.Width = image.Width;
				description.Height = image.Height;
				return description;
			}
		}

		/// <summary>
		/// Releases the surface with its back buffer.
		/// </summary>
		public void Dispose()
		{
			if (backBuffer != null)
			{
				backBuffer.Dispose();
			}
			graphics.Dispose();
			image.Dispose();
		}

		public Surface GetAttachedSurface(SurfaceCaps caps)
		{
			return backBuffer;
		}

		public void ColorFill(Color color)
		{
			graphics.Clear(color);
		}

		/// <summary>
		/// The font handle cannot be turned back into a font here, so text uses one plain font.
		/// </summary>
		public void DrawText(int x, int y, string text, bool wait)
		{
			if (!FontTransparency)
			{
				SizeF size = graphics.MeasureString(text, plainFont);
				using (Brush back = new SolidBrush(FontBackColor))
				{
					graphics.FillRectangle(back, x, y, size.Width, size.Height);
				}
			}
			using (Brush fore = new SolidBrush(ForeColor))
			{
				graphics.DrawString(text, plainFont, fore, x, y);
			}
		}

		/// <summary>
		/// Pixels of the key's colour become see-through when drawn with SourceColorKey.
		/// </summary>
		public void SetColorKey(ColorKeyFlags flags, ColorKey key)
		{
			keyedImage = (Bitmap)image.Clone();
			keyedImage.MakeTransparent(Color.FromArgb(key.ColorSpaceLowValue | unchecked((int)0xFF000000)));
		}

		public void DrawFast(int x, int y, Surface source, Rectangle sourceRectangle, DrawFastFlags flags)
		{
			Bitmap from = ((flags & DrawFastFlags.SourceColorKey) != 0 && source.keyedImage != null) ? source.keyedImage : source.image;
			graphics.DrawImage(from, new Rectangle(x, y, sourceRectangle.Width, sourceRectangle.Height), sourceRectangle, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Shows the back buffer in the window; with Wait, first waits out the rest of the frame at the
		/// display's refresh rate.
		/// </summary>
		public void Flip(Surface source, FlipFlags flags)
		{
			if ((flags & FlipFlags.Wait) != 0)
			{
				int rest = 1000 / device.RefreshRate - (int)frameClock.ElapsedMilliseconds;
				if (rest > 0)
				{
					Thread.Sleep(rest);
				}
			}
			frameClock.Restart();
			using (Graphics window = device.Window.CreateGraphics())
			{
				window.DrawImage(source.image, new Rectangle(0, 0, source.image.Width, source.image.Height));
			}
			// Asking the X server where the pointer is sends the drawing it still holds back, so the
			// frame shows at once even when the game sleeps after it.
			Point pointer = Cursor.Position;
		}
	}
}
