/*
 * One request parameter whose value lives in a Stream, with file name, content type, URL encoding,
 * disposition and boundary options beside it. Text is a string view of that stream. Setting Text
 * replaces Stream with a StringStream and switches the type to Text. Reading Text returns the
 * StringStream's text, or for other content types the stream's bytes decoded as ASCII.
 */
namespace BRAROTIA.Connection
{
    using System.IO;
    using System.Web;
    using BRAROTIA.Common;

    public class RequestParameter
    {
        private bool _renderBoundaryHeaderText = true;
        private RequestContentType _requestStreamType = RequestContentType.Text;
        private string _contentType = "";
        private UrlEncodingType _encodingType = UrlEncodingType.Auto;

        public string Text
        {
            get
            {
                return this.GetStringData();
            }
            set
            {
                this.SetStringData(value);
            }
        }

        public string BeforeBoundaryText { get; set; }

        public string AfterBoundaryText { get; set; }

        public bool RenderBoundaryHeaderText
        {
            get { return this._renderBoundaryHeaderText; }
            set { this._renderBoundaryHeaderText = value; }
        }

        /// <summary>
        /// A null Stream reads as an empty string; in Text mode Stream must be a StringStream or
        /// the cast throws.
        /// </summary>
        private string GetStringData()
        {
            if (this.Stream == null)
            {
                return "";
            }
            else
            {
                if (this.RequestStreamType == RequestContentType.Text)
                {
                    return ((StringStream) this.Stream).StringData;
                }
                else
                {
                    // Non-text streams are read from position 0 with one Read into a buffer sized
                    // by an int cast of the length; the position is left after the bytes read, and
                    // bytes above 127 come back as "?" from ASCII decoding.
                    byte[] b = new byte[this.Stream.Length];
                    this.Stream.Position = 0L;
                    this.Stream.Read(b, 0, (int) this.Stream.Length);
                    return System.Text.Encoding.ASCII.GetString(b);
                }
            }
        }

        private void SetStringData(string value)
        {
            this.Stream = new StringStream {StringData = value};
            this.RequestStreamType = RequestContentType.Text;
        }

        public RequestContentType RequestStreamType
        {
            get { return this._requestStreamType; }
            set { this._requestStreamType = value; }
        }

        public Stream Stream { get; set; }

        public string FileName { get; set; }

        public string ContentType
        {
            get { return this._contentType; }
            set { this._contentType = value; }
        }

        public UrlEncodingType EncodingType
        {
            get { return this._encodingType; }
            set { this._encodingType = value; }
        }

        public ContentDispositionType ContentDispositionType { get; set; }
    }
}
