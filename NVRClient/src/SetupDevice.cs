/*
 * Manages the camera list of the selected NVR server in a Windows Forms panel. It reads the
 * server's local device.xml into m_strArrXml and dataGridView1, and turns button clicks into text
 * commands sent through main.netCmd or straight to the socket with NetRS.NET_SendCommand. Server
 * replies come into UpdateDeviceMsg, which fills the firmware and recording cells, fills the
 * search grid, or asks for device.xml again. The reloaded file then reaches UpdateDeviceFile and
 * LoadXML2DataGrid. Between a command and its answer the panel is locked with ControlUsed(false);
 * a reply handler, UpdateDeviceFile or the 60 s watchdog unlocks it. StartDevice and HideDevice
 * bracket the time the panel is shown, and RowComparer sorts both grids when a header is clicked.
 */
namespace NVRClient
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Lists the cameras of main.SelectedServer from its local device.xml and sends add, edit,
    /// remove, search, firmware and recording commands. Each command locks the panel through
    /// ControlUsed(false) until a reply or the 60 s watchdog unlocks it.
    /// </summary>
    public class SetupDevice : UserControl
    {
        /// <summary>
        /// Highest channel number; findNewChannelNumber searches 1..32 (0x20).
        /// </summary>
        private int m_nChannelMax = 0x20;
        /// <summary>
        /// Longest camera name accepted by checkCameraNameLength, 32 (0x20) characters.
        /// </summary>
        private int m_nNameLength = 0x20;
        /// <summary>
        /// Sort direction toggle for dataGridView1. While it is false the next header click sorts
        /// descending, and each click flips it.
        /// </summary>
        private bool m_bSortingFlagGrid1;
        /// <summary>
        /// Sort direction toggle for dataGridViewSearch. It works like m_bSortingFlagGrid1 but is
        /// kept apart, so sorting one grid does not change the direction of the other.
        /// </summary>
        private bool m_bSortingFlagGridSearch;
        /// <summary>
        /// Shared by LoadXML2DataGrid and findNewChannelNumber. Each of them calls Load before
        /// reading, so neither depends on what the other left in the document.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();
        private string m_strXMLpath;
        /// <summary>
        /// Child element names of each /devices/device node; their order fixes the column indexes
        /// of m_strArrXml.
        /// </summary>
        private string[] m_strXMLNode = new string[] { "ChNo", "CamName", "CamAddr", "CamMacAddress", "CamPort", "CamDesc", "CamManufacture", "CamModel", "CamVideoType", "CamProtocol", "UserID", "UserPW" };
        private string[] m_strXMLNodeSearch = new string[] { "SearchIndex", "CamModel", "CamIP", "CamPort" };
        /// <summary>
        /// One row per device in device.xml order and one column per m_strXMLNode entry; rebuilt on
        /// every LoadXML2DataGrid.
        /// </summary>
        private string[,] m_strArrXml;
        /// <summary>
        /// Owner window. It supplies SelectedServer, netCmd, the permission and text-length checks
        /// and m_strProhibitText, and it hears about added or removed channels through
        /// UserDataChange.
        /// </summary>
        private NVRClientMain main;
        /// <summary>
        /// Watchdog timer. ControlUsed(false) arms it; only its own tick and HideDevice stop it.
        /// ControlUsed(true) leaves it running, so after a reply has unlocked the panel the tick
        /// still comes once, 60 s after the lock, and asks for device.xml again.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// Recording-state poll. StartDevice and every add, edit or remove reply start it. Add,
        /// Edit and Remove stop it while their command is outstanding, and HideDevice stops it.
        /// </summary>
        private Timer timerRecording = new Timer();
        /// <summary>
        /// False while a command is outstanding; grid clicks then leave the text boxes unchanged.
        /// </summary>
        private bool BControlUsed = true;
        /// <summary>
        /// True from StartDevice until the first displayed device list has had its firmware
        /// queried.
        /// </summary>
        private bool bSetupDeviceStart = true;
        private IContainer components;
        private DataGridView dataGridView1;
        private DataGridView dataGridViewSearch;
        private Label labelTitle;
        private Panel panel2;
        private TextBox textBoxPassword;
        private TextBox textBoxPort;
        private TextBox textBoxAddress;
        private TextBox textBoxDescription;
        private TextBox textBoxUser;
        private Label labelPassword;
        private TextBox textBoxModel;
        private Label labelDescription;
        private Label labelPort;
        private Label labelUser;
        private TextBox textBoxName;
        private Label labelModel;
        private Label labelAddress;
        private Label labelName;
        private Button button_Remove;
        private Button button_Edit;
        private Button button_Add;
        private Button button_Search;
        private Label labelSubCameraSearch;
        private Label labelSubCameraInfo;

        /// <summary>
        /// Builds both grids after InitializeComponent has created them, so the column layout
        /// exists before any data arrives. It wires both timers but starts neither; StartDevice
        /// starts the poll and ControlUsed(false) arms the watchdog.
        /// </summary>
        public SetupDevice(NVRClientMain clientMain)
        {
            this.main = clientMain;
            this.InitializeComponent();
            this.BackColor = Color.White;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.AllowUserToAddRows = false;
            // Multi-select lets Remove send several channels in one command. Edit uses only the
            // first selected row.
            this.dataGridView1.MultiSelect = true;
            // Nine columns: number, name, address, port, description, model, firmware, recording
            // and an unnamed filler. LoadXML2DataGrid adds rows with exactly nine values in this
            // order.
            this.dataGridView1.ColumnCount = 9;
            this.dataGridView1.Font = new Font(this.labelTitle.Font.FontFamily, 8f);
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            this.dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            this.dataGridView1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView1.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Header texts are localized resource strings, so the rest of the class finds columns
            // by index, not by header name.
            this.dataGridView1.Columns[0].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_NO");
            this.dataGridView1.Columns[1].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_NAME");
            this.dataGridView1.Columns[2].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_ADDRESS");
            this.dataGridView1.Columns[3].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_PORT");
            this.dataGridView1.Columns[4].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_DESC");
            this.dataGridView1.Columns[5].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_MODEL");
            this.dataGridView1.Columns[6].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_FIRMWARE");
            this.dataGridView1.Columns[7].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_RECORDING");
            // Filler column with an empty header. DeviceResize gives it the leftover width, and
            // both header-click handlers ignore clicks on the last column.
            this.dataGridView1.Columns[8].Name = "";
            this.dataGridView1.Visible = true;
            // Cells are display-only. Camera fields change through the text boxes and a server
            // round trip, never by editing the grid.
            this.dataGridView1.ReadOnly = true;
            // Programmatic, so a header click does not sort on its own;
            // dataGridView1_ColumnHeaderMouseClick sorts with RowComparer instead.
            for (int i = 0; i < this.dataGridView1.ColumnCount; i++)
            {
                this.dataGridView1.Columns[i].SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            // Row and cell handlers are wired here; header clicks, key presses and the delete
            // guard are wired in InitializeComponent.
            this.dataGridView1.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDown);
            this.m_strXMLpath = @"C:\ProgramData\" ;
            this.dataGridViewSearch.RowHeadersVisible = false;
            this.dataGridViewSearch.BackgroundColor = Color.White;
            this.dataGridViewSearch.AlternatingRowsDefaultCellStyle.BackColor = Color.Azure;
            this.dataGridViewSearch.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSearch.AllowUserToAddRows = false;
            this.dataGridViewSearch.Font = new Font(this.labelTitle.Font.FontFamily, 8f);
            this.dataGridViewSearch.AllowUserToOrderColumns = true;
            this.dataGridViewSearch.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            this.dataGridViewSearch.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            this.dataGridViewSearch.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewSearch.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Seven columns. A 1221 reply is added as a row in this order, and
            // dataGridViewSearch_SelectIndexDisplay reads cells 1, 2 and 3 as model, address and
            // port.
            this.dataGridViewSearch.ColumnCount = 7;
            this.dataGridViewSearch.Columns[0].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_NO");
            this.dataGridViewSearch.Columns[1].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_MODEL");
            this.dataGridViewSearch.Columns[2].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_ADDRESS");
            this.dataGridViewSearch.Columns[3].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_PORT");
            this.dataGridViewSearch.Columns[4].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_CAMERA_ALREADY");
            this.dataGridViewSearch.Columns[5].Name = Program.mainWnd.m_ResourceManager.GetString("SU_LB_CAMERA_CON_TEST");
            this.dataGridViewSearch.Columns[6].Name = "";
            // Every search column is read-only, so search rows change only through 1221 replies
            // and Rows.Clear.
            this.dataGridViewSearch.Columns[0].ReadOnly = true;
            this.dataGridViewSearch.Columns[1].ReadOnly = true;
            this.dataGridViewSearch.Columns[2].ReadOnly = true;
            this.dataGridViewSearch.Columns[3].ReadOnly = true;
            this.dataGridViewSearch.Columns[4].ReadOnly = true;
            this.dataGridViewSearch.Columns[5].ReadOnly = true;
            this.dataGridViewSearch.Columns[6].ReadOnly = true;
            // Columns 4 and 5 stay hidden.
            this.dataGridViewSearch.Columns[4].Visible = false;
            this.dataGridViewSearch.Columns[5].Visible = false;
            for (int i = 0; i < this.dataGridViewSearch.ColumnCount; i++)
            {
                this.dataGridViewSearch.Columns[i].SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            this.dataGridViewSearch.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridViewSearch_CellMouseDown);
            this.timer.Tick += new EventHandler(this.timer_ControlUsed);
            // 60 s watchdog for a locked panel; see timer_ControlUsed.
            this.timer.Interval = 60000;
            this.timerRecording.Tick += new EventHandler(this.timer_RecordingState);
            // Recording state poll every 2 s while the panel is shown.
            this.timerRecording.Interval = 2000;
            // These resource strings replace the default texts set in InitializeComponent.
            this.labelTitle.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_DEVICE");
            this.labelSubCameraInfo.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_CAMERA_INFO");
            this.labelSubCameraSearch.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_CAMERA_SEARCH");
            this.labelName.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_NAME");
            this.labelAddress.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_ADDRESS");
            this.labelPort.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_PORT");
            this.labelModel.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_MODEL");
            this.labelUser.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_USER");
            this.labelPassword.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_PW");
            this.labelDescription.Text = Program.mainWnd.m_ResourceManager.GetString("SU_LB_DESC");
            this.button_Add.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_ADD");
            this.button_Edit.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_EDIT");
            this.button_Remove.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_DELETE");
            this.button_Search.Text = Program.mainWnd.m_ResourceManager.GetString("SU_BTN_SEARCH");
        }

        /// <summary>
        /// Polls only when a server is selected and there is at least one row to update.
        /// </summary>
        private void timer_RecordingState(object sender, EventArgs e)
        {
            if ((this.dataGridView1.RowCount > 0) && (this.main.SelectedServer != null))
            {
                this.main.SelectedServer.RequestXml = "device.xml";
                // The reply comes back as UpdateDeviceMsg case 1213, which writes the recording
                // column of each matching row.
                this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1213");
            }
        }

        /// <summary>
        /// Watchdog for a locked panel. It fires 60 s after ControlUsed(false) if no reply has
        /// unlocked the panel. It then unlocks the controls and asks for device.xml again so the
        /// grid matches the server.
        /// </summary>
        private void timer_ControlUsed(object sender, EventArgs e)
        {
            // Stopped first so the watchdog fires once per lock; the next ControlUsed(false)
            // starts it again.
            this.timer.Stop();
            this.ControlUsed(true);
            // With no server selected the panel is still unlocked, but no reload is requested.
            if (this.main.SelectedServer != null)
            {
                this.main.SelectedServer.RequestXml = "device.xml";
                this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002device.xml");
            }
        }

        /// <summary>
        /// Locks (false) or unlocks (true) the panel. It stores the state in BControlUsed, which
        /// the grid click handlers and the reply message boxes test, sets main's cursor and
        /// controls, and enables or disables the four buttons and seven text boxes. Only the lock
        /// path touches the watchdog timer.
        /// </summary>
        private void ControlUsed(bool bUsed)
        {
            // Callable from any thread. The state change runs on the UI thread, and Invoke blocks
            // the caller until it is done.
            if (base.InvokeRequired)
            {
                ControlUsed_Invoke method = new ControlUsed_Invoke(this.ControlUsed);
                base.Invoke(method, new object[] { bUsed });
                return;
            }
            this.BControlUsed = bUsed;
            this.main.CursorEnable(bUsed);
            this.button_Add.Enabled = bUsed;
            this.button_Edit.Enabled = bUsed;
            this.button_Remove.Enabled = bUsed;
            this.button_Search.Enabled = bUsed;
            this.textBoxName.Enabled = bUsed;
            this.textBoxAddress.Enabled = bUsed;
            this.textBoxPort.Enabled = bUsed;
            this.textBoxModel.Enabled = bUsed;
            this.textBoxUser.Enabled = bUsed;
            this.textBoxPassword.Enabled = bUsed;
            this.textBoxDescription.Enabled = bUsed;
            this.main.MainControlEnable(bUsed);
            if (!bUsed)
            {
                // Stop followed by Start restarts the countdown, so each new lock gets a full 60 s
                // even if the timer was already running.
                this.timer.Stop();
                this.timer.Start();
            }
        }

        private bool checkAddr(int editRowCnt)
        {
            string strAddr = this.dataGridView1.Rows[editRowCnt].Cells[2].Value.ToString();
            int nStart = 0;
            for (int nCount = 0; nCount < 2; nCount++)
            {
                string strRest = strAddr.Substring(nStart, strAddr.Length);
                int nDot = strRest.IndexOf(".");
                strRest.Substring(nStart, nDot);
                nStart = nDot;
            }
            return true;
        }

        /// <summary>
        /// Finds the row by channel number in m_strArrXml, so it still works after the grid is
        /// re-sorted. Requires m_strArrXml to be loaded.
        /// </summary>
        private void dataGridView1_SelectIndexDisplay(int RowIndex)
        {
            if (RowIndex < 0)
            {
                return;
            }
            // Linear scan over every loaded device. If no ChNo matches the clicked row, the text
            // boxes and buttons keep their previous state.
            for (int i = 0; i < this.m_strArrXml.GetLength(0); i++)
            {
                // The match is on channel text, so a row showing "3" loads the device whose ChNo
                // is "3", wherever that row sits after sorting.
                if (this.m_strArrXml[i, 0] == this.dataGridView1.Rows[RowIndex].Cells[0].Value.ToString())
                {
                    this.textBoxName.Text = this.m_strArrXml[i, 1];
                    this.textBoxAddress.Text = this.m_strArrXml[i, 2];
                    // XML column 4 is CamPort. Columns 3, 6, 8 and 9 are loaded into m_strArrXml
                    // but are never shown in a text box.
                    this.textBoxPort.Text = this.m_strArrXml[i, 4];
                    this.textBoxModel.Text = this.m_strArrXml[i, 7];
                    this.textBoxUser.Text = this.m_strArrXml[i, 10];
                    // The stored password goes into a box with PasswordChar '*', so it appears
                    // masked on screen but is sent as typed when Edit builds its command.
                    this.textBoxPassword.Text = this.m_strArrXml[i, 11];
                    this.textBoxDescription.Text = this.m_strArrXml[i, 5];
                    // Set after the text boxes on purpose. Assigning textBoxName.Text raises
                    // textBoxName_TextChanged, which sets the buttons from the current selection;
                    // these three lines then fix the final state.
                    this.button_Add.Enabled = false;
                    this.button_Edit.Enabled = true;
                    this.button_Remove.Enabled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Ignored while locked. The name is left blank so Add makes the user enter one; user and
        /// password are prefilled with "root" and "admin".
        /// </summary>
        private void dataGridViewSearch_SelectIndexDisplay(int RowIndex)
        {
            if (!this.BControlUsed)
            {
                return;
            }
            if (RowIndex >= 0)
            {
                // Blanking the name also raises textBoxName_TextChanged; the button states set
                // below override whatever that handler chose.
                this.textBoxName.Text = "";
                this.textBoxModel.Text = this.dataGridViewSearch.Rows[RowIndex].Cells[1].Value.ToString();
                this.textBoxAddress.Text = this.dataGridViewSearch.Rows[RowIndex].Cells[2].Value.ToString();
                this.textBoxPort.Text = this.dataGridViewSearch.Rows[RowIndex].Cells[3].Value.ToString();
                this.textBoxUser.Text = "root";
                this.textBoxPassword.Text = "admin";
                this.textBoxDescription.Text = "";
                this.button_Add.Enabled = true;
                this.button_Edit.Enabled = false;
                this.button_Remove.Enabled = false;
            }
        }

        /// <summary>
        /// Clearing the device grid's selection means Edit and Remove report no selected channel
        /// while a search result is shown.
        /// </summary>
        private void dataGridViewSearch_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.dataGridView1.ClearSelection();
            this.dataGridViewSearch_SelectIndexDisplay(e.RowIndex);
        }

        /// <summary>
        /// Header clicks (RowIndex -1) are ignored. While locked, the selection still changes but
        /// the text boxes keep their content.
        /// </summary>
        private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // Clicking a row that is already selected clears the whole selection, including
                // the other rows of a multi-selection.
                if (this.dataGridView1.Rows[e.RowIndex].Selected)
                {
                    this.dataGridView1.ClearSelection();
                }
                // Only one grid keeps a selection at a time, so the text boxes always describe
                // either a device row or a search row.
                this.dataGridViewSearch.ClearSelection();
                if (this.BControlUsed)
                {
                    this.dataGridView1_SelectIndexDisplay(e.RowIndex);
                }
            }
        }

        /// <summary>
        /// Masks cells of a column named "UserPW" with one '*' per character and keeps the plain
        /// value in the row Tag.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if ((this.dataGridView1.Columns[e.ColumnIndex].Name == "UserPW") && (e.Value != null))
            {
                // Tag is rewritten on every formatting pass, so it follows the cell's latest
                // value.
                this.dataGridView1.Rows[e.RowIndex].Tag = e.Value;
                e.Value = new string('*', e.Value.ToString().Length);
            }
        }

        /// <summary>
        /// With bDisplay false only the tree is refreshed. The file is
        /// ...\NVR\Remote\&lt;IP&gt;_&lt;Port&gt;\device.xml, the same path findNewChannelNumber
        /// reads.
        /// </summary>
        public void UpdateDeviceFile(Server.Server s, bool bDisplay)
        {
            string strPath = @"C:\ProgramData\" + @"\NVR\Remote\" + s.IP + "_" + s.Port + @"\device.xml";
            if (bDisplay)
            {
                // The grid is filled before the tree update and before the firmware loop below,
                // which reads the rows this call adds.
                this.LoadXML2DataGrid(strPath);
            }
            this.main.SetupDeviceTreeUpdate(s);
            // Must follow LoadXML2DataGrid, because the firmware queries walk the rows it has just
            // added.
            if (this.bSetupDeviceStart && bDisplay)
            {
                for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
                {
                    // One firmware query per row, built from the channel text: channel 3 gives
                    // "12443". The replies arrive in UpdateDeviceMsg case 1244.
                    string strCommand = "1244" + this.dataGridView1.Rows[i].Cells[0].Value.ToString();
                    this.main.netCmd.Send_RelayCommand(s, strCommand);
                }
                // Cleared after the first displayed load, so later reloads send their firmware
                // queries from LoadXML2DataGrid instead.
                this.bSetupDeviceStart = false;
            }
            // Unlocks the panel locked by StartDevice or by a reply that asked for this reload.
            this.ControlUsed(true);
        }

        /// <summary>
        /// Handles server replies by command code. It is marshalled to the UI thread because it
        /// writes grid cells. The add, edit and remove replies each restart the 2 s recording poll
        /// that the button handler stopped.
        /// </summary>
        public void UpdateDeviceMsg(int cmd, string strRet)
        {
            if (base.InvokeRequired)
            {
                SafeUpdateDeviceMsg method = new SafeUpdateDeviceMsg(this.UpdateDeviceMsg);
                base.Invoke(method, new object[] { cmd, strRet });
                return;
            }
            // Any command code not listed below is ignored.
            switch (cmd)
            {
                case 1213:
                {
                    // The reply is records separated by ';', each "channel,state". For example
                    // "1,1;2,4;" sets channel 1 to Rec and channel 2 to Disconnect. Empty records,
                    // including the one after a trailing ';', are skipped. A state other than 1,
                    // 2, 4 or 5 leaves the cell unchanged.
                    string[] arrRecords = strRet.Split(new char[] { ';' });
                    for (int i = 0; i < arrRecords.GetLength(0); i++)
                    {
                        if (arrRecords[i] == "")
                        {
                            continue;
                        }
                        string[] arrFields = arrRecords[i].Split(new char[] { ',' });
                        // A record updates every row whose channel text equals its first field.
                        for (int row = 0; row < this.dataGridView1.RowCount; row++)
                        {
                            // Matched by channel number text, not row position, because the grid
                            // can be sorted. A record with no ',' has no arrFields[1] and throws.
                            if (this.dataGridView1.Rows[row].Cells[0].Value.ToString() != arrFields[0])
                            {
                                continue;
                            }
                            if (arrFields[1] == "1")
                            {
                                this.dataGridView1.Rows[row].Cells[7].Value = "Rec";
                                this.dataGridView1.Rows[row].Cells[7].Style.ForeColor = Color.Red;
                            }
                            else if (arrFields[1] == "2")
                            {
                                this.dataGridView1.Rows[row].Cells[7].Value = "Waiting";
                                this.dataGridView1.Rows[row].Cells[7].Style.ForeColor = Color.Black;
                            }
                            else if (arrFields[1] == "4")
                            {
                                this.dataGridView1.Rows[row].Cells[7].Value = "Disconnect";
                                this.dataGridView1.Rows[row].Cells[7].Style.ForeColor = Color.Gray;
                            }
                            else if (arrFields[1] == "5")
                            {
                                this.dataGridView1.Rows[row].Cells[7].Value = "Not Rec";
                                this.dataGridView1.Rows[row].Cells[7].Style.ForeColor = Color.Black;
                            }
                        }
                    }
                    return;
                }
                case 1244:
                {
                    // Same record format as the recording poll: "channel,firmware;". A firmware
                    // field of "0" is shown as a grey placeholder.
                    string[] arrRecords = strRet.Split(new char[] { ';' });
                    for (int i = 0; i < arrRecords.Length; i++)
                    {
                        if (arrRecords[i] == "")
                        {
                            continue;
                        }
                        string[] arrFields = arrRecords[i].Split(new char[] { ',' });
                        for (int row = 0; row < this.dataGridView1.Rows.Count; row++)
                        {
                            if (this.dataGridView1.Rows[row].Cells[0].Value.ToString() != arrFields[0])
                            {
                                continue;
                            }
                            if (arrFields[1] == "0")
                            {
                                this.dataGridView1.Rows[row].Cells[6].Value = "Not to get data.";
                                this.dataGridView1.Rows[row].Cells[6].Style.ForeColor = Color.Gray;
                            }
                            else
                            {
                                this.dataGridView1.Rows[row].Cells[6].Value = arrFields[1];
                                this.dataGridView1.Rows[row].Cells[6].Style.ForeColor = Color.Black;
                            }
                        }
                    }
                    return;
                }
                case 1221:
                {
                    // One camera per reply, with fields in search-grid column order. A first field
                    // of "1" starts a new result list, so rows from the previous search are
                    // cleared first.
                    string[] arrFields = strRet.Split(new char[] { ',' });
                    // An empty reply adds nothing; splitting "" would give one empty field and add
                    // a blank row.
                    if (strRet == "")
                    {
                        return;
                    }
                    if (arrFields.Length == 0)
                    {
                        return;
                    }
                    if ((arrFields[0] == "1") && (this.dataGridViewSearch.Rows.Count != 0))
                    {
                        this.dataGridViewSearch.Rows.Clear();
                    }
                    // The fields fill the row's cells from column 0 onward.
                    this.dataGridViewSearch.Rows.Add(arrFields);
                    return;
                }
                case 1222:
                    // On "101" the panel stays locked until the reloaded device.xml arrives and
                    // UpdateDeviceFile unlocks it; other replies unlock it at once. The message
                    // boxes show only while still locked, so a reply arriving after the watchdog
                    // has unlocked the panel is silent.
                    if (strRet == "101")
                    {
                        this.main.SelectedServer.RequestXml = "device.xml";
                        this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002device.xml");
                    }
                    else if (strRet == "-1000")
                    {
                        if (!this.BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_SETUP_WORKING"));
                        }
                        this.ControlUsed(true);
                    }
                    else
                    {
                        if (!this.BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_DEVICE_CONN_FAILD"));
                        }
                        this.ControlUsed(true);
                    }
                    this.timerRecording.Start();
                    return;
                case 1223:
                    // Matched anywhere in the reply, not as the whole string. Unlike add and edit,
                    // this branch unlocks immediately while the device list is reloaded.
                    if (strRet.IndexOf("103") >= 0)
                    {
                        this.main.SelectedServer.RequestXml = "device.xml";
                        this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002device.xml");
                        this.ControlUsed(true);
                    }
                    else if (strRet == "-1000")
                    {
                        if (!this.BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_SETUP_WORKING"));
                        }
                        this.ControlUsed(true);
                    }
                    else
                    {
                        if (!this.BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_FAILED"));
                        }
                        this.ControlUsed(true);
                    }
                    this.timerRecording.Start();
                    return;
                case 1224:
                    // Edit succeeds only on the exact reply "102". As with Add, the panel stays
                    // locked until the reloaded device.xml reaches UpdateDeviceFile.
                    if (strRet == "102")
                    {
                        this.main.SelectedServer.RequestXml = "device.xml";
                        this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002device.xml");
                    }
                    else if (strRet == "-1000")
                    {
                        if (!this.BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_SETUP_WORKING"));
                        }
                        this.ControlUsed(true);
                    }
                    else
                    {
                        if (!this.BControlUsed)
                        {
                            TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_DEVICE_CONN_FAILD"));
                        }
                        // On failure the device list is still reloaded, so the grid shows whatever
                        // the server kept.
                        this.main.SelectedServer.RequestXml = "device.xml";
                        this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002device.xml");
                        this.ControlUsed(true);
                    }
                    this.timerRecording.Start();
                    return;
                case (int)NetRS.CMD_LIST.CMD_CHANGE_USER_4WIN_PROCESS:
                    // This reply reloads user.xml, not device.xml.
                    this.main.SelectedServer.RequestXml = "user.xml";
                    this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002user.xml");
                    return;
            }
        }

        /// <summary>
        /// Reconciles the grid with device.xml by channel number (ChNo), so selection, sort order
        /// and the firmware and recording cells survive a reload where possible. There are three
        /// cases: an empty grid, a changed device count, and the same count.
        /// </summary>
        public void LoadXML2DataGrid(string path)
        {
            if (base.InvokeRequired)
            {
                Ctrl_Invoke method = new Ctrl_Invoke(this.LoadXML2DataGrid);
                base.Invoke(method, new object[] { path });
                return;
            }
            // XmlDocument.Load throws for a missing or malformed file, and the exception passes
            // out of this method with the grid unchanged.
            this.xmlDoc.Load(path);
            // Every device element must have all twelve child elements named in m_strXMLNode. A
            // missing one makes node[...] null, and InnerText throws.
            XmlNodeList nodeList = this.xmlDoc.SelectNodes("/devices/device");
            // Rows follow document order and columns follow m_strXMLNode: 0 ChNo, 1 CamName, 2
            // CamAddr, 4 CamPort, 5 CamDesc, 7 CamModel, 10 UserID, 11 UserPW.
            this.m_strArrXml = new string[nodeList.Count, this.m_strXMLNode.GetLength(0)];
            int nRow = 0;
            foreach (XmlNode node in nodeList)
            {
                for (int nField = 0; nField < this.m_strXMLNode.GetLength(0); nField++)
                {
                    // node[name] returns the first child element with that name, and InnerText
                    // joins all text inside it.
                    this.m_strArrXml[nRow, nField] = node[this.m_strXMLNode[nField]].InnerText;
                }
                nRow++;
            }

            // First case: an empty grid, as after HideDevice or when no device has been loaded
            // yet.
            if (this.dataGridView1.Rows.Count == 0)
            {
                for (int i = 0; i < this.m_strArrXml.GetLength(0); i++)
                {
                    // Grid columns take XML fields 0, 1, 2, 4, 5 and 7. Firmware, recording and
                    // the filler column start empty and are filled by later replies.
                    this.dataGridView1.Rows.Add(new object[] { this.m_strArrXml[i, 0], this.m_strArrXml[i, 1], this.m_strArrXml[i, 2], this.m_strArrXml[i, 4], this.m_strArrXml[i, 5], this.m_strArrXml[i, 7], "", "", "" });
                }
                // On the first load after StartDevice, UpdateDeviceFile sends the firmware queries
                // once the rows exist. On later loads into an empty grid, every channel is
                // reported to main as added and queried here.
                if (!this.bSetupDeviceStart)
                {
                    for (int i = 0; i < this.m_strArrXml.GetLength(0); i++)
                    {
                        int nChannel = 0;
                        // A non-numeric ChNo leaves nChannel at 0. Main is then not told about it,
                        // but the firmware query is still sent with the raw text.
                        int.TryParse(this.m_strArrXml[i, 0], out nChannel);
                        if (nChannel > 0)
                        {
                            this.main.UserDataChange(this.main.SelectedServer, nChannel, true);
                        }
                        this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1244" + this.m_strArrXml[i, 0]);
                    }
                    return;
                }
                return;
            }

            // When the count differs, only additions (count grew) or only removals (count shrank)
            // are applied. A same-count change is handled further down.
            if (this.m_strArrXml.GetLength(0) != this.dataGridView1.Rows.Count)
            {
                this.dataGridView1.ClearSelection();
                // Second case, count grew. Each XML channel missing from the grid is appended,
                // reported to main, selected and queried. For example, grid 1, 2 and XML 1, 2, 5
                // add only channel 5. Rows already present are not compared field by field in this
                // pass.
                if (this.m_strArrXml.GetLength(0) > this.dataGridView1.Rows.Count)
                {
                    for (int i = 0; i < this.m_strArrXml.GetLength(0); i++)
                    {
                        bool bFound = false;
                        // The scan does not stop at the first hit. Any row with the same channel
                        // text counts as found.
                        for (int row = 0; row < this.dataGridView1.Rows.Count; row++)
                        {
                            if (this.m_strArrXml[i, 0] == this.dataGridView1.Rows[row].Cells[0].Value.ToString())
                            {
                                bFound = true;
                            }
                        }
                        if (!bFound)
                        {
                            this.dataGridView1.Rows.Add(new object[] { this.m_strArrXml[i, 0], this.m_strArrXml[i, 1], this.m_strArrXml[i, 2], this.m_strArrXml[i, 4], this.m_strArrXml[i, 5], this.m_strArrXml[i, 7], "", "", "" });
                            int nChannel = 0;
                            int.TryParse(this.m_strArrXml[i, 0], out nChannel);
                            if (nChannel > 0)
                            {
                                this.main.UserDataChange(this.main.SelectedServer, nChannel, true);
                            }
                            for (int row = 0; row < this.dataGridView1.Rows.Count; row++)
                            {
                                if (this.dataGridView1.Rows[row].Cells[0].Value.ToString() == this.m_strArrXml[i, 0])
                                {
                                    // New rows are selected so the user sees what was added. The
                                    // selection was cleared above, so only new rows end up
                                    // selected.
                                    this.dataGridView1.Rows[row].Selected = true;
                                }
                            }
                            this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1244" + this.m_strArrXml[i, 0]);
                        }
                    }
                    return;
                }

                // Channels to drop are collected first and removed in a second pass, so RemoveAt
                // does not shift rows still being scanned. An unparsable channel is stored as 0.
                int[] arrRemoved = new int[this.dataGridView1.Rows.Count];
                Array.Clear(arrRemoved, 0, this.dataGridView1.Rows.Count);
                int nRemovedCount = 0;
                // Second case, count shrank. Grid 1, 2, 5 against XML 1, 5 marks channel 2. Main
                // is told it was removed, and the second pass below deletes its row.
                for (int row = 0; row < this.dataGridView1.Rows.Count; row++)
                {
                    bool bFound = false;
                    for (int i = 0; i < this.m_strArrXml.GetLength(0); i++)
                    {
                        if (this.dataGridView1.Rows[row].Cells[0].Value.ToString() == this.m_strArrXml[i, 0])
                        {
                            bFound = true;
                        }
                    }
                    if (!bFound)
                    {
                        int nChannel = 0;
                        int.TryParse(this.dataGridView1.Rows[row].Cells[0].Value.ToString(), out nChannel);
                        if (nChannel > 0)
                        {
                            this.main.UserDataChange(this.main.SelectedServer, nChannel, false);
                        }
                        arrRemoved[nRemovedCount++] = nChannel;
                    }
                }
                for (int i = 0; i < nRemovedCount; i++)
                {
                    for (int row = 0; row < this.dataGridView1.Rows.Count; row++)
                    {
                        if (arrRemoved[i].ToString() == this.dataGridView1.Rows[row].Cells[0].Value.ToString())
                        {
                            this.dataGridView1.Rows.RemoveAt(row);
                            // The break removes one row per marked channel, then the scan starts
                            // again on the shortened collection for the next one.
                            break;
                        }
                    }
                }
                // Cleared again, so no row stays selected after a removal.
                this.dataGridView1.ClearSelection();
                return;
            }

            // With the same count, fields are compared per channel. Any change blanks firmware and
            // recording until the next reply. The firmware query is sent for every matched channel
            // on each such reload.
            for (int i = 0; i < nodeList.Count; i++)
            {
                bool bNew = true;
                for (int row = 0; row < this.dataGridView1.Rows.Count; row++)
                {
                    if (this.m_strArrXml[i, 0] != this.dataGridView1.Rows[row].Cells[0].Value.ToString())
                    {
                        continue;
                    }
                    bNew = false;
                    bool bChanged = false;
                    // Grid columns 1 to 5 hold XML fields 1, 2, 4, 5 and 7; each pair is compared
                    // as text.
                    if (this.m_strArrXml[i, 1] != this.dataGridView1.Rows[row].Cells[1].Value.ToString())
                    {
                        this.dataGridView1.Rows[row].Cells[1].Value = this.m_strArrXml[i, 1];
                        bChanged = true;
                    }
                    if (this.m_strArrXml[i, 2] != this.dataGridView1.Rows[row].Cells[2].Value.ToString())
                    {
                        this.dataGridView1.Rows[row].Cells[2].Value = this.m_strArrXml[i, 2];
                        bChanged = true;
                    }
                    if (this.m_strArrXml[i, 4] != this.dataGridView1.Rows[row].Cells[3].Value.ToString())
                    {
                        this.dataGridView1.Rows[row].Cells[3].Value = this.m_strArrXml[i, 4];
                        bChanged = true;
                    }
                    if (this.m_strArrXml[i, 5] != this.dataGridView1.Rows[row].Cells[4].Value.ToString())
                    {
                        this.dataGridView1.Rows[row].Cells[4].Value = this.m_strArrXml[i, 5];
                        bChanged = true;
                    }
                    if (this.m_strArrXml[i, 7] != this.dataGridView1.Rows[row].Cells[5].Value.ToString())
                    {
                        this.dataGridView1.Rows[row].Cells[5].Value = this.m_strArrXml[i, 7];
                        bChanged = true;
                    }
                    if (bChanged)
                    {
                        this.dataGridView1.Rows[row].Cells[6].Value = "";
                        this.dataGridView1.Rows[row].Cells[7].Value = "";
                        this.dataGridView1.Rows[row].Cells[8].Value = "";
                    }
                    this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1244" + this.m_strArrXml[i, 0]);
                }
                // A channel not found in the grid is appended.
                if (bNew)
                {
                    this.dataGridView1.Rows.Add(new object[] { this.m_strArrXml[i, 0], this.m_strArrXml[i, 1], this.m_strArrXml[i, 2], this.m_strArrXml[i, 4], this.m_strArrXml[i, 5], this.m_strArrXml[i, 7], "", "", "" });
                    this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1244" + this.m_strArrXml[i, 0]);
                }
            }
        }

        /// <summary>
        /// Clears the rows so the next StartDevice loads into an empty grid, and stops both timers
        /// so nothing polls while hidden.
        /// </summary>
        public void HideDevice()
        {
            // Set true here and set false again by StartDevice.
            Program.mainWnd.IgnoreMultiCommand = true;
            this.dataGridView1.Rows.Clear();
            this.timerRecording.Stop();
            this.timer.Stop();
            // Unlocking here re-enables main's cursor and controls, even if a command was still
            // waiting for its reply when the panel was hidden.
            this.ControlUsed(true);
        }

        /// <summary>
        /// Does nothing unless the selected server is connected with a valid socket index. Locks
        /// the panel until the device list arrives.
        /// </summary>
        public void StartDevice()
        {
            // Cleared before the server check, so it is false even when nothing is requested.
            Program.mainWnd.IgnoreMultiCommand = false;
            if ((this.main.SelectedServer != null) && this.main.SelectedServer.bConnected && (this.main.SelectedServer.SockIdx != -1))
            {
                this.main.SelectedServer.RequestXml = "device.xml";
                this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1002device.xml");
                // Set so that the first load after this request sends its firmware queries from
                // UpdateDeviceFile, not from LoadXML2DataGrid.
                this.bSetupDeviceStart = true;
                // The poll starts before the device list arrives; timer_RecordingState sends
                // nothing while the grid is empty.
                this.timerRecording.Start();
                this.ControlUsed(false);
            }
        }

        /// <summary>
        /// Checks run in this order; each shows its own message and stops. checkCameraNameLength
        /// already rejects an empty name.
        /// </summary>
        private void button_Add_Click(object sender, EventArgs e)
        {
            // Without the device-setup right the click returns with no message shown from this
            // method.
            if (!this.main.CheckPermissionServer(this.main.SelectedServer, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_DEVICE_SETUP))
            {
                return;
            }
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
                return;
            }
            // The duplicate-name check runs before the length and empty checks, so an empty name
            // is reported as a duplicate only if some row has an empty name.
            if (!this.checkCameraNameOverlap())
            {
                return;
            }
            if (!this.checkCameraNameLength())
            {
                return;
            }
            if (!this.checkCameraDescLength())
            {
                return;
            }
            if (!this.checkCameraIP())
            {
                return;
            }
            if (!this.checkCameraPort())
            {
                return;
            }
            if (this.textBoxName.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_NAME"));
                return;
            }
            // Answering No cancels without sending anything; Yes continues.
            if (TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_ADD_APPLY"), Program.mainWnd.m_ResourceManager.GetString("SU_BTN_ADD"), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            string strCommand = "";
            string strParams = "";
            // The channel is picked after confirmation, from the local device.xml.
            int nChannel = this.findNewChannelNumber();
            if (nChannel > this.m_nChannelMax)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_OVER_MAX_CHANNEL"));
                return;
            }
            // Values are joined as typed, e.g. "1222Mode=1&ChNo=3&CamName=Door&...".
            strParams = "ChNo=" + nChannel;
            strParams += "&CamName=" + this.textBoxName.Text;
            strParams += "&CamAddr=" + this.textBoxAddress.Text;
            strParams += "&CamPort=" + this.textBoxPort.Text;
            strParams += "&CamDesc=" + this.textBoxDescription.Text;
            strParams += "&CamModel=" + this.textBoxModel.Text;
            strParams += "&UserID=" + this.textBoxUser.Text;
            strParams += "&UserPW=" + this.textBoxPassword.Text;
            strCommand = "1222Mode=1&" + strParams;
            // Only the password is masked in the log; Replace masks every occurrence of the exact
            // "&UserPW=<password>" text.
            DebugView.Out(DebugView.LOG_TYPE.OPENCLOSEAPP, "IDS_CONFIG", strCommand.Replace("&UserPW=" + this.textBoxPassword.Text, "&UserPW=****"));
            // The length passed is the UTF-8 byte count, so a name with non-ASCII letters takes
            // more bytes than it has characters.
            byte[] arrCommand = Encoding.UTF8.GetBytes(strCommand);
            // Sent directly on the socket, not through Send_RelayCommand, so RequestXml is left
            // unchanged here.
            NetRS.NET_SendCommand(this.main.SelectedServer.SockIdx, arrCommand, arrCommand.Length);
            // Locked with polling paused until the 1222 reply or the watchdog.
            this.ControlUsed(false);
            // The poll is stopped after the lock and restarted by the 1222 reply handler; if no
            // reply comes, it stays stopped until StartDevice runs again.
            this.timerRecording.Stop();
        }

        /// <summary>
        /// Fixed widths for all but the last column, which takes the rest of the grid width less 3
        /// px. For example, a grid 770 wide with fixed columns summing to 705 gives the filler 62.
        /// </summary>
        private void DeviceResize()
        {
            if (base.InvokeRequired)
            {
                Resize_Invoke method = new Resize_Invoke(this.DeviceResize);
                base.Invoke(method);
                return;
            }
            // The fixed widths of columns 0 to 7 add up to 705. The 5 given to column 8 is
            // replaced at the end by the computed filler width.
            this.dataGridView1.Columns[0].Width = 50;
            this.dataGridView1.Columns[1].Width = 80;
            this.dataGridView1.Columns[2].Width = 110;
            this.dataGridView1.Columns[3].Width = 70;
            this.dataGridView1.Columns[4].Width = 75;
            this.dataGridView1.Columns[5].Width = 80;
            this.dataGridView1.Columns[6].Width = 160;
            this.dataGridView1.Columns[7].Width = 80;
            this.dataGridView1.Columns[8].Width = 5;
            int nGridWidth = this.dataGridView1.Size.Width;
            int nColumnsWidth = 0;
            for (int i = 0; i < (this.dataGridView1.ColumnCount - 1); i++)
            {
                nColumnsWidth += this.dataGridView1.Columns[i].Width;
            }
            this.dataGridView1.Columns[this.dataGridView1.ColumnCount - 1].Width = (nGridWidth - nColumnsWidth) - 3;
            // Hidden columns still count in the sum below. With the designer width 337 and the
            // default minimum width of 5 for columns 4 and 5, the fixed part is 50 + 80 + 100 + 40
            // + 5 + 5 = 280, so the filler gets 337 - 280 - 3 = 54.
            this.dataGridViewSearch.Columns[0].Width = 50;
            this.dataGridViewSearch.Columns[1].Width = 80;
            this.dataGridViewSearch.Columns[2].Width = 100;
            this.dataGridViewSearch.Columns[3].Width = 40;
            this.dataGridViewSearch.Columns[4].Width = this.dataGridViewSearch.Columns[4].MinimumWidth;
            this.dataGridViewSearch.Columns[5].Width = this.dataGridViewSearch.Columns[5].MinimumWidth;
            int nSearchWidth = this.dataGridViewSearch.Size.Width;
            nColumnsWidth = 0;
            for (int i = 0; i < (this.dataGridViewSearch.ColumnCount - 1); i++)
            {
                nColumnsWidth += this.dataGridViewSearch.Columns[i].Width;
            }
            this.dataGridViewSearch.Columns[this.dataGridViewSearch.ColumnCount - 1].Width = (nSearchWidth - nColumnsWidth) - 3;
        }

        private void SetupDevice_Resize(object sender, EventArgs e)
        {
            // Resize may be raised before the constructor creates the columns; DeviceResize
            // indexes them, so it is skipped until then.
            if (this.dataGridView1.ColumnCount != 0)
            {
                this.DeviceResize();
            }
        }

        public void LogPrint(string str)
        {
            DateTime time = DateTime.Now;
            string strHour = time.Hour.ToString();
            string strMinute = time.Minute.ToString();
            string strSecond = time.Second.ToString();
            if (time.Hour < 10)
            {
                strHour = "0" + time.Hour.ToString();
            }
            if (time.Minute < 10)
            {
                strMinute = "0" + time.Minute.ToString();
            }
            if (time.Second < 10)
            {
                strSecond = "0" + time.Second.ToString();
            }
        }

        /// <summary>
        /// Button layout codes: 0 turns everything on, -1 turns everything off including text
        /// boxes, 1 and 2 enable Add only, 3 enables Remove only, and any other value enables all
        /// three buttons. Text boxes change only for 0 and -1.
        /// </summary>
        public void buttonEnable(int bt)
        {
            switch (bt)
            {
                case 0:
                    this.button_Add.Enabled = true;
                    this.button_Edit.Enabled = true;
                    this.button_Remove.Enabled = true;
                    this.textBoxName.Enabled = true;
                    this.textBoxAddress.Enabled = true;
                    this.textBoxPort.Enabled = true;
                    this.textBoxModel.Enabled = true;
                    this.textBoxUser.Enabled = true;
                    this.textBoxPassword.Enabled = true;
                    this.textBoxDescription.Enabled = true;
                    return;
                case -1:
                    this.button_Add.Enabled = false;
                    this.button_Edit.Enabled = false;
                    this.button_Remove.Enabled = false;
                    this.textBoxName.Enabled = false;
                    this.textBoxAddress.Enabled = false;
                    this.textBoxPort.Enabled = false;
                    this.textBoxModel.Enabled = false;
                    this.textBoxUser.Enabled = false;
                    this.textBoxPassword.Enabled = false;
                    this.textBoxDescription.Enabled = false;
                    return;
                case 1:
                    this.button_Add.Enabled = true;
                    this.button_Edit.Enabled = false;
                    this.button_Remove.Enabled = false;
                    return;
                case 2:
                    this.button_Add.Enabled = true;
                    this.button_Edit.Enabled = false;
                    this.button_Remove.Enabled = false;
                    return;
                case 3:
                    this.button_Add.Enabled = false;
                    this.button_Edit.Enabled = false;
                    this.button_Remove.Enabled = true;
                    return;
                default:
                    this.button_Add.Enabled = true;
                    this.button_Edit.Enabled = true;
                    this.button_Remove.Enabled = true;
                    return;
            }
        }

        public void sortColumn(int column)
        {
        }

        /// <summary>
        /// KeyDown runs before the grid moves the selection, so the row after (Down) or before (Up)
        /// is shown. Delete sends the remove command instead of removing the row locally.
        /// </summary>
        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                DataGridViewSelectedRowCollection selectedRows = this.dataGridView1.SelectedRows;
                // At the last row Down shows nothing new; at the first row Up does the same,
                // through the mirrored check below.
                if ((selectedRows.Count > 0) && ((selectedRows[0].Index + 1) < this.dataGridView1.Rows.Count))
                {
                    this.dataGridView1_SelectIndexDisplay(selectedRows[0].Index + 1);
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                DataGridViewSelectedRowCollection selectedRows = this.dataGridView1.SelectedRows;
                if ((selectedRows.Count > 0) && ((selectedRows[0].Index - 1) >= 0))
                {
                    this.dataGridView1_SelectIndexDisplay(selectedRows[0].Index - 1);
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Called with null sender and arguments; button_Remove_Click reads neither, so it
                // runs the same permission, selection and confirmation steps as a click.
                this.button_Remove_Click(null, null);
            }
        }

        /// <summary>
        /// Arrow keys move the shown search result the same way as in the device grid. There is no
        /// Delete handling, and the display goes through dataGridViewSearch_SelectIndexDisplay, so
        /// nothing changes while the panel is locked.
        /// </summary>
        private void dataGridViewSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                DataGridViewSelectedRowCollection selectedRows = this.dataGridViewSearch.SelectedRows;
                if ((selectedRows.Count > 0) && ((selectedRows[0].Index + 1) < this.dataGridViewSearch.Rows.Count))
                {
                    this.dataGridViewSearch_SelectIndexDisplay(selectedRows[0].Index + 1);
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                DataGridViewSelectedRowCollection selectedRows = this.dataGridViewSearch.SelectedRows;
                if ((selectedRows.Count > 0) && ((selectedRows[0].Index - 1) >= 0))
                {
                    this.dataGridViewSearch_SelectIndexDisplay(selectedRows[0].Index - 1);
                }
            }
        }

        /// <summary>
        /// Returns the lowest channel in 1..m_nChannelMax not used in device.xml, or m_nChannelMax
        /// + 1 when all are taken, which button_Add_Click rejects. For example, channels 1, 2 and 4
        /// in use gives 3; all 32 in use gives 33.
        /// </summary>
        private int findNewChannelNumber()
        {
            // The index is the channel number: 0 means free and 1 means used. The array holds
            // m_nChannelMax + 1 slots, so 0 to 32 are valid.
            int[] arrUsed = new int[this.m_nChannelMax + 1];
            Array.Clear(arrUsed, 0, this.m_nChannelMax + 1);
            // Slot 0 takes ChNo values that fail to parse; the search below starts at 1.
            arrUsed[0] = 1;
            // Reads the local device.xml, not the grid, and reuses xmlDoc, replacing what
            // LoadXML2DataGrid loaded.
            string strPath = @"C:\ProgramData\" + @"\NVR\Remote\" + this.main.SelectedServer.IP + "_" + this.main.SelectedServer.Port + @"\device.xml";
            this.xmlDoc.Load(strPath);
            XmlNodeList nodeList = this.xmlDoc.SelectNodes("/devices/device");
            foreach (XmlNode node in nodeList)
            {
                string[] arrFields = new string[this.m_strXMLNode.GetLength(0)];
                for (int i = 0; i < this.m_strXMLNode.GetLength(0); i++)
                {
                    // Like LoadXML2DataGrid, this needs every m_strXMLNode child on every device,
                    // although only ChNo is used.
                    arrFields[i] = node[this.m_strXMLNode[i]].InnerText;
                }
                int nChannel = 0;
                int.TryParse(arrFields[0], out nChannel);
                // A ChNo above m_nChannelMax or below 0 falls outside arrUsed and throws.
                arrUsed[nChannel] = 1;
            }
            int nNewChannel = 1;
            for (; nNewChannel < (this.m_nChannelMax + 1); nNewChannel++)
            {
                if (arrUsed[nNewChannel] == 0)
                {
                    break;
                }
            }
            // The result is between 1 and m_nChannelMax + 1.
            return nNewChannel;
        }

        /// <summary>
        /// A name over 32 characters or an empty name shows a message and fails.
        /// </summary>
        private bool checkCameraNameLength()
        {
            if (this.textBoxName.Text.Length > this.m_nNameLength)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_LESS_ID_LENGHT"));
                return false;
            }
            if (this.textBoxName.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_NAME"));
                return false;
            }
            return true;
        }

        private bool checkCameraDescLength()
        {
            return true;
        }

        /// <summary>
        /// Case-sensitive exact match against every Name cell, including the selected row. Edit
        /// uses its own check, which skips the selected row.
        /// </summary>
        private bool checkCameraNameOverlap()
        {
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                if (this.textBoxName.Text == this.dataGridView1.Rows[i].Cells[1].Value.ToString())
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_NAME_ALREADY"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts a host name or address of at least 4 characters. It rejects ':', '@', "http" and
        /// "rtsp", so port, credentials and scheme must not be typed into the address. The checks
        /// are case-sensitive.
        /// </summary>
        private bool checkCameraIP()
        {
            string strAddr = this.textBoxAddress.Text;
            int nIndex = -1;
            // Fewer than 4 characters fails: "cam" is rejected, while "a.bc" passes this test.
            if (strAddr.Length < 4)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INVALID_ADDRESS"));
                return false;
            }
            nIndex = strAddr.IndexOf(":");
            if (nIndex > -1)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INVALID_ADDRESS"));
                return false;
            }
            nIndex = strAddr.IndexOf("@");
            if (nIndex > -1)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INVALID_ADDRESS"));
                return false;
            }
            // Any occurrence is rejected, so a host name that merely contains "http" or "rtsp"
            // also fails.
            nIndex = strAddr.IndexOf("http");
            if (nIndex > -1)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INVALID_ADDRESS"));
                return false;
            }
            nIndex = strAddr.IndexOf("rtsp");
            if (nIndex > -1)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INVALID_ADDRESS"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The port must parse to 1..65535; empty or non-numeric text parses to 0 and is rejected.
        /// </summary>
        private bool checkCameraPort()
        {
            string strPort = this.textBoxPort.Text;
            int nPort = 0;
            int.TryParse(strPort, out nPort);
            // For example, "80" passes, while "0", "" and "65536" fail. Text beyond the int range
            // fails to parse, stays 0 and fails as well.
            if ((nPort < 1) || (nPort >= 0x10000))
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_PORT_RANGE"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hooks the digit filter onto the editor of a column whose header is "Port" and unhooks it
        /// for others. Unhooking with a new delegate works because delegates compare by target and
        /// method, and removing one that was never added does nothing.
        /// </summary>
        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            string strColumnName = this.dataGridView1.CurrentCell.OwningColumn.Name;
            if (strColumnName == "Port")
            {
                e.Control.KeyPress += new KeyPressEventHandler(this.dataGridView1_Numeric_KeyPress);
                return;
            }
            e.Control.KeyPress -= new KeyPressEventHandler(this.dataGridView1_Numeric_KeyPress);
        }

        /// <summary>
        /// Attached only to grid cell editors, through dataGridView1_EditingControlShowing.
        /// </summary>
        private void dataGridView1_Numeric_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and Backspace pass.
            if (!char.IsDigit(e.KeyChar) && (e.KeyChar != Convert.ToChar(Keys.Back)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears old results before asking; results come back one camera per 1221 reply.
        /// </summary>
        private void buttonCameraSearch_Click(object sender, EventArgs e)
        {
            if (!this.main.CheckPermissionServer(this.main.SelectedServer, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_DEVICE_SETUP))
            {
                return;
            }
            // Rows are cleared before the server check, so old results disappear even when no
            // server is selected.
            this.dataGridViewSearch.Rows.Clear();
            if (this.main.SelectedServer != null)
            {
                this.main.SelectedServer.RequestXml = "device.xml";
                // Search neither locks the panel nor stops the recording poll; each found camera
                // arrives as a separate 1221 reply.
                this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, "1221");
            }
        }

        public void ShowFindCamera()
        {
        }

        /// <summary>
        /// All selected rows are removed in one command; channels 2 and 5 give
        /// "1223Mode=3&amp;ChNo=2,5," with a trailing comma. A non-empty name box is required even
        /// though only channel numbers are sent.
        /// </summary>
        private void button_Remove_Click(object sender, EventArgs e)
        {
            if (!this.main.CheckPermissionServer(this.main.SelectedServer, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_DEVICE_SETUP))
            {
                return;
            }
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
                return;
            }
            DataGridViewSelectedRowCollection selectedRows = this.dataGridView1.SelectedRows;
            // The selected rows alone decide which channels are removed; apart from the empty-name
            // check, the text boxes are not read.
            if (selectedRows.Count == 0)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_SELECT_CHANNEL"));
                return;
            }
            if (this.textBoxName.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_NAME"));
                return;
            }
            if (TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_DEL_APPLY"), Program.mainWnd.m_ResourceManager.GetString("SU_BTN_DELETE"), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            string strCommand = "1223Mode=3&ChNo=";
            for (int i = 0; i < selectedRows.Count; i++)
            {
                string strChannel = this.dataGridView1.Rows[selectedRows[i].Index].Cells[0].Value.ToString();
                strCommand += strChannel + ",";
            }
            DebugView.Out(DebugView.LOG_TYPE.OPENCLOSEAPP, "IDS_CONFIG", strCommand);
            this.main.SelectedServer.RequestXml = "device.xml";
            // Sent through the relay command, unlike Add and Edit, which write to the socket
            // directly. The reply is handled as case 1223.
            this.main.netCmd.Send_RelayCommand(this.main.SelectedServer, strCommand);
            this.ControlUsed(false);
            this.timerRecording.Stop();
        }

        /// <summary>
        /// Edits the first selected row only, keeping its ChNo, so edit never changes a channel
        /// number.
        /// </summary>
        private void button_Edit_Click(object sender, EventArgs e)
        {
            if (!this.main.CheckPermissionServer(this.main.SelectedServer, (int)NVRClient_UserRight.NVRCLIENT_USERRIGHT_DEVICE_SETUP))
            {
                return;
            }
            if ((this.main.SelectedServer == null) || !this.main.SelectedServer.bConnected)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG2"));
                return;
            }
            DataGridViewSelectedRowCollection selectedRows = this.dataGridView1.SelectedRows;
            // Unlike Add, validation runs before the selection check, so a bad entry is reported
            // even when no row is selected.
            if (!this.checkCameraNameLength())
            {
                return;
            }
            if (!this.checkCameraDescLength())
            {
                return;
            }
            if (!this.checkCameraIP())
            {
                return;
            }
            if (!this.checkCameraPort())
            {
                return;
            }
            if (this.textBoxName.Text == "")
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_NAME"));
                return;
            }
            if (selectedRows.Count == 0)
            {
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_SELECT_CHANNEL"));
                return;
            }
            // A duplicate name is allowed only on the row being edited.
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                if ((this.textBoxName.Text == this.dataGridView1.Rows[i].Cells[1].Value.ToString()) && (i != selectedRows[0].Index))
                {
                    TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_NAME_ALREADY"));
                    return;
                }
            }
            if (TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_EDIT_APPLY"), Program.mainWnd.m_ResourceManager.GetString("SU_BTN_EDIT"), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            string strChannel = this.dataGridView1.Rows[selectedRows[0].Index].Cells[0].Value.ToString();
            string strCommand = "";
            string strParams = "";
            strParams = "ChNo=" + strChannel;
            strParams += "&CamName=" + this.textBoxName.Text;
            strParams += "&CamAddr=" + this.textBoxAddress.Text;
            strParams += "&CamPort=" + this.textBoxPort.Text;
            strParams += "&CamDesc=" + this.textBoxDescription.Text;
            strParams += "&CamModel=" + this.textBoxModel.Text;
            strParams += "&UserID=" + this.textBoxUser.Text;
            strParams += "&UserPW=" + this.textBoxPassword.Text;
            strCommand = "1224Mode=2&" + strParams;
            DebugView.Out(DebugView.LOG_TYPE.OPENCLOSEAPP, "IDS_CONFIG", strCommand.Replace("&UserPW=" + this.textBoxPassword.Text, "&UserPW=****"));
            byte[] arrCommand = Encoding.UTF8.GetBytes(strCommand);
            // A direct socket send as in Add. The reply is handled as case 1224, which reloads
            // device.xml whether the edit succeeded or failed.
            NetRS.NET_SendCommand(this.main.SelectedServer.SockIdx, arrCommand, arrCommand.Length);
            this.ControlUsed(false);
            this.timerRecording.Stop();
        }

        /// <summary>
        /// Strips non-digits; a value above 65535 loses its last digit, so "65536" becomes "6553"
        /// and the range message is shown. The caret returns to its old position, clamped to the
        /// new length.
        /// </summary>
        private void textBoxPort_TextChanged(object sender, EventArgs e)
        {
            // Setting Text inside its own TextChanged raises the event again. The second pass
            // finds the same digit-only text, and assigning an unchanged Text raises no further
            // event, so the recursion stops there.
            TextBox textBox = sender as TextBox;
            int nSelectionStart = textBox.SelectionStart;
            string strDigits = String.Empty;
            foreach (char ch in textBox.Text.ToCharArray())
            {
                if (char.IsDigit(ch) || char.IsControl(ch))
                {
                    strDigits += ch;
                }
            }
            int nPort = 0;
            int.TryParse(strDigits, out nPort);
            if (nPort < 0x10000)
            {
                textBox.Text = strDigits;
            }
            else
            {
                textBox.Text = strDigits.Remove(strDigits.Length - 1);
                TopMostMessageBox.Show(Program.mainWnd.m_ResourceManager.GetString("MSG_INPUT_PORT_RANGE"));
            }
            textBox.SelectionStart = (nSelectionStart <= textBox.Text.Length) ? nSelectionStart : textBox.Text.Length;
        }

        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The last (filler) column does not sort. The first click sorts descending and the
            // next ascending. The flag is shared by all columns, so clicking another column
            // continues the alternation. Column 0 compares as numbers.
            if (e.ColumnIndex >= (this.dataGridView1.Columns.Count - 1))
            {
                return;
            }
            if (!this.m_bSortingFlagGrid1)
            {
                bool bFlagNum = false;
                if (e.ColumnIndex == 0)
                {
                    bFlagNum = true;
                }
                this.dataGridView1.Sort(new RowComparer(SortOrder.Descending, e.ColumnIndex, bFlagNum));
                this.m_bSortingFlagGrid1 = true;
                return;
            }
            bool bFlagNum2 = false;
            if (e.ColumnIndex == 0)
            {
                bFlagNum2 = true;
            }
            this.dataGridView1.Sort(new RowComparer(SortOrder.Ascending, e.ColumnIndex, bFlagNum2));
            this.m_bSortingFlagGrid1 = false;
        }

        private void dataGridViewSearch_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Same alternation and numeric column 0 as the device grid, kept on its own flag.
            if (e.ColumnIndex >= (this.dataGridViewSearch.Columns.Count - 1))
            {
                return;
            }
            if (!this.m_bSortingFlagGridSearch)
            {
                bool bFlagNum = false;
                if (e.ColumnIndex == 0)
                {
                    bFlagNum = true;
                }
                this.dataGridViewSearch.Sort(new RowComparer(SortOrder.Descending, e.ColumnIndex, bFlagNum));
                this.m_bSortingFlagGridSearch = true;
                return;
            }
            bool bFlagNum2 = false;
            if (e.ColumnIndex == 0)
            {
                bFlagNum2 = true;
            }
            this.dataGridViewSearch.Sort(new RowComparer(SortOrder.Ascending, e.ColumnIndex, bFlagNum2));
            this.m_bSortingFlagGridSearch = false;
        }

        private void dataGridView1_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Rows leave the grid only when device.xml no longer lists them.
            e.Cancel = true;
        }

        /// <summary>
        /// With no selection only Add is usable. A name differing from the selected row's name
        /// enables Add and Edit; an equal name enables Edit and Remove. With several rows selected,
        /// the last one decides.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection selectedRows = this.dataGridView1.SelectedRows;
            if (selectedRows.Count == 0)
            {
                this.button_Add.Enabled = true;
                this.button_Edit.Enabled = false;
                this.button_Remove.Enabled = false;
                return;
            }
            for (int i = 0; i < selectedRows.Count; i++)
            {
                string strName = this.dataGridView1.Rows[selectedRows[i].Index].Cells[1].Value.ToString();
                if (this.textBoxName.Text != strName)
                {
                    this.button_Add.Enabled = true;
                    this.button_Edit.Enabled = true;
                    this.button_Remove.Enabled = false;
                }
                else
                {
                    this.button_Add.Enabled = false;
                    this.button_Edit.Enabled = true;
                    this.button_Remove.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Prohibited characters are blocked. Backspace is always let through, even when listed,
        /// and skips the length check. Other keys are blocked once CheckTextLength refuses the
        /// current length.
        /// </summary>
        private void textBoxName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each entry of m_strProhibitText is compared as a one-character string, so an entry
            // longer than one character never matches a key.
            for (int i = 0; i < this.main.m_strProhibitText.Length; i++)
            {
                if (e.KeyChar.ToString() == this.main.m_strProhibitText[i])
                {
                    e.Handled = true;
                }
            }
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            // KeyPress comes before the character is inserted, so the length checked is the length
            // before this key.
            if (!this.main.CheckTextLength(this.textBoxName.Text.Length, this.main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same rules as the name box: prohibited characters are blocked, Backspace always passes,
        /// and other keys stop once CheckTextLength refuses the current length.
        /// </summary>
        private void textBoxUser_KeyPress(object sender, KeyPressEventArgs e)
        {
            for (int i = 0; i < this.main.m_strProhibitText.Length; i++)
            {
                if (e.KeyChar.ToString() == this.main.m_strProhibitText[i])
                {
                    e.Handled = true;
                }
            }
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            if (!this.main.CheckTextLength(this.textBoxUser.Text.Length, this.main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Also blocks characters outside printable ASCII '!'..'~', which excludes space. The range
        /// check sits inside the loop, so it applies only when m_strProhibitText has entries.
        /// </summary>
        private void textBoxPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            for (int i = 0; i < this.main.m_strProhibitText.Length; i++)
            {
                if (e.KeyChar.ToString() == this.main.m_strProhibitText[i])
                {
                    e.Handled = true;
                }
                else if ((e.KeyChar < '!') || (e.KeyChar > '~'))
                {
                    // Backspace is not blocked here; it is also allowed again after the loop in
                    // any case.
                    if (e.KeyChar != 8)
                    {
                        e.Handled = true;
                    }
                }
            }
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            if (!this.main.CheckTextLength(this.textBoxPassword.Text.Length, this.main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same rules as the name box, with no printable-range limit, so spaces are allowed in
        /// descriptions.
        /// </summary>
        private void textBoxDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            for (int i = 0; i < this.main.m_strProhibitText.Length; i++)
            {
                if (e.KeyChar.ToString() == this.main.m_strProhibitText[i])
                {
                    e.Handled = true;
                }
            }
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            if (!this.main.CheckTextLength(this.textBoxDescription.Text.Length, this.main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same rules as the password box, including the printable-ASCII range that is tested
        /// inside the loop.
        /// </summary>
        private void textBoxModel_KeyPress(object sender, KeyPressEventArgs e)
        {
            for (int i = 0; i < this.main.m_strProhibitText.Length; i++)
            {
                if (e.KeyChar.ToString() == this.main.m_strProhibitText[i])
                {
                    e.Handled = true;
                }
                else if ((e.KeyChar < '!') || (e.KeyChar > '~'))
                {
                    if (e.KeyChar != 8)
                    {
                        e.Handled = true;
                    }
                }
            }
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            if (!this.main.CheckTextLength(this.textBoxModel.Text.Length, this.main.MAX_TEXT_LENGTH))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Address allows twice MAX_TEXT_LENGTH and has no character filter; checkCameraIP
        /// validates it on Add and Edit.
        /// </summary>
        private void textBoxAddress_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 8)
            {
                e.Handled = false;
                return;
            }
            if (!this.main.CheckTextLength(this.textBoxAddress.Text.Length, this.main.MAX_TEXT_LENGTH * 2))
            {
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires the handlers the constructor does not wire:
        /// header clicks, key presses, the row-delete guard, the text box filters and the button
        /// clicks. Both grids are anchored left and right, so their width follows the panel, and
        /// SetupDevice_Resize then recomputes the filler columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.dataGridViewSearch = new DataGridView();
            this.labelTitle = new Label();
            this.panel2 = new Panel();
            this.button_Search = new Button();
            this.button_Remove = new Button();
            this.button_Edit = new Button();
            this.button_Add = new Button();
            this.textBoxPassword = new TextBox();
            this.textBoxPort = new TextBox();
            this.labelModel = new Label();
            this.textBoxModel = new TextBox();
            this.textBoxAddress = new TextBox();
            this.textBoxDescription = new TextBox();
            this.textBoxUser = new TextBox();
            this.labelPassword = new Label();
            this.labelDescription = new Label();
            this.labelPort = new Label();
            this.labelUser = new Label();
            this.textBoxName = new TextBox();
            this.labelAddress = new Label();
            this.labelName = new Label();
            this.labelSubCameraSearch = new Label();
            this.labelSubCameraInfo = new Label();
            ((ISupportInitialize) this.dataGridView1).BeginInit();
            ((ISupportInitialize) this.dataGridViewSearch).BeginInit();
            this.panel2.SuspendLayout();
            base.SuspendLayout();
            this.dataGridView1.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridView1.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(40, 0x3d);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridView1.RowTemplate.Height = 0x17;
            this.dataGridView1.Size = new Size(770, 0x156);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.dataGridView1_UserDeletingRow);
            this.dataGridView1.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            this.dataGridView1.KeyDown += new KeyEventHandler(this.dataGridView1_KeyDown);
            this.dataGridViewSearch.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.dataGridViewSearch.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridViewSearch.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dataGridViewSearch.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSearch.Location = new Point(0x1d9, 0x1b7);
            this.dataGridViewSearch.Name = "dataGridViewSearch";
            this.dataGridViewSearch.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridViewSearch.RowTemplate.Height = 0x17;
            this.dataGridViewSearch.Size = new Size(0x151, 0xc4);
            this.dataGridViewSearch.TabIndex = 6;
            this.dataGridViewSearch.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridViewSearch_ColumnHeaderMouseClick);
            this.dataGridViewSearch.KeyDown += new KeyEventHandler(this.dataGridViewSearch_KeyDown);
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = Color.White;
            this.labelTitle.Font = new Font("Gulim", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelTitle.Location = new Point(0x3f, 0x1a);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(0x45, 0x13);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "Device";
            this.panel2.BackColor = Color.White;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.button_Search);
            this.panel2.Controls.Add(this.button_Remove);
            this.panel2.Controls.Add(this.button_Edit);
            this.panel2.Controls.Add(this.button_Add);
            this.panel2.Controls.Add(this.textBoxPassword);
            this.panel2.Controls.Add(this.textBoxPort);
            this.panel2.Controls.Add(this.labelModel);
            this.panel2.Controls.Add(this.textBoxModel);
            this.panel2.Controls.Add(this.textBoxAddress);
            this.panel2.Controls.Add(this.textBoxDescription);
            this.panel2.Controls.Add(this.textBoxUser);
            this.panel2.Controls.Add(this.labelPassword);
            this.panel2.Controls.Add(this.labelDescription);
            this.panel2.Controls.Add(this.labelPort);
            this.panel2.Controls.Add(this.labelUser);
            this.panel2.Controls.Add(this.textBoxName);
            this.panel2.Controls.Add(this.labelAddress);
            this.panel2.Controls.Add(this.labelName);
            this.panel2.Location = new Point(40, 0x1b6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x1ab, 0xc5);
            this.panel2.TabIndex = 0x10;
            this.button_Search.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_Search.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button_Search.Location = new Point(0x13a, 0x9b);
            this.button_Search.Name = "button_Search";
            this.button_Search.Size = new Size(90, 0x1f);
            this.button_Search.TabIndex = 11;
            this.button_Search.Text = "Search";
            this.button_Search.UseVisualStyleBackColor = true;
            this.button_Search.Click += new EventHandler(this.buttonCameraSearch_Click);
            this.button_Remove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_Remove.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button_Remove.Location = new Point(0xd8, 0x9b);
            this.button_Remove.Name = "button_Remove";
            this.button_Remove.Size = new Size(90, 0x1f);
            this.button_Remove.TabIndex = 10;
            this.button_Remove.Text = "Remove";
            this.button_Remove.UseVisualStyleBackColor = true;
            this.button_Remove.Click += new EventHandler(this.button_Remove_Click);
            this.button_Edit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_Edit.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button_Edit.Location = new Point(0x76, 0x9b);
            this.button_Edit.Name = "button_Edit";
            this.button_Edit.Size = new Size(90, 0x1f);
            this.button_Edit.TabIndex = 9;
            this.button_Edit.Text = "Edit";
            this.button_Edit.UseVisualStyleBackColor = true;
            this.button_Edit.Click += new EventHandler(this.button_Edit_Click);
            this.button_Add.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button_Add.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button_Add.Location = new Point(20, 0x9b);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new Size(90, 0x1f);
            this.button_Add.TabIndex = 8;
            this.button_Add.Text = "Add";
            this.button_Add.UseVisualStyleBackColor = true;
            this.button_Add.Click += new EventHandler(this.button_Add_Click);
            this.textBoxPassword.Location = new Point(310, 100);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new Size(0x61, 0x15);
            this.textBoxPassword.TabIndex = 6;
            this.textBoxPassword.KeyPress += new KeyPressEventHandler(this.textBoxPassword_KeyPress);
            this.textBoxPort.Location = new Point(0x68, 0x48);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new Size(0x6d, 0x15);
            this.textBoxPort.TabIndex = 3;
            this.textBoxPort.TextChanged += new EventHandler(this.textBoxPort_TextChanged);
            this.labelModel.AutoSize = true;
            this.labelModel.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelModel.Location = new Point(0xe3, 0x49);
            this.labelModel.Name = "labelModel";
            this.labelModel.Size = new Size(0x34, 12);
            this.labelModel.TabIndex = 0;
            this.labelModel.Text = "Model : ";
            this.textBoxModel.Location = new Point(310, 0x48);
            this.textBoxModel.Name = "textBoxModel";
            this.textBoxModel.Size = new Size(0x61, 0x15);
            this.textBoxModel.TabIndex = 4;
            this.textBoxModel.KeyPress += new KeyPressEventHandler(this.textBoxModel_KeyPress);
            this.textBoxAddress.Location = new Point(0x68, 0x2c);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new Size(0x12f, 0x15);
            this.textBoxAddress.TabIndex = 2;
            this.textBoxAddress.KeyPress += new KeyPressEventHandler(this.textBoxAddress_KeyPress);
            this.textBoxDescription.Location = new Point(0x68, 0x80);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new Size(0x12f, 0x15);
            this.textBoxDescription.TabIndex = 7;
            this.textBoxDescription.KeyPress += new KeyPressEventHandler(this.textBoxDescription_KeyPress);
            this.textBoxUser.Location = new Point(0x67, 100);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new Size(110, 0x15);
            this.textBoxUser.TabIndex = 5;
            this.textBoxUser.KeyPress += new KeyPressEventHandler(this.textBoxUser_KeyPress);
            this.labelPassword.AutoSize = true;
            this.labelPassword.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelPassword.Location = new Point(0xe3, 0x65);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(74, 12);
            this.labelPassword.TabIndex = 0;
            this.labelPassword.Text = "Password : ";
            this.labelDescription.AutoSize = true;
            this.labelDescription.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelDescription.Location = new Point(14, 0x81);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(80, 12);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Description : ";
            this.labelPort.AutoSize = true;
            this.labelPort.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelPort.Location = new Point(14, 0x49);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new Size(39, 12);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = "Port : ";
            this.labelUser.AutoSize = true;
            this.labelUser.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelUser.Location = new Point(14, 0x65);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new Size(0x2b, 12);
            this.labelUser.TabIndex = 0;
            this.labelUser.Text = "User : ";
            this.textBoxName.Location = new Point(0x68, 0x10);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(0x12f, 0x15);
            this.textBoxName.TabIndex = 1;
            this.textBoxName.TextChanged += new EventHandler(this.textBoxName_TextChanged);
            this.textBoxName.KeyPress += new KeyPressEventHandler(this.textBoxName_KeyPress);
            this.labelAddress.AutoSize = true;
            this.labelAddress.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelAddress.Location = new Point(14, 0x2d);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new Size(64, 12);
            this.labelAddress.TabIndex = 0;
            this.labelAddress.Text = "Address : ";
            this.labelName.AutoSize = true;
            this.labelName.Font = new Font("Gulim", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelName.Location = new Point(14, 0x11);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(0x33, 12);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Name : ";
            this.labelSubCameraSearch.AutoSize = true;
            this.labelSubCameraSearch.BackColor = Color.White;
            this.labelSubCameraSearch.Font = new Font("Gulim", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelSubCameraSearch.Location = new Point(489, 0x19c);
            this.labelSubCameraSearch.Name = "labelSubCameraSearch";
            this.labelSubCameraSearch.Size = new Size(120, 15);
            this.labelSubCameraSearch.TabIndex = 2;
            this.labelSubCameraSearch.Text = "Camera Search";
            this.labelSubCameraInfo.AutoSize = true;
            this.labelSubCameraInfo.BackColor = Color.White;
            this.labelSubCameraInfo.Font = new Font("Gulim", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelSubCameraInfo.Location = new Point(0x3a, 0x19c);
            this.labelSubCameraInfo.Name = "labelSubCameraInfo";
            this.labelSubCameraInfo.Size = new Size(0x60, 15);
            this.labelSubCameraInfo.TabIndex = 2;
            this.labelSubCameraInfo.Text = "Camera Info";
            base.AutoScaleDimensions = new SizeF(7f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.labelSubCameraSearch);
            base.Controls.Add(this.labelSubCameraInfo);
            base.Controls.Add(this.labelTitle);
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.dataGridViewSearch);
            base.Controls.Add(this.dataGridView1);
            base.Name = "SetupDevice";
            base.Size = new Size(850, 0x28f);
            base.Resize += new EventHandler(this.SetupDevice_Resize);
            ((ISupportInitialize) this.dataGridView1).EndInit();
            ((ISupportInitialize) this.dataGridViewSearch).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Compares grid rows on one column. With the numeric flag both cells are parsed as int,
        /// and an unparsable value counts as 0.
        /// </summary>
        private class RowComparer : IComparer
        {
            /// <summary>
            /// Static, so the most recently constructed comparer sets the direction for all
            /// instances; each sort constructs one right before use.
            /// </summary>
            private static int sortOrderModifier = 1;
            /// <summary>
            /// Column compared by this comparer; the header-click handlers pass the clicked column
            /// index.
            /// </summary>
            private int m_nColumnIndex;
            /// <summary>
            /// True only for column 0, as set by the header-click handlers.
            /// </summary>
            private bool m_bFlagNum;

            /// <summary>
            /// A SortOrder other than Descending or Ascending leaves the shared direction as it
            /// was.
            /// </summary>
            public RowComparer(SortOrder sortOrder, int nColumnIndex, bool bFlagNum)
            {
                this.m_nColumnIndex = nColumnIndex;
                this.m_bFlagNum = bFlagNum;
                if (sortOrder == SortOrder.Descending)
                {
                    sortOrderModifier = -1;
                    return;
                }
                if (sortOrder == SortOrder.Ascending)
                {
                    sortOrderModifier = 1;
                }
            }

            public int Compare(object x, object y)
            {
                // DataGridView.Sort with an IComparer passes whole rows, so both arguments are
                // cast to DataGridViewRow.
                DataGridViewRow row1 = (DataGridViewRow) x;
                DataGridViewRow row2 = (DataGridViewRow) y;
                int nResult = 1;
                if (this.m_bFlagNum)
                {
                    int nValue1 = 0;
                    int nValue2 = 0;
                    // For cells "10" and "9" the values are 10 and 9, giving 1 before the
                    // direction is applied.
                    int.TryParse(row1.Cells[this.m_nColumnIndex].Value.ToString(), out nValue1);
                    int.TryParse(row2.Cells[this.m_nColumnIndex].Value.ToString(), out nValue2);
                    if (nValue1 > nValue2)
                    {
                        nResult = 1;
                    }
                    else if (nValue1 < nValue2)
                    {
                        nResult = -1;
                    }
                    else
                    {
                        nResult = 0;
                    }
                }
                else
                {
                    // Text compare, so in non-numeric columns "10" sorts before "9".
                    nResult = string.Compare(row1.Cells[this.m_nColumnIndex].Value.ToString(), row2.Cells[this.m_nColumnIndex].Value.ToString());
                }
                // Multiplying by -1 reverses the order. In a descending sort, "10" against "9"
                // returns -1, so channel 10 comes first.
                return (nResult * sortOrderModifier);
            }
        }

        /// <summary>
        /// Delegate types used with Control.Invoke to run ControlUsed, LoadXML2DataGrid,
        /// DeviceResize and UpdateDeviceMsg on the UI thread.
        /// </summary>
        private delegate void ControlUsed_Invoke(bool bUsed);

        private delegate void Ctrl_Invoke(string path);

        private delegate void Resize_Invoke();

        private delegate void SafeUpdateDeviceMsg(int cmd, string strRet);

        private delegate void ShowFindCamera_Invoke();
    }
}
