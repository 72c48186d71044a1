using System;
using System.IO;
using BRAROTIA.Common;
using BRAROTIA.BraveNor;
using BRAROTIA.BraveNor.Proxy;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Drawing.Imaging;
using System.Collections.Concurrent;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// A websocket frame.
    /// </summary>
    public class WebSocketFrame
    {
        public long Length { get; set; }

        private Stream _stream = new StringStream();
        public Stream Stream { get { return this._stream; } set { this._stream = value; } }

        public WebSocketOpcodes Opcode { get; set; }
        public bool Masked { get; set; }
        public bool Executed { get; set; }

        private byte[] _mask = new byte[4];
        public byte[] Mask { get { return this._mask; } set { this._mask = value; } }

        public int LengthByteSize { get; set; }

        /// <summary>
        /// A frame with zero Length counts as done at once. Otherwise it is done when the buffered
        /// bytes reach Length.
        /// </summary>
        public bool Done
        {
            get
            {
                return this.Length == 0 || this.Stream.Length == this.Length;
            }
        }

        public bool Compressed { get; set; }
        public bool Final { get; set; }

        /// <summary>
        /// Unmasks the payload in place, then inflates it if Compressed.
        /// </summary>
        public void Decode()
        {
            // Now decode
            byte[] bytes = new byte[this.Stream.Length];
            // Writing left Position at the end, so rewind before reading the payload back.
            this.Stream.Position = 0;
            this.Stream.Read(bytes, 0, (int)this.Stream.Length);
            // Truncate so the unmasked bytes replace the payload instead of being appended after
            // it.
            this.Stream.SetLength(0);
            // The mask repeats every four bytes, so byte 5 is XORed with Mask[1].
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(bytes[i] ^ this.Mask[i % 4]);

            this.Stream.Write(bytes, 0, bytes.Length);

            if (this.Compressed)
            {
                using (StringStream newMemoryStream = new StringStream())
                {
                    this.Stream.Position = 0;
                    StreamUtility.Decompress(this.Stream, newMemoryStream, CompressionMethods.Deflate);
                    this.Stream.SetLength(0);
                    newMemoryStream.Position = 0;
                    newMemoryStream.CopyTo(this.Stream);
                    // Keeps Length equal to the inflated size so Done still holds.
                    this.Length = this.Stream.Length;
                }
            }
        }
    }
}
