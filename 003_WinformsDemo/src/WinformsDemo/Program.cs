using System;
using System.IO.Pipes;
using System.Text;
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
        /// import once the window has loaded. When the program already runs, the argument goes to
        /// that instance instead and this one ends.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            if (SendToRunningInstance(args.Length > 0 ? args[0] : ""))
                return;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var mainForm = new MWMMain();
            if (args.Length > 0)
                mainForm.LoadLicense = args[0];
            Application.Run(mainForm);
        }

        /// <summary>
        /// Writes the licence path to the running instance's "BRAVENOR" pipe (MWMMain.StartPipeServer);
        /// false when no instance answers.
        /// </summary>
        public static bool SendToRunningInstance(string licensePath)
        {
            using (var pipeClient = new NamedPipeClientStream(".", "BRAVENOR", PipeDirection.Out))
            {
                try
                {
                    pipeClient.Connect(500);
                }
                catch (TimeoutException)
                {
                    return false;
                }
                var bytes = Encoding.UTF8.GetBytes(licensePath);
                pipeClient.Write(bytes, 0, bytes.Length);
            }
            return true;
        }
    }
}
