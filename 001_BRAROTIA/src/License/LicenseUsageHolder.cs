using System;
using System.Runtime.Serialization;
using BRAROTIA.License;
using BRAROTIA.Common;

namespace BRAROTIA.License
{
    [Serializable]
    [DataContract]
    public class LicenseUsageHolder
    {
        // ReSharper disable InconsistentNaming
        private DailyUsageCollection _dailyUsages;

        private DailyUsage _today;
        private DailyUsage _thisWeek;
        private DailyUsage _thisMonth;

    public LicenseIssueCollection Issues
    {
      get { return _issues; }
      set { _issues = value; }
    }

    private LicenseIssueCollection _issues;

    public void Init()
    {
      _dailyUsages = new DailyUsageCollection();
      _today = new DailyUsage();
      _thisWeek = new DailyUsage();
      _thisMonth = new DailyUsage();
      _issues = new LicenseIssueCollection();
    }

    public LicenseUsageHolder()
    {
     Init();
    }

    [DataMember(Name = "TODAY")]
    public DailyUsage Today
    {
      get { return _today; }
      set { _today = value; }
    }

    [DataMember(Name = "RUNFREQUENCY")]
    public int? RunFrequency { get; set; }

    public int RunTimeSessions { get; set; }

    [DataMember(Name = "THISWEEK")]
    public DailyUsage ThisWeek
    {
      get { return _thisWeek; }
      set { _thisWeek = value; }
    }

    [DataMember(Name = "EMAILADDRESS")]
    public string EmailAddress { get; set; }

    [DataMember(Name = "THISMONTH")]
    public DailyUsage ThisMonth
    {
      get { return _thisMonth; }
      set { _thisMonth = value; }
    }

    public int AvailableSessions { get; set; }
  }
}
