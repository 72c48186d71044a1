using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using braveNor;
using BRAROTIA.BraveNor;
using BRAROTIA.Connection;
using BRAROTIA.License;
using BRAROTIA.Winforms;
using WinformsDemo;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace BRAROTIA.Tests
{
    /// <summary>
    /// These tests share the clipboard, open forms and the pipe. Being in one collection makes
    /// xUnit run them one at a time.
    /// </summary>
    [Collection("Desktop program")]
    public class LicenceTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder, and Dispose
        /// removes it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "brarotia-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Runs action while a timer ends each dialog it opens (OK for LicenseErrorFrm, Cancel for
        /// the rest); returns each dialog's type name, with LicenseErrorFrm's rows after it.
        /// </summary>
        private static List<string> AnswerDialogs(Action action)
        {
            var seen = new List<Form>();
            var shown = new List<string>();
            // A WinForms timer ticks through the message loop, which keeps running while a modal
            // dialog is shown. That lets it answer the dialog.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Except(seen) keeps a dialog that is still closing from being counted twice.
                    // ToList snapshots OpenForms before any form closes.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(form => form.Modal).Except(seen).ToList())
                    {
                        seen.Add(dialog);
                        shown.Add(dialog.GetType().Name);
                        var errors = dialog as LicenseErrorFrm;
                        if (errors != null)
                            shown.AddRange(errors.IssuePanel.Controls.OfType<LicenseErrorUC>().Select(row => row.Label.Text));
                        // Setting DialogResult on a modal form ends its ShowDialog call.
                        dialog.DialogResult = errors != null ? DialogResult.OK : DialogResult.Cancel;
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        private static void Click(object form, string handler)
        {
            // The handlers are private, so they are invoked through reflection with a null sender.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static WinformsDemo.LicenseInfo NewDialog(BRAROTIA.License.LicenseInfo license, string email)
        {
            var dialog = new WinformsDemo.LicenseInfo();
            dialog.UpdateLicenseText(license);
            dialog.Controls.Find("EmailEdt", true)[0].Text = email;
            return dialog;
        }

        private MWMMain NewMainWindow()
        {
            // Writes settings into the test folder first. The window then gets a separate manager
            // reading that folder.
            new MWMLicenseManager { Folder = _folder }.SaveSettings(new BraveNorServer { TcpServer = new TcpServer() });
            return new MWMMain { LicenseManager = new MWMLicenseManager { Folder = _folder } };
        }

        [Fact]
        public void CopiedRequestExpandsToTheAddressAndThisMachine()
        {
            using (var dialog = NewDialog(new BRAROTIA.License.LicenseInfo(), "buyer@example.com"))
            {
                // Copying the request shows one message box, and the clipboard then holds the
                // request.
                Assert.Equal(new[] { "MessageBoxForm" }, AnswerDialogs(() => Click(dialog, "CopyRequestPic_ClickNEW")));
                var request = LicenseCheck.ExpandRequest(Clipboard.GetText());
                Assert.Equal("buyer@example.com", request.EmailAddress);
                Assert.Equal(LicenseCheck.GetCpuId(), request.CpuId);
            }
        }

        [Fact]
        public void PastedTextThatDoesNotDecodeIsRefused()
        {
            var license = new BRAROTIA.License.LicenseInfo();
            using (var dialog = NewDialog(license, "buyer@example.com"))
            {
                Clipboard.SetText("not a licence");
                Assert.Equal(new[] { "MessageBoxForm" }, AnswerDialogs(() => Click(dialog, "PasteLicense_Click")));
                // A refused paste leaves the same licence object, still on its free description.
                Assert.Same(license, dialog.License);
                Assert.Equal("Free License with 5 Sessions Limit", license.LicenseDescription);
            }
        }

        [Fact]
        public void SessionsMinutesAndRunsAreSavedAndLoadedBack()
        {
            var manager = new MWMLicenseManager { Folder = _folder };
            using (var server = new TestServer())
            {
                server.Server.License = manager.License;
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    Assert.StartsWith("LOGIN SUCCESS", client.Login());
                    // Gives the session a nonzero duration before its time is checked.
                    Thread.Sleep(100);
                    server.Server.LicenseCheckSessionTime();
                }
                // The run is counted after the client has gone.
                server.Server.LicenseAddRun();
            }
            // Saved after the server is disposed. A new manager then loads the figures from disk
            // rather than from memory.
            manager.SaveUsage();

            var next = new MWMLicenseManager { Folder = _folder };
            next.LoadLicense();
            Assert.Equal(1, next.License.LicenseUsage.Today.Sessions);
            Assert.Equal(1, next.License.LicenseUsage.ThisMonth.Run);
            Assert.True(next.License.LicenseUsage.ThisWeek.UsageInMinutes > 0);
        }

        [Fact]
        public void ReachedLimitsShowOneRowEachAndOkOpensTheLicenceDialog()
        {
            var form = NewMainWindow();
            var license = form.LicenseManager.License;
            // With a daily limit of 0, the first show already exceeds it. The expected order is
            // the error form, its one row, then the licence dialog that OK opens.
            license.MaximumDailyRun = 0;
            try
            {
                var shown = AnswerDialogs(() => { form.Show(); Application.DoEvents(); });
                Assert.Equal(new[] { "LicenseErrorFrm", "Maximum Daily Run Frequency", "LicenseInfo" }, shown);

                // Expired: the row names the end date, and the licence line turns red.
                var validUntil = DateTime.Today.AddDays(-1);
                license.ValidUntil = validUntil;
                // The expiry must be rechecked before the error object reflects the past date.
                license.CheckExpiry();
                shown = AnswerDialogs(() => form.ShowLicenseError((LicenseIssueCollection)license.GetErrorObject()));
                Assert.Equal(new[] { "LicenseErrorFrm", "License Expired, It was valid till " + validUntil, "LicenseInfo" }, shown);
                form.UpdateLicenseText();
                var line = form.Controls.Find("LicenseText", true)[0];
                Assert.Equal("*** License has expired", line.Text);
                Assert.Equal(System.Drawing.Color.Red, line.ForeColor);
            }
            finally
            {
                // PipeServer can be null. Disposing it frees the pipe for the next test.
                form.PipeServer?.Dispose();
                form.Dispose();
            }
        }

        [Fact]
        public void PathSentThroughThePipeIsLoadedByTheRunningWindow()
        {
            var form = NewMainWindow();
            form.LicenseManager.License.LicenseUsage.EmailAddress = "buyer@example.com";
            var path = Path.Combine(_folder, "sent.mwmlicense");
            File.WriteAllText(path, "not a licence");
            try
            {
                form.Show();
                // Hands the path to the already running window, as a second start of the program
                // would.
                Assert.True(Program.SendToRunningInstance(path));
                var shown = AnswerDialogs(() =>
                {
                    // LoadLicense becomes "" once the window has handled the path. Polls for up to
                    // 100 × 50 ms = 5 s while pumping messages.
                    for (var i = 0; i < 100 && form.LoadLicense != ""; i++)
                    {
                        Thread.Sleep(50);
                        Application.DoEvents();
                    }
                });
                // Text that does not decode gives a message box, then the licence dialog.
                Assert.Equal(new[] { "MessageBoxForm", "LicenseInfo" }, shown);
            }
            finally
            {
                form.PipeServer?.Dispose();
                form.Dispose();
            }
        }
    }
}
