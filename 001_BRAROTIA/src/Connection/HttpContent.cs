/*
 * Holds one HTTP request or response: its start line, headers and body, plus values parsed from
 * them. AddValue parses the head incrementally from a stream that may grow between calls, carrying
 * partial lines and a split CR LF forward; at the blank line it copies the well-known headers into
 * properties and trims the stream down to the body bytes. IsResponse decides whether the first
 * line is read and written as a request line or a status line. RenderToStream works the other way,
 * writing the start line, the headers filled by AppendHeaders and an optional body. Form and
 * ClientCapabilities are computed on first read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRAROTIA.Common;

namespace BRAROTIA.Connection
{
    public class HttpContent
    {
        private string _url;
        private string _queryString = null;
        private ClientCapabilities _clientCapabilities = null;
        private RequestParameters _form = null;
        private HttpHeaderCollection _headers = new HttpHeaderCollection();
        /// <summary>
        /// These defaults are rendered for a response whose status was never parsed or set.
        /// </summary>
        private ushort _statusCode = 200;
        private string _statusText = "OK";
        private System.Collections.Specialized.NameValueCollection _queryStringValues = new System.Collections.Specialized.NameValueCollection();
        /// <summary>
        /// The Url setter overwrites this with the parsed port.
        /// </summary>
        private ushort _port = 80;
        /// <summary>
        /// Instantiates a new instance of the <see cref="HttpContent"/> classs.
        /// </summary>
        public HttpContent()
        {
            CurrentReadPosition = 0;
        }

        public ushort StatusCode
        {
            get { return _statusCode; }
            set { _statusCode = value; }
        }

        public CompressionMethods AcceptCompressionMethods { get; set; }
        public CompressionMethods ContentCompression { get; set; }
        public string ConnectionString { get; set; }
        public string UserAgent { get; set; }
        public string Protocol { get; set; }
        public string HttpCommand { get; set; }
        public string Host { get; set; }

        public ushort Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public RequestParameters Form
        {
            get
            {
                //decode the form only when requested because we don't want to slow things down with form decoding which might not be required
                if (_form == null)
                    DecodeForm();
                // _form stays null unless the body is non-empty multipart/form-data, so for any
                // other body every read tries again and returns null.
                return _form;
            }
            internal set { _form = value; }
        }

        public string Path { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Gets the content type of the HttpContent.
        /// </summary>
        public string ContentType { get; set; }
        /// <summary>
        /// Gets the Accept type of the HttpContent.
        /// </summary>
        /// <value>
        /// The accept type.
        /// </value>
        public string Accept { get; set; }
        /// <summary>
        /// Gets the length of the content.
        /// </summary>
        /// <value>
        /// The length of the content.
        /// </value>
        public long ContentLength { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is response.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is response; otherwise, <c>false</c>.
        /// </value>
        public bool IsResponse { get; set; }

        public HttpVersion HttpVersion { get; set; }

        /// <summary>
        /// Gets the content encoding.
        /// </summary>
        /// <value>
        /// The content encoding.
        /// </value>
        public string ContentEncoding { get; set; }

        /// <summary>
        /// Gets the accept encoding.
        /// </summary>
        /// <value>
        /// The accept encoding.
        /// </value>
        public string AcceptEncoding { get; set; }

        public ClientCapabilities ClientCapabilities
        {
            get
            {
                // Interpreted from UserAgent on first read and then cached. A later change to
                // UserAgent, or a call to Reset, does not refresh it.
                if (_clientCapabilities == null)
                {
                    _clientCapabilities = new ClientCapabilities();
                    _clientCapabilities.Interpret(UserAgent);
                }

                return _clientCapabilities;
            }

        }

        public string StatusText
        {
            get { return _statusText; }
            set { _statusText = value; }
        }

        public HttpHeaderCollection Headers
        {
            get { return _headers; }
            set { _headers = value; }
        }

        /// <summary>
        /// Gets the body.
        /// </summary>
        /// <value>
        /// The body.
        /// </value>
        public Stream Body { get; set; }

        /// <summary>
        /// Count of complete lines seen in the current head; the value 1 marks the start line.
        /// </summary>
        protected int TotalLines { get; set; }
        protected internal bool ReadingBody { get; set; }
        /// <summary>
        /// Offset in the parsed stream of the next byte AddValue reads.
        /// </summary>
        protected long CurrentReadPosition { get; set; }
        // A line's CR ended the last chunk or read; its LF starts the next one.
        protected bool LineFeedPending { get; set; }

        public bool ContainsMultiForm
        {
            get
            {
                if (string.IsNullOrEmpty(ContentType))
                    return false;
                string[] areas = ContentType.Split(';');
                // Only the media type before the first ';' is compared, trimmed and
                // case-sensitive.
                return areas.Length >= 1 && areas[0].Trim() == "multipart/form-data";
            }
        }

        public string Boundary
        {
            get
            {
                if (string.IsNullOrEmpty(ContentType))
                    return "";
                string[] areas = ContentType.Split(';');
                // For multipart/form-data; boundary=xyz the parameter is found despite its leading
                // space, and the text after the first '=' is returned, here xyz; quotes around the
                // value are kept. Without multipart or a boundary parameter, the result is empty.
                string area = areas.FirstOrDefault(a => a.Trim().StartsWith("boundary=", StringComparison.Ordinal));
                if (ContainsMultiForm && area != null)
                {
                    return area.Split(new[] { '=' }, 2)[1];
                }
                else
                    return "";
            }
        }

        private void DecodeForm()
        {
            // An empty body yields no form. Body is rewound after the decoder is created and
            // before it runs.
            if (Body.Length == 0)
                return; //no form for this request
            if (ContainsMultiForm)
            {
                Form = new RequestParameters();
                MultiFormDecoder decoder = new MultiFormDecoder(Form, Boundary, Body);
                Body.Position = 0;
                decoder.AddValue();
            }
        }

        /// <summary>
        /// Text of the line being assembled. It keeps a partial line when a chunk ends mid-line.
        /// </summary>
        protected string Line { get; set; }
        public System.Collections.Specialized.NameValueCollection QueryStringValues
        {
            get { return _queryStringValues; }
            set { _queryStringValues = value; }
        }

        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;

                Url url = new Url();
                url.Address = value;
                Host = url.Domain;
                Path = url.ServerPath;
                Port = url.Port;
                Protocol = value.Substring(0, value.IndexOf("://", StringComparison.Ordinal)).ToUpper();

            }
        }

        /// <summary>
        /// Gets the query string.
        /// </summary>
        /// <value>
        /// The query string.
        /// </value>
        public string QueryString
        {
            get
            {
                return _queryString;
            }
            set
            {
                // Splits on '&' and then '=', URL-decoding both sides as UTF-8: a=1&b gives a=1
                // and b as empty. Only the text between the first and second '=' becomes the
                // value, and a repeated key keeps its last value. An empty string only clears
                // QueryStringValues.
                string[] areas = value.Split('&');

                QueryStringValues.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (string s in areas)
                    {
                        string[] pair = s.Split('=');
                        if (pair.Length >= 2) QueryStringValues[UrlUtility.UrlDecode(pair[0], Encoding.UTF8)] = UrlUtility.UrlDecode(pair[1], Encoding.UTF8);
                        else QueryStringValues[UrlUtility.UrlDecode(pair[0], Encoding.UTF8)] = "";

                    }
                }

                _queryString = value;
            }
        }

        public void Reset()
        {
            // Clears the parser state, Form and Headers so that AddValue can read a new message.
            // Properties such as Path, StatusCode and ContentType keep their values until parsing
            // sets them again.
            CurrentReadPosition = 0;
            ReadingBody = false;
            Form = null;
            Headers.Clear();
            TotalLines = 0;
            Line = "";
            LineFeedPending = false;
        }



        public void AddValue(Stream stream)
        {

            byte[] buffer = new byte[1000];
            // Resumes at CurrentReadPosition. Once the blank line has been seen, ReadingBody makes
            // further calls do nothing.
            stream.Position = CurrentReadPosition;
            if (!ReadingBody)
            {
                while (CurrentReadPosition < stream.Length)
                {

                    int length = stream.Read(buffer, 0, 1000);
                    // Reads at most 1000 bytes. If the previous chunk ended on CR, a leading LF
                    // here belongs to that line end and is skipped.
                    int i = LineFeedPending && buffer[0] == 10 ? 1 : 0;
                    StringBuilder tempString = new StringBuilder(5000);
                    // A line ends in CR LF or in a bare LF.
                    for (; i < length; i += i < length && buffer[i] == 10 ? 1 : 2)
                    {
                        // Each pass scans to the next CR or LF. The loop then steps 1 past an LF
                        // and 2 past a CR, counting on an LF after the CR. An unterminated tail
                        // leaves its text in Line for the next chunk.
                        int lineStart = i;
                        while (i < length && buffer[i] != 13 && buffer[i] != 10) i++;
                        tempString.Clear();

                        // Prefixing the carried Line joins a line split across chunks or calls.
                        // Each byte is cast straight to one char.
                        tempString.Append(Line);
                        for (int j = lineStart; j < i; j++)
                        {
                            if (buffer[j] == 13 || buffer[j] == 10) continue;
                            tempString.Append((char)buffer[j]);
                        };
                        Line = tempString.ToString();
                        // The line counts as complete only when a CR or LF was found in this
                        // chunk.
                        if (i < length && (buffer[i] == 13 || buffer[i] == 10))
                        {
                            TotalLines++;
                            if (Line == "")
                            {
                                //we are now reading the body
                                ReadingBody = true;
                                // An empty complete line ends the head, and the well-known headers
                                // are copied into properties from the collection built so far.
                                ContentType = Headers["Content-Type"].Value;
                                ContentLength = Convert.ToInt64(Headers["Content-Length"].Value);
                                Accept = Headers["Accept"].Value;
                                UserAgent = Headers["User-Agent"].Value;
                                AcceptEncoding = Headers["Accept-Encoding"].Value;
                                Host = Headers["Host"].Value;
                                ConnectionString = Headers["Connection"].Value;
                                Protocol = "HTTP";

                                #region Content Encoding
                                // Content-Encoding keeps the last recognised token, so gzip,
                                // deflate gives Deflate; unknown tokens are ignored.
                                ContentEncoding = Headers["Content-Encoding"].Value;
                                if (!string.IsNullOrEmpty(ContentEncoding))
                                {
                                    string[] areas = ContentEncoding.Split(',');
                                    foreach (string s in areas)
                                    {
                                        if (s.Trim() == "gzip") ContentCompression = CompressionMethods.GZip;
                                        if (s.Trim() == "deflate") ContentCompression = CompressionMethods.Deflate;
                                    }
                                }
                                #endregion Content Encoding
                                #region AcceptEncoding
                                if (!string.IsNullOrEmpty(AcceptEncoding))
                                {
                                    string[] areas = AcceptEncoding.Split(',');
                                    // Accept-Encoding combines flags, so gzip, deflate, br gives
                                    // GZip and Deflate. A missing header leaves the earlier value.
                                    AcceptCompressionMethods = CompressionMethods.None;
                                    foreach (string s in areas)
                                    {
                                        if (s.Trim() == "gzip") AcceptCompressionMethods |= CompressionMethods.GZip;
                                        if (s.Trim() == "deflate") AcceptCompressionMethods |= CompressionMethods.Deflate;

                                    }
                                }
                                #endregion AcceptEncoding

                                // Positions just past the blank line's terminator, 1 byte for LF
                                // and 2 for CR LF, adding CurrentReadPosition to turn the chunk
                                // index into a stream offset. For a 40-byte head ending in CR LF
                                // CR LF, the blank line's CR sits at index 38, so the body starts
                                // at 40.
                                stream.Position = i + CurrentReadPosition + (buffer[i] == 10 ? 1 : 2);


                                // The bytes after the head are copied out and written back over
                                // the truncated stream, so the stream then holds only the body,
                                // starting at offset 0.
                                MemoryStream tempStream = new MemoryStream();
                                stream.CopyTo(tempStream);


                                stream.SetLength(0);
                                tempStream.Position = 0;
                                tempStream.CopyTo(stream);
                                // break leaves the chunk loop. The chunk length is then added to
                                // this body length, so the while loop ends as well.
                                CurrentReadPosition = stream.Length;
                                break;


                            }
                            if (Line != "")
                                if (buffer[i] == 10 || buffer[i] == 13)
                                {
                                    //we are reading all the headers
                                    if (IsResponse && TotalLines == 1)
                                    {
                                        // For a status line such as HTTP/1.0 404 Not Found, the
                                        // version gives V1, the code is 404 and the text after the
                                        // next space, Not Found, becomes StatusText. Any version
                                        // other than 1.1 reads as V1.
                                        string status = Line;
                                        string version = status.Substring(0, status.IndexOf(' '));
                                        string[] areas = version.Split('/');

                                        if (areas.Length > 1 && areas[1] == "1.1")
                                            HttpVersion = HttpVersion.V1n1;
                                        else
                                            HttpVersion = HttpVersion.V1;

                                        status = Line.Substring(status.IndexOf(' ') + 1);

                                        StatusCode = Convert.ToUInt16(status.Split(' ')[0]);
                                        StatusText = status.IndexOf(' ') == -1 ? "" : status.Substring(status.IndexOf(' ') + 1);
                                    }
                                    else
                                        if (!IsResponse && TotalLines == 1)
                                        {
                                            // For a request line such as GET /a?x=1 HTTP/1.1,
                                            // HttpCommand is GET, Path is /a, QueryString is x=1
                                            // and the version is V1n1. A missing target gives an
                                            // empty Path, and a missing version reads as V1.
                                            string[] resource = Line.Split(' ');
                                            HttpCommand = resource[0];
                                            string target = resource.Length > 1 ? resource[1] : "";
                                            if (target.IndexOf("?") != -1)
                                            {
                                                QueryString = target.Substring(target.IndexOf("?") + 1);
                                                Path = target.Substring(0, target.IndexOf("?"));
                                            }
                                            else
                                            {
                                                Path = target;
                                                QueryString = "";
                                            }

                                            string[] protocolVersion = resource.Length > 2 ? resource[2].Split('/') : new string[0];

                                            if (protocolVersion.Length > 1 && protocolVersion[1] == "1.1")
                                                HttpVersion = HttpVersion.V1n1;
                                            else
                                                HttpVersion = HttpVersion.V1;
                                        }
                                        else
                                        {
                                            // Other lines are headers split at the first colon
                                            // with both sides trimmed, so Host: example:8080
                                            // stores example:8080. Lines without a colon are
                                            // dropped.
                                            string[] headerData = new string[2];
                                            if (Line.IndexOf(":", StringComparison.Ordinal) != -1)
                                            {
                                                headerData[0] = Line.Substring(0, Line.IndexOf(":", StringComparison.Ordinal));
                                                headerData[1] = Line.Substring(Line.IndexOf(":", StringComparison.Ordinal) + 1);

                                                Headers.Add(headerData[0].Trim()).Value = headerData[1].Trim();
                                            }

                                        }
                                    // Clearing Line after a complete line keeps it from prefixing
                                    // the next one.
                                    Line = "";
                                }
                        }
                    };

                    // i equals length + 1 only when the last byte was a CR stepped over by 2, so
                    // its LF is expected at the start of the next chunk.
                    LineFeedPending = i == length + 1 && buffer[length - 1] == 13;
                    // Advancing by the bytes read keeps CurrentReadPosition in step with the
                    // stream position for the next chunk.
                    CurrentReadPosition += length;
                }
            }
        }

        /// <summary>
        /// Appends the headers.
        /// </summary>
        protected virtual void AppendHeaders()
        {
            // Copies each tracked property into Headers, which RenderToStream later writes out.
            Headers.Add("Content-Type").Value = ContentType;
            Headers.Add("Content-Length").Value = ContentLength.ToString();
            Headers.Add("Accept").Value = Accept;
            Headers.Add("User-Agent").Value = UserAgent;
            Headers.Add("Accept-Encoding").Value = AcceptEncoding;
            Headers.Add("Content-Encoding").Value = ContentEncoding;
            Headers.Add("Host").Value = Host;
            Headers.Add("Connection").Value = ConnectionString;

        }
        public void RenderToStream(Stream stream, Stream bodyStream = null, bool renderHeader = false)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            string protocolVersion = "HTTP/1.1";

            // When both compression flags are set, Deflate wins because it is checked last. With
            // neither set, ContentEncoding keeps its earlier value.
            if ((ContentCompression & CompressionMethods.GZip) > 0)
                ContentEncoding = "gzip";
            if ((ContentCompression & CompressionMethods.Deflate) > 0)
                ContentEncoding = "deflate";
            // Only V1 and V1n1 can be rendered; any other HttpVersion throws before anything is
            // written.
            switch (HttpVersion)
            {
                case HttpVersion.V1:
                    protocolVersion = "HTTP/1.0";
                    break;
                case HttpVersion.V1n1:
                    protocolVersion = "HTTP/1.1";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // A request writes a line such as GET /a?x=1 HTTP/1.1, adding '?' only for a non-empty
            // QueryString. A response writes a line such as HTTP/1.1 200 OK.
            if (!IsResponse)
                StringUtility.AppendString(stream, HttpCommand + " " + Path + (string.IsNullOrEmpty(QueryString) ? "" : "?" + QueryString) + " " + protocolVersion + "\r\n");
            else
                StringUtility.AppendString(stream, protocolVersion + " " + StatusCode + " " + StatusText + "\r\n");

            // Headers are filled even when renderHeader is false but written only when it is true.
            // The empty line that follows ends the head.
            AppendHeaders();
            if (renderHeader)
            {
                StringUtility.AppendString(stream, Headers.RenderHeader());
            }
            StringUtility.AppendString(stream, "\r\n");

            // The body is copied from bodyStream's current position; the Body property is not
            // written here.
            if (bodyStream != null)
            {
                bodyStream.CopyTo(stream);

            }

        }
    }
}
