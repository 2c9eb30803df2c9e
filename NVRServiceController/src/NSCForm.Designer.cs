namespace NVRServiceController
{
    partial class NSCForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NSCForm));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.runNVRLiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.opentoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lbLoginStatus = new System.Windows.Forms.Label();
            this.btnLogin = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.chkWatchDog = new System.Windows.Forms.CheckBox();
            this.lbMedia = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lbStartClient = new System.Windows.Forms.Label();
            this.lbStopMedia = new System.Windows.Forms.Label();
            this.lbStopNVR = new System.Windows.Forms.Label();
            this.lbStartMedia = new System.Windows.Forms.Label();
            this.lbStartNVR = new System.Windows.Forms.Label();
            this.btnRunLive = new System.Windows.Forms.Button();
            this.btnStopMedia = new System.Windows.Forms.Button();
            this.btnStartMedia = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.lvConnectedList = new System.Windows.Forms.ListView();
            this.chSocketIdx = new System.Windows.Forms.ColumnHeader();
            this.chIPAddress = new System.Windows.Forms.ColumnHeader();
            this.chUserID = new System.Windows.Forms.ColumnHeader();
            this.chProcessName = new System.Windows.Forms.ColumnHeader();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.lbEnableIP = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.tbServerIP = new System.Windows.Forms.TextBox();
            this.tbNVRPort = new System.Windows.Forms.TextBox();
            this.panelAppView = new System.Windows.Forms.Panel();
            this.cbUpdatePeriod = new System.Windows.Forms.ComboBox();
            this.cbAutoLogout = new System.Windows.Forms.ComboBox();
            this.labelViewApp = new System.Windows.Forms.Label();
            this.lbServerIP = new System.Windows.Forms.Label();
            this.lbUpdatePeriod = new System.Windows.Forms.Label();
            this.lbServerPort = new System.Windows.Forms.Label();
            this.lbAutoLogout = new System.Windows.Forms.Label();
            this.lbCopyright = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.timer_1sec = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.columnHeader1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.skinningManager1 = new SkinFramework.SkinningManager();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "NVR Service Controller";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.runNVRLiveToolStripMenuItem,
            this.toolStripSeparator2,
            this.opentoolStripMenuItem,
            this.infoToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(149, 104);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(145, 6);
            // 
            // runNVRLiveToolStripMenuItem
            // 
            this.runNVRLiveToolStripMenuItem.Name = "runNVRLiveToolStripMenuItem";
            this.runNVRLiveToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.runNVRLiveToolStripMenuItem.Text = "Run NVR Live";
            this.runNVRLiveToolStripMenuItem.Click += new System.EventHandler(this.btnRunLive_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(145, 6);
            // 
            // opentoolStripMenuItem
            // 
            this.opentoolStripMenuItem.Name = "opentoolStripMenuItem";
            this.opentoolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.opentoolStripMenuItem.Text = "Open";
            this.opentoolStripMenuItem.Click += new System.EventHandler(this.opentoolStripMenuItem_Click);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.infoToolStripMenuItem.Text = "Setup";
            this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Location = new System.Drawing.Point(13, 39);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(527, 406);
            this.tabControl1.TabIndex = 7;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.tabPage1.Controls.Add(this.lbLoginStatus);
            this.tabPage1.Controls.Add(this.btnLogin);
            this.tabPage1.Controls.Add(this.chkWatchDog);
            this.tabPage1.Controls.Add(this.lbMedia);
            this.tabPage1.Controls.Add(this.lbStatus);
            this.tabPage1.Controls.Add(this.lbStartClient);
            this.tabPage1.Controls.Add(this.lbStopMedia);
            this.tabPage1.Controls.Add(this.lbStopNVR);
            this.tabPage1.Controls.Add(this.lbStartMedia);
            this.tabPage1.Controls.Add(this.lbStartNVR);
            this.tabPage1.Controls.Add(this.btnRunLive);
            this.tabPage1.Controls.Add(this.btnStopMedia);
            this.tabPage1.Controls.Add(this.btnStartMedia);
            this.tabPage1.Controls.Add(this.btnStop);
            this.tabPage1.Controls.Add(this.btnStart);
            this.tabPage1.ImageIndex = 0;
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(519, 379);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "NVR Control";
            // 
            // lbLoginStatus
            // 
            this.lbLoginStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbLoginStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbLoginStatus.ForeColor = System.Drawing.Color.White;
            this.lbLoginStatus.Location = new System.Drawing.Point(20, 316);
            this.lbLoginStatus.Name = "lbLoginStatus";
            this.lbLoginStatus.Size = new System.Drawing.Size(369, 23);
            this.lbLoginStatus.TabIndex = 13;
            this.lbLoginStatus.Text = "You have to login user.";
            this.lbLoginStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnLogin
            // 
            this.btnLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogin.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLogin.ImageIndex = 4;
            this.btnLogin.ImageList = this.imageList1;
            this.btnLogin.Location = new System.Drawing.Point(395, 304);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(107, 46);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // imageList1
            // 
            this.imageList1.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageList1.ImageStrip")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "start_disable.png");
            this.imageList1.Images.SetKeyName(1, "start_enable.png");
            this.imageList1.Images.SetKeyName(2, "stop_disable.png");
            this.imageList1.Images.SetKeyName(3, "stop_enable.png");
            this.imageList1.Images.SetKeyName(4, "Login.png");
            this.imageList1.Images.SetKeyName(5, "Logout.png");
            this.imageList1.Images.SetKeyName(6, "cameras.png");
            this.imageList1.Images.SetKeyName(7, "servers.png");
            this.imageList1.Images.SetKeyName(8, "setup.png");
            this.imageList1.Images.SetKeyName(9, "verinfo.png");
            this.imageList1.Images.SetKeyName(10, "btnPlay.Image.png");
            this.imageList1.Images.SetKeyName(11, "btnStop2.Image.png");
            this.imageList1.Images.SetKeyName(12, "btnStop.Image.png");
            // 
            // chkWatchDog
            // 
            this.chkWatchDog.AutoSize = true;
            this.chkWatchDog.BackColor = System.Drawing.Color.Transparent;
            this.chkWatchDog.Checked = true;
            this.chkWatchDog.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkWatchDog.ForeColor = System.Drawing.Color.White;
            this.chkWatchDog.Location = new System.Drawing.Point(22, 274);
            this.chkWatchDog.Name = "chkWatchDog";
            this.chkWatchDog.Size = new System.Drawing.Size(151, 16);
            this.chkWatchDog.TabIndex = 11;
            this.chkWatchDog.Text = "Use Service Watchdog";
            this.chkWatchDog.UseVisualStyleBackColor = false;
            this.chkWatchDog.Click += new System.EventHandler(this.chkWatchDog_Click);
            this.chkWatchDog.CheckedChanged += new System.EventHandler(this.chkWatchDog_CheckedChanged);
            // 
            // lbMedia
            // 
            this.lbMedia.AutoSize = true;
            this.lbMedia.BackColor = System.Drawing.Color.Transparent;
            this.lbMedia.ForeColor = System.Drawing.Color.Yellow;
            this.lbMedia.Location = new System.Drawing.Point(369, 183);
            this.lbMedia.Name = "lbMedia";
            this.lbMedia.Size = new System.Drawing.Size(79, 12);
            this.lbMedia.TabIndex = 9;
            this.lbMedia.Text = "Media Status";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.ForeColor = System.Drawing.Color.Yellow;
            this.lbStatus.Location = new System.Drawing.Point(104, 160);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(69, 12);
            this.lbStatus.TabIndex = 9;
            this.lbStatus.Text = "NVR Status";
            // 
            // lbStartClient
            // 
            this.lbStartClient.AutoSize = true;
            this.lbStartClient.BackColor = System.Drawing.Color.Transparent;
            this.lbStartClient.ForeColor = System.Drawing.Color.White;
            this.lbStartClient.Location = new System.Drawing.Point(104, 223);
            this.lbStartClient.Name = "lbStartClient";
            this.lbStartClient.Size = new System.Drawing.Size(88, 12);
            this.lbStartClient.TabIndex = 7;
            this.lbStartClient.Text = "Run NVRClient";
            // 
            // lbStopMedia
            // 
            this.lbStopMedia.AutoSize = true;
            this.lbStopMedia.BackColor = System.Drawing.Color.Transparent;
            this.lbStopMedia.ForeColor = System.Drawing.Color.White;
            this.lbStopMedia.Location = new System.Drawing.Point(366, 155);
            this.lbStopMedia.Name = "lbStopMedia";
            this.lbStopMedia.Size = new System.Drawing.Size(115, 12);
            this.lbStopMedia.TabIndex = 8;
            this.lbStopMedia.Text = "Stop Media Service";
            // 
            // lbStopNVR
            // 
            this.lbStopNVR.AutoSize = true;
            this.lbStopNVR.BackColor = System.Drawing.Color.Transparent;
            this.lbStopNVR.ForeColor = System.Drawing.Color.White;
            this.lbStopNVR.Location = new System.Drawing.Point(101, 103);
            this.lbStopNVR.Name = "lbStopNVR";
            this.lbStopNVR.Size = new System.Drawing.Size(105, 12);
            this.lbStopNVR.TabIndex = 8;
            this.lbStopNVR.Text = "Stop NVR Service";
            // 
            // lbStartMedia
            // 
            this.lbStartMedia.AutoSize = true;
            this.lbStartMedia.BackColor = System.Drawing.Color.Transparent;
            this.lbStartMedia.ForeColor = System.Drawing.Color.White;
            this.lbStartMedia.Location = new System.Drawing.Point(366, 126);
            this.lbStartMedia.Name = "lbStartMedia";
            this.lbStartMedia.Size = new System.Drawing.Size(115, 12);
            this.lbStartMedia.TabIndex = 6;
            this.lbStartMedia.Text = "Start Media Service";
            // 
            // lbStartNVR
            // 
            this.lbStartNVR.AutoSize = true;
            this.lbStartNVR.BackColor = System.Drawing.Color.Transparent;
            this.lbStartNVR.ForeColor = System.Drawing.Color.White;
            this.lbStartNVR.Location = new System.Drawing.Point(101, 38);
            this.lbStartNVR.Name = "lbStartNVR";
            this.lbStartNVR.Size = new System.Drawing.Size(105, 12);
            this.lbStartNVR.TabIndex = 6;
            this.lbStartNVR.Text = "Start NVR Service";
            // 
            // btnRunLive
            // 
            this.btnRunLive.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRunLive.ImageIndex = 1;
            this.btnRunLive.ImageList = this.imageList1;
            this.btnRunLive.Location = new System.Drawing.Point(20, 205);
            this.btnRunLive.Name = "btnRunLive";
            this.btnRunLive.Size = new System.Drawing.Size(75, 48);
            this.btnRunLive.TabIndex = 4;
            this.btnRunLive.Text = "Run";
            this.btnRunLive.UseVisualStyleBackColor = true;
            this.btnRunLive.Click += new System.EventHandler(this.btnRunLive_Click);
            // 
            // btnStopMedia
            // 
            this.btnStopMedia.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStopMedia.ImageIndex = 3;
            this.btnStopMedia.ImageList = this.imageList1;
            this.btnStopMedia.Location = new System.Drawing.Point(285, 149);
            this.btnStopMedia.Name = "btnStopMedia";
            this.btnStopMedia.Size = new System.Drawing.Size(75, 23);
            this.btnStopMedia.TabIndex = 3;
            this.btnStopMedia.Text = "Stop";
            this.btnStopMedia.UseVisualStyleBackColor = true;
            this.btnStopMedia.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnStartMedia
            // 
            this.btnStartMedia.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStartMedia.ImageIndex = 1;
            this.btnStartMedia.ImageList = this.imageList1;
            this.btnStartMedia.Location = new System.Drawing.Point(285, 120);
            this.btnStartMedia.Name = "btnStartMedia";
            this.btnStartMedia.Size = new System.Drawing.Size(75, 23);
            this.btnStartMedia.TabIndex = 2;
            this.btnStartMedia.Text = "Start";
            this.btnStartMedia.UseVisualStyleBackColor = true;
            this.btnStartMedia.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStop.ImageIndex = 3;
            this.btnStop.ImageList = this.imageList1;
            this.btnStop.Location = new System.Drawing.Point(20, 85);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 48);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStart.ImageIndex = 1;
            this.btnStart.ImageList = this.imageList1;
            this.btnStart.Location = new System.Drawing.Point(20, 20);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 48);
            this.btnStart.TabIndex = 0;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.dataGridView1);
            this.tabPage2.ImageIndex = 6;
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(519, 379);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Camera Status";
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(519, 383);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.Resize += new System.EventHandler(this.dataGridView1_Resize);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.tabPage3.Controls.Add(this.lvConnectedList);
            this.tabPage3.ImageIndex = 7;
            this.tabPage3.Location = new System.Drawing.Point(4, 23);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(519, 379);
            this.tabPage3.TabIndex = 3;
            this.tabPage3.Text = "Connection List";
            // 
            // lvConnectedList
            // 
            this.lvConnectedList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvConnectedList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.lvConnectedList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSocketIdx,
            this.chIPAddress,
            this.chUserID,
            this.chProcessName});
            this.lvConnectedList.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvConnectedList.ForeColor = System.Drawing.Color.White;
            this.lvConnectedList.Location = new System.Drawing.Point(1, 1);
            this.lvConnectedList.Name = "lvConnectedList";
            this.lvConnectedList.OwnerDraw = true;
            this.lvConnectedList.Size = new System.Drawing.Size(507, 367);
            this.lvConnectedList.TabIndex = 0;
            this.lvConnectedList.UseCompatibleStateImageBehavior = false;
            this.lvConnectedList.View = System.Windows.Forms.View.Details;
            this.lvConnectedList.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvConnectedList_DrawColumnHeader);
            this.lvConnectedList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvConnectedList_DrawItem);
            this.lvConnectedList.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvConnectedList_DrawSubItem);
            // 
            // chSocketIdx
            // 
            this.chSocketIdx.Text = "Socket Index";
            this.chSocketIdx.Width = 85;
            // 
            // chIPAddress
            // 
            this.chIPAddress.Text = "IP Address";
            this.chIPAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chIPAddress.Width = 139;
            // 
            // chUserID
            // 
            this.chUserID.Text = "User ID";
            this.chUserID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chUserID.Width = 83;
            // 
            // chProcessName
            // 
            this.chProcessName.Text = "ProcessName";
            this.chProcessName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chProcessName.Width = 120;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(91)))), ((int)(((byte)(91)))));
            this.tabPage4.Controls.Add(this.lbEnableIP);
            this.tabPage4.Controls.Add(this.btnConnect);
            this.tabPage4.Controls.Add(this.tbServerIP);
            this.tabPage4.Controls.Add(this.tbNVRPort);
            this.tabPage4.Controls.Add(this.panelAppView);
            this.tabPage4.Controls.Add(this.cbUpdatePeriod);
            this.tabPage4.Controls.Add(this.cbAutoLogout);
            this.tabPage4.Controls.Add(this.labelViewApp);
            this.tabPage4.Controls.Add(this.lbServerIP);
            this.tabPage4.Controls.Add(this.lbUpdatePeriod);
            this.tabPage4.Controls.Add(this.lbServerPort);
            this.tabPage4.Controls.Add(this.lbAutoLogout);
            this.tabPage4.Controls.Add(this.lbCopyright);
            this.tabPage4.Controls.Add(this.lbVersion);
            this.tabPage4.ImageIndex = 8;
            this.tabPage4.Location = new System.Drawing.Point(4, 23);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(519, 379);
            this.tabPage4.TabIndex = 2;
            this.tabPage4.Text = "setup";
            // 
            // lbEnableIP
            // 
            this.lbEnableIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbEnableIP.AutoSize = true;
            this.lbEnableIP.Location = new System.Drawing.Point(3, 359);
            this.lbEnableIP.Name = "lbEnableIP";
            this.lbEnableIP.Size = new System.Drawing.Size(13, 12);
            this.lbEnableIP.TabIndex = 7;
            this.lbEnableIP.Text = "  ";
            this.lbEnableIP.Click += new System.EventHandler(this.lbEnableIP_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(270, 144);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 6;
            this.btnConnect.Text = "연결";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Visible = false;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // tbServerIP
            // 
            this.tbServerIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbServerIP.Location = new System.Drawing.Point(137, 355);
            this.tbServerIP.Name = "tbServerIP";
            this.tbServerIP.Size = new System.Drawing.Size(121, 21);
            this.tbServerIP.TabIndex = 5;
            this.tbServerIP.Text = "127.0.0.1";
            this.tbServerIP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbServerIP.TextChanged += new System.EventHandler(this.tbServerIP_TextChanged);
            // 
            // tbNVRPort
            // 
            this.tbNVRPort.Location = new System.Drawing.Point(137, 146);
            this.tbNVRPort.Name = "tbNVRPort";
            this.tbNVRPort.Size = new System.Drawing.Size(121, 21);
            this.tbNVRPort.TabIndex = 5;
            this.tbNVRPort.Text = "7500";
            this.tbNVRPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbNVRPort.Visible = false;
            // 
            // panelAppView
            // 
            this.panelAppView.Location = new System.Drawing.Point(499, 359);
            this.panelAppView.Name = "panelAppView";
            this.panelAppView.Size = new System.Drawing.Size(20, 20);
            this.panelAppView.TabIndex = 3;
            this.panelAppView.Click += new System.EventHandler(this.panelAppView_Click);
            // 
            // cbUpdatePeriod
            // 
            this.cbUpdatePeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUpdatePeriod.FormattingEnabled = true;
            this.cbUpdatePeriod.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.cbUpdatePeriod.Location = new System.Drawing.Point(137, 181);
            this.cbUpdatePeriod.Name = "cbUpdatePeriod";
            this.cbUpdatePeriod.Size = new System.Drawing.Size(121, 20);
            this.cbUpdatePeriod.TabIndex = 2;
            this.cbUpdatePeriod.SelectedIndexChanged += new System.EventHandler(this.cbUpdatePeriod_SelectedIndexChanged);
            // 
            // cbAutoLogout
            // 
            this.cbAutoLogout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAutoLogout.FormattingEnabled = true;
            this.cbAutoLogout.Location = new System.Drawing.Point(137, 110);
            this.cbAutoLogout.Name = "cbAutoLogout";
            this.cbAutoLogout.Size = new System.Drawing.Size(121, 20);
            this.cbAutoLogout.TabIndex = 2;
            this.cbAutoLogout.SelectedIndexChanged += new System.EventHandler(this.cbAutoLogout_SelectedIndexChanged);
            // 
            // labelViewApp
            // 
            this.labelViewApp.Location = new System.Drawing.Point(0, 0);
            this.labelViewApp.Name = "labelViewApp";
            this.labelViewApp.Size = new System.Drawing.Size(100, 23);
            this.labelViewApp.TabIndex = 4;
            // 
            // lbServerIP
            // 
            this.lbServerIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbServerIP.AutoSize = true;
            this.lbServerIP.BackColor = System.Drawing.Color.Transparent;
            this.lbServerIP.ForeColor = System.Drawing.Color.White;
            this.lbServerIP.Location = new System.Drawing.Point(29, 361);
            this.lbServerIP.Name = "lbServerIP";
            this.lbServerIP.Size = new System.Drawing.Size(89, 12);
            this.lbServerIP.TabIndex = 0;
            this.lbServerIP.Text = "NVR ServerIP :";
            // 
            // lbUpdatePeriod
            // 
            this.lbUpdatePeriod.AutoSize = true;
            this.lbUpdatePeriod.BackColor = System.Drawing.Color.Transparent;
            this.lbUpdatePeriod.ForeColor = System.Drawing.Color.White;
            this.lbUpdatePeriod.Location = new System.Drawing.Point(28, 186);
            this.lbUpdatePeriod.Name = "lbUpdatePeriod";
            this.lbUpdatePeriod.Size = new System.Drawing.Size(107, 12);
            this.lbUpdatePeriod.TabIndex = 0;
            this.lbUpdatePeriod.Text = "업데이트 주기(초):";
            // 
            // lbServerPort
            // 
            this.lbServerPort.AutoSize = true;
            this.lbServerPort.BackColor = System.Drawing.Color.Transparent;
            this.lbServerPort.ForeColor = System.Drawing.Color.White;
            this.lbServerPort.Location = new System.Drawing.Point(29, 153);
            this.lbServerPort.Name = "lbServerPort";
            this.lbServerPort.Size = new System.Drawing.Size(90, 12);
            this.lbServerPort.TabIndex = 0;
            this.lbServerPort.Text = "NVR 연결포트 :";
            this.lbServerPort.Visible = false;
            // 
            // lbAutoLogout
            // 
            this.lbAutoLogout.AutoSize = true;
            this.lbAutoLogout.BackColor = System.Drawing.Color.Transparent;
            this.lbAutoLogout.ForeColor = System.Drawing.Color.White;
            this.lbAutoLogout.Location = new System.Drawing.Point(29, 114);
            this.lbAutoLogout.Name = "lbAutoLogout";
            this.lbAutoLogout.Size = new System.Drawing.Size(89, 12);
            this.lbAutoLogout.TabIndex = 0;
            this.lbAutoLogout.Text = "자동 로그아웃 :";
            // 
            // lbCopyright
            // 
            this.lbCopyright.AutoSize = true;
            this.lbCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lbCopyright.ForeColor = System.Drawing.Color.White;
            this.lbCopyright.Location = new System.Drawing.Point(29, 70);
            this.lbCopyright.Name = "lbCopyright";
            this.lbCopyright.Size = new System.Drawing.Size(142, 12);
            this.lbCopyright.TabIndex = 0;
            this.lbCopyright.Text = "Network Video Recorder";
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.BackColor = System.Drawing.Color.Transparent;
            this.lbVersion.ForeColor = System.Drawing.Color.White;
            this.lbVersion.Location = new System.Drawing.Point(29, 31);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(70, 12);
            this.lbVersion.TabIndex = 0;
            this.lbVersion.Text = "NVR 1.0.0.1";
            // 
            // timer_1sec
            // 
            this.timer_1sec.Interval = 1000;
            this.timer_1sec.Tick += new System.EventHandler(this.timer_1sec_Tick);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel1.Location = new System.Drawing.Point(412, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(128, 32);
            this.panel1.TabIndex = 1;
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Name = "columnHeader1";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Name = "columnHeader2";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Name = "columnHeader3";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Name = "columnHeader4";
            // 
            // columnHeader5
            // 
            this.columnHeader5.Name = "columnHeader5";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Name = "columnHeader6";
            // 
            // skinningManager1
            // 
            this.skinningManager1.DefaultSkin = SkinFramework.DefaultSkin.Office2007Obsidian;
            this.skinningManager1.ParentForm = this;
            // 
            // NSCForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(552, 459);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NSCForm";
            this.Text = "NVRServiceController";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Label lbStartClient;
        private System.Windows.Forms.Label lbStopNVR;
        private System.Windows.Forms.Label lbStartNVR;
        private System.Windows.Forms.Button btnRunLive;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Label lbCopyright;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem runNVRLiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Timer timer_1sec;
        private System.Windows.Forms.Label lbStopMedia;
        private System.Windows.Forms.Label lbStartMedia;
        private System.Windows.Forms.Button btnStopMedia;
        private System.Windows.Forms.Button btnStartMedia;
        private System.Windows.Forms.Label lbMedia;
        private System.Windows.Forms.ToolStripMenuItem opentoolStripMenuItem;
        private System.Windows.Forms.CheckBox chkWatchDog;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label lbLoginStatus;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.ListView lvConnectedList;
        private System.Windows.Forms.ColumnHeader chSocketIdx;
        private System.Windows.Forms.ColumnHeader chIPAddress;
        private System.Windows.Forms.ColumnHeader chUserID;
        private System.Windows.Forms.ColumnHeader chProcessName;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelViewApp;
        private System.Windows.Forms.ComboBox cbAutoLogout;
        private System.Windows.Forms.Label lbAutoLogout;
        private System.Windows.Forms.Panel panelAppView;
        private System.Windows.Forms.TextBox tbNVRPort;
        private System.Windows.Forms.Label lbServerPort;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lbEnableIP;
        private System.Windows.Forms.TextBox tbServerIP;
        private System.Windows.Forms.Label lbServerIP;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHeader1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHeader2;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHeader3;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHeader4;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHeader5;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnHeader6;
        private SkinFramework.SkinningManager skinningManager1;
        private System.Windows.Forms.Label lbUpdatePeriod;
        private System.Windows.Forms.ComboBox cbUpdatePeriod;
    }
}
