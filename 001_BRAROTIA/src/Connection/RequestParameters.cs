#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BRAROTIA.Common;

#endregion

namespace BRAROTIA.Connection
{
    /// <summary>
    /// Form or query parameters keyed by name. Setting a key again replaces its value.
    /// </summary>
    public class RequestParameters : Dictionary<String, RequestParameter>
    {
        public HttpRequestMethods Method { get; set; }
        /// <summary>
        /// Used for every parameter added with UrlEncodingType.Auto.
        /// </summary>
        private UrlEncodingType _urlEncodingType = UrlEncodingType.Rfc1738;

        public RequestParameters()
        {
        }

        public RequestParameters(HttpRequestMethods method)
        {
            Method = method;
        }

        public RequestParameters(UrlEncodingType urlEncodingType)
        {
            UrlEncodingType = urlEncodingType;
        }

        /// <summary>
        /// Reading a missing key gives an empty string instead of throwing. Setting a key always
        /// stores a text parameter with Auto encoding.
        /// </summary>
        public new String this[String key]
        {
            get
            {
                return ContainsKey(key) ? base[key].Text : "";
            }
            set
            {
                AddString(key, value);
            }
        }

        /// <summary>
        /// Unlike the indexer, this throws KeyNotFoundException for a missing name.
        /// </summary>
        public RequestParameter GetByName(String name)
        {
            return base[name];
        }

        public void SetByName(String name, RequestParameter value)
        {
            base[name] = value;
        }

        public String Text
        {
            get { return GetRequestsString("&"); }
        }

        public Stream Stream
        {
            get { return GetRequestsStream("&"); }
        }

        public void AddStream(String key, String fileName, Stream stream, String contentType = "", String beforeBoundaryText = null, String afterBoundaryText = null, bool renderBoundaryHeaderText = true)
        {
            base[key] = new RequestParameter
                            {
                                RequestStreamType = RequestContentType.File,
                                Stream = stream,
                                FileName = fileName,
                                ContentType = contentType,
                                RenderBoundaryHeaderText = renderBoundaryHeaderText,
                                BeforeBoundaryText = beforeBoundaryText,
                                AfterBoundaryText = afterBoundaryText
                            };
        }

        public void SetParameter(String key, RequestParameter parameter)
        {
            base[key] = parameter;
        }

        public RequestParameter GetParameter(String key)
        {
            return base[key];
        }

        public void AddString(String key, String value, UrlEncodingType encodingType = UrlEncodingType.Auto)
        {
            base[key] = new RequestParameter
                            {
                                EncodingType = encodingType,
                                RequestStreamType = RequestContentType.Text,
                                Text = value
                            };
        }

        /// <summary>
        /// A "?" is added only if the URL has none. When it already has a query, the separator goes
        /// before the parameters.
        /// </summary>
        public String SignUrl(String url, String separator)
        {
            var sb = new StringBuilder(url);
            if (url.IndexOf("?") == -1)
                sb.Append("?");
            else if (!url.EndsWith("?"))
                sb.Append(separator);
            sb.Append(GetRequestsString(separator));
            return sb.ToString();
        }

        public String SignUrl(String url)
        {
            return SignUrl(url, "&");
        }

        public UrlEncodingType UrlEncodingType
        {
            get { return _urlEncodingType; }
            set { _urlEncodingType = value; }
        }

        public String GetRequestsString(String separator)
        {
            return GetRequestsStream(separator).StringData;
        }

        public String Boundary { get; set; }
        public String ContentType { get; set; }

        private void AddMultipartForm(Stream stream)
        {
            Boundary = String.Format("----------{0:N}", Guid.NewGuid());
            ContentType = "multipart/form-data; boundary=" + Boundary;
            GetMultipartFormData(stream, Boundary);
        }

