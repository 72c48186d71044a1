#region

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Permissions;
using BRAROTIA.Common;

#endregion

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Captures one monitor into two alternating buffers and, after each frame, collects the
    /// rectangles whose pixels differ between them, each encoded as base64 image text.
    /// </summary>
    public sealed class Screen : IDisposable, IParentSupport
    {
        #region Properties

        /// <summary>
        /// When these overrides are null the bounds fall back to the monitor's own bounds and
        /// device-reported size.
        /// </summary>
        private Nullable<int> _left;
        private Nullable<int> _top;
        private Nullable<int> _width;
        private Nullable<int> _height;

        public float Scale
        {
            get { return GetScale(); }
        }

        /// <summary>
        /// True once the monitor's current Width or Height no longer matches the first buffer, so
        /// Capture must resize both buffers before grabbing. False while no buffer exists.
        /// </summary>
        public Boolean ScreenSizeModified
        {
            get
            {
                Boolean modified = false;
                if (this.InternalBitmapBuffer1 != null)
                {
                    modified = (InternalBitmapBuffer1.Width != Width || InternalBitmapBuffer1.Height != Height);
                }
                return modified;
            }
        }

        private ScreenInvalidatedAreaCollection _invalidatedArea = new ScreenInvalidatedAreaCollection();

        /// <summary>
        /// Both buffers are sized from the monitor's left and top edge and its device resolution,
        /// so the first comparison runs on images of equal size.
        /// </summary>
        public Screen(string screenName, System.Windows.Forms.Screen screen, ScreenCollection screenCollection)
        {
            ScreenData = screen;
            Parent = screenCollection;

            this.ScreenName = screenName;
            if (InternalBitmapBuffer1 == null)
            {
                InternalBitmapBuffer1 = new CaptureImage(ScreenData.Bounds.Left, ScreenData.Bounds.Top, Width, Height);
            }
            if (InternalBitmapBuffer2 == null)
            {
                InternalBitmapBuffer2 = new CaptureImage(ScreenData.Bounds.Left, ScreenData.Bounds.Top, Width, Height);
            }
            InternalBitmapBuffer1.UpdateImage();
            InternalBitmapBuffer2.UpdateImage();
        }

        private System.Windows.Forms.Screen ScreenData { get; set; }

        public String ScreenName { get; set; }

        public Boolean Started { get; set; }

        public ScreenInvalidatedAreaCollection InvalidatedArea
        {
            get
            {
                return _invalidatedArea;
            }
            set
            {
                _invalidatedArea = value;
            }
        }

        public CaptureImage InternalBitmapBuffer1 { get; set; }
        public CaptureImage InternalBitmapBuffer2 { get; set; }
        public CaptureImage FrontBuffer { get; set; }

        /// <summary>
        /// Only 0 or 1; Capture flips it each frame so the two buffers take turns as the front
        /// buffer.
        /// </summary>
        private int BufferState { get; set; }

        public Boolean Open { get; set; }


        public int Left
        {
            get
            {
                return _left == null ? this.ScreenData.Bounds.Left : (Int32) _left;
            }
            set
            {
                _left = value;
            }
        }
        public int Top
        {
            get
            {
                return _top == null ? this.ScreenData.Bounds.Top : (Int32)_top;
            }
            set
            {
                _top = value;
            }

        }

        /// <summary>
        /// Comes from DESKTOPHORZRES of the monitor's own device context, so it is the physical
        /// pixel width and not the scaled logical width.
        /// </summary>
        public int Width
        {
            get
            {
                return _width == null ? GetWidth() : (Int32)_width;
            }
            set
            {
                _width = value;
            }

        }
        public int Height
        {
            get
            {
                return _height == null ? GetHeight() : (Int32)_height;
            }
            set
            {
                _height = value;
            }
        }

        public Boolean Active { get; set; }

        public ClientAccessPermissions Permissions { get; set; }
        #endregion

        /// <summary>
        /// The finalizer and Dispose both free the buffers, and Dispose never suppresses
        /// finalization, so CaptureImage.Dispose is reached at least twice.
        /// </summary>
        ~Screen()
        {
            Dispose();
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (InternalBitmapBuffer1 != null)
            {
                InternalBitmapBuffer1.Dispose();
            }
            if (InternalBitmapBuffer2 != null)
            {
                InternalBitmapBuffer2.Dispose();
            }
        }

        public Object Parent { get; set; }

        /// <summary>
        /// Blacks out both buffers so the next comparison finds every non-black pixel changed.
        /// </summary>
        public void Reset()
        {
            using (Graphics graphics = Graphics.FromImage(InternalBitmapBuffer1.Bitmap))
            {
                graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, InternalBitmapBuffer1.Width, InternalBitmapBuffer1.Height));
            }
            using (Graphics graphics = Graphics.FromImage(InternalBitmapBuffer2.Bitmap))
            {
                graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, InternalBitmapBuffer1.Width, InternalBitmapBuffer1.Height));
            }
        }

        #endregion

        public void UpdateScreen()
        {
        }

        #region "Capture"

        private void Init()
        {
            UpdateScreen();
        }

        /// <summary>
        /// Resizing happens before the swap so that both buffers stay the same size. Only the
        /// buffer picked as front is refreshed, so the other still holds the previous frame.
        /// </summary>
        public void Capture()
        {
            if(ScreenSizeModified)
            {
                InternalBitmapBuffer1.Width = this.Width;
                InternalBitmapBuffer1.Height = this.Height;
                InternalBitmapBuffer2.Width = this.Width;
                InternalBitmapBuffer2.Height = this.Height;
                InternalBitmapBuffer1.UpdateImage();
                InternalBitmapBuffer2.UpdateImage();
            }
            FrontBuffer = BufferState == 0 ? InternalBitmapBuffer1 : InternalBitmapBuffer2;
            BufferState = BufferState ^ 1;
            FrontBuffer.Capture();
        }

        /// <summary>
        /// Bytes per pixel pick the comparer. A format that is not 1 to 4 bytes runs no comparer,
        /// so the area list stays empty and nothing is encoded.
        /// </summary>
        public void GetInvalidateAreas(Int32 quality)
        {
            InvalidatedArea.Clear();

            int pixel = Image.GetPixelFormatSize(this.InternalBitmapBuffer1.Bitmap.PixelFormat) / 8;
            switch (pixel)
            {
                case 1:
                    CompareScreen8Bit();
                    break;
                case 2:
                    CompareScreen16Bit();
                    break;
                case 3:
                    CompareScreen24Bit();
                    break;
                case 4:
                    CompareScreen32Bit();
                    break;
            }

            UpdateInvalidatedImages(quality);
        }

        /// <summary>
        /// Ratio of physical to logical desktop height, for example 1620 / 1080 = 1.5 at 150%
        /// scaling. The primary desktop DC is used, not this monitor's DC.
        /// </summary>
        private float GetScale()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr desktop = graphics.GetHdc();
                int logicalHeight = OSCaptureCommands.GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
                int physicalHeight = OSCaptureCommands.GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
                return (float)physicalHeight / logicalHeight;
            }
        }

        /// <summary>
        /// The DC made by CreateDC is deleted straight after the read so no GDI handle is held
        /// across calls.
        /// </summary>
        private unsafe int GetWidth()
        {
            var hDC = OSCaptureCommands.CreateDC(this.ScreenData.DeviceName, null, null, IntPtr.Zero);
            int result = OSCaptureCommands.GetDeviceCaps(hDC, (int)DeviceCap.DESKTOPHORZRES);

            OSCaptureCommands.DeleteDC(hDC);
            return result;
        }

        private unsafe int GetHeight()
        {
            var hDC = OSCaptureCommands.CreateDC(this.ScreenData.DeviceName, null, null, IntPtr.Zero);
             int result = OSCaptureCommands.GetDeviceCaps(hDC, (int)DeviceCap.DESKTOPVERTRES);
 
            OSCaptureCommands.DeleteDC(hDC);
            return result;
        }

        /// <summary>
        /// Scans both buffers pixel by pixel and merges differences into areas. A difference within
        /// 50 rows below the current area's last hit widens that area. Any other difference closes
        /// the current area and opens a new one at that pixel.
        /// </summary>
        private unsafe void CompareScreen32Bit()
        {
            BitmapData copy = this.InternalBitmapBuffer1.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer1.Width, this.InternalBitmapBuffer1.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            // The second buffer is locked with the first buffer's pixel format, so both must share
            // one format for the pointers to line up.
            BitmapData orig = this.InternalBitmapBuffer2.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer2.Width, this.InternalBitmapBuffer2.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            try
            {
                Int32* pCopyRow = (Int32*)copy.Scan0;
                Int32* pOrigRow = (Int32*)orig.Scan0;
                Int32 rWidth = this.InternalBitmapBuffer1.Width;
                Int32 rHeight = this.InternalBitmapBuffer1.Height;
                // Starting at -1 makes the first difference fail the "h <= maxY" test, so it
                // always opens a new area.
                Int32 maxX = -1, maxY = -1, minX = -1;
                Int32 fY = -1;
                ScreenInvalidatedArea iArea = null;
                for (Int32 h = 0; h < rHeight; ++h)
                {
                    for (Int32 w = 0; w < rWidth; ++w)
                    {
                        if (pCopyRow[w] != pOrigRow[w])
                        {
                            if ((h >= fY) && (h <= maxY))
                            {
                                // The right edge gets 50 pixels of slack past the rightmost hit,
                                // for example a hit at w = 100 gives maxX = 150.
                                maxX = (w > maxX) ? (w + 50) : maxX;
                                maxY = h + 50;
                                minX = (w < minX) ? w : minX;
                                fY = (h < fY) ? h : fY;
                            }
                            else
                            {
                                if (iArea != null)
                                {
                                    // Edges are clamped to the bitmap size before the width and
                                    // height are stored, so an area never reaches past the frame.
                                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                                    iArea.Left = minX;
                                    iArea.Top = fY;
                                    iArea.Width = maxX - minX;
                                    iArea.Height = maxY - fY;
                                }
                                iArea = InvalidatedArea.Add();
                                maxX = w + 50;
                                maxY = h + 50;
                                minX = w;
                                fY = h;
                            }
                        }
                    }
                    pCopyRow = (Int32*)((Byte*)copy.Scan0 + (h + 1) * copy.Stride);
                    pOrigRow = (Int32*)((Byte*)orig.Scan0 + (h + 1) * orig.Stride);
                }

                // The last area is still open when the scan ends and only gets its bounds here.
                if (iArea != null)
                {
                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                    iArea.Left = minX;
                    iArea.Top = fY;
                    iArea.Width = maxX - minX;
                    iArea.Height = maxY - fY;
                }
            }
            finally
            {
                this.InternalBitmapBuffer1.Bitmap.UnlockBits(copy);
                this.InternalBitmapBuffer2.Bitmap.UnlockBits(orig);
            }
        }

        /// <summary>
        /// Same merge as the 32-bit path, reading each pixel as one 16-bit value.
        /// </summary>
        private unsafe void CompareScreen16Bit()
        {
            BitmapData copy = this.InternalBitmapBuffer1.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer1.Width, this.InternalBitmapBuffer1.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            BitmapData orig = this.InternalBitmapBuffer2.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer2.Width, this.InternalBitmapBuffer2.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            try
            {
                Int16* pCopyRow = (Int16*)copy.Scan0;
                Int16* pOrigRow = (Int16*)orig.Scan0;
                Int32 rWidth = this.InternalBitmapBuffer1.Width;
                Int32 rHeight = this.InternalBitmapBuffer1.Height;
                Int32 maxX = -1, maxY = -1, minX = -1;
                Int32 fY = -1;
                ScreenInvalidatedArea iArea = null;
                for (Int32 h = 0; h < rHeight; ++h)
                {
                    for (Int32 w = 0; w < rWidth; ++w)
                    {
                        if (pCopyRow[w] != pOrigRow[w])
                        {
                            if ((h >= fY) && (h <= maxY))
                            {
                                maxX = (w > maxX) ? (w + 50) : maxX;
                                maxY = h + 50;
                                minX = (w < minX) ? w : minX;
                                fY = (h < fY) ? h : fY;
                            }
                            else
                            {
                                if (iArea != null)
                                {
                                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                                    iArea.Left = minX;
                                    iArea.Top = fY;
                                    iArea.Width = maxX - minX;
                                    iArea.Height = maxY - fY;
                                }
                                iArea = InvalidatedArea.Add();
                                maxX = w + 50;
                                maxY = h + 50;
                                minX = w;
                                fY = h;
                            }
                        }
                    }
                    pCopyRow = (Int16*)((Byte*)copy.Scan0 + (h + 1) * copy.Stride);
                    pOrigRow = (Int16*)((Byte*)orig.Scan0 + (h + 1) * orig.Stride);
                }

                if (iArea != null)
                {
                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                    iArea.Left = minX;
                    iArea.Top = fY;
                    iArea.Width = maxX - minX;
                    iArea.Height = maxY - fY;
                }
            }
            finally
            {
                this.InternalBitmapBuffer1.Bitmap.UnlockBits(copy);
                this.InternalBitmapBuffer2.Bitmap.UnlockBits(orig);
            }
        }

        /// <summary>
        /// Same merge as the 32-bit path, one byte per pixel.
        /// </summary>
        private unsafe void CompareScreen8Bit()
        {
            BitmapData copy = this.InternalBitmapBuffer1.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer1.Width, this.InternalBitmapBuffer1.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            BitmapData orig = this.InternalBitmapBuffer2.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer2.Width, this.InternalBitmapBuffer2.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            try
            {
                Byte* pCopyRow = (Byte*)copy.Scan0;
                Byte* pOrigRow = (Byte*)orig.Scan0;
                Int32 rWidth = this.InternalBitmapBuffer1.Width;
                Int32 rHeight = this.InternalBitmapBuffer1.Height;
                Int32 maxX = -1, maxY = -1, minX = -1;
                Int32 fY = -1;
                ScreenInvalidatedArea iArea = null;
                for (Int32 h = 0; h < rHeight; ++h)
                {
                    for (Int32 w = 0; w < rWidth; ++w)
                    {
                        if (pCopyRow[w] != pOrigRow[w])
                        {
                            if ((h >= fY) && (h <= maxY))
                            {
                                maxX = (w > maxX) ? (w + 50) : maxX;
                                maxY = h + 50;
                                minX = (w < minX) ? w : minX;
                                fY = (h < fY) ? h : fY;
                            }
                            else
                            {
                                if (iArea != null)
                                {
                                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                                    iArea.Left = minX;
                                    iArea.Top = fY;
                                    iArea.Width = maxX - minX;
                                    iArea.Height = maxY - fY;
                                }
                                iArea = InvalidatedArea.Add();
                                maxX = w + 50;
                                maxY = h + 50;
                                minX = w;
                                fY = h;
                            }
                        }
                    }
                    pCopyRow = (Byte*)copy.Scan0 + (h + 1) * copy.Stride;
                    pOrigRow = (Byte*)orig.Scan0 + (h + 1) * orig.Stride;
                }

                if (iArea != null)
                {
                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                    iArea.Left = minX;
                    iArea.Top = fY;
                    iArea.Width = maxX - minX;
                    iArea.Height = maxY - fY;
                }
            }
            finally
            {
                this.InternalBitmapBuffer1.Bitmap.UnlockBits(copy);
                this.InternalBitmapBuffer2.Bitmap.UnlockBits(orig);
            }
        }

        /// <summary>
        /// A pixel here is three bytes, so all three are compared and each row spans rWidth * 3
        /// bytes.
        /// </summary>
        private unsafe void CompareScreen24Bit()
        {
            BitmapData copy = this.InternalBitmapBuffer1.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer1.Width, this.InternalBitmapBuffer1.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            BitmapData orig = this.InternalBitmapBuffer2.Bitmap.LockBits(new Rectangle(0, 0, this.InternalBitmapBuffer2.Width, this.InternalBitmapBuffer2.Height), ImageLockMode.ReadOnly, InternalBitmapBuffer1.Bitmap.PixelFormat);
            try
            {
                Byte* pCopyRow = (Byte*)copy.Scan0;
                Byte* pOrigRow = (Byte*)orig.Scan0;
                Int32 rWidth = this.InternalBitmapBuffer1.Width;
                Int32 rHeight = this.InternalBitmapBuffer1.Height;
                Int32 maxX = -1, maxY = -1, minX = -1;
                Int32 fY = -1;
                ScreenInvalidatedArea iArea = null;
                for (Int32 h = 0; h < rHeight; ++h)
                {
                    for (Int32 w = 0; w < rWidth; ++w)
                    {
                        if ((pCopyRow[w * 3] != pOrigRow[w * 3]) || (pCopyRow[w * 3 + 1] != pOrigRow[w * 3 + 1]) || (pCopyRow[w * 3 + 2] != pOrigRow[w * 3 + 2]))
                        {
                            if ((h >= fY) && (h <= maxY))
                            {
                                maxX = (w > maxX) ? (w + 50) : maxX;
                                maxY = h + 50;
                                minX = (w < minX) ? w : minX;
                                fY = (h < fY) ? h : fY;
                            }
                            else
                            {
                                if (iArea != null)
                                {
                                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                                    iArea.Left = minX;
                                    iArea.Top = fY;
                                    iArea.Width = maxX - minX;
                                    iArea.Height = maxY - fY;
                                }
                                iArea = InvalidatedArea.Add();
                                maxX = w + 50;
                                maxY = h + 50;
                                minX = w;
                                fY = h;
                            }
                        }
                    }
                    pCopyRow = (Byte*)copy.Scan0 + (h + 1) * copy.Stride;
                    pOrigRow = (Byte*)orig.Scan0 + (h + 1) * orig.Stride;
                }

                if (iArea != null)
                {
                    maxX = (maxX > InternalBitmapBuffer1.Bitmap.Width) ? InternalBitmapBuffer1.Bitmap.Width : maxX;
                    maxY = (maxY > InternalBitmapBuffer1.Bitmap.Height) ? InternalBitmapBuffer1.Bitmap.Height : maxY;
                    iArea.Left = minX;
                    iArea.Top = fY;
                    iArea.Width = maxX - minX;
                    iArea.Height = maxY - fY;
                }

            }
            finally
            {
                this.InternalBitmapBuffer1.Bitmap.UnlockBits(copy);
                this.InternalBitmapBuffer2.Bitmap.UnlockBits(orig);
            }
        }

        /// <summary>
        /// Each area grows 20 pixels up and left, then is clipped to the screen. Its image is cut
        /// from the current front buffer, after which all areas are encoded in parallel.
        /// </summary>
        private void UpdateInvalidatedImages(Int32 quality)
        {
            foreach (var invalidatedArea in InvalidatedArea)
            {
                invalidatedArea.Left -= 20;
                invalidatedArea.Top -= 20;
                // Only 20 is added to the size, so after moving left by 20 the right and bottom
                // edges stay where they were.
                invalidatedArea.Width += 20;
                invalidatedArea.Height += 20;
                invalidatedArea.Left = (invalidatedArea.Left < 0) ? 0 : invalidatedArea.Left;
                invalidatedArea.Top = (invalidatedArea.Top < 0) ? 0 : invalidatedArea.Top;
                // Clipped against Width and Height, which may differ from the bitmap size if the
                // monitor changed since the last capture.
                invalidatedArea.Width = ((invalidatedArea.Left + invalidatedArea.Width) > Width) ? Width - invalidatedArea.Left : invalidatedArea.Width;
                invalidatedArea.Height = ((invalidatedArea.Top + invalidatedArea.Height) > Height) ? Height - invalidatedArea.Top : invalidatedArea.Height;

                invalidatedArea.GetImage(FrontBuffer.Bitmap);
            }

            // Each area owns its own stream, so the parallel encodes share no state.
            System.Threading.Tasks.Parallel.ForEach(InvalidatedArea, v =>
            {
                using (var stream = v.Stream = new StringStream())
                {
                    // Quality 1 to 3 select JPEG at 10, 40 and 80. Quality 4 selects PNG. Any
                    // other value writes nothing.
                    switch (quality)
                    {
                        case 1:
                            v.WriteToStream(stream, CaptureFormat.Jpeg, 10);
                            break;
                        case 2:
                            v.WriteToStream(stream, CaptureFormat.Jpeg, 40);
                            break;
                        case 3:
                            v.WriteToStream(stream, CaptureFormat.Jpeg, 80);
                            break;
                        case 4:
                            v.WriteToStream(stream, CaptureFormat.Png, 100);
                            break;
                    }

                    // Read inside the using block because the stream is disposed right after it.
                    v.Base64Value = StreamUtility.ToBase64(v.Stream);
                }
            });
        }

        #endregion

        public void Start()
        {
            Started = true;
        }

        public void Stop()
        {
            Started = false;
        }

        /// <summary>
        /// One frame step: swap buffers and capture, then diff and encode. InvalidatedArea holds
        /// the result until the next call.
        /// </summary>
        public void Next(Int32 quality)
        {
            Capture();
            GetInvalidateAreas(quality);
        }
    }
}
