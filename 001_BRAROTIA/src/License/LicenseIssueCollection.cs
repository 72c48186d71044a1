/*
 * Thread-safe list of LicenseIssue records.
 */
namespace BRAROTIA.License
{
    using BRAROTIA.Common;

    public class LicenseIssueCollection : ThreadSafeList<LicenseIssue>
    {
    }
}
