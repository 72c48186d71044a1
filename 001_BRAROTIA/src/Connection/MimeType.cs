using System;
using System.Collections.Generic;

namespace BRAROTIA.Connection
{
    public static class MimeType
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" },
            { ".htm", "text/html" },
            { ".js", "application/javascript" },
            { ".css", "text/css" },
            { ".png", "image/png" },
            { ".gif", "image/gif" },
            { ".jpg", "image/jpeg" },
            { ".ico", "image/x-icon" },
            { ".txt", "text/plain" }
        };

        public static string GetMimeType(string extension)
        {
            return GetMimeType(extension, "application/octet-stream");
        }

        /// <summary>
        /// Takes an extension or a file name; answers the fallback when the type is unknown.
        /// </summary>
        public static string GetMimeType(string extensionOrName, string fallback)
        {
            string type;
            var extension = System.IO.Path.GetExtension(extensionOrName ?? "");
            if (string.IsNullOrEmpty(extension))
                extension = extensionOrName ?? "";
            return Types.TryGetValue(extension, out type) ? type : fallback;
        }
    }
}
