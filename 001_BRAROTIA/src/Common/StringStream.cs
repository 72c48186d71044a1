using System.IO;
using System.Text;

namespace BRAROTIA.Common
{
    /// <summary>
    /// A memory stream whose whole content can be read or replaced as UTF-8 text.
    /// </summary>
    public class StringStream : MemoryStream
    {
        public string StringData
        {
            get { return Encoding.UTF8.GetString(ToArray()); }
            set
            {
                SetLength(0);
                var bytes = Encoding.UTF8.GetBytes(value ?? "");
                Write(bytes, 0, bytes.Length);
            }
        }
    }
}