        /// <summary>
        /// A single File parameter turns the whole output into multipart form data with a new
        /// boundary. Otherwise every pair is URL-encoded as key=value.
        /// </summary>
        public StringStream GetRequestsStream(String separator)
        {
            var stream = new StringStream();
            Boolean hasFile = false;
            foreach (var keyValuePair in this)
            {
                if (keyValuePair.Value.RequestStreamType == RequestContentType.File)
                {
                    hasFile = true;
                    break;
                }
            }
            if (!hasFile)
            {
                StringBuilder urlBuilder = new StringBuilder();
                foreach (KeyValuePair<String, RequestParameter> keyValuePair in this)
                {
                    // The check is "> 1", so after a first pair of one character, such as "a" with
                    // an empty NoEncode value, no separator is written.
                    if (urlBuilder.Length > 1)
                        urlBuilder.Append(separator);
                    // Each parameter's own encoding wins unless it is Auto, in which case the
                    // collection's setting applies. Auto at both levels throws.
                    switch (keyValuePair.Value.EncodingType == UrlEncodingType.Auto ? UrlEncodingType : keyValuePair.Value.EncodingType)
                    {
                        case UrlEncodingType.Rfc2396:
                            urlBuilder.Append(Tools.UrlEncodeRfc2396(keyValuePair.Key.Trim()) + "=" + Tools.UrlEncodeRfc2396(keyValuePair.Value.Text));
                            break;
                        case UrlEncodingType.Rfc1738:
                            urlBuilder.Append(Tools.UrlEncodeRfc1738(keyValuePair.Key.Trim()) + "=" + Tools.UrlEncodeRfc1738(keyValuePair.Value.Text));
                            break;
                        case UrlEncodingType.NoEncode:
                            urlBuilder.Append(keyValuePair.Key.Trim() + "=" + keyValuePair.Value.Text);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                stream.StringData = urlBuilder.ToString();
            }
            else
            {
                // Sets Boundary and ContentType as a side effect. StringData is left unset on this
                // path.
                AddMultipartForm(stream);
            }
            return stream;
        }

        private readonly static Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// Writes each part as "--boundary" with its headers and content, separated by CRLF, then
        /// the closing "--boundary--" trailer.
        /// </summary>
        private void GetMultipartFormData(Stream stream, String boundary)
        {
            Boolean addSeparator = false;
            foreach (var parameter in this)
            {
                if (addSeparator)
                {
                    stream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));
                }
                addSeparator = true;

                if (parameter.Value.BeforeBoundaryText != null)
                    stream.Write(encoding.GetBytes(parameter.Value.BeforeBoundaryText), 0, encoding.GetByteCount(parameter.Value.BeforeBoundaryText));

                if (parameter.Value.RequestStreamType == RequestContentType.File)
                {
                    var header = String.Format("--{0}\r\n", boundary);

                    if (parameter.Value.RenderBoundaryHeaderText)
                    {
                        header = String.Format("{0}Content-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n", new[]{
                            header,
                            parameter.Key,
                            Path.GetFileName(parameter.Value.FileName) ?? parameter.Key.Trim(),
                            MimeType.GetMimeType(Path.GetExtension(parameter.Value.FileName), parameter.Value.ContentType == "auto" ? MimeType.GetMimeType(parameter.Value.FileName, "application/octet-stream") : "application/octet-stream")});
                    }
                    stream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
                    if (parameter.Value.AfterBoundaryText != null)
                        stream.Write(encoding.GetBytes(parameter.Value.AfterBoundaryText + "\r\n\r\n"), 0, encoding.GetByteCount(parameter.Value.AfterBoundaryText + "\r\n\r\n"));
                    // Rewinds the source so the same collection can be serialized more than once.
                    parameter.Value.Stream.Position = 0;
                    parameter.Value.Stream.CopyTo(stream);

                }
                else
                {
                    String boundaryHeader = "";
                    if (parameter.Value.RenderBoundaryHeaderText)
                    {
                        boundaryHeader = String.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n", boundary, parameter.Key.Trim());
                    }
                    else
                    {
                        boundaryHeader = String.Format("--{0}\r\n", boundary);
                    }
                    stream.Write(encoding.GetBytes(boundaryHeader), 0, encoding.GetByteCount(boundaryHeader));
                    if (parameter.Value.AfterBoundaryText != null)
                        stream.Write(encoding.GetBytes(parameter.Value.AfterBoundaryText), 0, encoding.GetByteCount(parameter.Value.AfterBoundaryText));
                    // Text parts read their content from the Stream property, which must be a
                    // StringStream. Parameters built by AddString set only Text.
                    String content = String.Format("\r\n{0}", ((StringStream)parameter.Value.Stream).StringData);
                    stream.Write(encoding.GetBytes(content), 0, encoding.GetByteCount(content));
                }
            }

            String trailer = "\r\n--" + boundary + "--\r\n";
            stream.Write(encoding.GetBytes(trailer), 0, encoding.GetByteCount(trailer));
        }
    }
}
