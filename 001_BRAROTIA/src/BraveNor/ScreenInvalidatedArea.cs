using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// One changed screen rectangle and the bitmap cut from it. Dispose releases only Image.
    /// </summary>
    public class ScreenInvalidatedArea : IDisposable
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        private string _webData;


        public Bitmap Image { get; set; }

        public ScreenInvalidatedArea()
        {
        }

        /// <summary>
        /// Copies the Left, Top, Width, Height rectangle out of source in the same pixel format.
        /// Bitmap.Clone throws if the rectangle extends past source.
        /// </summary>
        public void GetImage(Bitmap source)
        {
            Image = source.Clone(new Rectangle(Left, Top, Width, Height), source.PixelFormat);
        }

        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        private ImageCodecInfo GetEncoder(ImageFormat format)
        {
            var codecs = ImageCodecInfo.GetImageDecoders();

            foreach (var codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// The stream is truncated first, so the output replaces earlier contents. Quality is the
        /// JPEG quality level from 0 to 100.
        /// </summary>
        public void WriteJpegToStream(Stream stream, int quality = 50)
        {
            stream.SetLength(0);

            var jpgEncoder = GetEncoder(ImageFormat.Jpeg);

            var myEncoderParameters = new EncoderParameters(1);
            myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality );

            Image.Save(stream, jpgEncoder, myEncoderParameters);
        }

        /// <summary>
        /// The stream is truncated first, like the JPEG writer.
        /// </summary>
        public void WriteGifToStream(Stream stream, int quality = 50)
        {
            stream.SetLength(0);

            var gifEncoder = GetEncoder(ImageFormat.Gif);

            var myEncoderParameters = new EncoderParameters(1);
            myEncoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);

            Image.Save(stream, gifEncoder, myEncoderParameters);
        }

        /// <summary>
        /// Unlike the JPEG and GIF writers, this does not truncate, so the caller must pass an
        /// empty stream.
        /// </summary>
        public void WritePngToStream(Stream stream)
        {
            Image.Save(stream, ImageFormat.Png);
        }

        public string WebData
        {
            get { return _webData; }
            set { _webData = value; }
        }
        public StringStream Stream { get; set; }
        public string Base64Value { get; set; }

        public void Dispose()
        {
            if (Image != null)
                Image.Dispose();
        }

        /// <summary>
        /// Auto always encodes JPEG at quality 80, whatever quality is passed. GIF uses its default
        /// of 50. Video throws, and any other value writes nothing.
        /// </summary>
        public void WriteToStream(StringStream stream, CaptureFormat format, int quality)
        {
            switch (format)
            {
                case CaptureFormat.Gif:
                    WriteGifToStream(stream);
                    break;

                case CaptureFormat.Auto:
                    WriteJpegToStream(stream, 80);
                    break;

                case CaptureFormat.Jpeg:
                    WriteJpegToStream(stream, quality);
                    break;

                case CaptureFormat.Png:
                    WritePngToStream(stream);
                    break;

                case CaptureFormat.Video:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// New dimensions are truncated: scale 0.3 on 1366x768 gives 409x230. A result of zero
        /// width or height makes the Bitmap constructor throw. The old image is disposed only after
        /// it has been drawn.
        /// </summary>
        public void Resize(double scale)
        {
            var newImage = new Bitmap((int) (Image.Width*scale), (int) (Image.Height*scale));

            using (var g = Graphics.FromImage(newImage))
            {
                g.DrawImage(Image, new Rectangle(0, 0, newImage.Width, newImage.Height));
            }

            Image.Dispose();
            Image = newImage;
        }
    }
}
