/*
 * Context objects build in layers: a base with a session and an ignore-defaults flag, a layer with
 * I/O byte counts, and a per-item layer adding its IO. Neither percentage is computed from the
 * byte counts; each is a plain stored value.
 */
namespace BRAROTIA.BraveNor
{
    public class MWMContextBase
    {
        public BRAROTIASession Session { get; set; }
        
        public bool IgnoreDefaults { get; set; }
    }

    public class IOContext : MWMContextBase
    {
        public long TotalBytes { get; set; }
        
        public long CompletedBytes { get; set; }
        
        public int Percentage { get; set; }
    }

    public class IOItemContext : IOContext
    {
        public IO IO { get; set; }
        
        public int CompletedPercentage { get; set; }
    }
}
