/*
 * Stream extension helpers for copying a byte range between streams, turning a whole stream into a
 * Base64 string and back, and compressing or decompressing with Deflate or GZip as chosen by a
 * CompressionMethods value. Each method sets the source position itself, so callers need seekable
 * streams and should not rely on the position they left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using BRAROTIA.Connection;

namespace BRAROTIA.Common
{
    public static class StreamUtility
    {
        /// <summary>
        /// Copies to stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="destinationStream">The destination stream.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public static void CopyToStream(this Stream stream, Stream destinationStream, long start, long end)
        {
            // Copies the half-open range [start, end) in pieces of at most 32000 bytes, after
            // clamping end to the stream length. For a 100000-byte stream with start 10 and end
            // 200000, end becomes 100000, and reads of 32000, 32000, 32000 and 3990 bytes copy
            // 99990 bytes. If start is at or past end, nothing is written.
            byte[] data = new byte[32000];
            stream.Position = start;
            end = end > stream.Length ? stream.Length : end;
            while (stream.Position < end)
            {
                int bytesRead = stream.Read(data, 0, (int)((end - stream.Position) < 32000 ? (end - stream.Position) : 32000));
                destinationStream.Write(data, 0, bytesRead);
            }

        }
        /// <summary>
        /// Converts to base64.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static string ToBase64(this Stream stream)
        {
            // Reads from position 0 into a buffer sized to the stream length, so that length must
            // fit in an int.
            byte[] data = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(data, 0, (int)stream.Length);
            return Convert.ToBase64String(data);
        }
        /// <summary>
        /// Froms the base64.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="base64String">The base64 string.</param>
        public static void FromBase64(this Stream stream, string base64String)
        {
            // The stream is truncated before decoding, so an invalid Base64 string throws
            // FormatException with the stream already emptied.
            stream.SetLength(0);
            byte[] data = Convert.FromBase64String(base64String);
            stream.Write(data, 0, data.Length); 

        }

        /// <summary>
        /// Decompresses the specified target stream.
        /// </summary>
        /// <param name="sourceStream">The source stream.</param>
        /// <param name="targetStream">The target stream.</param>
        /// <param name="compressionMethod">The compression method.</param>
        public static void Decompress(this Stream sourceStream, Stream targetStream, CompressionMethods compressionMethod)
        {
            Stream tempStream = null;
            try
            {
                // Decompression always starts from the first byte of sourceStream, and leaveOpen
                // true keeps sourceStream open when the wrapper is closed. A compressionMethod
                // equal to neither Deflate nor GZip, such as None or both values combined, leaves
                // targetStream untouched.
                sourceStream.Position = 0;
                if (compressionMethod == CompressionMethods.Deflate)
                    tempStream = new DeflateStream(sourceStream, CompressionMode.Decompress, true);
                if (compressionMethod == CompressionMethods.GZip)
                    tempStream = new GZipStream(sourceStream, CompressionMode.Decompress, true);
                if (tempStream != null)
                {
                    tempStream.Flush();
                    // targetStream is emptied only once a decompressor exists. It is left
                    // positioned at its end after the copy.
                    targetStream.SetLength(0);
                    tempStream.CopyTo(targetStream);
                    tempStream.Close();
                }
            }
            finally
            {
                if (tempStream != null) tempStream.Dispose();
            }
        }

        /// <summary>
        /// Compresses the specified target stream.
        /// </summary>
        /// <param name="sourceStream">The source stream.</param>
        /// <param name="targetStream">The target stream.</param>
        /// <param name="compressionMethod">The compression method.</param>
        public static void Compress(this Stream sourceStream, Stream targetStream, CompressionMethods compressionMethod)
        {
            Stream tempStream = null;
            try
            {
                // Compressed bytes go to targetStream's current position without truncating it,
                // and leaveOpen keeps targetStream usable afterwards.
                sourceStream.Position = 0;
                if (compressionMethod == CompressionMethods.Deflate)
                    tempStream = new DeflateStream(targetStream, CompressionMode.Compress, true);
                if (compressionMethod == CompressionMethods.GZip)
                    tempStream = new GZipStream(targetStream, CompressionMode.Compress, true);
                if (tempStream != null)
                {
                    sourceStream.CopyTo(tempStream);
                    // Closing the wrapper is what writes the final compressed block into
                    // targetStream.
                    tempStream.Close();
                }
            }
            finally
            {
                if (tempStream != null)
                    tempStream.Dispose();
            }
        }
    }
}
