/*
 * Lists file transfers, one row per IO object with that IO kept in the row's Tag, and shows each
 * transfer's state and percentage. Setting Server registers the panel with the server through
 * IConnectable. The server's IIOProgress callbacks AddIO, UpdateIO(IO) and RemoveIO are moved onto
 * the form's thread and then add, rewrite or remove rows, matched by reference on Tag. Of all the
 * callbacks, only these IO-typed ones change the list. The Cancel and Cleanup buttons pass work
 * back to the server through CancelIO and CleanupIO.
 */
using BRAROTIA.BraveNor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRAROTIA.Common;

namespace BRAROTIA.Winforms
{
    [DesignTimeVisible(true)]
    public class IOProgressPanel : Control, IConnectedUsers, IIOProgress, IHScopeBase
    {
        #region Properties
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HSListView IOList { get; set; }

        private BraveNorServer _server;
        private Button CancelBtn;
        private Button CleanBtn;
        protected ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private IContainer components;
        private Panel panel1;
        private ImageList imageList1;


        public IOProgressPanel()
        {
            InitializeComponent();

            // Columns are bound by position. AddAnIO fills them in this order, UpdateIO writes to
            // indexes 2 and 3, and the draw handler turns column 3 into a bar.
            this.FileName = IOList.Columns[0];
            this.UserInfo = IOList.Columns[1];
            this.Progress = IOList.Columns[2];
            this.Percentage = IOList.Columns[3];


            this.CancelButton = CancelBtn;
            this.CleanupButton = CleanBtn;

            IOList.DrawSubItem += new DrawListViewSubItemEventHandler(this.ListViewSubItemDraw);
            IOList.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.ListViewHeaderDraw);

            ListViewHelper.EnableDoubleBuffer(IOList);
        }

        public ColumnHeader FileName { get; set; }
        public ColumnHeader UserInfo { get; set; }
        public ColumnHeader Progress { get; set; }
        public ColumnHeader Percentage { get; set; }
        public Panel BottomPanel { get; set; }
        public Button CancelButton { get; set; }
        public Button CleanupButton { get; set; }

        public BraveNorServer Server
        {
            get
            {
                return _server;
            }
            set
            {
                // Changing the server does not clear or reload rows; rows are only created by
                // AddIO callbacks.
                if (_server != null) ((IConnectable)_server).Remove(this);
                (value as IConnectable)?.Add(this);
                _server = value;
            }
        }

        #endregion

        #region IConnectedUsers

        void IConnectedUsers.UserConnected(BRAROTIASession session)
        {

        }

        void IConnectedUsers.UserDisconnect(BRAROTIASession session)
        {

        }

        void IConnectedUsers.UpdateUser(BRAROTIASession session)
        {
            UpdateIO(session);
        }

        #endregion

        #region IIOProgress

        void IIOProgress.UpdateIO(IOProgressContext progressContext)
        {

        }

        void IIOProgress.UpdateIO(BRAROTIASession session)
        {
            UpdateIO(session);
        }

        /// <summary>
        /// The server calls these on its threads. They marshal through the form: under Mono the
        /// list of a panel never shown answers InvokeRequired false from any thread.
        /// </summary>
        void IIOProgress.UpdateIO(IO io)
        {
            // FindForm returns null while the panel has no parent form, so these callbacks need
            // the panel to be placed on a form.
            if (FindForm().InvokeRequired)
            {
                FindForm().Invoke(new System.Windows.Forms.MethodInvoker(() => UpdateIO(io)));
            }
            else
            {
                UpdateIO(io);
            }
        }

        private void UpdateIO(IO io)
        {
            // The row is found by reference on Tag, and lvi is used without a null check below.
            ListViewItem lvi = FindIOItem(io);
            lvi.Tag = io;
            // Each state becomes status text in the "Completed" column. A state not listed here
            // leaves the previous text in place.
            switch (io.State)
            {
                case IOState.Started:
                    lvi.SubItems[2].Text = Utility.BytesToSize(io.Position) + "/" + Utility.BytesToSize(io.FileMetaData.Size);
                    break;
                case IOState.Request:
                    lvi.SubItems[2].Text = "Requested";
                    break;
                case IOState.Pending:
                    lvi.SubItems[2].Text = "Pending";
                    break;
                case IOState.Cancelled:
                    lvi.SubItems[2].Text = "Cancelled";
                    break;
                case IOState.Failed:
                    lvi.SubItems[2].Text = "Failed: " + io.FailReason;
                    break;
                case IOState.Done:
                    lvi.SubItems[2].Text = "Done";
                    break;

            }

            // The draw handler parses this text with Convert.ToInt16, so it has to be a whole
            // number that fits a short.
            lvi.SubItems[3].Text = io.CompletedPercentage.ToString();
        }

        void IIOProgress.AddIO(IO io)
        {
            if (FindForm().InvokeRequired)
            {
                FindForm().Invoke(new System.Windows.Forms.MethodInvoker(() => AddAnIO(io)));
            }
            else
            {
                AddAnIO(io);
            }
        }

        private void AddAnIO(IO io)
        {
            // The file name becomes the column 0 text.
            ListViewItem newItem = IOList.Items.Add(io.FileMetaData.Name);
            // The transfer direction chooses between the two image-list entries, 0 for Upload and
            // 1 for any other direction.
            if (io.Direction == IODirection.Upload)
            {
                newItem.ImageIndex = 0;
            }
            else
            {
                newItem.ImageIndex = 1;
            }
            
            newItem.Tag = io;
            // The user column joins the user name and the IP address with a space.
            newItem.SubItems.Add(io.Session.UserName + " " + io.Session.IPAddress);
            newItem.SubItems.Add(io.State.ToString());
            // The percentage starts at "0", so the draw handler takes the bar path from the first
            // paint.
            newItem.SubItems.Add("0");

            // A width of -2 makes a ListView column size to its header and, as the last column,
            // stretch over the remaining width. It is reapplied after each row change.
            this.columnHeader4.Width = -2;
        }

