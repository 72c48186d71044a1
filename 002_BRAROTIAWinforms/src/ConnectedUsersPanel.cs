/*
 * Shows the server's connected sessions as rows in an owner-drawn list and keeps that list in step
 * with the server. Setting Server registers the panel with the server through IConnectable and
 * fills the list from the server's current sessions. After that the server's IConnectedUsers
 * callbacks, which can come from other threads, are moved onto the list's thread with Invoke
 * before rows are added, removed or updated. Every row keeps its session in Tag, and each lookup,
 * the uptime timer and both buttons read it back from there. The transfer column is drawn as a
 * progress bar from the percentage text kept in the cell.
 */
using BRAROTIA.BraveNor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRAROTIA.Common;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Lists connected sessions, one row per session, with the BRAROTIASession kept in each row's Tag;
    /// rows are matched back by reference on that Tag.
    /// </summary>
    [DesignTimeVisible(true)]
    public class ConnectedUsersPanel : Control, IConnectedUsers
    {
        #region Properties
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HSListView UsersList { get; set; }

        private IContainer components;
        private BraveNorServer _server;
        protected ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button DisconnectBtn;
        private Panel panel1;
        private Button PermissionsBtn;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private Timer timer1;
        private ToolTip toolTip1;

        public ConnectedUsersPanel()
        {
            InitializeComponent();
            

            // Columns are bound by position in the order InitializeComponent adds them: user, IP,
            // uptime, transfers. AddUser writes sub-items in this same order, and the draw handler
            // tests ColumnIndex 3, so reordering the columns would put data under the wrong
            // headers.
            this.UsersColumn = UsersList.Columns[0];
            this.IPAddressColumn = UsersList.Columns[1];
            this.TimeColumn = UsersList.Columns[2];
            this.IOColumn = UsersList.Columns[3];

            this.DisconnectButton = this.DisconnectBtn;
            this.PermissionsButton = this.PermissionsBtn;

            
            // InitializeComponent sets OwnerDraw, so cells and headers are painted through these
            // handlers; they set DrawDefault for everything except the transfer bar.
            UsersList.DrawSubItem += new DrawListViewSubItemEventHandler(this.ListViewSubItemDraw);
            UsersList.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.ListViewHeaderDraw);
        }

        public ColumnHeader UsersColumn { get; set; }
        public ColumnHeader IPAddressColumn { get; set; }
        public ColumnHeader TimeColumn { get; set; }
        public ColumnHeader IOColumn { get; set; }
        public Panel BottomPanel { get; set; }
        public Button DisconnectButton { get; set; }
        public Button PermissionsButton { get; set; }
        public Button IOButton { get; set; }

        public BraveNorServer Server
        {
            get
            {                
                return _server;                
            }
            set
            {
                // The panel leaves the old server's listener list before joining the new one, so
                // only one server calls it back; a null value simply detaches.
                if (_server != null) ((IConnectable)_server).Remove(this);
                (value as IConnectable)?.Add(this);
                _server = value;
                // The rows of the old server go; the new server's sessions are listed below.
                UsersList.Items.Clear();
                if (_server != null)
                {
                    // The sessions are copied to a list first, so the loop works on a fixed set
                    // while AddUser changes the list view.
                    var list = _server.Sessions.ToList();
                    for (int i = 0; i < list.Count; i++)
                    {
                        AddUser(list[i]);
                    }

                }
                
            }
        }

        #endregion

        #region IConnectedUsers


        /// <summary>
        /// Invoke is synchronous, so the calling server thread waits until the row exists.
        /// </summary>
        void IConnectedUsers.UserConnected(BRAROTIASession session)
        {
            if (UsersList.InvokeRequired)
            {
                UsersList.Invoke(new System.Windows.Forms.MethodInvoker(() => AddUser(session)));
            }
            else
            {
                AddUser(session);
            }
        }

        private void AddUser(BRAROTIASession session)
        {
            UsersList.ShowItemToolTips = true;
            // Items.Add gives the row image 0 at first; the device-type image replaces it below.
            ListViewItem newItem =  UsersList.Items.Add(session.UserName, 0);
            newItem.ToolTipText = "On " + session.Connection.Request.ClientCapabilities.DeviceType.ToString() 
                + "\n" + session.Connection.Request.ClientCapabilities.OperatingSystem.ToString() 
                + " " + session.Connection.Request.ClientCapabilities.OsVersion.ToString() + "\n"
                + session.Connection.Request.ClientCapabilities.Browser.ToString() + " "
                + session.Connection.Request.ClientCapabilities.BrowserVersion 
                + "\n" + session.Connection.Request.ClientCapabilities.Engine.ToString() + "\n";
            
            
            
            // RemoveUser, FindSessionItemIndex, the timer, DisconnectBtn_Click and
            // PermissionsBtn_Click all find the session again through this Tag.
            newItem.Tag = session;
            newItem.SubItems.Add(session.IPAddress);
            // The uptime cell is filled on each timer tick. The transfer cell stays empty, so the
            // draw handler paints it the default way until UpdateUser writes a percentage into it.
            newItem.SubItems.Add("");
            newItem.SubItems.Add("");

            // The numeric value of DeviceType is used directly as an index into imageList1, which
            // holds three images, indexes 0 to 2.
            newItem.ImageIndex = (int)session.Connection.Request.ClientCapabilities.DeviceType;

        }

        void IConnectedUsers.UserDisconnect(BRAROTIASession session)
        {
            if (UsersList.InvokeRequired)
            {
                UsersList.Invoke(new System.Windows.Forms.MethodInvoker(() => RemoveUser(session)));
            }
            else
            {
                RemoveUser(session);
            }
        }

        private void RemoveUser(BRAROTIASession session)
        {
            // Tags are compared by reference. The matches are copied to a list before any row is
            // removed, so Items is not changed while it is being enumerated. Every row holding
            // this session goes, and an unknown session removes nothing.
            var removeList = UsersList.Items.Cast<ListViewItem>().Where((ListViewItem i) => i.Tag == session).ToList();
            foreach (var item in removeList)
            {
                UsersList.Items.Remove(item);
            }
        }

        void IConnectedUsers.UpdateUser(BRAROTIASession session)
        {
            if (UsersList.InvokeRequired)
            {
                UsersList.Invoke(new System.Windows.Forms.MethodInvoker(() => 
                {
                    ListViewItem lvi = FindSessionItem(session);
                    // The draw handler reads this text back with Convert.ToInt16, so it has to be
                    // a whole number that fits a short.
                    lvi.SubItems[3].Text = session.IO.CompletedPercentage.ToString();
                }));
            }
        }

        protected ListViewItem FindSessionItem(BRAROTIASession session)
        {
            int index = FindSessionItemIndex(session);
            if (index != -1)
            {
                return UsersList.Items[index];
            }

            return null;
        }

        protected int FindSessionItemIndex(BRAROTIASession session)
        {
            // This is a linear scan by reference on Tag. It returns the first matching index, or
            // -1 when nothing matches, and FindSessionItem turns that -1 into null.
            for (int i = 0; i<UsersList.Items.Count; i++)
            {
                ListViewItem lvi = UsersList.Items[i];
                if (lvi.Tag == session)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion

        /// <summary>
        /// Check boxes mirror the selection. For example, if row A is checked and row B is
        /// selected, afterwards only B is checked.
        /// </summary>
        private void UsersList_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in UsersList.CheckedItems)
            {
                item.Checked = false;
            }

            foreach (ListViewItem item in UsersList.SelectedItems)
            {
                item.Checked = true;
            }

          

        }

        private void DisconnectBtn_Click(object sender, EventArgs e)
        {
            // The selected rows are copied before the loop. Each row's session is passed to
            // Server.CloseSession, and no row is removed here.
            var items = UsersList.Items.Cast<ListViewItem>().Where((ListViewItem i) => i.Selected).ToList();
            foreach (var item in items)
            {

                Server.CloseSession(item.Tag as BRAROTIASession);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // A disposed panel takes no more callbacks from a server that keeps running.
            if (disposing && _server != null) ((IConnectable)_server).Remove(this);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.PermissionsBtn = new System.Windows.Forms.Button();
            this.DisconnectBtn = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.UsersList = new BRAROTIA.Winforms.HSListView();
            this.UsersList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList1.Images.AddRange(new Image[] { new Bitmap(16, 16), new Bitmap(16, 16), new Bitmap(16, 16) });
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Tablet_small.png");
            this.imageList1.Images.SetKeyName(1, "Mobile_small.png");
            this.imageList1.Images.SetKeyName(2, "desktop_small.png");
            this.UsersList.SmallImageList = this.imageList1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.PermissionsBtn);
            this.panel1.Controls.Add(this.DisconnectBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, -21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(0, 23);
            this.panel1.TabIndex = 1;
            // 
            // PermissionsBtn
            // 
            this.PermissionsBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.PermissionsBtn.Location = new System.Drawing.Point(75, 0);
            this.PermissionsBtn.Name = "PermissionsBtn";
            this.PermissionsBtn.Size = new System.Drawing.Size(75, 21);
            this.PermissionsBtn.TabIndex = 1;
            this.PermissionsBtn.Text = "Permissions";
            this.PermissionsBtn.UseVisualStyleBackColor = true;
            this.PermissionsBtn.Click += new System.EventHandler(this.PermissionsBtn_Click);
            // 
            // DisconnectBtn
            // 
            this.DisconnectBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.DisconnectBtn.Location = new System.Drawing.Point(0, 0);
            this.DisconnectBtn.Name = "DisconnectBtn";
            this.DisconnectBtn.Size = new System.Drawing.Size(75, 21);
            this.DisconnectBtn.TabIndex = 0;
            this.DisconnectBtn.Text = "Disconnect";
            this.DisconnectBtn.UseVisualStyleBackColor = true;
            this.DisconnectBtn.Click += new System.EventHandler(this.DisconnectBtn_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UsersList
            // 
            this.UsersList.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.UsersList.CheckBoxes = true;
            this.UsersList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.UsersList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UsersList.FullRowSelect = true;
            this.UsersList.HideSelection = false;
            this.UsersList.HoverSelection = true;
            this.UsersList.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.UsersList.Location = new System.Drawing.Point(0, 0);
            this.UsersList.Name = "UsersList";
            this.UsersList.OwnerDraw = true;
            this.UsersList.Size = new System.Drawing.Size(0, 0);
            this.UsersList.TabIndex = 0;
            this.UsersList.UseCompatibleStateImageBehavior = false;
            this.UsersList.View = System.Windows.Forms.View.Details;
            this.UsersList.SelectedIndexChanged += new System.EventHandler(this.UsersList_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "User Name";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "IP Adresss";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Up Time";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Transfers";
            this.columnHeader4.Width = 100;
            // 
            // ConnectedUsersPanel
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.UsersList);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public ImageList imageList1 { get; set; }

      


        internal void ListViewSubItemDraw(object sender,
            DrawListViewSubItemEventArgs e)
        {
                // The bar is filled in proportion to the percentage, inside a 2-pixel inset. With
                // a cell 100 wide and text "40", 100 × 0.40 = 40, which after rounding minus 4
                // gives a 36-pixel fill. The black outline is always width − 4, here 96.
                if (e.ColumnIndex == 3 && !string.IsNullOrEmpty(e.SubItem.Text))
                {
                    e.Graphics.FillRectangle(Brushes.Blue,
                        new Rectangle(e.SubItem.Bounds.Left + 2, e.SubItem.Bounds.Top + 2, (int)(Math.Round(e.SubItem.Bounds.Width * (Convert.ToInt16(e.SubItem.Text) * 0.01)) - 4), e.SubItem.Bounds.Height - 4));
                e.Graphics.DrawRectangle(Pens.Black, new Rectangle(e.SubItem.Bounds.Left + 2, e.SubItem.Bounds.Top + 2, e.SubItem.Bounds.Width - 4, e.SubItem.Bounds.Height - 4));
                    
                }
                else
                {
                    // Every other column, and a transfer cell with empty text, is painted by the
                    // list itself.
                    e.DrawDefault = true;
                }
        }

        internal void ListViewItemDraw(object sender,
            DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawText();
            e.DrawFocusRectangle();
        }

        internal void ListViewHeaderDraw(object sender,
            DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// A Windows Forms Timer ticks on the UI thread, so rows are changed here without Invoke.
        /// Interval is never set, so the default 100 ms applies.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            foreach (ListViewItem item in UsersList.Items)
            {
                // Runs on each timer tick and refreshes uptime for every row; each Tag must be an
                // BRAROTIASession.
                item.SubItems[2].Text = (item.Tag as BRAROTIASession).UptimeString;
            }
        }

        private void PermissionsBtn_Click(object sender, EventArgs e)
        {
            var items = UsersList.Items.Cast<ListViewItem>().Where((ListViewItem i) => i.Selected).ToList();
            PermissionRequestDlg dlg;
            foreach (var item in items)
            {
                dlg = new PermissionRequestDlg();
                // Each selected row opens its own dialog, passing "*" as the screen name and the
                // session's current Client.Permissions.
                dlg.SetValues(item.Tag as BRAROTIASession, "*", (item.Tag as BRAROTIASession).Client.Permissions, "Permissions for {0} on {1}", true);
                dlg.Show();
            }
        }
    }
}
