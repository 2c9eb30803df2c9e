/*
 * A dialog that adds a Server entry to, or edits one in, a list owned by the caller. The
 * constructor records which node is being edited (null when adding). SetServerList then binds the
 * list, fills the fields from a matching entry and chooses add or edit mode. Load localizes the
 * labels and sets the button text for that mode. btnAdd_Click validates the input, rejects
 * duplicate names and parses the port, then updates the entry or appends a new one to the shared
 * list and closes with OK. SetServerList must run with a non-null list before Add is clicked,
 * because the click reads serverList without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace NVRClient.Server
{
    /// <summary>
    /// Dialog for adding or editing a server entry
    /// </summary>
    public partial class ServerForm : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lbIP;
        private System.Windows.Forms.Label lbPort;
        private System.Windows.Forms.Label lbServerID;
        private System.Windows.Forms.Label lbServerPW;

        private System.Windows.Forms.TextBox tbServerID;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.TextBox tbServerPW;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox ckAutoConnect;

        /// <summary>
        /// The caller's list, changed in place by btnAdd_Click, which updates an existing entry or
        /// appends a new one.
        /// </summary>
        public List<Server> serverList;
        /// <summary>
        /// The entry SetServerList found by name; in edit mode btnAdd_Click writes the new values
        /// into this object.
        /// </summary>
        public Server selServer;
        /// <summary>
        /// True when SetServerList found no entry with the given name; it picks the button label,
        /// the log prefix and whether selServer is the write target.
        /// </summary>
        private bool bAddType;
        /// <summary>
        /// Set to true by btnAdd_Click when a connection field changed; this form never sets it
        /// back to false, so the caller reads it after the dialog closes.
        /// </summary>
        public bool bReconnect = false;

        /// <summary>
        /// Null means add mode. Otherwise it is the name that the edit-mode duplicate check lets
        /// through.
        /// </summary>
        private string m_strNode = null;

        /// <summary>
        /// Releases all resources used by the form
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true on an explicit Dispose call, so the managed components are
            // released only then and not on the finalizer path.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method InitializeComponent is used to initialize usercontrols components.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbName = new System.Windows.Forms.Label();
            this.lbIP = new System.Windows.Forms.Label();
            this.lbPort = new System.Windows.Forms.Label();
            this.lbServerID = new System.Windows.Forms.Label();
            this.lbServerPW = new System.Windows.Forms.Label();
            this.tbServerID = new System.Windows.Forms.TextBox();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.tbServerPW = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.tbName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ckAutoConnect = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new System.Drawing.Point(15, 27);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(39, 12);
            this.lbName.TabIndex = 0;
            this.lbName.Text = "Name";
            // 
            // lbIP
            // 
            this.lbIP.AutoSize = true;
            this.lbIP.Location = new System.Drawing.Point(15, 63);
            this.lbIP.Name = "lbIP";
            this.lbIP.Size = new System.Drawing.Size(92, 12);
            this.lbIP.TabIndex = 0;
            this.lbIP.Text = "IP or Hostname";
            // 
            // lbPort
            // 
            this.lbPort.AutoSize = true;
            this.lbPort.Location = new System.Drawing.Point(15, 90);
            this.lbPort.Name = "lbPort";
            this.lbPort.Size = new System.Drawing.Size(27, 12);
            this.lbPort.TabIndex = 0;
            this.lbPort.Text = "Port";
            // 
            // lbServerID
            // 
            this.lbServerID.AutoSize = true;
            this.lbServerID.Location = new System.Drawing.Point(15, 121);
            this.lbServerID.Name = "lbServerID";
            this.lbServerID.Size = new System.Drawing.Size(64, 12);
            this.lbServerID.TabIndex = 0;
            this.lbServerID.Text = "Server ID :";
            // 
            // lbServerPW
            // 
            this.lbServerPW.AutoSize = true;
            this.lbServerPW.Location = new System.Drawing.Point(15, 155);
            this.lbServerPW.Name = "lbServerPW";
            this.lbServerPW.Size = new System.Drawing.Size(71, 12);
            this.lbServerPW.TabIndex = 0;
            this.lbServerPW.Text = "Server PW :";
            // 
            // tbServerID
            // 
            this.tbServerID.Location = new System.Drawing.Point(121, 118);
            this.tbServerID.MaxLength = 32;
            this.tbServerID.Name = "tbServerID";
            this.tbServerID.Size = new System.Drawing.Size(171, 21);
            this.tbServerID.TabIndex = 4;
            this.tbServerID.Text = "root";
            // 
            // tbPort
            // 
            this.tbPort.Location = new System.Drawing.Point(121, 87);
            this.tbPort.MaxLength = 6;
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new System.Drawing.Size(171, 21);
            this.tbPort.TabIndex = 3;
            this.tbPort.Text = "7500";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(121, 60);
            this.tbIP.MaxLength = 32;
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(171, 21);
            this.tbIP.TabIndex = 2;
            // 
            // tbServerPW
            // 
            this.tbServerPW.Location = new System.Drawing.Point(121, 152);
            this.tbServerPW.MaxLength = 32;
            this.tbServerPW.Name = "tbServerPW";
            this.tbServerPW.PasswordChar = '*';
            this.tbServerPW.Size = new System.Drawing.Size(171, 21);
            this.tbServerPW.TabIndex = 5;
            this.tbServerPW.Text = "admin";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(121, 245);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(121, 24);
            this.tbName.MaxLength = 32;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(171, 21);
            this.tbName.TabIndex = 1;
            this.tbName.Text = "RemoteNVR";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(217, 245); 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ckAutoConnect
            // 
            this.ckAutoConnect.AutoSize = true;
            this.ckAutoConnect.Checked = true;
            this.ckAutoConnect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckAutoConnect.Location = new System.Drawing.Point(17, 206);
            this.ckAutoConnect.Name = "ckAutoConnect";
            this.ckAutoConnect.Size = new System.Drawing.Size(117, 16);
            this.ckAutoConnect.TabIndex = 8;
            this.ckAutoConnect.Text = "Auto Connection";
            this.ckAutoConnect.UseVisualStyleBackColor = true;
            // 
            // ServerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(319, 280);
            this.Controls.Add(this.ckAutoConnect);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.tbIP);
            this.Controls.Add(this.tbServerPW);
            this.Controls.Add(this.tbServerID);
            this.Controls.Add(this.lbServerPW);
            this.Controls.Add(this.lbServerID);
            this.Controls.Add(this.lbPort);
            this.Controls.Add(this.lbIP);
            this.Controls.Add(this.lbName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false; 
            this.Name = "ServerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent; 
            this.Text = "Server List Add/Edit";
            this.TopMost = true;  
            this.Load += new System.EventHandler(this.ServerForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// A null node means adding. Otherwise it names the entry being edited, which is exempt
        /// from the duplicate-name check.
        /// </summary>
        public ServerForm(string strNode)
        {
            m_strNode = strNode;
            InitializeComponent();
        }

        /// <summary>
        /// Both branches return the executable's folder plus the Styles subfolder, so the result
        /// does not depend on whether that folder exists.
        /// </summary>
        public string StylesPath()
        {
            string currentpath = Path.GetDirectoryName(Application.ExecutablePath );
            if ( Directory.Exists( currentpath + "\\Styles") == true )
            {
                return currentpath + "\\Styles\\";
            }

            return currentpath + "\\Styles\\";
        }
     
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Call this before showing the form so that Load sees the final bAddType. A name that is
        /// not found leaves the designer defaults in the fields.
        /// </summary>
        public void SetServerList(List<Server> list, string serverName)
        {
            serverList = list;
            // bAddType keeps its previous value, which is false on a fresh form, so the button
            // shows the edit label.
            if (list == null || serverList == null)
            {
                selServer = null;
                return;
            }

            // This is a linear, case-sensitive lookup. With no match selServer stays null and the
            // else branch below switches to add mode.
            selServer = GetServer(list, serverName);
            if (selServer != null)
            {
                tbName.Text = selServer.Name;
                tbIP.Text = selServer.IP;
                tbPort.Text = selServer.Port.ToString();
                tbServerID.Text = selServer.ServerID;
                tbServerPW.Text = selServer.ServerPW;
                ckAutoConnect.Checked = selServer.bAutoConnect;
                bAddType = false;
            }
            else
            {
                bAddType = true;
            }

            // The main server's name is locked. btnAdd_Click relies on Enabled to tell this case
            // apart.
            if (tbName.Text == Program.mainWnd.mainServer)
            {
                tbName.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the first entry whose Name equals name exactly, or null when none does,
        /// including when name is null.
        /// </summary>
        public Server GetServer(List<Server> list, string  name)
        {
            foreach (Server s in list)
            {
                // The match is exact and case-sensitive, and the first match wins.
                if (s.Name.Equals(name))
                {
                    return s;
                }
            }

            return null;
        }

        private void ServerForm_Load(object sender, EventArgs e)
        {
            // This must run before the block below, because it sets btnAdd to the add label, which
            // edit mode then overrides.
            this.UpdateLanguage();
            if (bAddType == true)
            {
                btnAdd.Text = Program.mainWnd.m_ResourceManager.GetString("SF_LB_ADD");
            }
            else
            {
                btnAdd.Text = Program.mainWnd.m_ResourceManager.GetString("SF_LB_EDIT");
            }
        }

        private void UpdateLanguage()
        {
            // A failing lookup is only logged. Labels set before it keep their new text, and the
            // rest keep the designer text.
            try
            {
                ResourceManager rm = Program.mainWnd.m_ResourceManager;
                lbName.Text = rm.GetString("SF_LB_NAME");
                lbIP.Text = rm.GetString("SF_LB_IP");
                lbPort.Text = rm.GetString("SF_LB_PORT");
                lbServerID.Text = rm.GetString("SF_LB_ID");
                lbServerPW.Text = rm.GetString("SF_LB_PW");
                btnAdd.Text = rm.GetString("SF_LB_ADD");
                btnCancel.Text = rm.GetString("SF_LB_CANCEL");
                ckAutoConnect.Text = rm.GetString("SF_LB_AUTOCONN");
            }
            catch (Exception ex)
            {
                // Labels assigned before the failing lookup keep their localized text.
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// The checks run in order, and the first failure shows a message and returns before the
        /// list is touched.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = tbName.Text.Trim();

            // Only an enabled name box is checked. Editing the main server itself passes, while
            // another entry cannot take its name.
            if (tbName.Enabled == true && name == Program.mainWnd.mainServer)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG33"));
                return;
            }

            // Because name was trimmed, a name made only of spaces becomes "" and is rejected
            // here. The IP, ID and password checks below compare the untrimmed text, so a single
            // space passes them.
            if (name == "" || name == null)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG5"));
                return;
            }

            if (tbIP == null || tbIP.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG6"));
                return;
            }

            if (tbPort == null || tbPort.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG7"));
                return;
            }

            if (tbServerID == null || tbServerID.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG8"));
                return;
            }

            if (tbServerPW == null || tbServerPW.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG9"));
                return;
            }

            #region don't add existed Name 
            // In add mode any existing entry with the same name rejects the input, so typing an
            // existing name such as "Cam1" shows MSG34.
            if (m_strNode == null)
            {
                for (int i = 0; i < serverList.Count; i++)
                {
                    if ( serverList[i].Name == name)
                    {
                        TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG34"));
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < serverList.Count; i++)
                {
                    // In edit mode, a name equal to the node passed to the constructor is accepted
                    // as is. Any other name must not match an existing entry.
                    if (name == m_strNode)
                    {
                        continue;
                    }

                    if (serverList[i].Name == name)
                    {
                        TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG34"));
                        return;
                    }
                }
            }
            #endregion

            // TryParse rejects signs and letters, so "-1" and "75a0" fail. "70000" parses but
            // fails the range test, and tbPort's MaxLength of 6 caps the digits typed.
            uint number = 0;
            // Only a value that fits in a port number (up to 65535) is accepted.
            if (uint.TryParse(tbPort.Text, out number) == false || number > 65535)
            {
                TopMostMessageBox.Show("Please, input Port Number!");
                return;
            }

            // In add mode the duplicate check has already run, so this normally finds nothing and
            // a new entry is appended. In edit mode the selected entry is updated in place.
            Server s = GetServer(serverList, name);
            if (bAddType == false)
            {
                s = selServer;
            }
            // This happens only in add mode when no entry has the name. The new object is appended
            // at once, so it sits in the caller's list before its fields are set below.
            if (s == null)
            {
                s = new Server();
                serverList.Add(s);
            }

            // This runs before the assignments below so the old values are still there to compare.
            // Port is compared as text, so "07500" against a stored 7500 also counts as a change.
            // Changing only the name or auto-connect leaves bReconnect untouched.
            if (s.IP != tbIP.Text || s.Port.ToString() != tbPort.Text
                || s.ServerID != tbServerID.Text || s.ServerPW != tbServerPW.Text)
            {
                bReconnect = true;
            }

            // This stores the trimmed copy that the checks above used.
            s.Name = name;
            s.IP = tbIP.Text;
            // The parsed number is stored, not the text, so "07500" is saved as 7500.
            s.Port = number;
            s.ServerID = tbServerID.Text;
            s.ServerPW = tbServerPW.Text;
            s.bAutoConnect = ckAutoConnect.Checked;

            // This is set before Close so the caller of ShowDialog sees OK.
            DialogResult = DialogResult.OK;
            // bAddType, not whether a new object was created, picks the log prefix.
            if (bAddType == true)
            {
                DebugView.Out(DebugView.LOG_TYPE.EDITSERVER, "IDS_EDITSERVERLIST", "ADD: " + s.ToString());
            }
            else
            {
                DebugView.Out(DebugView.LOG_TYPE.EDITSERVER, "IDS_EDITSERVERLIST", "Edit: " + s.ToString());
            }

            // Once closed, the list already holds the change and bReconnect tells the caller
            // whether the connection fields differ.
            Close();
        }

        /// <summary>
        /// Closing this way leaves serverList unchanged, because only btnAdd_Click writes to it,
        /// and bReconnect keeps whatever value it already had.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
