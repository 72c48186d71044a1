using System;
using System.IO;
using System.Security.Cryptography;
using BRAROTIA.Common;

using BRAROTIA.BraveNor;

namespace BRAROTIA.Connection
{
    public class WebSocketContent
    {
        public WebSocketCompression Compression { get; set; }
        
        private WebSocketFrameCollection _frames = new WebSocketFrameCollection();

        public WebSocketFrameCollection Frames
        {
            get { return _frames; }
            set { _frames = value; }
        }

        internal int CurrentReadPosition { get; set; }

        internal int HeaderLength { get; set; }

        private bool _readingHeader = true;

        internal bool ReadingHeader
        {
            get { return _readingHeader; }
            set { _readingHeader = value; }
        }

        protected internal WebSocketFrame CurrentFrame { get; set; }

        protected internal long LastPosition { get; set; }

        public void Reset()
        {
            CurrentReadPosition = 0;
            LastPosition = 0;
            HeaderLength = 0;
        }

        protected internal long FrameReadPosition
        {
            get { return CurrentReadPosition - LastPosition; }
        }

        public ushort Port { get; set; }

        public string Path { get; set; }

        public string Host { get; set; }

        public string Protocol { get; set; }

        public WebSocketExtensions ClientExtensions { get; set; }

        private int _clientMaxWindowBits = 15;

        public int ClientMaxWindowBits
        {
            get { return _clientMaxWindowBits; }
            set { _clientMaxWindowBits = value; }
        }

        private int _serverMaxWindowBits = 15;

        public int ServerMaxWindowBits
        {
            get { return _serverMaxWindowBits; }
            set { _serverMaxWindowBits = value; }
        }

        private WebSocketFrameCollection _framesStack = new WebSocketFrameCollection();

        protected virtual WebSocketFrameCollection FramesStack
        {
            get { return _framesStack; }
            set { _framesStack = value; }
        }

