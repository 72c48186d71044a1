using System;
using System.IO;

namespace BRAROTIA.Connection
{
    public delegate void ConnectionEvents(object sender, ConnectionContext connectionContext);

    public delegate void ConnectionStreamEvents(object sender, ConnectionContext connectionContext, ref Stream stream);

    [Flags]
    public enum CompressionMethods
    {
        None = 0,
        GZip = 1,
        Deflate = 2
    }

    /// <summary>
    /// The default value is a raw socket.
    /// </summary>
    public enum ConnectionProtocol
    {
        Socket = 0,
        Http,
        WebSocket
    }

    public enum ConnectionState
    {
        Unspecified = 0,
        Reading,
        Writing
    }

    public enum HttpVersion
    {
        V1,
        V1n1
    }

    public enum HttpRequestMethods
    {
        Get,
        Post,
        Put,
        Delete
    }

    public enum RequestContentType
    {
        Text,
        File
    }

    public enum ContentDispositionType
    {
        FormData
    }

    public enum MultiFormDecoderLocation
    {
        ReadingBoundary = 0,
        ReadingBoundaryLine,
        ReadingHeaderContent,
        ReadingHeaderContentLine,
        ReadingContent
    }

    public enum UrlEncodingType
    {
        Auto,
        Rfc1738,
        Rfc2396,
        NoEncode
    }

    /// <summary>
    /// RFC 6455 frame opcodes.
    /// </summary>
    public enum WebSocketOpcodes
    {
        Continuation = 0,
        Text = 1,
        Binary = 2,
        Rsv3 = 3,
        Rsv4 = 4,
        Rsv5 = 5,
        Rsv6 = 6,
        Rsv7 = 7,
        Close = 8,
        Ping = 9,
        Pong = 10,
        ControlRsvb = 11,
        ControlRsvc = 12,
        ControlRsvd = 13,
        ControlRsve = 14,
        ControlRsvf = 15
    }

    public enum WebSocketCompression
    {
        None = 0,
        Deflate
    }

    [Flags]
    public enum WebSocketExtensions
    {
        None = 0,
        PerMessageDeflate = 1,
        ClientMaxWindowBits = 2,
        ServerNoContextTakeover = 4
    }

    public enum WebEngineType
    {
        Unknown,
        Webkit,
        Trident,
        Edge,
        Gecko
    }

    /// <summary>
    /// The value is the image index of the device in the users list.
    /// </summary>
    public enum DeviceTypes
    {
        Tablet = 0,
        Phone = 1,
        Desktop = 2
    }

    public enum OperatingSystems
    {
        Unknown,
        Windows,
        MacOS,
        Linux,
        Android,
        IOS
    }
}
