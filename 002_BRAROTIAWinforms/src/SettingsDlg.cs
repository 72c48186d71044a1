/*
 * Edits one profile's permission, confirmation and default-folder settings. SetValues stores the
 * server, takes a copy of the profile into CurrentProfile, and UpdateUi pushes its fields into the
 * check boxes and fills the folder list. The tick button or Enter runs UpdateValues, which writes
 * the check boxes back, and then closes with OK. The folder editor shares CurrentFolder and
 * CurrentFolderItem across the selection, add and remove handlers. SetValues must run before the
 * dialog is used, because the folder handlers dereference CurrentProfile and the tab handler
 * dereferences Server.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;

namespace BRAROTIA.Winforms
{
    public partial class SettingsDlg : Form
    {  

        internal ProfilesContainer ProfilesContainer { get; set; }
        /// <summary>
        /// Reference to the server instance
        /// </summary>
        public BraveNorServer Server { get; set; }

        /// <summary>
        /// Constructs a new UI elements for the profile
        /// </summary>
        public SettingsDlg()
        {
            // Builds the controls and wires the click, key and selection handlers; no profile is
            // loaded yet, so CurrentProfile stays null until SetValues.
            InitializeComponent();
            
        }
        /// <summary>
        /// Loads a copy of the given profile into the dialog.
        /// </summary>
        /// <param name="server">Reference to the server instance</param>
        /// <param name="currentProfile">The profile whose values are shown</param>
        internal void SetValues(BraveNorServer server, Profile currentProfile)
        {
            this.Server = server;
            
            // The caller's profile object is left as passed; every later edit in the dialog goes
            // to the object returned here, which callers read from CurrentProfile after an OK
            // result.
            CurrentProfile = JsonComponentUtil.LoadFromJson<Profile>(JsonComponentUtil.GetJsonFrom<Profile>(currentProfile,true),null);            
            UpdateUi(CurrentProfile);
            
        }

        private void ExtendedProfiles_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Clear all the ui elements in the page
        /// </summary>
        private void EmptyUI()
        {
            // Disabling the tabs blocks any editing while there is no profile to write to.
            this.tabControl1.Enabled = false;
            DefaultIOList.Checked = false;
            DefaultIODownload.Checked = false;
            DefaultIOUpload.Checked = false;
            DefaultMouse.Checked = false;
            DefaultKeyboard.Checked = false;
            HighList.Checked = false;
            HighDownload.Checked = false;
            HighUpload.Checked = false;
            HighMouse.Checked = false;
            HighKeyboard.Checked = false;
            ConfirmIOCompleted.Checked = false;
            ConfirmIODownload.Checked = false;
            ConfirmIOList.Checked = false;
            ConfirmIOUpload.Checked = false;
            ConfirmMouse.Checked = false;
            ConfirmKeyboard.Checked = false;
            ConfirmNewConnection.Checked = false;
            // With CurrentProfile null, UpdateValues skips the check-box write-back.
            CurrentProfile = null;
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            this.UpdateValues();
            this.ValueProvided = true;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Update the ui with the given profile elements
        /// </summary>
        /// <param name="profile"></param>
        private void UpdateUi(Profile profile)
        {
            // Re-enables the tabs in case an earlier EmptyUI disabled them; the null branch below
            // disables them again.
            tabControl1.Enabled = true;            
            if (profile==null)
            {
                EmptyUI();
                return;
            }
            profile = profile ?? new Profile(); 
            DefaultIOList.Checked = profile.DefaultIOList;
            DefaultIODownload.Checked = profile.DefaultIODownload;
            DefaultIOUpload.Checked = profile.DefaultIOUpload;
            DefaultMouse.Checked = profile.DefaultMouse;
            DefaultKeyboard.Checked = profile.DefaultKeyboard;
            DefaultSetClipboard.Checked = profile.DefaultSetClipboard;
            DefaultGetClipboard.Checked = profile.DefaultGetClipboard;
            // The High check boxes drop the IO part of the profile names, so HighList maps to
            // HighIOList, and the same holds for Download and Upload.
            HighList.Checked = profile.HighIOList;
            HighDownload.Checked = profile.HighIODownload;
            HighUpload.Checked = profile.HighIOUpload;
            HighMouse.Checked = profile.HighMouse;
            HighKeyboard.Checked = profile.HighKeyboard;
            HighGetClipboard.Checked = profile.HighGetClipboard;
            HighSetClipboard.Checked = profile.HighSetClipboard;
            // The "IO Completed" box maps to ConfirmIOState, not to a property with a matching
            // name.
            ConfirmIOCompleted.Checked = profile.ConfirmIOState;
            ConfirmIODownload.Checked = profile.ConfirmIODownload;
            ConfirmIOList.Checked = profile.ConfirmIOList;
            ConfirmIOUpload.Checked = profile.ConfirmIOUpload;
            ConfirmMouse.Checked = profile.ConfirmMouse;
            ConfirmKeyboard.Checked = profile.ConfirmKeyboard;
            ConfirmNewConnection.Checked = profile.ConfirmNewConnection;
            ConfirmSetClipboard.Checked = profile.ConfirmSetClipboard;
            ConfirmGetClipboard.Checked = profile.ConfirmGetClipboard;
            ConfirmKeyboard.Checked = profile.ConfirmKeyboard;
            ConfirmNewConnection.Checked = profile.ConfirmNewConnection;

            // Makes the profile shown here the one that UpdateValues and the folder handlers edit.
            CurrentProfile = profile; 
            { 
                // Rows are cleared and then added in DefaultFolders order, so row index i always
                // matches DefaultFolders[i]; the selection and remove handlers depend on this.
                DefaultFoldersList.Items.Clear();
                for (int i = 0; i < CurrentProfile.DefaultFolders.Count; i++ )
                {
                    ListViewItem item = DefaultFoldersList.Items.Add(CurrentProfile.DefaultFolders[i].Name);
                    item.SubItems.Add(CurrentProfile.DefaultFolders[i].PhysicalPath);
                }
            }
        }       

        /// <summary>
        /// Gets or sets the profile that is currently in use
        /// </summary>
        public Profile CurrentProfile { get; set; }

        /// <summary>
        /// Updates the profile with the values from the UI.
        /// </summary>
        private void UpdateValues()
        {
            // Flushes pending folder-editor text first; this only needs CurrentFolder, so it runs
            // even when no profile is set.
            UpdateFolderValues();
            if (CurrentProfile==null)
                return;
            // Mirror of the UpdateUi mapping, including ConfirmIOCompleted to ConfirmIOState and
            // the High to HighIO names.
            CurrentProfile.DefaultIOList = DefaultIOList.Checked;
            CurrentProfile.DefaultIODownload = DefaultIODownload.Checked;
            CurrentProfile.DefaultIOUpload = DefaultIOUpload.Checked;
            CurrentProfile.DefaultMouse = DefaultMouse.Checked;
            CurrentProfile.DefaultKeyboard = DefaultKeyboard.Checked;
            CurrentProfile.DefaultSetClipboard = DefaultSetClipboard.Checked;
            CurrentProfile.DefaultGetClipboard = DefaultGetClipboard.Checked;
            CurrentProfile.HighIOList = HighList.Checked;
            CurrentProfile.HighIODownload = HighDownload.Checked;
            CurrentProfile.HighIOUpload = HighUpload.Checked;
            CurrentProfile.HighMouse = HighMouse.Checked;
            CurrentProfile.HighKeyboard = HighKeyboard.Checked;
            CurrentProfile.HighGetClipboard = HighGetClipboard.Checked;
            CurrentProfile.HighSetClipboard = HighSetClipboard.Checked;
            CurrentProfile.ConfirmIOState = ConfirmIOCompleted.Checked;
            CurrentProfile.ConfirmIODownload = ConfirmIODownload.Checked;
            CurrentProfile.ConfirmIOList = ConfirmIOList.Checked;
            CurrentProfile.ConfirmIOUpload = ConfirmIOUpload.Checked;
            CurrentProfile.ConfirmMouse = ConfirmMouse.Checked;
            CurrentProfile.ConfirmKeyboard = ConfirmKeyboard.Checked;
            CurrentProfile.ConfirmNewConnection = ConfirmNewConnection.Checked;
            CurrentProfile.ConfirmSetClipboard = ConfirmSetClipboard.Checked;
            CurrentProfile.ConfirmGetClipboard = ConfirmGetClipboard.Checked;
        }

        private void AddBtn_Click(object sender, EventArgs e)
        {
            
        }

        private void ProfilesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        private void DefaultProfile_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void groupBox7_Enter(object sender, EventArgs e)
        {

        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.ValueProvided = true;
            this.Close();
        }

        private bool ValueProvided
        {
            get;
            set;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void RemoveBtn_Click(object sender, EventArgs e)
        {
            
        }

        private void tabPage3_Click(object sender, EventArgs e)
        {

        }

        private void ProfilesList_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {

        }

        private void FolderApplyBtn_Click(object sender, EventArgs e)
        {

        }

        private void pictureBox3_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that ShowDialog returns OK.
            UpdateValues();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void pictureBox4_Click(object sender, EventArgs e)
        {
            // Check-box values are not written back, but folder adds, removals and flushed edits
            // have already changed CurrentProfile, so callers should ignore it on Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void panel1_Paint_1(object sender, PaintEventArgs e)
        {
        
        }

        private void BrowseFolderBtn_Click(object sender, EventArgs e)
        {
            // Opens the browser at whatever the path box holds, which may be a bracketed token
            // from the list rather than a directory.
            folderBrowserDialog1.SelectedPath = this.FolderPhysicalPath.Text;
            if(folderBrowserDialog1.ShowDialog()==System.Windows.Forms.DialogResult.OK)
            {
                // The path box changes only when the user confirms a folder.
                FolderPhysicalPath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void UpdateFolderValues()
        {
            // Writes the editor text into both the model folder and its list row; SubItems[1] is
            // the Physical Address column.
            if (CurrentFolder != null)
            {
                CurrentFolder.PhysicalPath = FolderPhysicalPath.Text;
                CurrentFolder.Name = FolderName.Text;
                CurrentFolderItem.Text = FolderName.Text;
                CurrentFolderItem.SubItems[1].Text = FolderPhysicalPath.Text;
            }
        }

        private void DefaultFoldersList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Must run before CurrentFolder is reassigned, otherwise edits to the previously
            // selected row would be lost.
            this.UpdateFolderValues();
            // A selection change can pass through an empty selection; the editors are then
            // disabled, and CurrentFolder still points at the old folder.
            if (DefaultFoldersList.SelectedItems.Count == 0)
            {
                FolderPhysicalPath.Enabled = false;
                FolderName.Enabled = false;        
                FolderRemoveBtn.Enabled = false;
                return;
            }
            // Relies on row index equalling the DefaultFolders index, as set up in UpdateUi and
            // kept by the add and remove handlers.
            CurrentFolder = CurrentProfile.DefaultFolders[DefaultFoldersList.SelectedItems[0].Index];
            FolderPhysicalPath.Enabled = true;
            FolderName.Enabled = true;
            FolderRemoveBtn.Enabled = true;
            FolderPhysicalPath.Text = CurrentFolder.PhysicalPath;
            FolderName.Text = CurrentFolder.Name;      
            // Kept alongside CurrentFolder so that UpdateFolderValues can update the visible row
            // as well as the model.
            CurrentFolderItem = DefaultFoldersList.SelectedItems[0];
        }

        private ListViewItem CurrentFolderItem
        {
            get;
            set;
        }

        public ProfileFolder CurrentFolder
        {
            get;
            set;
        }

        private void FolderAddBtn_Click(object sender, EventArgs e)
        {
            // A new entry starts as "Default" with the "[DEFAULT]" path, which are both offered in
            // the combo lists.
            ProfileFolder folder = new ProfileFolder();
            folder.Name = "Default";
            folder.PhysicalPath = "[DEFAULT]";
            // Appending to the model and to the list at the end keeps their indexes aligned.
            CurrentProfile.DefaultFolders.Add(folder);
            ListViewItem item = DefaultFoldersList.Items.Add(folder.Name);
            item.SubItems.Add(folder.PhysicalPath);
            // Selecting the new row raises SelectedIndexChanged, which loads it into the editors
            // and makes it CurrentFolder.
            item.Selected = true;
        }

        private void FolderRemoveBtn_Click(object sender, EventArgs e)
        {
            if (DefaultFoldersList.SelectedItems.Count>0)
            {
                // Removes by the same index from the model first and then from the list, which
                // keeps the two aligned.
                CurrentProfile.DefaultFolders.RemoveAt(DefaultFoldersList.SelectedItems[0].Index);
                DefaultFoldersList.Items.RemoveAt(DefaultFoldersList.SelectedItems[0].Index);
                // Clearing CurrentFolder stops later flushes from writing editor text into the
                // removed folder.
                CurrentFolder = null;
            }
        }

        private void SettingsDlg_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is set on the form, so Enter here applies and closes even while a child
            // control has focus.
            if (e.KeyChar == '\r')
            {
                this.pictureBox3_Click(null, null);
            }
            // Character 27 is Escape, which cancels; both handlers ignore their arguments, so
            // passing null is fine.
            if (e.KeyChar == (char)27)
            {
                this.pictureBox4_Click(null, null);
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void tabControl1_TabIndexChanged(object sender, EventArgs e)
        {
            
                // Index 2 is the Default Folders tab, the third one added. When the server's
                // license check fails, selection jumps back to Permissions; that change raises
                // this event again, with index 0, which passes.
                if (tabControl1.SelectedIndex == 2 && !Server.LicenseCustomFolders())
                {
                    tabControl1.SelectedIndex=0;
                    return;
                }
        }

        private void tabPage2_Click(object sender, EventArgs e)
        {

        }

    }
}
