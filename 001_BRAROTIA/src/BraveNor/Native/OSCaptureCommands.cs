using System;
using System.Runtime.InteropServices;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// The gdi32 calls that capture the screen. Built on Windows; stubs/OSCaptureCommands.cs
    /// stands in elsewhere.
    /// </summary>
    public static class OSCaptureCommands
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, IntPtr nWidth, IntPtr nHeight);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, IntPtr nXDest, IntPtr nYDest, IntPtr nWidth, IntPtr nHeight, IntPtr hdcSrc, IntPtr nXSrc, IntPtr nYSrc, IntPtr dwRop);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
    }
}
