namespace BRAROTIA.License
{
    public class LicenseIssue
    {
        public MWMLicenseIssue Issue { get; set; }

        public object Value1 { get; set; }

        public object Value2 { get; set; }
    }
}
