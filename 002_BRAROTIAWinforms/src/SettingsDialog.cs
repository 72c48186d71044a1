/*
 * Execute fills a basic settings form from the inherited Server, shows it modally, returns true
 * however it closes, and always disposes it.
 */
namespace BRAROTIA.Winforms
{
    [System.ComponentModel.DesignTimeVisible(true)]
    public class SettingsDialog : DialogBase
    {
        public bool Execute()
        {
            BasicSettingsDlg dlg = new BasicSettingsDlg();
            try
            {
                dlg.SetValues(Server);
                dlg.ShowDialog();
                return true;
            }
            finally
            {
                dlg.Dispose();
            }
        }
    }
}
