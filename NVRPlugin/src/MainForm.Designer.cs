namespace NVRPlugin
{
    partial class MainForm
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
            this.lvDevice = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colModel = new System.Windows.Forms.ColumnHeader();
            this.colIp = new System.Windows.Forms.ColumnHeader();
            this.colPort = new System.Windows.Forms.ColumnHeader();
            this.colMac = new System.Windows.Forms.ColumnHeader();
            this.colManufacture = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDeny = new System.Windows.Forms.Button();
            this.chkBonjour = new System.Windows.Forms.CheckBox();
            this.lbNetwork = new System.Windows.Forms.Label();
            this.lbNvr = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lvDevice
            // 
            this.lvDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colModel,
            this.colIp,
            this.colPort,
            this.colMac,
            this.colManufacture,
            this.colState});
            this.lvDevice.FullRowSelect = true;
            this.lvDevice.HideSelection = false;
            this.lvDevice.Location = new System.Drawing.Point(12, 12);
            this.lvDevice.MultiSelect = false;
            this.lvDevice.Name = "lvDevice";
            this.lvDevice.Size = new System.Drawing.Size(600, 260);
            this.lvDevice.TabIndex = 0;
            this.lvDevice.UseCompatibleStateImageBehavior = false;
            this.lvDevice.View = System.Windows.Forms.View.Details;
            this.colType.Text = "Type";
            this.colType.Width = 60;
            this.colModel.Text = "Model";
            this.colModel.Width = 100;
            this.colIp.Text = "IP";
            this.colIp.Width = 90;
            this.colPort.Text = "Port";
            this.colPort.Width = 50;
            this.colMac.Text = "MAC";
            this.colMac.Width = 120;
            this.colManufacture.Text = "Manufacturer";
            this.colManufacture.Width = 90;
            this.colState.Text = "State";
            this.colState.Width = 86;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(12, 280);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(80, 25);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(98, 280);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 25);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDeny
            // 
            this.btnDeny.Location = new System.Drawing.Point(184, 280);
            this.btnDeny.Name = "btnDeny";
            this.btnDeny.Size = new System.Drawing.Size(80, 25);
            this.btnDeny.TabIndex = 3;
            this.btnDeny.Text = "Deny";
            this.btnDeny.Click += new System.EventHandler(this.btnDeny_Click);
            // 
            // chkBonjour
            // 
            this.chkBonjour.Location = new System.Drawing.Point(280, 280);
            this.chkBonjour.Name = "chkBonjour";
            this.chkBonjour.Size = new System.Drawing.Size(100, 25);
            this.chkBonjour.TabIndex = 4;
            this.chkBonjour.Text = "Bonjour";
            // 
            // lbNetwork
            // 
            this.lbNetwork.Location = new System.Drawing.Point(12, 312);
            this.lbNetwork.Name = "lbNetwork";
            this.lbNetwork.Size = new System.Drawing.Size(600, 18);
            // 
            // lbNvr
            // 
            this.lbNvr.Location = new System.Drawing.Point(12, 332);
            this.lbNvr.Name = "lbNvr";
            this.lbNvr.Size = new System.Drawing.Size(600, 18);
            // 
            // lbStatus
            // 
            this.lbStatus.Location = new System.Drawing.Point(12, 352);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(600, 18);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(624, 378);
            this.Controls.Add(this.lvDevice);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDeny);
            this.Controls.Add(this.chkBonjour);
            this.Controls.Add(this.lbNetwork);
            this.Controls.Add(this.lbNvr);
            this.Controls.Add(this.lbStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "NVRPlugin";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvDevice;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colModel;
        private System.Windows.Forms.ColumnHeader colIp;
        private System.Windows.Forms.ColumnHeader colPort;
        private System.Windows.Forms.ColumnHeader colMac;
        private System.Windows.Forms.ColumnHeader colManufacture;
        private System.Windows.Forms.ColumnHeader colState;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDeny;
        private System.Windows.Forms.CheckBox chkBonjour;
        private System.Windows.Forms.Label lbNetwork;
        private System.Windows.Forms.Label lbNvr;
        private System.Windows.Forms.Label lbStatus;
    }
}
