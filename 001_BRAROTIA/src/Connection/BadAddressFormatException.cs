/*
 * Connection exception built from one string, passed unchanged to its base class.
 */
namespace BRAROTIA.Connection
{
    public class BadAddressFormatException : ConnectionExceptionBase
    {
        public BadAddressFormatException(string value)
            : base(value)
        {
        }
    }
}
