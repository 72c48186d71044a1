/*
 * Holds one licence's limits, feature flags and purchaser details, and enforces them against usage
 * counters kept in a LicenseUsageHolder. Callers report activity through AddSession,
 * RemoveSession, AddSessionsTime and AddRun, and ask about features through CheckManageProfiles,
 * CheckSSL and CheckManageFolders; every failed check appends a LicenseIssue to
 * LicenseUsage.Issues, which GetErrorObject hands back. The counting methods first call CheckDate
 * to roll the daily, weekly and monthly buckets, then compare counters with nullable maxima, where
 * null means no limit and FullAccess lifts every count and feature limit but not expiry. The
 * counting and checking methods lock LockObject, the object that Lock and Unlock also use.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Threading;
using System.Timers;
using System.Management;
using System.Runtime.Serialization.Formatters.Binary;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
namespace BRAROTIA.License
{
    [Serializable()]
    [DataContract()]
    public class LicenseInfo: ILicenseCheck,IThreadSafeObject
    {
        #region Vars

        /// <summary>
        /// Compared in AddSession with LicenseUsage.AvailableSessions, which AddSession raises and
        /// RemoveSession lowers, so it bounds the sessions open at one time; 5 unless replaced.
        /// </summary>
        private int? _maximumSessions = 5;
        private LicenseUsageHolder _licenseUsage = new LicenseUsageHolder();

        /// <summary>
        /// These initial values only apply to objects built with new: DataContractSerializer
        /// creates instances without running field initializers, so a deserialized object missing a
        /// member gets null, false or zero instead, and a missing maximumSessions then means no
        /// session limit rather than 5.
        /// </summary>
        private string _licenseType = "FREEWITHADVERTISING";

        private string _licenseDescription = "Free License with 5 Sessions Limit";
        private string _companyName = "-";
        private string _firstName = "-";
        private bool _isDefaultProfile = true;
        /// <summary>
        /// Null means AddSession puts no limit on LicenseUsage.RunTimeSessions.
        /// </summary>
        private int? _maximumRunTimeSessions = null;

        /// <summary>
        /// Has no DataMember, so data contract serialization neither writes nor reads it;
        /// CheckManageProfiles passes while it is true.
        /// </summary>
        private bool _customProfiles = true;
        /// <summary>
        /// Monitor locks are reentrant, so AddSession can call CheckDate, AddError and CheckExpiry,
        /// which lock this same object again, without deadlocking.
        /// </summary>
        private object _lockObject = new Object();
        private int? _maximumDailyTime = null;
        /// <summary>
        /// True by default, so a new licence passes CheckSSL even without FullAccess.
        /// </summary>
        private bool _useSsl = true;
        #endregion 

        #region Constructor

        public LicenseInfo()
        { }
        #endregion
        #region ILicenseCheck Members
        #region Special Functions
        /// <summary>
        /// Copies licence fields under this object's lock only; licenseInfo itself is read
        /// unlocked. LicenseUsage and CustomProfiles are not copied and keep their current values.
        /// </summary>
        public void LoadLicenseValues(LicenseInfo licenseInfo)
        {
            // Locking here keeps the counting methods, which lock the same object, from seeing
            // limits half copied from the source.
            lock (this.LockObject)
            {
                this.IsDefaultProfile = licenseInfo.IsDefaultProfile;
                this.FullAccess = licenseInfo.FullAccess;
                this.EmailAddress = licenseInfo.EmailAddress;
                this.LicenseCode = licenseInfo.LicenseCode;
                this.Version = licenseInfo.Version;
                this.CpuId = licenseInfo.CpuId;
                this.UseSsl = licenseInfo.UseSsl;
                this.CustomFolders = licenseInfo.CustomFolders;
                this.ServerToken = licenseInfo.ServerToken;
                this.ValidUntil = licenseInfo.ValidUntil;
                this.LicenseType = licenseInfo.LicenseType;
                this.LicenseDescription = licenseInfo.LicenseDescription;
                this.MaximumRunFrequency = licenseInfo.MaximumRunFrequency;
                this.MaximumDailyRun = licenseInfo.MaximumDailyRun;
                this.MaximumWeeklyRun = licenseInfo.MaximumWeeklyRun;
                this.MaximumMonthlyRun = licenseInfo.MaximumMonthlyRun;
                this.MaximumMonthlySession = licenseInfo.MaximumMonthlySession;
                this.MaximumWeeklySession = licenseInfo.MaximumWeeklySession;
                this.MaximumDailySession = licenseInfo.MaximumDailySession;
                this.MaximumWeeklyTime = licenseInfo.MaximumWeeklyTime;
                this.MaximumDailyTime = licenseInfo.MaximumDailyTime;
                this.MaximumMonthlyTime = licenseInfo.MaximumMonthlyTime;
                this.MaximumRunTimeSessions = licenseInfo.MaximumRunTimeSessions;
                this.MaximumSessions = licenseInfo.MaximumSessions;
                this.FirstName = licenseInfo.FirstName;
                this.MiddleName = licenseInfo.MiddleName;
                this.LastName = licenseInfo.LastName;
                this.CompanyName = licenseInfo.CompanyName;
                this.Profession = licenseInfo.Profession;
                this.BusinessSector = licenseInfo.BusinessSector;
                this.purchaseId = licenseInfo.purchaseId;
               
            }
        }
        /// <summary>
        /// Not a DataMember, so counters and logged issues are not carried by data contract
        /// serialization; after a replacement every method below counts and logs into the new
        /// holder.
        /// </summary>
        public LicenseUsageHolder LicenseUsage
        {
            get { return _licenseUsage; }
            set { _licenseUsage = value; }
        }
        #endregion Special Functions
        #region Attributes
       
        /// <summary>
        /// Each Name is the key in serialized data, so renaming one stops existing data from
        /// filling its property.
        /// </summary>
        [DataMember(Name = "isDefaultProfile")]
        public bool IsDefaultProfile
        {
            get { return _isDefaultProfile; }
            set { _isDefaultProfile = value; }
        }

        [DataMember(Name = "fullAccess")]
        public bool FullAccess { get; set; }
        [DataMember(Name = "emailAddress")]
        public string EmailAddress { get; set; }
        [DataMember(Name = "licenseCode")]
        public string LicenseCode { get; set; }
        [DataMember(Name = "version")]
        public string Version { get; set; }
        [DataMember(Name = "cpuId")]
        public string CpuId { get; set; }

        [DataMember(Name = "useSsl")]
        public bool UseSsl
        {
            get { return _useSsl; }
            set { _useSsl = value; }
        }
        [DataMember(Name = "customFolders")]
        public bool CustomFolders { get; set; }
        [DataMember(Name = "serverToken")]
        public string ServerToken { get; set; }
        [DataMember(Name = "validUntil")]
        public DateTime? ValidUntil { get; set; }
        [DataMember(Name = "licenseType")]
        public string LicenseType
        {
            get { return _licenseType; }
            set { _licenseType = value; }
        }
        [DataMember(Name = "licenseDesciption")]
        public string LicenseDescription
        {
            get { return _licenseDescription; }
            set { _licenseDescription = value; }
        }
        [DataMember(Name = "maximumUsageRunFrequency")]
        public int? MaximumRunFrequency { get; set; }

        [DataMember(Name = "maximumMonthlySession")]
        public int? MaximumMonthlySession { get; set; }
        [DataMember(Name = "maximumWeeklySession")]
        public int? MaximumWeeklySession { get; set; }
        [DataMember(Name = "maximumDailySession")]
        public int? MaximumDailySession { get; set; }
        [DataMember(Name = "maximumDailyTime")]
        public int? MaximumDailyTime
        {
            get { return _maximumDailyTime; }
            set { _maximumDailyTime = value; }

        }

        [DataMember(Name = "maximumMonthlyTime")]
        public int? MaximumMonthlyTime { get; set; }
        [DataMember(Name = "maximumRunTimeSessions")]
        public int? MaximumRunTimeSessions
        {
            get { return _maximumRunTimeSessions; }
            set { _maximumRunTimeSessions = value; }
        }


        [DataMember(Name = "maximumDailyRun")]
        public int? MaximumDailyRun { get; set; }
        [DataMember(Name = "maximumWeeklyRun")]
        public int? MaximumWeeklyRun { get; set; }
        [DataMember(Name = "maximumMonthlyRun")]
        public int? MaximumMonthlyRun { get; set; }
        [DataMember(Name = "maximumSessions")]
        public int? MaximumSessions
        {
            get { return _maximumSessions; }
            set { _maximumSessions = value; }
        }

        #region Purchaser
        [DataMember(Name = "firstName")]
        public string FirstName 
        {
            get { return _firstName; }
            set { _firstName = value; }

        }
        [DataMember(Name = "middleName")]
        public string MiddleName { get; set; }
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }
        [DataMember(Name = "companyName")]
        public string CompanyName 
        {
            get { return _companyName; }
            set { _companyName = value; }
        }
        [DataMember(Name = "profession")]
        public string Profession { get; set; }
        [DataMember(Name = "businessSector")]
        public string BusinessSector { get; set; }
        #endregion
        [DataMember(Name = "purchaseId")]
        public string purchaseId { get; set; }
        #endregion Attributes

        /// <summary>
        /// A null ValidUntil makes the lifted comparison false, so a licence without an end date
        /// never expires; with ValidUntil one hour in the past the result is true.
        /// </summary>
        public virtual bool Expired
        {
            get
            {
                return ((bool)(this.ValidUntil < (DateTime.Now)));

            }
        }

        public bool CustomProfiles
        {
            get { return _customProfiles; }
            set { _customProfiles = value; }
        }
        [DataMember(Name = "maximumWeeklyTime")]
        public int? MaximumWeeklyTime { get; set; }

        #region Checkers
        /// <summary>
        /// Rolls the usage buckets before anything is counted: Today is replaced when missing or
        /// dated other than today, ThisWeek seven days after it started, and ThisMonth one calendar
        /// month after it started, each new bucket dated today.
        /// </summary>
        protected virtual void CheckDate()
        {
            lock (this.LockObject)
            {
                if (LicenseUsage.Today == null || (LicenseUsage.Today.Date == null || DateTime.Today != LicenseUsage.Today.Date))
                {
                    LicenseUsage.Today = new DailyUsage();
                    LicenseUsage.Today.Date = DateTime.Today;
                }
                // Weeks are rolling seven-day windows from first use, not calendar weeks: a bucket
                // started on a Wednesday resets on the next Wednesday, and after a longer gap the
                // new window starts on the current day.
                if (LicenseUsage.ThisWeek.Date == null || DateTime.Today >= LicenseUsage.ThisWeek.Date.Value.AddDays(7))
                {
                    LicenseUsage.ThisWeek = new DailyUsage();
                    LicenseUsage.ThisWeek.Date = DateTime.Today;
                }
                // AddMonths clamps to the shorter month, so a bucket started on the 31st, followed
                // by a 30-day month, resets on that month's 30th.
                if (LicenseUsage.ThisMonth.Date == null || DateTime.Today >= LicenseUsage.ThisMonth.Date.Value.AddMonths(1))
                {
                    LicenseUsage.ThisMonth = new DailyUsage();
                    LicenseUsage.ThisMonth.Date = DateTime.Today;
                }

            }
        }
        /// <summary>
        /// Counts one new session only if no limit is already reached; each limit compares its
        /// maximum with the count before this session, so MaximumDailySession 3 with Today.Sessions
        /// at 2 passes and raises it to 3, while the next call that day is refused.
        /// </summary>
        public virtual bool AddSession(BRAROTIASession session)
        {
            lock (this.LockObject)
            {
                this.CheckDate();
                // Wrapped in == false, this is true when FullAccess is set or when no non-null
                // maximum is less than or equal to its counter.
                bool isPassed = 
                    (
                        !this.FullAccess &&
                        ((MaximumWeeklySession != null && MaximumWeeklySession <= LicenseUsage.ThisWeek.Sessions && MaximumWeeklySession != null)
                                    || (MaximumMonthlySession != null && MaximumMonthlySession <= LicenseUsage.ThisMonth.Sessions && MaximumMonthlySession != null)
                                    || (MaximumDailySession != null && MaximumDailySession <= LicenseUsage.Today.Sessions && MaximumDailySession != null)
                                    || (MaximumSessions != null && MaximumSessions <= LicenseUsage.AvailableSessions && MaximumSessions != null)
                                    || (MaximumRunTimeSessions != null && MaximumRunTimeSessions <= LicenseUsage.RunTimeSessions && MaximumRunTimeSessions != null))
                    ) == false;
                // Logs one issue per reached limit, with the current count in Value1 and the
                // maximum in Value2; no counter changes on refusal.
                if (!isPassed)
                {

                    if (MaximumWeeklySession != null && MaximumWeeklySession <= LicenseUsage.ThisWeek.Sessions && MaximumWeeklySession != null)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumWeeklySession;
                        issue.Value1 = LicenseUsage.ThisWeek.Sessions;
                        issue.Value2 = MaximumWeeklySession.Value;
                        this.AddError(issue);
                    }
                    if (MaximumMonthlySession != null && MaximumMonthlySession <= LicenseUsage.ThisMonth.Sessions && MaximumMonthlySession != null)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumMonthlySession;
                        issue.Value1 = LicenseUsage.ThisMonth.Sessions;
                        issue.Value2 = MaximumMonthlySession.Value;
                        this.AddError(issue);
                    }
                    if (MaximumDailySession != null && MaximumDailySession <= LicenseUsage.Today.Sessions && MaximumDailySession != null)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumDailySession;
                        issue.Value1 = LicenseUsage.Today.Sessions;
                        issue.Value2 = MaximumDailySession.Value;
                        this.AddError(issue);
                    }
                    if (MaximumSessions != null && MaximumSessions <= LicenseUsage.AvailableSessions && MaximumSessions != null)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumSessions;
                        issue.Value1 = LicenseUsage.AvailableSessions;
                        issue.Value2 = MaximumSessions.Value;
                        this.AddError(issue);
                    }
                    if (MaximumRunTimeSessions != null && MaximumRunTimeSessions <= LicenseUsage.RunTimeSessions && MaximumRunTimeSessions != null)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumRunTimeSessions;
                        issue.Value1 = LicenseUsage.RunTimeSessions;
                        issue.Value2 = MaximumRunTimeSessions.Value;
                        this.AddError(issue);
                    }
                }
                else
                {
                    // Of these, RemoveSession lowers only AvailableSessions; the others keep
                    // counting sessions started.
                    LicenseUsage.Today.Sessions++;
                    LicenseUsage.ThisWeek.Sessions++;
                    LicenseUsage.ThisMonth.Sessions++;
                    LicenseUsage.RunTimeSessions++;
                    LicenseUsage.AvailableSessions++;
                }
                // A refused session never reaches CheckExpiry, so no Expiry issue is logged with
                // it, while an accepted session on an expired licence is counted yet returns
                // false.
                return isPassed && this.CheckExpiry();
            }
        }
        /// <summary>
        /// Lowers only AvailableSessions and returns true; call it once for each AddSession that
        /// counted its session, including those that returned false only because the licence had
        /// expired, so the count matches the sessions open.
        /// </summary>
        public virtual bool RemoveSession(BRAROTIASession session)
        {
            lock (this.LockObject)
            {
                LicenseUsage.AvailableSessions--;

                return true;
            }
        }
        /// <summary>
        /// Adds value minutes to all three period buckets before checking, so the time stays
        /// recorded even when the call fails; a limit exactly reached still passes because the test
        /// is &lt;=.
        /// </summary>
        public virtual bool AddSessionsTime(double value)
        {
            lock (this.LockObject)
            {
                this.CheckDate();

                LicenseUsage.Today.UsageInMinutes += value;
                LicenseUsage.ThisWeek.UsageInMinutes += value;
                LicenseUsage.ThisMonth.UsageInMinutes += value;

                bool isPassed =
                    (this.FullAccess ||
                        (
                            (MaximumDailyTime == null || LicenseUsage.Today.UsageInMinutes <= MaximumDailyTime.Value)
                            && (MaximumWeeklyTime == null || LicenseUsage.ThisWeek.UsageInMinutes <= MaximumWeeklyTime.Value)
                            && (MaximumMonthlyTime == null || LicenseUsage.ThisMonth.UsageInMinutes <= MaximumMonthlyTime.Value)));
                // With MaximumDailyTime 60, Today at 50 and value 15, the total 65 exceeds 60 and
                // one MaximumDailySessionTime issue records 65 and 60.
                if (!isPassed)
                {
                    if (MaximumDailyTime != null && LicenseUsage.Today.UsageInMinutes > MaximumDailyTime.Value)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumDailySessionTime;
                        issue.Value1 = LicenseUsage.Today.UsageInMinutes;
                        issue.Value2 = MaximumDailyTime.Value;
                        this.AddError(issue);
                    }
                    if (MaximumWeeklyTime != null && LicenseUsage.ThisWeek.UsageInMinutes > MaximumWeeklyTime.Value)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumWeeklySessionTime;
                        issue.Value1 = LicenseUsage.ThisWeek.UsageInMinutes;
                        issue.Value2 = MaximumWeeklyTime.Value;
                        this.AddError(issue);
                    }
                    if (MaximumMonthlyTime != null && LicenseUsage.ThisMonth.UsageInMinutes > MaximumMonthlyTime.Value)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumMonthlySessionTime;
                        issue.Value1 = LicenseUsage.ThisMonth.UsageInMinutes;
                        issue.Value2 = MaximumMonthlyTime.Value;
                        this.AddError(issue);
                    }
                }
                // As in AddSession, CheckExpiry runs only when the limits pass.
                return isPassed && this.CheckExpiry();
            }
        }
        /// <summary>
        /// Every check in this class reports through here, so overriding it changes where all
        /// licence issues go; it returns true after appending.
        /// </summary>
        public virtual bool AddError(LicenseIssue issue)
        {
            lock (this.LockObject)
            {
                LicenseUsage.Issues.Add(issue);
            }
            return true;
        }
        /// <summary>
        /// Returns true in this class; being virtual, a subclass can override it to hide the
        /// session panel.
        /// </summary>
        public virtual bool ShowSessionPanel()
        {
            return true;
        }
        /// <summary>
        /// Logs an Expiry issue holding the current time and ValidUntil when expired; a licence
        /// with no ValidUntil never fails here.
        /// </summary>
        public virtual bool CheckExpiry()
        {
            lock (this.LockObject)
            {

                if (this.Expired)
                {
                    LicenseIssue issue = new LicenseIssue();
                    issue.Issue = MWMLicenseIssue.Expiry;
                    issue.Value1 = DateTime.Now;
                    issue.Value2 = this.ValidUntil;
                    this.AddError(issue);
                }
                return !this.Expired;
            }
        }
        /// <summary>
        /// Feature checks pass when FullAccess or the feature's flag is set; a failure logs an
        /// issue with no values.
        /// </summary>
        public virtual bool CheckManageProfiles()
        {
            lock (this.LockObject)
            {
                bool isPassed = this.FullAccess || this.CustomProfiles;
                if (!isPassed)
                {
                    LicenseIssue issue = new LicenseIssue();
                    issue.Issue = MWMLicenseIssue.ManageProfiles;
                    this.AddError(issue);
                }
                return isPassed;
            }
        }
        public virtual bool CheckSSL()
        {
            lock (this.LockObject)
            {
                bool isPassed = this.FullAccess || this.UseSsl;
                if (!isPassed)
                {
                    LicenseIssue issue = new LicenseIssue();
                    issue.Issue = MWMLicenseIssue.SSL;
                    this.AddError(issue);
                }
                return isPassed;
            }
        }
        /// <summary>
        /// CustomFolders has no initializer, so a new licence without FullAccess fails this check
        /// until loaded data sets it.
        /// </summary>
        public virtual bool CheckManageFolders()
        {
            lock (this.LockObject)
            {
                bool isPassed = this.FullAccess || this.CustomFolders;
                if (!isPassed)
                {
                    LicenseIssue issue = new LicenseIssue();
                    issue.Issue = MWMLicenseIssue.ManageFolders;
                    this.AddError(issue);
                }
                return isPassed;
            }
        }
        /// <summary>
        /// Returns the issue list typed as object, without taking the lock; callers cast it to the
        /// type of LicenseUsage.Issues.
        /// </summary>
        public object GetErrorObject()
        {
            return LicenseUsage.Issues;
        }
        /// <summary>
        /// Unlike AddSession, the run is counted first and kept on failure: with MaximumDailyRun 3,
        /// runs one to three pass and the fourth fails, leaving Today.Run at 4.
        /// </summary>
        public bool AddRun()
        {
            lock (this.LockObject)
            {
                this.CheckDate();
                LicenseUsage.Today.Run++;
                LicenseUsage.ThisWeek.Run++;
                LicenseUsage.ThisMonth.Run++;
                // RunFrequency mirrors today's run count, so MaximumRunFrequency and
                // MaximumDailyRun test the same number, and a run over both logs two issues.
                LicenseUsage.RunFrequency = LicenseUsage.Today.Run;
                bool isPassed =
                         (this.FullAccess ||
                            (
                                (MaximumRunFrequency == null || LicenseUsage.Today.Run <= MaximumRunFrequency.Value)
                                && (MaximumDailyRun == null || LicenseUsage.Today.Run <= MaximumDailyRun.Value)
                                && (MaximumWeeklyRun == null || LicenseUsage.ThisWeek.Run <= MaximumWeeklyRun.Value)
                                && (MaximumMonthlyRun == null || LicenseUsage.ThisMonth.Run <= MaximumMonthlyRun.Value)
                            ));
                if (!isPassed)
                {
                    if (MaximumRunFrequency != null && LicenseUsage.Today.Run > MaximumRunFrequency.Value)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumRunFrequency;
                        issue.Value1 = LicenseUsage.Today.Run;
                        issue.Value2 = MaximumRunFrequency.Value;
                        this.AddError(issue);
                    }
                    if (MaximumDailyRun != null && LicenseUsage.Today.Run > MaximumDailyRun.Value)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumDailyRun;
                        issue.Value1 = LicenseUsage.Today.Run;
                        issue.Value2 = MaximumDailyRun.Value;
                        this.AddError(issue);
                    }
                    if (MaximumWeeklyRun != null && LicenseUsage.ThisWeek.Run > MaximumWeeklyRun.Value)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumWeeklyRun;
                        issue.Value1 = LicenseUsage.ThisWeek.Run;
                        issue.Value2 = MaximumWeeklyRun.Value;
                        this.AddError(issue);
                    }
                    if (MaximumMonthlyRun != null && LicenseUsage.ThisMonth.Run > MaximumMonthlyRun.Value)
                    {
                        LicenseIssue issue = new LicenseIssue();
                        issue.Issue = MWMLicenseIssue.MaximumMonthlyRun;
                        issue.Value1 = LicenseUsage.ThisMonth.Run;
                        issue.Value2 = MaximumMonthlyRun.Value;
                        this.AddError(issue);
                    }
                }
                return isPassed && this.CheckExpiry();
            }
        }
        #endregion
        #endregion

        #region IThreadSafeObject Members

        /// <summary>
        /// The setter lets several objects share one lock; replace it only while no thread holds
        /// the old one.
        /// </summary>
        public object LockObject
        {
            get { return _lockObject; }
            set { _lockObject = value; }
        }

        /// <summary>
        /// Holds the monitor across several calls; each Lock needs a matching Unlock on the same
        /// thread, or the lock stays held, and Monitor.Exit throws on a thread that does not hold
        /// it.
        /// </summary>
        void IThreadSafeObject.Lock()
        {
            Monitor.Enter(_lockObject);
        }
        void IThreadSafeObject.Unlock()
        {
            Monitor.Exit(_lockObject);
        }
        #endregion
    }
}
