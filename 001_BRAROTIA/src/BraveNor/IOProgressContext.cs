namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Progress of one transfer, with byte counts and a percentage, plus the IO it belongs to.
    /// </summary>
    public class IOProgressContext
    {
        public int CompletedPercentage { get; set; }

        public long TotalBytes { get; set; }

        public long CompletedBytes { get; set; }

        public IO IO { get; set; }
    }
}
