using System;
using System.Drawing;

namespace BRAROTIA.BraveNor
{
	/// <summary>
	/// Holds a GDI memory DC and bitmap of a screen rectangle, plus a managed Bitmap copy; Dispose
	/// or the finalizer frees the GDI handles.
	/// </summary>
	public class CaptureImage : IDisposable
	{
		public IntPtr HBitmap { get; set; }
		public IntPtr HDC { get; set; }		
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public Bitmap Bitmap { get; set; }

		~CaptureImage()
		{
			this.Dispose();
		}

		public CaptureImage(int left, int top, int width, int height)
		{
			this.Width = width;
			this.Height = height;
			this.Left = left;
			this.Top = top;

			this.CreateImage();
		}

		private void CreateImage()
		{
			// Frees earlier handles so a resize does not leak the previous DC and bitmap.
			this.DestroyImage();

			IntPtr desktopDc = OSCaptureCommands.CreateDC("DISPLAY", null, null, IntPtr.Zero);

			this.HDC = OSCaptureCommands.CreateCompatibleDC(desktopDc);
			this.HBitmap = OSCaptureCommands.CreateCompatibleBitmap(desktopDc, (IntPtr)Width, (IntPtr)Height);

			// On failure the handles stay zero and Bitmap stays null.
			if (this.HBitmap != IntPtr.Zero)
			{
				OSCaptureCommands.SelectObject(this.HDC, this.HBitmap);
				Bitmap = System.Drawing.Image.FromHbitmap(this.HBitmap);
			}

			OSCaptureCommands.DeleteDC(desktopDc);
		}

		public void Capture()
		{
			IntPtr desktopDc = OSCaptureCommands.CreateDC("DISPLAY", null, null, IntPtr.Zero);

			OSCaptureCommands.SelectObject(this.HDC, this.HBitmap);
			// SRCCOPY | CAPTUREBLT
			OSCaptureCommands.BitBlt(this.HDC, (IntPtr)0, (IntPtr)0, (IntPtr)Width, (IntPtr)Height, desktopDc, (IntPtr)Left, (IntPtr)Top, (IntPtr)0x40CC0020);

			if (Bitmap != null)
			{
				Bitmap.Dispose();
			}
			
			// FromHbitmap makes a managed copy, so Bitmap must be replaced after each BitBlt to
			// show the new pixels.
			Bitmap = System.Drawing.Image.FromHbitmap(this.HBitmap);

			OSCaptureCommands.DeleteDC(desktopDc);
		}

		public void DestroyImage()
		{
			if (Bitmap != null)
			{
				Bitmap.Dispose();
				Bitmap = null;
			}

			if (this.HBitmap != IntPtr.Zero)
			{
				OSCaptureCommands.DeleteObject(this.HBitmap);
				this.HBitmap = IntPtr.Zero;
			}
			if (this.HDC != IntPtr.Zero)
			{
				OSCaptureCommands.DeleteDC(this.HDC);
				this.HDC = IntPtr.Zero;
			}
		}

		public void UpdateImage()
		{
			// Recreates the handles only when no bitmap was built or Width or Height changed since
			// the last build; a change to Left or Top alone needs no rebuild.
			if (this.Bitmap == null || this.Bitmap.Width != this.Width || this.Bitmap.Height != this.Height) 
			{
				this.CreateImage();
			}
		}

		public void Dispose()
		{
			this.DestroyImage();
		}
	}
}
