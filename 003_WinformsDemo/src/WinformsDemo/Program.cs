using System;
using System.Windows.Forms;
using BRAROTIA.License;

namespace WinformsDemo
{
    public delegate void DoLoadLicense();

    public delegate void ShowLicenseError(LicenseIssueCollection licenseIssues);

    public static class Program
    {
        /// <summary>
        /// Starts the main window; a licence file named as the first argument is offered for
        /// import once the window has loaded.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var mainForm = new MWMMain();
            if (args.Length > 0)
                mainForm.LoadLicense = args[0];
            Application.Run(mainForm);
        }
    }
}
