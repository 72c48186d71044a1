using System.Collections.Generic;
using System.Text;

namespace BRAROTIA.Connection
{
    public class HttpHeaderCollection : Dictionary<string, HttpHeader>
    {
        /// <summary>
        /// Replaces any header already stored under this name instead of throwing like
        /// Dictionary.Add.
        /// </summary>
        public HttpHeader Add(string name)
        {
            HttpHeader header = new HttpHeader();
            header.Name = name;

            base[name] = header;
            return header;
        }

        public new HttpHeader this[string name]
        {
            get
            {
                // A missing name returns a new empty header that is not stored.
                return ContainsKey(name) ? base[name] : new HttpHeader();
            }
        }

        /// <summary>
        /// Skips headers whose value is null or empty. Each line ends with CR LF.
        /// </summary>
        public string RenderHeader()
        {
            StringBuilder headerData = new StringBuilder();
            foreach (var header in this.Values)
            {
                if (!string.IsNullOrEmpty(header.Value))
                {
                    headerData.Append(header.Name + ": " + header.Value + "\r\n");
                }
            }
            return headerData.ToString();
        }
    }
}
