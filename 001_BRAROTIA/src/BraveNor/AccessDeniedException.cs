namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Carries only the message it passes to the base exception.
    /// </summary>
    public class AccessDeniedException : BRAROTIAExceptionBase
    {
        public AccessDeniedException(string value) : base(value)
        {
        }
    }
}