        public void AddValue(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            CurrentReadPosition = 0;
            while (true)
            {
                if (ReadingHeader)
                {
                    var buffer = new byte[20];
                    if (stream.Length - LastPosition >= 1 && FrameReadPosition == 0)
                    // 1 byte from opcode and final flag
                    {
                        stream.Position = CurrentReadPosition;
                        CurrentFrame = FramesStack.Add();
                        stream.Read(buffer, 0, 1);
                        CurrentFrame.Opcode = (WebSocketOpcodes) (buffer[0] & 0xF);
                        CurrentFrame.Final = (buffer[0] & 128) > 0;
                        CurrentFrame.Compressed = (buffer[0] & 64) > 0;
                        CurrentReadPosition += 1;
                    }
                    else if (CurrentFrame == null)
                    {
                        break;
                    }
                    else if (stream.Length - LastPosition >= 2 && FrameReadPosition == 1)
                    {
                        stream.Position = CurrentReadPosition;
                        stream.Read(buffer, 0, 1);
                        CurrentReadPosition += 1;
                        CurrentFrame.Masked = (buffer[0] >> 7) > 0;
                        var payloadLength = (byte) (buffer[0] & 127);
                        if (payloadLength < 126)
                        {
                            CurrentFrame.Length = payloadLength;
                            if (!CurrentFrame.Masked)
                                ReadingHeader = false;
                        }
                        if (payloadLength == 126)
                            CurrentFrame.LengthByteSize = 2;
                        if (payloadLength == 127)
                            CurrentFrame.LengthByteSize = 8;
                    }
                    else if (stream.Length - LastPosition >= 6 && FrameReadPosition == 2 && CurrentFrame.LengthByteSize == 2)
                    {
                        var length = new byte[2];
                        stream.Position = CurrentReadPosition;
                        stream.Read(length, 0, 2);
                        CurrentReadPosition += 2;
                        length = length.ReverseBytes();
                        CurrentFrame.Length = BitConverter.ToUInt16(length, 0);
                        if (!CurrentFrame.Masked)
                        {
                            HeaderLength = CurrentReadPosition;
                            ReadingHeader = false;
                        }
                    }
                    else if (stream.Length - LastPosition >= 12 && FrameReadPosition == 2 && CurrentFrame.LengthByteSize == 8)
                    {
                        var length = new byte[8];
                        stream.Position = CurrentReadPosition;
                        stream.Read(length, 0, 8);
                        CurrentReadPosition += 8;
                        length = length.ReverseBytes();
                        var frameLength = BitConverter.ToInt64(length, 0);
                        if (frameLength < 0 || frameLength > int.MaxValue)
                            throw new InvalidDataException("WebSocket frame length is out of range.");
                        CurrentFrame.Length = frameLength;
                        if (!CurrentFrame.Masked)
                        {
                            HeaderLength = CurrentReadPosition;
                            ReadingHeader = false;
                        }
                    }
                    else if (CurrentFrame.Masked && FrameReadPosition == 10 && stream.Length - LastPosition >= 14 && CurrentFrame.LengthByteSize == 8)
                    {
                        stream.Position = CurrentReadPosition;
                        stream.Read(CurrentFrame.Mask, 0, 4);
                        CurrentReadPosition += 4;
                        ReadingHeader = false;
                        HeaderLength = CurrentReadPosition;
                    }
                    else if (CurrentFrame.Masked && FrameReadPosition == 4 && stream.Length - LastPosition >= 8 && CurrentFrame.LengthByteSize == 2)
                    {
                        stream.Position = CurrentReadPosition;
                        stream.Read(CurrentFrame.Mask, 0, 4);
                        CurrentReadPosition += 4;
                        ReadingHeader = false;
                        HeaderLength = CurrentReadPosition;
                    }
                    else if (CurrentFrame.Masked && FrameReadPosition == 2 && stream.Length - LastPosition >= 6 && CurrentFrame.LengthByteSize == 0)
                    {
                        stream.Position = CurrentReadPosition;
                        stream.Read(CurrentFrame.Mask, 0, 4);
                        CurrentReadPosition += 4;
                        ReadingHeader = false;
                        HeaderLength = CurrentReadPosition;
                        ReadingHeader = false;
                    }
                    else
                        break; //not an entire header received yet
                }
                else
                {
                    var end = (int) (CurrentReadPosition + CurrentFrame.Length - CurrentFrame.Stream.Length > stream.Length
                                       ? stream.Length
                                       : CurrentReadPosition + CurrentFrame.Length - CurrentFrame.Stream.Length);
                    CurrentFrame.Stream.Position = CurrentFrame.Stream.Length;
                    StreamUtility.CopyToStream(stream, CurrentFrame.Stream, CurrentReadPosition, end);
                    if (end != stream.Length)
                        Console.WriteLine("WOW!");
                    CurrentReadPosition = end;
                    if (CurrentFrame.Done)
                    {
                        if (CurrentFrame.Final)
                        {
                            if (FramesStack.Count > 1)
                            {
                                CurrentFrame = new WebSocketFrame();
                                CurrentFrame.Compressed = FramesStack[0].Compressed;
                                foreach (WebSocketFrame frame in FramesStack)
                                {
                                    frame.Compressed = false;
                                    frame.Decode();
                                    frame.Stream.Position = 0;
                                    frame.Stream.CopyTo(CurrentFrame.Stream);
                                }
                                CurrentFrame.Length = CurrentFrame.Stream.Length;
                                CurrentFrame.Opcode = FramesStack[0].Opcode;
                                CurrentFrame.Final = true;
                            }
                            CurrentFrame.Decode();
                            FramesStack.Clear();
                            Frames.Add(CurrentFrame);
                        }
                        ReadingHeader = true; //done reading this frame
                        CurrentFrame = null;
                    }
                    else
                        Console.WriteLine("OWOW!");
                    LastPosition = CurrentReadPosition;
                    if (CurrentReadPosition == stream.Length)
                        break;
                }
            }
            if (stream.Length != CurrentReadPosition) //remove all read elements from stream
            {
                using (var tempStream = new StringStream())
                {
                    stream.Position = CurrentReadPosition;
                    stream.CopyTo(tempStream);
                    stream.SetLength(0);
                    tempStream.Position = 0;
                    tempStream.CopyTo(stream);
                    LastPosition = LastPosition - CurrentReadPosition;
                    CurrentReadPosition = 0;
                }
            }
            else
            {
                // Rebased, not Reset(): a frame header read in part keeps its place.
                LastPosition -= CurrentReadPosition;
                CurrentReadPosition = 0;
                stream.SetLength(0);
            }
        }

