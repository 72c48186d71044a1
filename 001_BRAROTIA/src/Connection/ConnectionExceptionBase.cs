namespace BRAROTIA.Connection
{
    public abstract class ConnectionExceptionBase : Exceptions.ExceptionBase
    {
        public ConnectionExceptionBase(string value)
            : base(value)
        {
        }
    }

    public class UnableToStartWebSocketProtocolException : ConnectionExceptionBase
    {
        public UnableToStartWebSocketProtocolException(string value)
            : base(value)
        {
        }
    }
}
