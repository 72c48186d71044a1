using System;
using System.Net;
using System.Text;

namespace BRAROTIA.Connection
{
    public static class Tools
    {
        public static string UrlEncodeRfc2396(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        public static string UrlEncodeRfc1738(string value)
        {
            return Uri.EscapeDataString(value ?? "").Replace("%20", "+");
        }

        public static string HtmlEncode(string value)
        {
            return WebUtility.HtmlEncode(value);
        }
    }

    public static class UrlUtility
    {
        /// <summary>
        /// '+' decodes to a space.
        /// </summary>
        public static string UrlDecode(string value, Encoding encoding)
        {
            if (value == null)
                return null;
            var bytes = encoding.GetBytes(value);
            return encoding.GetString(WebUtility.UrlDecodeToBytes(bytes, 0, bytes.Length));
        }
    }
}
