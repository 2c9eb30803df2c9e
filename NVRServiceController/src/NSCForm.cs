/*
 * A tray-resident Windows Forms controller for an NVR server process and a relay connection to it.
 * A one-second timer drives the work: CheckServiceStatus watches the server process, restarts it
 * while the watchdog box is checked and the user has not pressed Stop, and keeps the Start and
 * Stop buttons and tray icon in step. Requests go out through Send_RelayCommand as short numeric
 * strings to the native NetRS library, which reconnects with a throttle when no socket is open.
 * Replies come back through CB_RelayCommand, which may run off the UI thread and so reaches the
 * grid, list and labels through InvokeRequired and BeginInvoke. Most actions first require a login
 * through CheckAuth, and the timer logs the user out after a chosen idle time. Closing the window
 * only hides it to the tray unless m_bForceExit has been set by Exit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Management;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Reflection;
using System.Resources;



namespace NVRServiceController
{
    public partial class NSCForm : Form
    {

        /// <summary>
        /// Declares user32 SendMessage with a COPYDATASTRUCT passed by reference, the form a
        /// WM_COPYDATA message takes.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref Win32API.COPYDATASTRUCT lParam);

        /// <summary>
        /// Second SendMessage overload for messages whose lParam is a plain pointer or integer.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why FindWindow returned a zero
        /// handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);


        /// <summary>
        /// Holds the WM_COPYDATA constant and structure that WndProc uses to read text sent by
        /// another process.
        /// </summary>
        public class Win32API
        {
            public const int WM_COPYDATA = 0x004A;
            /// <summary>
            /// Field order must match the native COPYDATASTRUCT: dwData, then cbData as a byte
            /// count, then the data pointer.
            /// </summary>
            public struct COPYDATASTRUCT
            {
                public IntPtr dwData;
                public int cbData;
                /// <summary>
                /// LPStr marshals lpData as a null-terminated ANSI string, so WndProc can compare
                /// it directly with C# string literals.
                /// </summary>
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
                public string lpData;
            }

        }
        /// <summary>
        /// Start modes with values 0, 1 and 2 in declaration order.
        /// </summary>
        public enum NVRServiceStartMode
        {
            SM_AUTO = 0,
            SM_DEMEND,
            SM_DISABLED
        }       
        
        /// <summary>
        /// Windows service names; the getServicesForDomainComputer search matches NVRSERVER_NAME
        /// against the Win32_Service Name property.
        /// </summary>
        const string NVRSERVER_NAME = "NVR_Server";                 // NVR Soruce 서버 프로그램 서비스 명칭
        const string NVRMEDIA_NAME = "NVR_MediaService";            // NVR Soruce Media 서버 프로그램 서비스 명칭
        const string NVRWATCHDOG_NAME = "NVRWatchDog";              // NVR Soruce WatchDog 프로그램 서비스 명칭

        /// <summary>
        /// Process names: used with GetProcessesByName and, with ".exe" appended to path, as the
        /// file to start.
        /// </summary>
        const string NVRSERVER_APPNAME = "NVRServerApp";            // NVR Soruce 서버 프로그램 명칭
        const string NVRMEDIA_APPNAME = "NVRMedia";                 // NVR Soruce Media 서버 프로그램 명칭
        const string NVRCLIENT_APPNAME = "NVRClient";               // NVR Soruce Client 프로그램 명칭

        /// <summary>
        /// Camera-list polling period in seconds, set from cbUpdatePeriod to a value from 1 to 10;
        /// the timer divides the clock second by it.
        /// </summary>
        public int UPDATE_TIME { get; set; }   

        /// <summary>
        /// Further process names killed after the server when the stop countdown in timer_1sec_Tick
        /// reaches zero.
        /// </summary>
        private List<string> OTHER_APP = new List<string>();

        /// <summary>
        /// Relay socket index; -1 means not connected. CB_ConnectResult sets it, while disconnects,
        /// Stop and the no-response check in the timer put it back to -1.
        /// </summary>
        private int SockIdx = -1;
        /// <summary>
        /// Static delegate fields keep the callbacks handed to NetRS reachable for as long as the
        /// native side may call them.
        /// </summary>
        public static ConnectResult connectResult;
        public static DisconnectResult disconnectResult;
        public static RelayCommand relayCommand;

        /// <summary>
        /// CMD_MAX_SIZE caps how many bytes CB_RelayCommand copies from one received command.
        /// </summary>
        public const int AUDIO_BUFF_SIZE        = 1280;
        public const int CMD_MAX_SIZE           = 20480;

        /// <summary>
        /// Usable size of CmdBuff, one less than its length so a terminating zero fits; it grows in
        /// CB_RelayCommand and never shrinks.
        /// </summary>
        int CmdBuffLength = 1024;
        byte[] AudioBuff = new byte[AUDIO_BUFF_SIZE];
        /// <summary>
        /// Unix time in seconds of the last connect attempt; 0.0 means no recent attempt, so the
        /// next reconnect check passes at once.
        /// </summary>
        double TryConnect = 0.0;
        /// <summary>
        /// Relay host address, kept equal to tbServerIP by tbServerIP_TextChanged and also used by
        /// KillServerbyTcp.
        /// </summary>
        public string ServerIP = "127.0.0.1";

        /// <summary>
        /// Looks up localized texts by key from the embedded Lang resources for every label, button
        /// and message.
        /// </summary>
        System.Resources.ResourceManager m_ResourceManager = new System.Resources.ResourceManager("NVRServiceController.LangRes.Lang", Assembly.GetExecutingAssembly());
        /// <summary>
        /// GCHandles for the three callback delegates, freed in Close_RelayServer.
        /// </summary>
        GCHandle gc_connectResult;
        GCHandle gc_disconnectResult;
        GCHandle gc_relayCommand;
        /// <summary>
        /// Character arrays handed to NetRS.ConnectToHost, rebuilt on each connect from ServerIP,
        /// LoginUser and LoginPW.
        /// </summary>
        char[] NVR_IP;
        char[] NVR_ID;
        char[] NVR_PW;

        /// <summary>
        /// Set by the Stop button and cleared by Start; while set, the watchdog does not restart
        /// the server.
        /// </summary>
        bool    bUserNVRStop        = false;             // 사용자가 중지 버튼 누름 
        bool    bUserMediaStop      = false;             // 사용자가 중지 버튼 누름        
        
        /// <summary>
        /// Base folder for the logo image and WebSite.txt read by LoadSkins and panel1_Click.
        /// </summary>
        public string NVR_PATH = "C:\\ProgramData\\\\NVR\\";
        byte[] CmdBuff;

        /// <summary>
        /// True while the window is hidden to the tray; ShowWindow reads it to choose between
        /// restoring and bringing to front.
        /// </summary>
        volatile bool minimizedToTray = false;
        /// <summary>
        /// Only when true does Form1_FormClosing let the form close; otherwise closing hides it to
        /// the tray.
        /// </summary>
        bool m_bForceExit = false;
        
        /// <summary>
        /// Null means nobody is logged in; start, stop, run, menu and tab actions then call
        /// CheckAuth first.
        /// </summary>
        public string LoginUser = null;
        public string LoginPW = null;
        /// <summary>
        /// Time of the last mouse click while logged in, the starting point for auto-logout.
        /// </summary>
        DateTime dtUserAction = DateTime.Now;

        /// <summary>
        /// Auto-logout choices in minutes; cbAutoLogout index k above 0 selects arminutes[k - 1],
        /// and index 0 turns auto-logout off.
        /// </summary>
        int[] arminutes = { 2, 5, 10, 15, 30, 60 };

        /// <summary>
        /// Stop countdown in timer ticks: -1 is idle, KillServerbyTcp sets 10, and at zero the
        /// timer kills the server and OTHER_APP processes.
        /// </summary>
        int nSendCommandKillServer = -1;

        /// <summary>
        /// Whether the server process was seen on the last check; Send_RelayCommand sends nothing
        /// while it is false.
        /// </summary>
        volatile bool bNVRStarted;

        /// <summary>
        /// Replaced in the constructor by the folder of this executable, from which the server,
        /// media and client programs are started.
        /// </summary>
        private string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\NVR\\";
        /// <summary>
        /// Watchdog checkbox state saved before a WM_COPYDATA On or Off message, so a later ReStore
        /// message can put it back.
        /// </summary>
        bool m_bchkWatchDogOrgState = true;

        /// <summary>
        /// Persisted settings (logout choice and NVR port), loaded in Form1_Load and written by
        /// saveSetup.
        /// </summary>
        public Setup setup = null;
        private bool ShowIP = false;

        /// <summary>
        /// Counts requests sent since the last received command; the timer treats more than 10 as a
        /// lost connection.
        /// </summary>
        private int NoResponseCount = 0;

        /// <summary>
        /// Builds the controls, then configures the camera grid, which needs its six columns before
        /// DeviceResize sizes them.
        /// </summary>
        public NSCForm()
        {
            InitializeComponent();

            OTHER_APP.Add("WakeUP");
            OTHER_APP.Add("MintCreamWebServer");
            OTHER_APP.Add(NVRMEDIA_APPNAME);
            // Raises cbUpdatePeriod_SelectedIndexChanged, which sets UPDATE_TIME to 1; left at 0,
            // the modulo in the timer would throw DivideByZeroException.
            cbUpdatePeriod.SelectedIndex = 0;

            // DataGridView  설정
            this.lvConnectedList.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.lvConnectedList_DrawColumnHeader);
            
            // This is the folder of this executable with a trailing separator, for example
            // "C:\X\App.exe" gives "C:\X\". The server and client are started from it.
            string fullname = Application.ExecutablePath;
            // The +1 keeps the separator in the result; with no separator LastIndexOf gives -1 and
            // the path becomes empty.
            int dname = fullname.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            this.path = fullname.Substring(0, dname);

            dataGridView1.RowHeadersVisible = false;                     // set it to false if not needed
            dataGridView1.BackgroundColor = Color.FromArgb(91, 91, 91);
            dataGridView1.ReadOnly = true;
            dataGridView1.AllowUserToAddRows = false;
            // Creates six columns; DeviceResize and the Columns[0] to Columns[5] lines below index
            // all six.
            dataGridView1.ColumnCount = 6;
            
            dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            dataGridView1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.RowsDefaultCellStyle.ForeColor = Color.White;
            dataGridView1.RowsDefaultCellStyle.BackColor = Color.FromArgb(91, 91, 91);
            // Column names come from resources; the sixth is left blank and DeviceResize stretches
            // it to fill the remaining width.
            dataGridView1.Columns[0].Name = m_ResourceManager.GetString("TV_COL1");
            dataGridView1.Columns[1].Name = m_ResourceManager.GetString("TV_COL2");
            dataGridView1.Columns[2].Name = m_ResourceManager.GetString("TV_COL3");
            dataGridView1.Columns[3].Name = m_ResourceManager.GetString("TV_COL4");
            dataGridView1.Columns[4].Name = m_ResourceManager.GetString("TV_COL5");
            dataGridView1.Columns[5].Name = "";


            DeviceResize();
        }

        /// <summary>
        /// Returns the executable's folder followed by "\Styles\"; both branches give the same
        /// string, whether or not that folder exists.
        /// </summary>
        public String StylesPath()
        {
            String skinfullname = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

            if (System.IO.Directory.Exists(skinfullname + "\\Styles"))
            {
                return skinfullname + "\\Styles\\";
            }
            return skinfullname + "\\Styles\\";
        }
       
        /// <summary>
        /// Startup order matters: resources fill the combo boxes before settings select an index,
        /// and relay callbacks are registered before any connect.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            var aa = Assembly.GetExecutingAssembly();
            var ver = aa.GetName().Version;
            // Produces a title such as "Name Ver.1.2.3.4" from the assembly's name and version.
            this.Text = aa.GetName().Name + " Ver." + ver.ToString();

            // UpdateLanguage adds the cbAutoLogout items; the SelectedIndex assignments below
            // would throw ArgumentOutOfRangeException on an empty list.
            UpdateLanguage();
            LoadSkins();

            // A null result from Load is handled below by building default settings.
            SetupXml cSetupXml = new SetupXml();
            cSetupXml.Init();

            setup = cSetupXml.Load();
            // Setting cbAutoLogout.SelectedIndex in either branch raises
            // cbAutoLogout_SelectedIndexChanged, which saves setup. Without saved settings the
            // port starts as the NVR's own port from NVRInfoXml.
            if (setup == null)
            {
                setup = new Setup { NVRPort = GetNVRPort() };
                cbAutoLogout.SelectedIndex = 1;
                tbNVRPort.Text = $"{setup.NVRPort}";
            }
            else
            {
                cbAutoLogout.SelectedIndex = setup.LogoutValue;
                tbNVRPort.Text = $"{setup.NVRPort}";
            }

            // One check before the timer starts so the buttons and tray icon show the real server
            // state at once.
            CheckServiceStatus();

            // With LoginUser still null, Connect_RelayServer returns without connecting; the
            // connection is then made later through Send_RelayCommand's retry after a login.
            Init_RelayServer();
            Connect_RelayServer();
            timer_1sec.Start();

            // These controls stay hidden until lbEnableIP_Click toggles them.
            lbServerIP.Visible = false;
            tbServerIP.Visible = false;
            lbUpdatePeriod.Visible = false;
            cbUpdatePeriod.Visible = false;
            btnStartMedia.Visible = false;
            btnStopMedia.Visible = false;
            lbMedia.Visible = false;
            lbStartMedia.Visible = false;
            lbStopMedia.Visible = false;

            DebugView.Out(DebugView.LOG_TYPE.OPENCLOSEAPP, "IDS_APPOPEN", Process.GetCurrentProcess().ProcessName);
            if (LoginUser == null)
            {
                // With m_bForceExit false, Close is cancelled by Form1_FormClosing. A refused
                // login therefore hides the form to the tray instead of ending the program. The
                // Close runs after Load, since a form hidden during Load is shown anyway.
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)
                {
                    this.BeginInvoke(new MethodInvoker(this.Close));
                    return;
                }
            }
        }

        /// <summary>
        /// Owner-draws each connection-list header in black Verdana 9 over the standard background,
        /// keeping the column's alignment.
        /// </summary>
        private void lvConnectedList_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            using (StringFormat sf = new StringFormat())
            {
                // Store the column text alignment, letting it default
                // to Left if it has not been set to Center or Right.
                switch (e.Header.TextAlign)
                {
                    // Center maps to Center and Right to Far; Left keeps StringFormat's default,
                    // Near.
                    case HorizontalAlignment.Center:
                        sf.Alignment = StringAlignment.Center;
                        break;
                    case HorizontalAlignment.Right:
                        sf.Alignment = StringAlignment.Far;
                        break;
                }

                // Draw the standard header background.
                e.DrawBackground();

                // Draw the header text.
                using (Font headerFont =  new Font("verdana", 9, FontStyle.Regular))
                {
                    e.Graphics.DrawString(e.Header.Text, headerFont, Brushes.Black, e.Bounds, sf);
                }
            }
        }

        /// <summary>
        /// With OwnerDraw on, the list draws nothing itself, so the item and subitem handlers paint
        /// default background and text.
        /// </summary>
        private void lvConnectedList_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawText();
         }

        private void lvConnectedList_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawText();
        }

        /// <summary>
        /// Shows the logo panel, sized to the image, only when the logo file exists under NVR_PATH;
        /// otherwise hides it. Load errors are logged.
        /// </summary>
        private void LoadSkins()
        {
            try
            {
                String filepath = NVR_PATH + "NVRClient\\Skins\\tsBtnLogo.png";
                if (File.Exists(filepath))
                {
                    panel1.Visible = true;
                    // Image.FromFile keeps the file open for as long as the image lives.
                    panel1.BackgroundImage = Image.FromFile(NVR_PATH + "NVRClient\\Skins\\tsBtnLogo.png");
                    panel1.Size = new Size(panel1.BackgroundImage.Width, panel1.BackgroundImage.Height);
                }
                else
                {
                    panel1.Visible = false;
                }
            }
            catch(Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
        /// <summary>
        /// Sets the formatting culture to the UI culture, then fills every visible text from
        /// resources; the finally block runs the assignments even if the culture change throws.
        /// </summary>
        private void UpdateLanguage()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
            }
            finally
            {
                btnStart.Text       = "  " + m_ResourceManager.GetString("BTN_START");
                btnStop.Text        = "  " + m_ResourceManager.GetString("BTN_STOP");
                btnRunLive.Text     = "  " + m_ResourceManager.GetString("BTN_NVRCLIENT");
                btnStartMedia.Text  = "  " + m_ResourceManager.GetString("BTN_START");
                btnStopMedia.Text   = "  " + m_ResourceManager.GetString("BTN_STOP");
                chkWatchDog.Text    = m_ResourceManager.GetString("CHK_WATCHDOG");

                tabPage1.Text   = m_ResourceManager.GetString("TABPAGE_1");
                tabPage2.Text   = m_ResourceManager.GetString("TABPAGE_2");
                tabPage3.Text   = m_ResourceManager.GetString("TABPAGE_3");
                tabPage4.Text   = m_ResourceManager.GetString("TABPAGE_4");

                runNVRLiveToolStripMenuItem.Text    = m_ResourceManager.GetString("LB_NVRClient");
                opentoolStripMenuItem.Text          = m_ResourceManager.GetString("LB_OPEN");
                infoToolStripMenuItem.Text          = m_ResourceManager.GetString("TABPAGE_4");
                exitToolStripMenuItem.Text          = m_ResourceManager.GetString("LB_EXIT");

                btnLogin.Text = m_ResourceManager.GetString("BTN_LOGIN");
                lbLoginStatus.Text = m_ResourceManager.GetString("LB_LOGINSTATUS");
                lbAutoLogout.Text = m_ResourceManager.GetString("LB_AUTOLOGOUT");
                // Adds one entry from MSG4 and then one per arminutes value, seven entries in all,
                // which is what the index arithmetic in timer_1sec_Tick relies on.
                cbAutoLogout.Items.Add(m_ResourceManager.GetString("MSG4"));
                foreach (int value in arminutes)
                    cbAutoLogout.Items.Add(value.ToString() + m_ResourceManager.GetString("LB_MINUTES"));

                lbServerPort.Text = m_ResourceManager.GetString("LB_SERVERPORT");
                btnConnect.Text = m_ResourceManager.GetString("BTN_CONNECT");

                lbStartNVR.Text     = m_ResourceManager.GetString("LB_STARTNVR");
                lbStopNVR.Text      = m_ResourceManager.GetString("LB_STOPNVR");
                lbStartMedia.Text   = m_ResourceManager.GetString("LB_STARTMEDIA");
                lbStopMedia.Text    = m_ResourceManager.GetString("LB_STOPMEDIA");
                lbStartClient.Text  = m_ResourceManager.GetString("LB_STARTCLIENT");

                chSocketIdx.Text    = m_ResourceManager.GetString("CH_SOCKINDEX");
                chIPAddress.Text    = m_ResourceManager.GetString("CH_IPADDR");
                chUserID.Text       = m_ResourceManager.GetString("CH_USERID");
                chProcessName.Text  = m_ResourceManager.GetString("CH_PROCESSNAME");
            }
        }

        /// <summary>
        /// Starts a program by path with a wait cursor shown; a start failure shows an error box
        /// instead of throwing.
        /// </summary>
        private void RunProcess(string strProcess)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                Process.Start(strProcess);

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                // The timer would tick on inside the box and stack one more every 10 seconds.
                timer_1sec.Stop();
                MessageBox.Show(strProcess + " Excute Error");
                timer_1sec.Start();
            }
            // Runs after both the success and the error path, so the cursor is restored either
            // way.
            this.Cursor = Cursors.Arrow;            
        }
 
        /// <summary>
        /// Called once per timer tick. The watchdog restart happens only on seconds divisible by
        /// 10, and the UI is updated only when the running state changes.
        /// </summary>
        private void CheckServiceStatus()
        {
            Process[] processes = Process.GetProcessesByName(NVRSERVER_APPNAME);
            if (chkWatchDog.Checked)
            {
                // No restart when the user stopped the server or when the watchdog box is cleared.
                if (processes.Length <= 0 && bUserNVRStop == false)
                {
                    // With ticks at :08, :09, :10 the restart is tried at :10 only, so at most
                    // once per ten-second mark; a tick that skips that second misses it.
                    if (DateTime.Now.Second % 10 == 0)
                        RunProcess(path + NVRSERVER_APPNAME + ".exe");

                }

            }

            // bNVRStarted makes the button, label and icon updates happen once per change rather
            // than every second.
            if (processes.Length > 0)
            {
                if (bNVRStarted == false)
                {
                    btnStart.Enabled = false;
                    btnStop.Enabled = true;
                    lbStatus.Text = m_ResourceManager.GetString("STATUS_START");
                    notifyIcon1.Icon = Properties.Resources.NVRServiceController_Start;
                    bNVRStarted = true;
                }

            }
            else
            {
                // btnStop is still enabled at start, so the stopped state is shown once then too.
                if (bNVRStarted == true || btnStop.Enabled)
                {
                    btnStart.Enabled = true;
                    btnStop.Enabled = false;
                    lbStatus.Text = m_ResourceManager.GetString("STATUS_STOP");
                    notifyIcon1.Icon = Properties.Resources.NVRServiceController_Stop;
                    bNVRStarted = false;
                }
            }
        }
        
        private bool FindServiceName(string serviceName)
        {
            return false;
        }
        
        /// <summary>
        /// Shared by btnStart and btnStartMedia; the sender's Name chooses which program to start,
        /// after a login if nobody is logged in.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
           if(LoginUser == null )
            {
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)

                    return;

            }

            string btnName = ((Button)sender).Name;
            if (btnName == "btnStart")
            {
                // Clearing the flag lets the watchdog restart the server again if it later stops.
                bUserNVRStop = false;
                RunProcess(path + NVRSERVER_APPNAME + ".exe");

            }
            else if (btnName == "btnStartMedia")
            {
                bUserMediaStop = false;
                RunProcess(path + "NVRMedia.EXE");
            }
        }

        /// <summary>
        /// Shared by btnStop and btnStopMedia. The server is asked to stop over TCP, with a forced
        /// kill later; UPnP and media processes are killed at once.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (LoginUser == null)
            {
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)

                    return;

            }

            string btnName = ((Button)sender).Name;
            if (btnName == "btnStop")
            {
                // Set before stopping so the watchdog does not start the server again on the next
                // ten-second mark.
                bUserNVRStop = true;
                foreach (Process process in Process.GetProcesses())
                {
                    if (NameOf(process).StartsWith(NVRSERVER_APPNAME ))
                    {
                        // Runs once for each process whose name starts with the server name; each
                        // run sends the stop frame and restarts the 10-tick kill countdown.
                        KillServerbyTcp();
                        // Marks the relay as disconnected with no recent attempt, so the next send
                        // tries to reconnect at once if the server is seen running.
                        SockIdx = -1;
                        TryConnect = 0;
                    }
                 }

                //UPnP 서버 죽이기
                foreach (Process process in Process.GetProcesses())
                {
                    if (NameOf(process).StartsWith("NvrUpnpCtlPoint"))
                    {
                        process.Kill();
                    }
                }


            }
            else if (btnName == "btnStopMedia")
            {
                // Only recorded here; no code in this class reads bUserMediaStop.
                bUserMediaStop = true;
                foreach (Process process in Process.GetProcesses())
                {
                    if (NameOf(process).StartsWith(NVRMEDIA_APPNAME))
                    {
                        process.Kill();
                    }
                }



            }

        }
        
        /// <summary>
        /// Runs a WMI query over all Win32_Service entries and assigns startMode to the StartMode
        /// property of the first one named NVRSERVER_NAME.
        /// </summary>
        private void getServicesForDomainComputer(string startMode)
        {
            SelectQuery search = new SelectQuery("select * from Win32_Service");

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(search))
            {
                ManagementObjectCollection runningServices = searcher.Get();

                foreach (ManagementObject mgtObject in runningServices)
                {
                    if (mgtObject.Properties["Name"].Value.ToString() == NVRSERVER_NAME)
                    {
                        mgtObject.Properties["StartMode"].Value = startMode;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the client program from this executable's folder after a login check; a start
        /// failure is only written to the console.
        /// </summary>
        private void btnRunLive_Click(object sender, EventArgs e)
        {
            if (LoginUser == null)
            {
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)

                    return;

            }

            try
            {
                Process.Start(path + NVRCLIENT_APPNAME + ".exe");

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Returns when CheckAuth fails. For the EXIT type a successful CheckAuth has already
            // set m_bForceExit and called Close.
            if(!CheckAuth((int)NSCForm.AuthType.EXIT) == true)
              
                return;

            m_bForceExit = true;
            this.Close();
        }

        /// <summary>
        /// Keeps the logo panel 20 pixels from the right edge: a width of 568 with a 128-pixel
        /// panel gives x = 420.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            int x = this.Width - (panel1.Width +20);
            panel1.Location = new Point(x, panel1.Location.Y);
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Opens the native relay library and registers the three callbacks. A
        /// BadImageFormatException from Open is only logged, and registration still runs.
        /// </summary>
        public unsafe void Init_RelayServer()
        {
            try
            {
                NetRS.Open();
            }
            catch (System.BadImageFormatException ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
            // Buffer one byte longer than CmdBuffLength so CB_RelayCommand can write a terminating
            // zero after the data.
            CmdBuff         = new byte[CmdBuffLength + 1];

            connectResult = new ConnectResult(CB_ConnectResult);
            NetRS.NET_SetCB_ConnectResult(connectResult);
            // Each delegate is held by a static field and a GCHandle as well, so the garbage
            // collector cannot collect it while native code holds its pointer.
            gc_connectResult = GCHandle.Alloc(connectResult);
            disconnectResult = new DisconnectResult(CB_DisconnectResult);
            NetRS.NET_SetCB_Disconnected(disconnectResult);
            gc_disconnectResult = GCHandle.Alloc(disconnectResult);
            relayCommand = new RelayCommand(CB_RelayCommand);
            NetRS.NET_SetCB_RelayCommand(relayCommand);
            gc_relayCommand = GCHandle.Alloc(relayCommand);
        }

        /// <summary>
        /// Records TryConnect before connecting, so the reconnect throttle holds even if no result
        /// callback ever arrives. The port is setup.NVRPort: the one typed in the setup tab, or
        /// the NVR's own port from NVRInfoXml when nothing was saved yet.
        /// </summary>
        public void Connect_RelayServer()
        {
            // Does nothing until both user name and password are known; CheckAuth sets them on a
            // successful login.
            if (LoginUser == null || LoginPW == null)
                return;
            // Set before the call so the 30-second throttle in Send_RelayCommand holds even if no
            // result callback ever arrives.
            TryConnect = CTime.ConvertToUnixTimestamp(DateTime.Now);
            
            NVR_IP  = ServerIP.ToCharArray();
            NVR_ID  = LoginUser.ToCharArray();
            NVR_PW  = LoginPW.ToCharArray();

            // The port is cast to uint for the native call.
            NetRS.ConnectToHost(NVR_IP, NVR_ID, NVR_PW, (uint)setup.NVRPort, 0);
        }

        /// <summary>
        /// Tears down the current socket, if any, and clears TryConnect so the next connect is not
        /// throttled; the 100 ms sleep runs on the DoConnectProc worker thread when called from
        /// there.
        /// </summary>
        public void Disconnect_RelayServer()
        {
            if (SockIdx != -1)
            {
                NetRS.DisconnectToHost(SockIdx);
                Thread.Sleep(100);
                SockIdx = -1;
            }
            TryConnect = 0.0;
        }

        /// <summary>
        /// Disconnects and closes the library before freeing the GCHandles, so the native side is
        /// finished with the delegates before they become collectable.
        /// </summary>
        public void Close_RelayServer()
        {
            if (SockIdx != -1) Disconnect_RelayServer();
            NetRS.Close();

            if (gc_connectResult.IsAllocated) gc_connectResult.Free();
            if (gc_disconnectResult.IsAllocated) gc_disconnectResult.Free();
            if (gc_relayCommand.IsAllocated) gc_relayCommand.Free();
        }

        /// <summary>
        /// Only a reason of 1 is treated as success. On success the socket index is stored, the
        /// throttle is cleared and two requests go out, the second being the same one the setup tab
        /// sends.
        /// </summary>
        public void CB_ConnectResult(int iSockidx, int reason)
        {
            if (reason != 1)
            {
                return;
            }
                

            SockIdx     = iSockidx;
            TryConnect  = 0.0;
            Console.WriteLine("RelayServer Connected : {0}", iSockidx);

            Send_RelayCommand("12101");
            Send_RelayCommand("1100");


        }
        /// <summary>
        /// Marks the relay as disconnected and clears the camera grid through the UI thread;
        /// passing null to NET_SetCB_Disconnected removes this callback registration.
        /// </summary>
        public void CB_DisconnectResult(int iSockidx, int reason)
        {
            Console.WriteLine("RelayServer Disconnected : {0}", iSockidx);

            SockIdx = -1;
            
            NetRS.NET_SetCB_Disconnected(null);
            dataGridView1_Row_Clear();
            return;
        }
        /// <summary>
        /// May be called from a native callback thread, so it reposts itself with BeginInvoke and
        /// clears the rows on the UI thread.
        /// </summary>
        private void dataGridView1_Row_Clear()
        {
            if (this.InvokeRequired == true)
            {
                SafedataGridView1_Row_Clear del = new SafedataGridView1_Row_Clear(this.dataGridView1_Row_Clear);
                this.BeginInvoke(del, new object[] {});
                return;
            }
            dataGridView1.Rows.Clear();
        }

        /// <summary>
        /// Decodes one received command: the first four characters are a numeric code and the rest
        /// is the payload. For example the bytes "0007abc" give code 7 and payload "abc". Any
        /// arrival resets NoResponseCount, even an empty one.
        /// </summary>
        public unsafe void CB_RelayCommand(int iSockidx, char *data, int size)
        {
            // Serializes callbacks, since CmdBuff and CmdBuffLength are shared between them.
            lock (this)
            {
                try
                {
                    NoResponseCount = 0;
                    if (size == 0) return;
                    // Longer commands are cut to 20480 bytes; the rest of the data is not read.
                    if (size > CMD_MAX_SIZE)
                        size = CMD_MAX_SIZE;

                    // Example: a 3000-byte command with a capacity of 1024 allocates a 3001-byte
                    // buffer and sets the capacity to 3000.
                    if (size > CmdBuffLength)
                    {
                        CmdBuff = null;
                        CmdBuff = new byte[size + 1];
                        CmdBuffLength = size;
                    }

                    IntPtr dataptr = (System.IntPtr)data;

                    // Although data is typed as char*, size counts bytes and the copy is byte by
                    // byte.
                    Marshal.Copy(dataptr, CmdBuff, 0, size);
                    CmdBuff[size] = 0;

                    // ASCII decoding turns every byte above 127 into '?'. A command shorter than
                    // four characters or with a non-numeric code throws in Substring or int.Parse
                    // and is only logged.
                    byte[] Unicode_buff = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, CmdBuff, 0, size);
                    string receive_cmd = Encoding.Unicode.GetString(Unicode_buff);
                    string substr = receive_cmd.Substring(0, 4);
                    string substr2 = receive_cmd.Substring(4, (receive_cmd.Length - 4));
                    if (int.Parse(substr) == (int)RSCmd.CAM_STATUS)
                    {
                        // Camera status text is decoded again as UTF-8 so non-ASCII camera names
                        // survive; Substring(4) assumes the code is four single-byte digits.
                        byte[] Unicode_buff2 = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, CmdBuff, 0, size);
                        string receive_cmd2 = Encoding.Unicode.GetString(Unicode_buff2);
                        substr2 = receive_cmd2.Substring(4);
                    }

                    // Codes not listed in the switch are ignored.
                    switch (int.Parse(substr))
                    {
                        case (int)RSCmd.VER_RECV:
                            {
                                lbVersion_Set(substr2);
                                break;
                            }
                        case (int)RSCmd.NVRSERVER_STATUS:
                            {
                                 lbStatus_Set(substr2);
                                 break;
                            }

                        case (int)RSCmd.CAM_STATUS:
                            {
                                lvCamera_Add(substr2);
                                break;
                            }
                        case (int)RSCmd.ClientManager:
                            {
                                lvConnectedClient_Add(substr2);
                                break;
                            }


                    }
                    Unicode_buff = null;
                }
                catch (Exception ex)
                {
                    DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Sends one request to the relay. It counts toward NoResponseCount even when nothing is
        /// sent, does nothing while the server is not running, and without a socket only starts a
        /// reconnect at most every 30 seconds.
        /// </summary>
        public void Send_RelayCommand(string str)
        {
            NoResponseCount++;
            if (bNVRStarted == false)
                return;
            if (SockIdx == -1)
            {
                double tick = CTime.ConvertToUnixTimestamp(DateTime.Now);
                // Example: TryConnect 1000 and now 1020 gives 20, so no attempt; from 1030 on a
                // worker thread runs DoConnectProc. The request itself is dropped, not queued.
                if (tick - TryConnect >= 30)
                {
                    Thread threadgo = new Thread(new ThreadStart(this.DoConnectProc));
                    threadgo.Start();
                }
                return;
            }

            //유니코드 문자열을 ASCII 타입으로 변경
            byte[] Unicode_buff = Encoding.Unicode.GetBytes(str);
            // Non-ASCII characters become '?', and ASCII keeps one byte per character, so the byte
            // length equals the character count passed to NET_SendCommand.
            byte[] ASCII_buff = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, Unicode_buff);
            char[] charAsciiBuff = new char[Encoding.ASCII.GetCharCount(ASCII_buff, 0, ASCII_buff.Length)];
            Encoding.ASCII.GetChars(ASCII_buff, 0, ASCII_buff.Length, charAsciiBuff, 0);

            string test = Encoding.Unicode.GetString(Unicode_buff);
            unsafe
            {
                NetRS.NET_SendCommand(SockIdx, charAsciiBuff, ASCII_buff.Length);
            }
       }

        /// <summary>
        /// Unless Exit set m_bForceExit, the close is cancelled and the window goes to the tray. A
        /// real exit hides the icon, closes the relay, stops the timer, saves settings and logs the
        /// close.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (!m_bForceExit)
            {
                MinimizeToTray();
                e.Cancel = true;
                return;
            }
            notifyIcon1.Visible = false;
            Close_RelayServer();
            if (timer_1sec.Enabled == true) timer_1sec.Stop();
            saveSetup();
            DebugView.Out(DebugView.LOG_TYPE.OPENCLOSEAPP, "IDS_APPCLOSE", Process.GetCurrentProcess().ProcessName);
        }

        /// <summary>
        /// Requests fresh data for the tab just shown; tabControl1_Selecting runs first and cancels
        /// the switch when a login is refused.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            Console.WriteLine("Selected Index = {0}, {1}", this.tabControl1.SelectedIndex, this.tabControl1.SelectedTab.Text);
            switch (tabControl1.SelectedIndex)
            {
                case 0: // Status
                    Send_RelayCommand("1101");
                    break;
                case 1: // cameralist
                    Send_RelayCommand("1102");
                    break;
                case 2: // connection list
                    // Clears old rows before the request so stale entries disappear even if no
                    // reply arrives.
                    lvConnectedList.Items.Clear();
                    Send_RelayCommand("1104");
                    break;

                case 3: // setup
                    // Shows a not-connected message; a version reply through lbVersion_Set
                    // replaces it.
                    if(SockIdx == -1)
                    {
                        lbVersion.Text = m_ResourceManager.GetString("MSG1");
                    }
                    Send_RelayCommand("1100");
                    break;

            }
        }

        /// <summary>
        /// Shows the window on the setup tab after a login check. Selecting tabPage1 first makes
        /// the switch to tabPage4 a real change, so SelectedIndexChanged fires and sends the setup
        /// request even when tabPage4 was already selected.
        /// </summary>
        private void infoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LoginUser == null)
            {
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)

                    return;

            }

            ShowForm(true);
            ShowForm(true);
            this.tabControl1.SelectedTab = this.tabPage1;
            this.tabControl1.SelectedTab = this.tabPage4;
        }

        /// <summary>
        /// Shows or hides the window and its taskbar button together; showing also restores the
        /// window from minimized.
        /// </summary>
        private void ShowForm(bool bShow)
        {
            if(bShow)
            {
                this.Show();
                WindowState = FormWindowState.Normal;
                this.ShowInTaskbar = true;
            }
            else
            {
                this.Hide();
                this.ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// Each second: service check, periodic polling of the visible tab, the no-response check,
        /// auto-logout, then the stop countdown.
        /// </summary>
        private void timer_1sec_Tick(object sender, EventArgs e)
        {
          

            CheckServiceStatus();
            if (tabControl1.SelectedTab == tabPage2)
            {
                DateTime now = DateTime.Now;
                // Example: UPDATE_TIME 3 polls at :00, :03 and so on to :57; with 7, :56 is
                // followed by :00, a four-second gap.
                if (now.Second % UPDATE_TIME == 0)
                {
                    // 카메라 리스트 업데이트
                    Send_RelayCommand("1102");
                }
            }
            else if (tabControl1.SelectedTab == tabPage3)
            {
                // The connection list is polled on every third second, independent of UPDATE_TIME.
                if (DateTime.Now.Second % 3 == 0)
                {
                    // 클라이언트매니저 리스트 업데이트
                    Send_RelayCommand("1104");
                }
            }
            // More than 10 unanswered requests, for example 11 one-second polls of the camera tab
            // without a reply, drop the connection state so the next send reconnects at once.
            if (NoResponseCount > 10)
            {
                NoResponseCount = 0;
                TryConnect = 0.0;
                SockIdx = -1;
                dataGridView1_Row_Clear();
            }
            if (cbAutoLogout.SelectedIndex > 0 && LoginUser != null)
            {
                double dtNow = CTime.ConvertToUnixTimestamp(DateTime.Now);
                double dtOld = CTime.ConvertToUnixTimestamp(dtUserAction);
                // Index 1 is 2 minutes, so dtNew is 120 seconds; index 6 is 60 minutes, so 3600.
                double dtNew = arminutes[cbAutoLogout.SelectedIndex - 1] * 60; 

                // The value is in seconds. For example, index 2 gives 5 minutes,
                // so dtNew is 300. After 295 idle seconds the result is -5, and the label counts
                // down "5". Above 0 the user is logged out.
                double nDiffSecond = dtNow - dtOld - dtNew;
                if (nDiffSecond > -10)
                {
                    lbLoginStatus.Text = string.Format(m_ResourceManager.GetString("MSG5"), -1* nDiffSecond);
                }
                else
                {
                    lbLoginStatus.Text = m_ResourceManager.GetString("BTN_LOGIN") + " : " + LoginUser;
                }

                // btnLogin_Click with a user logged in performs the logout.
                if (nDiffSecond > 0)
                {
                    btnLogin_Click(this, new EventArgs());
                }

            }

            // Countdown started by KillServerbyTcp. bNVRStarted was refreshed at the top of this
            // tick: while the server still runs, each tick counts down and after ten the server
            // and OTHER_APP processes are killed; if it has already stopped, the countdown is
            // dropped without killing anything.
            if (nSendCommandKillServer != -1)
            {
                if(bNVRStarted == true)
                {
                    if(--nSendCommandKillServer == 0)
                    {
                        KillProcessesByName(NVRSERVER_APPNAME);
                        nSendCommandKillServer = -1;

                        foreach(string appName in OTHER_APP)
                            KillProcessesByName(appName);
                    }
                }
                else
                {
                    nSendCommandKillServer = -1;
                }
            }
        }

        /// <summary>
        /// The name of a process from Process.GetProcesses, or "" when it has ended meanwhile
        /// (Mono then throws on ProcessName; the server ends right after the stop frame).
        /// </summary>
        private static string NameOf(Process process)
        {
            try
            {
                return process.ProcessName;
            }
            catch (InvalidOperationException)
            {
                // An empty name matches none of the StartsWith prefixes, so a process that has
                // ended is skipped.
                return "";
            }
        }

        /// <summary>
        /// Kills every process with the given name; the first failure ends the loop and is logged.
        /// </summary>
        private void KillProcessesByName(string appName)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(appName);

                if (processes.Length > 0)
                {
                    foreach (Process process in processes)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <summary>
        /// Fills the camera grid from a payload of ';'-separated entries, each of at least five
        /// ','-separated fields with the camera key first and a status letter second. Rows are kept
        /// and updated in place when the same keys come back; otherwise the grid is rebuilt.
        /// </summary>
        private void lvCamera_Add(string str)
        {
            if (this.InvokeRequired == true)
            {
                SafelvCamera_Add del = new SafelvCamera_Add(this.lvCamera_Add);
                this.BeginInvoke(del, new object[] { str });
                return;
            }

            try
            {
                if (str == "")
                {
                    if (dataGridView1.Rows.Count != 0)
                        dataGridView1.Rows.Clear();
                    return;
                }
                // A payload such as "k1,R,a,b,c;k2,D,a,b,c;" splits into three words, the last
                // empty, so words.Length - 1 is the two entries.
                string[] words = str.Split(';');

                // Example: two entries against three rows clears the grid and all entries are
                // added fresh below.
                if (words.Length - 1 != dataGridView1.Rows.Count)
                {
                    // 숫자가 차이가 나면 전체 row 삭지 후 할당
                    dataGridView1.Rows.Clear();
                }
                else
                {
                    // 숫자가 같으면 한 줄식 비교한다
                    int[] arrExist = new int[dataGridView1.Rows.Count];
                    // Indexed by entry position, which fits because the entry and row counts are
                    // equal in this branch.
                    Array.Clear(arrExist, 0, dataGridView1.Rows.Count);


                    for (int i = 0; i < words.Length - 1; i++)
                    {
                        string[] sArray = words[i].Split(',');
                        // An entry with an empty key keeps its arrExist slot at 0, which makes the
                        // next loop clear the grid.
                        if (sArray[0] == "")
                            continue;
                        for (int j = 0; j < dataGridView1.Rows.Count; j++)
                        {
                            if (dataGridView1.Rows[j].Cells[0].Value.ToString().Equals(sArray[0]))
                            {
                                arrExist[i] = 1;

                                //found it
                            }
                        }
                    }
                    // 값이 못 찻았으면 row 지우고 다시 할당한다.
                    for (int z = 0; z < arrExist.Length; z++)
                    {
                        if (arrExist[z] == 0)
                        {
                            dataGridView1.Rows.Clear();
                            break;
                        }
                    }
                }


                // After a clear, entries are added as new rows; otherwise each entry overwrites
                // the row with the same key.
                bool bAddMode = false;
                if (dataGridView1.Rows.Count == 0)
                    bAddMode = true;
                for (int i = 0; i < words.Length; i++)
                {
                    if (words[i].IndexOf(',') > -1)
                    {
                        string[] sData = words[i].Split(',');
                        // A short entry ends the whole update, so entries after it are neither
                        // added nor updated.
                        if (sData.Length < 5)
                            return;
                        // Letters become readable text; E shows the same "Recording" as R, and
                        // unknown letters are kept as received.
                        switch (sData[1])
                        {
                            case "R":
                                sData[1] = "Recording";
                                break;
                            case "D":
                                sData[1] = "Disconnected";
                                break;
                            case "E":
                                sData[1] = "Recording";
                                break;
                            case "N":
                                sData[1] = "No Response";
                                break;
                            case "S":
                                sData[1] = "Session exceed";
                                break;
                            case "I":
                                sData[1] = "Initialized";
                                break;
                            case "T":
                                sData[1] = "Try connect";
                                break;
                            case "W":
                                sData[1] = "Waiting";
                                break;
                            case "P":
                                sData[1] = "Invalid id/pw";
                                break;
                            case "X":
                                sData[1] = "Not Recording";
                                break;
                        }

                        if (bAddMode == true)
                            dataGridView1.Rows.Add(sData);
                        else
                        {
                            for (int j = 0; j < dataGridView1.Rows.Count; j++)
                            {
                                if (dataGridView1.Rows[j].Cells[0].Value.ToString().Equals(sData[0]))
                                {
                                    dataGridView1.Rows[j].SetValues(sData);
                                    break;
                                }
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the version text received from the relay, reposting to the UI thread when called
        /// from a callback.
        /// </summary>
        private void lbVersion_Set(string str)
        {
            if (this.InvokeRequired == true)
            {
                SafelbVersion_Set del = new SafelbVersion_Set(this.lbVersion_Set);
                this.BeginInvoke(del, new object[] { str });
                return;
            }
            lbVersion.Text = str;
        }
        /// <summary>
        /// Maps status 1, 2 and 3 to text; any other number or non-numeric text leaves the label
        /// unchanged. CheckServiceStatus writes the same label when the process starts or stops.
        /// </summary>
        private void lbStatus_Set(string str)
        {
            if (this.InvokeRequired == true)
            {
                SafelbStatus_Set del = new SafelbStatus_Set(this.lbStatus_Set);
                this.BeginInvoke(del, new object[] { str });
                return;
            }
            var parseInt = 1;
            if (int.TryParse(str, out parseInt))
            {
                switch (parseInt)
                {
                    case 1:
                        lbStatus.Text = "Recording";
                        break;
                    case 2:
                        lbStatus.Text = "Not Recording";
                        break;
                    case 3:
                        lbStatus.Text = "Disk Error";
                        break;

                }
            }
        }

        /// <summary>
        /// Rebuilds the connection list from ';'-separated entries, the first ',' field as item
        /// text and the rest as subitems. An empty segment, as after a trailing ';', still adds an
        /// item with empty text.
        /// </summary>
        private void lvConnectedClient_Add(string str)
        {
            if (this.InvokeRequired == true)
            {
                SafelvConnectedClient_Add del = new SafelvConnectedClient_Add(this.lvConnectedClient_Add);
                this.BeginInvoke(del, new object[] { str });
                return;
            }
            lvConnectedList.Items.Clear();
            string[] words = str.Split(';');
            foreach (string word in words)
            {
                int i = 0;
                string[] sArray = word.Split(',');
                ListViewItem lvList = new ListViewItem();
                foreach (string j in sArray)
                {
                    if (i++ == 0)
                    {
                        lvList.Text = j;
                        continue; 
                    }
                    lvList.SubItems.Add(j);
                }
                lvConnectedList.Items.Add(lvList);
            }
        }
        /// <summary>
        /// Delegate types used to repost these methods onto the UI thread through BeginInvoke or
        /// Invoke.
        /// </summary>
        delegate void SafelvCamera_Add(string str);
        delegate void SafelvConnectedClient_Add(string str);
        delegate void SafelbVersion_Set(string str);
        delegate void SafelbStatus_Set(string str);
        delegate void SafedataGridView1_Row_Clear();
        delegate void Resize_Invoke();

        /// <summary>
        /// Shows the window on the status tab after a login check.
        /// </summary>
        private void opentoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LoginUser == null)
            {
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)

                    return;

            }

            ShowForm(true);
            ShowForm(true);
            this.tabControl1.SelectedTab = this.tabPage1;
        }

        private void chkWatchDog_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Click fires after the box has already toggled, so a refused login toggles it back and
        /// records that state for a later ReStore.
        /// </summary>
        private void chkWatchDog_Click(object sender, EventArgs e)
        {
           if(LoginUser == null)
            {
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)
                {
                    chkWatchDog.Checked = !chkWatchDog.Checked;

                    m_bchkWatchDogOrgState =chkWatchDog.Checked;
                }
            }
        }

        /// <summary>
        /// Acts as a toggle: logged out, it opens the login dialog, and CheckAuth updates the UI
        /// itself; logged in, it logs out and resets the button to the Login image at index 4.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (LoginUser == null)
            {
                CheckAuth((int)NSCForm.AuthType.LOGIN);

                return;
            }
            DebugView.Out(DebugView.LOG_TYPE.LOGIN, "IDS_LOGOUT", LoginUser);
            btnLogin.ImageIndex = 4;

            LoginUser = null;
            btnLogin.Text = m_ResourceManager.GetString("BTN_LOGIN");
            lbLoginStatus.Text = "";
        }


        /// <summary>
        /// Passed as int to CheckAuth; CheckAuth then acts on the type AUTHUSER reports back, not
        /// on the one passed in.
        /// </summary>
        public enum AuthType
        {
            LOGIN = 0,
            LOGOUT,
            EXIT
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            // 0x0201 is WM_LBUTTONDOWN; it is only logged, and the message is then handled
            // normally.
            if(msg.Msg == 0x0201)
            {
                Console.WriteLine("Mouse LButton Down...........");
            }

            return base.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// Brings the window forward when another instance posts the show message, and sets the
        /// watchdog box from text sent by WM_COPYDATA. Every message still reaches base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == SingleInstance.WM_SHOWFIRSTINSTANCE)
            {
                ShowWindow();
                DebugView.Out("message.Msg == SingleInstance.WM_SHOWFIRSTINSTANCE");
            }

            switch (m.Msg)
            {
                case Win32API.WM_COPYDATA:

                    Win32API.COPYDATASTRUCT mystr = (Win32API.COPYDATASTRUCT)m.GetLParam(typeof(Win32API.COPYDATASTRUCT));
                    Win32API.COPYDATASTRUCT stdMyStr1 = (Win32API.COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(Win32API.COPYDATASTRUCT));
                    // The text must match exactly. Off and On save the current state before
                    // changing it; ReStore puts back the last saved state.
                    if(mystr.lpData == "Server WatchDog Off")
                    {
                        m_bchkWatchDogOrgState = chkWatchDog.Checked;
                        this.chkWatchDog.Checked = false;
                    }
                    else if (mystr.lpData == "Server WatchDog On")
                    {
                        m_bchkWatchDogOrgState = chkWatchDog.Checked;
                        this.chkWatchDog.Checked = true;
                    }
                    else if (mystr.lpData == "Server WatchDog ReStore")
                    {
                        this.chkWatchDog.Checked = m_bchkWatchDogOrgState;
                    }

                    break;

                default:
                    break;

            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Hides the window and marks it as in the tray, so closing keeps the process and its timer
        /// running. A missing tray icon is created and wired to ShowWindow first.
        /// </summary>
        private void MinimizeToTray()
        {
            if (notifyIcon1 == null)
            {
                // initialize notifyIcon1 if null
                notifyIcon1 = new NotifyIcon();
                notifyIcon1.DoubleClick += notifyIcon1_DoubleClick;
            }
            notifyIcon1.Text = ProgramInfo.AssemblyTitle;
            notifyIcon1.Visible = true;
            WindowState = FormWindowState.Minimized;
            Hide();
            minimizedToTray = true;
        }

        /// <summary>
        /// Restores a window hidden to the tray and hides the tray icon meanwhile; an already
        /// visible window is brought to the front instead.
        /// </summary>
        public void ShowWindow()
        {
            if (minimizedToTray)
            {
                notifyIcon1.Visible = false;
                Show();
                WindowState = FormWindowState.Normal;
                minimizedToTray = false;
            }
            else
            {
                WinApi.ShowToFront(Handle);
            }
        }
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            ShowWindow();
        }

        /// <summary>
        /// Opens the first line of WebSite.txt that contains "http" in Internet Explorer; read
        /// errors are logged and leave the URL empty.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {
            string weblocation_path = NVR_PATH + "NVRClient\\WebSite.txt";
            if(!File.Exists(weblocation_path))
            {
                return;
            }

            string url = "";
            try
            {
                using (StreamReader reader = new StreamReader(weblocation_path))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.IndexOf("http") >= 0)
                        {
                            url = line;
                            break;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            if (url.Length > 10)
            {
                Process.Start("iexplore.exe", url);
            }

        }

        bool CheckLoginStatus()
        {
            if (LoginUser != null)
                return true;

            return false;
        }
        /// <summary>
        /// Runs the AUTHUSER login dialog and applies its result. Only the user "root" is accepted;
        /// on success the password goes to LoginPW and the reported type decides between login,
        /// logout and exit. Returns false on any refusal.
        /// </summary>
        bool CheckAuth(int nType)
        {
            string pm_databasepath = @"C:\ProgramData\";

            string _path = pm_databasepath + @"\NVR\Web\xml\user.dat";
            UserXml cUserXml = new UserXml();
            IEnumerable<User> users = cUserXml.LoadUserList();

            List<User> UserList = new List<User>();
            if (users != null)
            {
                foreach (var user in users)
                {
                    UserList.Add(user);
                }
            }

          

            // A result of 4 switches to a second dialog fed with the users from UserXml; with no
            // users, or when that dialog returns 2, the attempt fails.
            if (AUTHUSER.CreateAuthCheckerLocal(this.Handle, nType, true, _path) == 4)
            {
                if (UserList != null && UserList.Count > 0)
                {
                    DebugView.Out("AuthCheck ....Call....CreateAuthCheckerLocal2");
                    AUTHUSER.CreateAuthCheckerLocal2(this.Handle, nType);

                    foreach (var user in UserList)
                    {
                        
                        AUTHUSER.SetUserInfo(user.ID, user.PW);
                    }
                    if (AUTHUSER.ShowAuthChecker() == 2)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Any nonzero result from the dialog counts as a refusal.
            if (AUTHUSER.GetResult() != 0) return false;



            // Each string is read into a 121-character buffer filled by the native call.
            StringBuilder sb_id = new StringBuilder(121);
            nType = AUTHUSER.GetAuthType();
            AUTHUSER.GetID(sb_id);
            string userid = sb_id.ToString();
            // Any other user id shows MSG3 and is refused, even when the dialog accepted it.
            if (userid.Equals("root") == false)
            {
                
                MessageBox.Show(m_ResourceManager.GetString("MSG3"));
                return false;
            }
            StringBuilder sb_server = new StringBuilder(121);
            AUTHUSER.GetServerName(sb_server);
            string strip = sb_server.ToString();
            StringBuilder sb_pw = new StringBuilder(121);
            string key = "PW";
            AUTHUSER.GetData(key, sb_pw);
            string strpw = sb_pw.ToString();
            // The password is stored before the switch, whatever type the dialog reports.
            LoginPW = strpw;

            try
            {
                switch (nType)
                {
                    case (int)AuthType.LOGIN:   //Login
                        {
                            LoginUser = userid;
                            btnLogin.Text               = m_ResourceManager.GetString("BTN_LOGOUT");
                            lbLoginStatus.Text          = m_ResourceManager.GetString("BTN_LOGIN") + " : " + LoginUser;
                            btnLogin.ImageIndex         = 5;
                            dtUserAction                = DateTime.Now;

                            DebugView.Out(DebugView.LOG_TYPE.LOGIN, "IDS_LOGIN", LoginUser);
                            break;
                        }
                    case (int)AuthType.LOGOUT:  //LogOut
                        {
                            DebugView.Out(DebugView.LOG_TYPE.LOGIN, "IDS_LOGOUT", LoginUser);
                            LoginUser = null;
                            btnLogin.Text = m_ResourceManager.GetString("BTN_LOGIN");
                            break;
                        }
                    case (int)AuthType.EXIT: // EXIT
                        {
                            // Exit goes through the same close path as the Exit menu, with
                            // m_bForceExit set so Form1_FormClosing lets the form close.
                            m_bForceExit = true;
                            this.Close();
                            break;
                        }
                } // switch End
            }
            catch (Exception ex)
            {
                DebugView.Out(string.Format("Exception Error LoginUser {0} ", LoginUser));
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }

            return true;
        }

        /// <summary>
        /// Removes the click hooks added in OnLoad before the form finishes closing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            UnhookControl(this);

            base.OnClosed(e);
        }

        /// <summary>
        /// Hooks run after base.OnLoad, and so after Form1_Load; only controls present at that
        /// moment are hooked.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            HookControl(this);
        }

        /// <summary>
        /// Adds the idle-reset handler to a control and, recursively, to all its children.
        /// </summary>
        private void HookControl(Control controlToHook)
        {
            controlToHook.MouseClick += new MouseEventHandler(AllControlsMouseClick);
            foreach (Control ctrl in controlToHook.Controls)
                HookControl(ctrl);
        }

        private void UnhookControl(Control controlToUnhook)
        {
            controlToUnhook.MouseClick -= new MouseEventHandler(AllControlsMouseClick);
            foreach (Control ctrl in controlToUnhook.Controls)
                UnhookControl(ctrl);
        }

        /// <summary>
        /// Only mouse clicks on hooked controls reset the idle time, and only while someone is
        /// logged in; keyboard input does not.
        /// </summary>
        private void AllControlsMouseClick(object sender, MouseEventArgs e)
        {
            if(LoginUser != null)
                dtUserAction = DateTime.Now;

        }

        /// <summary>
        /// Runs on a worker thread. Disconnect always leaves SockIdx at -1, so the check fails only
        /// if a connect callback sets it in between.
        /// </summary>
        public void DoConnectProc()
        {
            Disconnect_RelayServer();
            if (this.SockIdx == -1)
            {
                Connect_RelayServer();
            }
        }

        /// <summary>
        /// Saves at once; this also runs during Form1_Load, when that method sets the index.
        /// </summary>
        private void cbAutoLogout_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setup == null)
                setup = new Setup();

            setup.LogoutValue = cbAutoLogout.SelectedIndex;
            saveSetup();
        } 
        
        /// <summary>
        /// The small panel in the tab's corner sends its request only while a relay socket is open.
        /// </summary>
        private void panelAppView_Click(object sender, EventArgs e)
        {
            if (SockIdx == -1)
                return;
            Send_RelayCommand("1105");
        }

        /// <summary>
        /// The typed port is saved at once; text that is no number leaves the port as it was.
        /// Manual connects are throttled to one per 5 seconds, against 30 for automatic ones.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            double tick = CTime.ConvertToUnixTimestamp(DateTime.Now);
            setup.NVRPort = int.TryParse(tbNVRPort.Text, out int nPort) ? nPort : setup.NVRPort;
            lbVersion.Text = m_ResourceManager.GetString("MSG6");
            if (tick - TryConnect >= 5)
            {
                // The worker reconnects with setup.NVRPort, which was just updated from the text
                // box.
                Thread threadgo = new Thread(new ThreadStart(this.DoConnectProc));
                threadgo.Start();
            }
            saveSetup();
        }

        /// <summary>
        /// Writes the current settings with a fresh SetupXml, calling Init before Save.
        /// </summary>
        private void saveSetup()
        {
            SetupXml cSetupXml = new SetupXml();
            cSetupXml.Init();
            cSetupXml.Save(setup);
        }

        /// <summary>
        /// The two-space label in the bottom-left corner toggles the hidden server IP, update
        /// period and port controls together.
        /// </summary>
        private void lbEnableIP_Click(object sender, EventArgs e)
        {
            ShowIP = !ShowIP;
            lbServerIP.Visible = tbServerIP.Visible = ShowIP;
            lbUpdatePeriod.Visible = cbUpdatePeriod.Visible = ShowIP;
            lbServerPort.Visible = tbNVRPort.Visible = btnConnect.Visible = ShowIP;
        }

        private void tbServerIP_TextChanged(object sender, EventArgs e)
        {
            ServerIP = tbServerIP.Text;
        }

        /// <summary>
        /// Runs before the tab changes; setting Cancel when the login is refused keeps the current
        /// tab.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (this.LoginUser == null)
            {
                if (CheckAuth((int)NSCForm.AuthType.LOGIN) == false)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Sends an 18-byte stop frame to the NVR port: the 4-byte "|V4|" signature, the int32 10,
        /// the int32 code, two reserved bytes and four ASCII bytes "9999". The kill countdown is
        /// started whether or not sending succeeds.
        /// </summary>
        private void KillServerbyTcp()
        {
            TcpClient client = null;
            try
            {
                client = new TcpClient(ServerIP, setup.NVRPort);
                NetworkStream stream = client.GetStream();

                Byte[] data = new Byte[128];

                // If the stream cannot write, nothing is sent, but the connection is still closed
                // and the countdown still starts.
                if (stream.CanWrite)
                {
                    int len = 10;
                    // 16777216 + 40 = 16777256; BitConverter writes it in machine byte order,
                    // which on little-endian Windows is the bytes 28 00 00 01.
                    int cmdcode = (16777216 + 40);

                    byte[] signbuf = Encoding.UTF8.GetBytes("|V4|");
                    byte[] lenbuf = BitConverter.GetBytes(len);
                    byte[] cmdcodebuf = BitConverter.GetBytes(cmdcode);
                    byte[] destbuf = Encoding.UTF8.GetBytes("9999");
                    Array.Copy(signbuf, 0, data, 0, 4);
                    Array.Copy(lenbuf, 0, data, 4, 4);
                    Array.Copy(cmdcodebuf, 0, data, 8, 4);

                    data[12] = 1;       // reserved
                    data[13] = 0;       // reserved
                    Array.Copy(destbuf, 0, data, 14, 4);
                    stream.Write(data, 0, 18);
                }


                // Close everything.
                client.Close();
                stream.Close();
                nSendCommandKillServer = 10;
            }
            catch (Exception ex)
            {
                // A failed write skips the Close calls above; closing the client closes its stream.
                if (client != null)
                    client.Close();
                nSendCommandKillServer = 10;
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Resize can fire while InitializeComponent runs, before the constructor creates the six
        /// columns DeviceResize indexes.
        /// </summary>
        private void dataGridView1_Resize(object sender, EventArgs e)
        {

            if (dataGridView1.ColumnCount == 0)
            {
                return;
            }
            DeviceResize();
        }

        /// <summary>
        /// Sets five fixed widths and gives the sixth column the rest less 3 pixels: a 519-pixel
        /// grid gives 519 - 510 - 3 = 6. Invoke is used, so a caller off the UI thread waits for
        /// the resize.
        /// </summary>
        private void DeviceResize()
        {
            if (this.InvokeRequired == true)
            {
                Resize_Invoke del = new Resize_Invoke(this.DeviceResize);
                this.Invoke(del, new object[] { });
                return;
            }

            dataGridView1.Columns[0].Width = 110;
            dataGridView1.Columns[1].Width = 100;
            dataGridView1.Columns[2].Width = 150;
            dataGridView1.Columns[3].Width = 70;
            dataGridView1.Columns[4].Width = 80;
            dataGridView1.Columns[5].Width = 10;
            var width = dataGridView1.Size.Width;//Width of the Datagrid in which the column is available
            int colwidth = 0;
            for (int i = 0; i < dataGridView1.ColumnCount - 1; i++)
            {
                colwidth += dataGridView1.Columns[i].Width;
            }
            //If Width changes no need to assign to last col because sum of old col will be less than datagrid size
            dataGridView1.Columns[dataGridView1.ColumnCount - 1].Width = width - colwidth - 3;

        }

        /// <summary>
        /// Parses the selected item, one of "1" to "10", as the polling period in seconds.
        /// </summary>
        private void cbUpdatePeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            UPDATE_TIME = int.Parse(cbUpdatePeriod.SelectedItem.ToString());
        }

        /// <summary>
        /// The 7500 start value is replaced by the NVRServerPort that NVRInfoXml holds.
        /// </summary>
        int GetNVRPort()
        {
            int nport = 7500;
            NVRInfoXml NvrInfoXml = new NVRInfoXml();

            nport = NvrInfoXml.nvrInfo.NVRServerPort;
            NvrInfoXml = null;

            return nport;
        }
    }
}
