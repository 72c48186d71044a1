/*
 * Records one licence limit that was hit as an MWMLicenseIssue kind plus two untyped values.
 * Beside it are the enum of issue kinds, which gives several kinds a second name, and
 * ILicenseCheck, whose members each answer with a bool except GetErrorObject.
 */
namespace BRAROTIA.License
{
    public class LicenseIssue
    {
        public MWMLicenseIssue Issue { get; set; }

        public object Value1 { get; set; }

        public object Value2 { get; set; }
    }
}

namespace BRAROTIA.License
{
    /// <summary>
    /// A licence limit that was reached. LicenseInfo raises the short names; the dialogs read the
    /// long ones, which share their values.
    /// </summary>
    public enum MWMLicenseIssue
    {
        /// <summary>
        /// Values run from 0 in declaration order, e.g. LicenseExpired is 9;
        /// MaximumRunTimeSessions, MaximumDailySessionTime and MaximumRunFrequency have no alias.
        /// </summary>
        MaximumLicenseSessions,
        MaximumRunTimeSessions,
        MaximumDailySessions,
        MaximumWeeklySessions,
        MaximumMonthlySessions,
        MaximumDailySessionTime,
        MaximumWeeklySessionsTime,
        MaximumMonthlySessionsTime,
        NotHavingSslPermission,
        LicenseExpired,
        NotHavingManageProfilesPermission,
        NotHavingManageFoldersPermission,
        MaximumRunFrequency,
        MaximumDailyRunFrequency,
        MaximumWeeklyRunFrequency,
        MaximumMonthlyRunFrequency,

        /// <summary>
        /// Each alias equals its target, so Expiry == LicenseExpired holds and ToString on such a
        /// value may give either name.
        /// </summary>
        MaximumSessions = MaximumLicenseSessions,
        MaximumDailySession = MaximumDailySessions,
        MaximumWeeklySession = MaximumWeeklySessions,
        MaximumMonthlySession = MaximumMonthlySessions,
        MaximumWeeklySessionTime = MaximumWeeklySessionsTime,
        MaximumMonthlySessionTime = MaximumMonthlySessionsTime,
        SSL = NotHavingSslPermission,
        Expiry = LicenseExpired,
        ManageProfiles = NotHavingManageProfilesPermission,
        ManageFolders = NotHavingManageFoldersPermission,
        MaximumDailyRun = MaximumDailyRunFrequency,
        MaximumWeeklyRun = MaximumWeeklyRunFrequency,
        MaximumMonthlyRun = MaximumMonthlyRunFrequency
    }

    public interface ILicenseCheck
    {
        bool AddSession(BRAROTIA.BraveNor.BRAROTIASession session);
        bool RemoveSession(BRAROTIA.BraveNor.BRAROTIASession session);
        bool AddSessionsTime(double minutes);
        bool AddRun();
        bool CheckExpiry();
        bool CheckSSL();
        bool CheckManageProfiles();
        bool CheckManageFolders();
        bool ShowSessionPanel();
        object GetErrorObject();
    }
}