        private void RemoveAnIO(IO io)
        {
            for (int i = 0; i < IOList.Items.Count; i++)
            {                
                ListViewItem item = IOList.Items[i];
                if (item.Tag == io)
                {
                    IOList.Items.RemoveAt(i);
                }
            }

            this.columnHeader4.Width = -2;

        }

        void IIOProgress.RemoveIO(IO io)
        {
            if (FindForm().InvokeRequired)
            {
                FindForm().Invoke(new System.Windows.Forms.MethodInvoker(() => RemoveAnIO(io)));
            }
            else
            {
                RemoveAnIO(io);
            }
        }

        #endregion

        public void Close()
        {

        }

        private void UpdateIO(BRAROTIASession session)
        {

        }
        protected ListViewItem FindIOItem(IO io)
        {
            int index = FindIOItemIndex(io);
            if (index != -1)
            {
                return IOList.Items[index];
            }

            return null;
        }

        /// <summary>
        /// This is a linear scan comparing Tag by reference. It returns the first match, or -1,
        /// which FindIOItem turns into null.
        /// </summary>
        protected int FindIOItemIndex(IO io)
        {
            for (int i = 0; i < IOList.Items.Count; i++)
            {
                ListViewItem lvi = IOList.Items[i];
                if (lvi.Tag == io)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Check boxes mirror the selection, so the checked rows that CancelBtn_Click acts on are
        /// the ones the user has selected.
        /// </summary>
        private void IOList_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in IOList.CheckedItems)
            {
                item.Checked = false;
            }

            foreach (ListViewItem item in IOList.SelectedItems)
            {
                item.Checked = true;
            }
        }

        /// <summary>
        /// Each checked row's Tag is cast directly to IO and passed to Server.CancelIO. The row
        /// itself changes only when the server calls back.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in IOList.Items)
            {
                if (item.Checked)
                {
                    Server.CancelIO((IO) item.Tag);
                }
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.CleanBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.IOList = new BRAROTIA.Winforms.HSListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.CleanBtn);
            this.panel1.Controls.Add(this.CancelBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, -21);
            this.panel1.Name = "panel1";
            // 22 high: under Mono the docked buttons draw no caption at 21.
            this.panel1.Size = new System.Drawing.Size(0, 22);
            this.panel1.TabIndex = 1;
            // 
            // CleanBtn
            // 
            this.CleanBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.CleanBtn.Location = new System.Drawing.Point(75, 0);
            this.CleanBtn.Name = "CleanBtn";
            this.CleanBtn.Size = new System.Drawing.Size(75, 21);
            this.CleanBtn.TabIndex = 2;
            this.CleanBtn.Text = "Cleanup";
            this.CleanBtn.UseVisualStyleBackColor = true;
            this.CleanBtn.Click += new System.EventHandler(this.CleanBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.CancelBtn.Location = new System.Drawing.Point(0, 0);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 21);
            this.CancelBtn.TabIndex = 0;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // imageList1
            // 
            this.imageList1.Images.AddRange(new Image[] { new Bitmap(16, 16), new Bitmap(16, 16) });
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Download.png");
            this.imageList1.Images.SetKeyName(1, "Upload.png");
            // 
            // IOList
            // 
            this.IOList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.IOList.CheckBoxes = true;
            this.IOList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.IOList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IOList.ForeColor = System.Drawing.SystemColors.WindowText;
            this.IOList.FullRowSelect = true;
            this.IOList.HideSelection = false;
            this.IOList.LabelWrap = false;
            this.IOList.Location = new System.Drawing.Point(0, 0);
            this.IOList.Name = "IOList";
            this.IOList.OwnerDraw = true;
            this.IOList.Size = new System.Drawing.Size(0, 0);
            this.IOList.SmallImageList = this.imageList1;
            this.IOList.TabIndex = 0;
            this.IOList.UseCompatibleStateImageBehavior = false;
            this.IOList.View = System.Windows.Forms.View.Details;
            this.IOList.SelectedIndexChanged += new System.EventHandler(this.IOList_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "FileName";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "User";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Completed";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "%";
            this.columnHeader4.Width = 80;
            // 
            // IOProgressPanel
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.IOList);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The background is cleared before the bar is drawn. With a cell 80 wide and text "50",
        /// the fill is 80 × 0.50 = 40, minus 4 gives 36 pixels, inside a 76-pixel outline.
        /// </summary>
        internal void ListViewSubItemDraw(object sender,
            DrawListViewSubItemEventArgs e)
        {
            e.DrawBackground();
               if (e.ColumnIndex == 3  && !string.IsNullOrEmpty(e.SubItem.Text))
                {
                    e.Graphics.FillRectangle(Brushes.Blue,
                        new Rectangle(e.SubItem.Bounds.Left + 2, e.SubItem.Bounds.Top + 2, (int) (Math.Round(e.SubItem.Bounds.Width * (Convert.ToInt16(e.SubItem.Text)*0.01)) - 4), e.SubItem.Bounds.Height - 4));

                e.Graphics.DrawRectangle(Pens.Black, new Rectangle(e.SubItem.Bounds.Left + 2, e.SubItem.Bounds.Top + 2, e.SubItem.Bounds.Width - 4, e.SubItem.Bounds.Height - 4));
                }
                else
                {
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
        /// The panel removes no rows here itself; rows leave the list only through RemoveIO.
        /// </summary>
        private void CleanBtn_Click(object sender, EventArgs e)
        {
            Server.CleanupIO();
        }
    }
}