        public void RenderToStream(Stream stream, long length, Stream sourceStream = null, bool masked = false, WebSocketOpcodes opcode = WebSocketOpcodes.Binary, WebSocketCompression compression = WebSocketCompression.Deflate)
        {
            if (opcode != WebSocketOpcodes.Text && opcode != WebSocketOpcodes.Binary) compression = WebSocketCompression.None;
            if (compression == WebSocketCompression.None)
            {
                DoRenderToStream(stream, length, sourceStream, masked, opcode, compression);
                return;
            }
            if (compression == WebSocketCompression.Deflate)
            {
                using (var tempSource = new StringStream())
                {
                    StreamUtility.Compress(sourceStream, tempSource, CompressionMethods.Deflate);
                    tempSource.Position = 0;
                    sourceStream.SetLength(0);
                    tempSource.CopyTo(sourceStream);
                    sourceStream.Write(new byte[] { 1 }, 0, 1);
                    length = tempSource.Length;
                }
            }
            var actuallyRead = 0;
            var bufferLength = (int)sourceStream.Length;
            var buffer = new byte[bufferLength];
            using (var streamToBeTransmitted = new StringStream())
            {
                streamToBeTransmitted.Capacity = bufferLength;
                sourceStream.Position = 0;
                do
                {
                    actuallyRead = sourceStream.Read(buffer, 0, bufferLength);
                    streamToBeTransmitted.Write(buffer, 0, actuallyRead);
                    if (actuallyRead != 0)
                        DoRenderToStream(stream, streamToBeTransmitted.Length, streamToBeTransmitted, masked, opcode, compression, sourceStream.Position == sourceStream.Length);
                    streamToBeTransmitted.SetLength(0);
                } while (actuallyRead >= bufferLength);
            }
        }

        protected void DoRenderToStream(Stream stream, long length, Stream sourceStream = null, bool masked = false, WebSocketOpcodes opcode = WebSocketOpcodes.Binary, WebSocketCompression compression = WebSocketCompression.Deflate, bool finalFrame = true)
        {
            stream.Position = stream.Length;
            byte byte1 = (byte)((finalFrame ? 1 : 0) << 7 | (byte)opcode & 0xF);
            byte1 = (compression != WebSocketCompression.None) ? (byte) (byte1 | (0x1 << 6)) : byte1; //RSV1 1|0|0|RSV: 64|32|16
            stream.Write(new [] { byte1 }, 0, 1);
            if (length < 126)
            {
                var byte2 = (byte)((masked ? 1 : 0) << 7 | length);
                stream.Write(new [] { byte2 }, 0, 1);
            }
            if (length >= 126 && length <= ushort.MaxValue)
            {
                var byte2 = (byte)((masked ? 1 : 0) << 7 | 126);
                stream.Write(new [] { byte2 }, 0, 1);
                stream.Write(BitConverter.GetBytes((ushort)length).ReverseBytes(), 0, 2);
            }
            if (length > ushort.MaxValue)
            {
                var byte2 = (byte)((masked ? 1 : 0) << 7 | 127);
                stream.Write(new [] { byte2 }, 0, 1);
                stream.Write(BitConverter.GetBytes(length).ReverseBytes(), 0, 8);
            }
            if (sourceStream != null)
            {
                if (masked)
                {
                    var buff = new byte[sourceStream.Length];
                    var mask = new byte[4];
                    using (var rng = new RNGCryptoServiceProvider())
                        rng.GetBytes(mask);
                    sourceStream.Position = 0;
                    sourceStream.Read(buff, 0, buff.Length);
                    for (var i = 0; i < sourceStream.Length; i++)
                        buff[i] ^= mask[i % 4];
                    stream.Write(mask, 0, 4);
                    stream.Write(buff, 0, buff.Length);
                }
                else
                {
                    sourceStream.Position = 0;
                    sourceStream.CopyTo(stream);
                }
            }
        }
    }
}
