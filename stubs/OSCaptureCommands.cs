// Stand-in for the gdi32 capture calls (001_BRAROTIA/src/BraveNor/Native/OSCaptureCommands.cs),
// built off Windows. A "bitmap handle" is the GDI+ image that Bitmap.GetHbitmap() makes, which
// Image.FromHbitmap reads back; BitBlt fills it from the X screen with Graphics.CopyFromScreen.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BRAROTIA.BraveNor
{
    public static class OSCaptureCommands
    {
        private static readonly Dictionary<IntPtr, IntPtr> Selected = new Dictionary<IntPtr, IntPtr>();
        private static long _nextDc = 0x1000;

        [DllImport("gdiplus")]
        private static extern int GdipGetImageGraphicsContext(IntPtr image, out IntPtr graphics);

        [DllImport("gdiplus")]
        private static extern int GdipDeleteGraphics(IntPtr graphics);

        [DllImport("gdiplus")]
        private static extern int GdipDisposeImage(IntPtr image);

        public static IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData)
        {
            return NewDc();
        }

        public static IntPtr CreateCompatibleDC(IntPtr hdc)
        {
            return NewDc();
        }

        private static IntPtr NewDc()
        {
            lock (Selected)
            {
                var dc = new IntPtr(_nextDc++);
                Selected[dc] = IntPtr.Zero;
                return dc;
            }
        }

        public static IntPtr CreateCompatibleBitmap(IntPtr hdc, IntPtr nWidth, IntPtr nHeight)
        {
            using (var bitmap = new Bitmap((int)nWidth, (int)nHeight, PixelFormat.Format32bppRgb))
                return bitmap.GetHbitmap();
        }

        public static IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj)
        {
            lock (Selected)
            {
                IntPtr previous;
                Selected.TryGetValue(hdc, out previous);
                Selected[hdc] = hgdiobj;
                return previous;
            }
        }

        public static bool BitBlt(IntPtr hdcDest, IntPtr nXDest, IntPtr nYDest, IntPtr nWidth, IntPtr nHeight, IntPtr hdcSrc, IntPtr nXSrc, IntPtr nYSrc, IntPtr dwRop)
        {
            IntPtr image;
            lock (Selected)
                if (!Selected.TryGetValue(hdcDest, out image) || image == IntPtr.Zero)
                    return false;

            IntPtr context;
            if (GdipGetImageGraphicsContext(image, out context) != 0)
                return false;
            try
            {
                using (var graphics = Graphics.FromHdc(context))
                    graphics.CopyFromScreen((int)nXSrc, (int)nYSrc, (int)nXDest, (int)nYDest, new Size((int)nWidth, (int)nHeight));
            }
            finally
            {
                GdipDeleteGraphics(context);
            }
            return true;
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            lock (Selected)
                return Selected.Remove(hdc);
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            return GdipDisposeImage(hObject) == 0;
        }

        /// <summary>
        /// Logical and physical sizes are both the primary screen's bounds (no scaling).
        /// </summary>
        public static int GetDeviceCaps(IntPtr hdc, int nIndex)
        {
            var bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            switch ((DeviceCap)nIndex)
            {
                case DeviceCap.DESKTOPHORZRES:
                    return bounds.Width;
                default:
                    return bounds.Height;
            }
        }
    }
}
