namespace BRAROTIA.Common
{
    /// <summary>
    /// Process-wide static counters shared by all callers. ConnectionContext.LockWrite and
    /// UnLockWrite adjust WriteLockCount.
    /// </summary>
    public class LockNumber
    {
        public static int Count1 { get; set; }

        public static int WriteLockCount { get; set; }
    }
}
