/*
 * Main window of a recording playback client that works either locally, reading a recording store
 * through NvrFS, or remotely, where NetCmd and NetFS send requests over a relay and replies come
 * back as events on other threads. Data moves in one direction: a month request marks days on the
 * calendar, a chosen day yields a per-minute map for the timebar, and a timebar seek drives the
 * SearchOne view, whose decoded frame times move the cursor back. SearchDate, the
 * selYear/selMonth/selDay triple, SelectedCamera and the pending targets curBookMark and curEvent
 * are shared across handlers. Callers Reset m_WaitProcess before a request and wait in
 * WaitForMillisecond, and reply handlers Set it. The args constructor loads cameras and builds the
 * view through Initialize; MainForm_Load ends the splash; the first one-second tick then connects
 * in remote mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using InstantPlayer.NetFS;
using InstantPlay;
using TimeBarUserControl;
using NVRClient;


namespace InstantPlayer
{
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The camera whose recordings are shown. LoadCameraInfo sets it from the command-line
        /// number or the first camera, and InitLoadCalendar resets it from the combo box text. Most
        /// requests read its No, so it must be set before any seek or day request.
        /// </summary>
        Camera SelectedCamera;
        /// <summary>
        /// Filled from device.xml by LoadCameraInfo, and stays null when that file is missing.
        /// GetCameraByNo walks it without a null check.
        /// </summary>
        List<Camera> cameras;
        /// <summary>
        /// The only SearchOne view, created by CreateDisplayWnd during Initialize. It stays null in
        /// local mode when NvrFS.Open fails, and also under the parameterless constructor.
        /// </summary>
        SearchOne one;
        /// <summary>
        /// selYear, selMonth and selDay are the day the calendar is on. The days-info reply builds
        /// its DateTime values from selYear and selMonth, so GetMonthInfo stores the month before
        /// it sends the request.
        /// </summary>
        int selYear=0;
        int selMonth = 0;
        int selDay = 0;
        /// <summary>
        /// Read and written only under lock(this), in Play and in timer_1sec_Tick.
        /// </summary>
        bool bPlaying = false;
        /// <summary>
        /// The last bookmark Index handed out. btnBookmark_Click pre-increments it, so an empty
        /// list starts numbering at 1.
        /// </summary>
        int BookMarkIndex = 0;
        List<BookMark> BookmarkList;
        /// <summary>
        /// The row most recently added by AddBookMarkListView. btnBookmark_Click edits this row
        /// because, once the list is sorted, the new row need not be the last one.
        /// </summary>
        ListViewItem m_curListViewItem;
        /// <summary>
        /// Incremented once per decoded frame by one_Event_ReadDataTime and cleared on every
        /// one-second tick while playing.
        /// </summary>
        int nReadEventCount = 0;
        /// <summary>
        /// Toggled by btnAVI_Click; true while an AVI export is running and the other controls are
        /// disabled.
        /// </summary>
        bool bSaveAvi = false;
        /// <summary>
        /// Both are WinForms timers, so their ticks run on the UI thread and touch controls
        /// directly. Initialize starts them and MainForm_FormClosing stops them.
        /// </summary>
        System.Windows.Forms.Timer timer_1sec = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer timer_100ms = new System.Windows.Forms.Timer();
        /// <summary>
        /// Created only in remote mode. It stays null in local mode, where NvrFS is called directly
        /// instead.
        /// </summary>
        NetFS.NetFS netFS;
        /// <summary>
        /// Date context for seeks. SeekTimeBar combines this date with the requested time.
        /// </summary>
        System.DateTime SearchDate = DateTime.Now;
        /// <summary>
        /// Set from args[0]. Nearly every handler branches on it to choose between NvrFS calls and
        /// netFS requests.
        /// </summary>
        bool bRemote = false;
        /// <summary>
        /// These defaults remain in effect when three or fewer arguments are given. IP and live
        /// port also name the Remote\&lt;ip&gt;_&lt;port&gt; folder used for device.xml and
        /// bookmarks.
        /// </summary>
        public string Server_IP = "127.0.0.1";
        /// <summary>
        /// The args constructor recomputes it as the live port plus 2.
        /// </summary>
        public uint Server_MediaPort = 7502;
        public uint Server_LivePort = 7500;
        string selCamera;
        /// <summary>
        /// Camera number from args[1]. Without arguments it stays 0, and LoadCameraInfo then picks
        /// camera 0 if one exists, or else the first camera.
        /// </summary>
        uint selCameraNo;
        /// <summary>
        /// Created with the form even in local mode, but its events are only subscribed in remote
        /// mode. MainForm_FormClosing sets it to null after closing the relay.
        /// </summary>
        NetCmd netCmd = new NetCmd();
        /// <summary>
        /// The file name from the last NotifyChangedXml. ResponseXml writes the next command-1000
        /// reply under this name.
        /// </summary>
        string requestXml = null;
        /// <summary>
        /// Mirrors whether Panel2 of the split container is shown; btnExpand_Click flips it.
        /// </summary>
        bool bExpanded = true;
        /// <summary>
        /// curBookMark and curEvent are pending seek targets, each consumed by the next minute-map
        /// reply (remote) or the next camera reload (local). A bookmark is checked before an event.
        /// </summary>
        BookMark curBookMark = null;
        CS_EVENT_RECORD curEvent = null;
        /// <summary>
        /// Playback speeds for SearchOne, paired index by index with arStrPlaySpeed, so both arrays
        /// must keep the same length. A positive entry goes to PBInterval as is. A negative entry
        /// is sent as its absolute value with bOnlyIntra set. Index 4 (33, "x1") is normal speed,
        /// and index 7 gives PBInterval 66 with bOnlyIntra for "x8".
        /// </summary>
        int[] arPlaySpeed = { 400, 200, 100, 66, 33, 15, 7, -66, -33, -15 };
        /// <summary>
        /// Labels shown by the view for each speed, in the same order as arPlaySpeed.
        /// </summary>
        string[] arStrPlaySpeed = { "1/16", "1/8", "1/4", "1/2", "x1", "x2", "x4", "x8", "x16", "x32" };
        /// <summary>
        /// Index into both speed arrays. 4 is x1, and the play buttons, camera changes and the
        /// wrap-around in Slow and Fast all return it to 4.
        /// </summary>
        int idxPlaySpeed = 4;
        /// <summary>
        /// When true, the next minute-map reply seeks to the day's first recorded minute. Bookmark,
        /// event and day-rollover paths set it false so that their own positioning is used instead.
        /// </summary>
        bool bSeekFirstPosition=true;
        /// <summary>
        /// When true, the next tick requests the minute map for selDay if SearchDate is on another
        /// day, then clears the flag.
        /// </summary>
        bool bCheckSelectDay = false;
        /// <summary>
        /// Rows listed so far in the current event search; also the 1-based row number and the
        /// progress value.
        /// </summary>
        int listBoxIndex = 0;
        /// <summary>
        /// Expected row count from the EventCounts reply. It is decremented for each row skipped
        /// for an unknown channel, so the completion test still fires.
        /// </summary>
        int eventTotal = 0;
        /// <summary>
        /// Set at the start of MainForm_FormClosing so that event rows still arriving are dropped.
        /// </summary>
        bool bNowClosing = false;
        /// <summary>
        /// SeekTime is the reference day for day-change detection. ReadTime is the time of the last
        /// decoded frame.
        /// </summary>
        public DateTime SeekTime {get; set;}
        public DateTime ReadTime { get; set; }
        /// <summary>
        /// Volatile because netCmd_Event_Disconnected writes it on the raising thread while the UI
        /// thread reads it.
        /// </summary>
        volatile bool bConnected = false;
        /// <summary>
        /// Ticks left before the connection check in timer_1sec_Tick.
        /// </summary>
        int ConnectionStatusCount = 5;
        /// <summary>
        /// Set by btnCancel_Click and cleared by btnReload_Click; while set, SetProgress leaves the
        /// bar hidden.
        /// </summary>
        bool bCancelEventRequest = false;
        /// <summary>
        /// Upper bound in milliseconds for the connect wait in WaitForMillisecond.
        /// </summary>
        public int MAX_DELAY_TIME = 10000;
        /// <summary>
        /// A manual-reset event: once Set, it stays signaled until the next Reset. MainForm_Load
        /// replaces the instance created by the constructor, and handlers Set whichever instance
        /// the field holds at the time.
        /// </summary>
        public ManualResetEvent m_WaitProcess;
        /// <summary>
        /// Source of every localized message and label text, looked up by key.
        /// </summary>
        public System.Resources.ResourceManager m_ResourceManager = new ResourceManager("InstantPlayer.LangRes.Lang", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Set at the end of Initialize and consumed by the next one-second tick, which connects
        /// and loads the calendar once.
        /// </summary>
        public  bool bInitLoad = false;
        /// <summary>
        /// Folder of the button images loaded by LoadSkins, Play and btnAVI_Click. A file name is
        /// appended directly, so the trailing separator is needed.
        /// </summary>
        private string SKINSPATH = @"C:\ProgramData\\NVR" + @"\InstantPlayer" + @"\Skins" + "\\";
        /// <summary>
        /// Raw month flags from the month-info reply.
        /// </summary>
        char[] m_cdMonths;
        /// <summary>
        /// Set by cbCameraList_SelectedIndexChanged; the next tick clears it and reloads through
        /// InitLoadCalendar(true).
        /// </summary>
        bool bChangedCameraList = false;
        /// <summary>
        /// Set in one_Event_ReadDataTime when remote playback crosses midnight, and handled on the
        /// next tick.
        /// </summary>
        bool m_bNextDayProcess = false;
        /// <summary>
        /// Set by that tick so the following minute-map reply restarts playback.
        /// </summary>
        bool m_bForcePlay = false;
        public List<string> listUSBDevice;

        
        /// <summary>
        /// Builds only the designer controls. With this constructor there is no camera list, no
        /// view, no timers and no splash; MainForm_Load still runs when the form is shown.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // In this constructor only, formatting and parsing follow the UI language, including
            // DateTime.Parse of calendar days.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Used when more than three arguments are given. [0] contains "Remote" for relay mode, [1]
        /// is the camera number, [2] the server IP, [3] the live port, and [4] and [5], if given,
        /// the window position. The media port is always the live port plus 2, so 7500 gives 7502.
        /// </summary>
        public MainForm(string[] args)
        {
            // Logs the argument count to make start-up modes easy to tell apart.
            DebugView.Out(args.Length.ToString());
            InitializeComponent();
            
            // Must be false before the splash thread starts, or SplashFormProc would close the
            // form at once.
            splashDone = false;
            // The splash form runs its own message loop on a second thread. The loop below pumps
            // this thread until that form exists, so SetSplashMsg never sees null. MainForm_Load
            // ends the splash by setting splashDone.
            splashThread = new Thread(new ThreadStart(SplashFormProc));
            splashThread.Start();
            while (splashForm == null)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }

            SetSplashMsg("Start InstantPlay.....");
            int posx, posy;
            // Four arguments set the server only. The window position needs six, so with five
            // arguments args[4] is ignored.
            if (args.Length > 3)
            {
                // A substring test, so any first argument that contains "Remote" selects relay
                // mode.
                if(args[0].IndexOf("Remote") >= 0)
                {
                    bRemote = true;
                }
               
                // uint.Parse throws on text that is not a number, which aborts the constructor
                // before the form exists.
                selCameraNo = uint.Parse(args[1]);
                Server_IP = args[2];
                Server_LivePort = uint.Parse(args[3]);
                Server_MediaPort = Server_LivePort + 2;
                if (args.Length > 5)
                {
                    posx = int.Parse(args[4]);
                    posy = int.Parse(args[5]);
                    this.Location = new System.Drawing.Point(posx, posy);
                }
                // Shows the media port, not the live port given on the command line.
                lbServerIP.Text = Server_IP + ":" + Server_MediaPort.ToString();
            }
            else
            {
                // Local mode still uses the default server address, which names the folder where
                // device.xml and bookmarks are looked up.
                bRemote = false;
            }

            // Handlers are wired only here. In local mode nothing raises these events, and netFS
            // stays null.
            if (bRemote)
            {
                
                netCmd.Event_Connected += new EventHandler(netCmd_Event_Connected);
                netCmd.Event_Disconnected += new EventHandler(netCmd_Event_Disconnected);
                netCmd.Event_RecvCommandData += new EventHandler(netCmd_Event_RecvCommandData);
                netCmd.Server_IP = Server_IP;
                netCmd.Server_MediaPort = Server_MediaPort;
                
                // netFS sends its requests over netCmd and raises one event per reply type; each
                // subscription below matches one reply.
                netFS = new NetFS.NetFS(netCmd);
                netFS.Event_Open += new EventHandler(netFS_Event_Open);
                netFS.Event_OpenCamera += new EventHandler(netFS_Event_OpenCamera);
                netFS.Event_ResponseMonthInfo += new EventHandler(netFS_Event_ResponseMonthInfo);
                netFS.Event_ResponseDaysInfo += new EventHandler(netFS_Event_ResponseDaysInfo);
                netFS.Event_Response1DayMinutesInfo += new EventHandler(netFS_Event_Response1DayMinutesInfo);
                netFS.Event_ResponseHoursInfo += new EventHandler(netFS_Event_ResponseHoursInfo);
                netFS.Event_EventCounts += new EventHandler(netFS_Event_EventCounts);
                netFS.Event_EventData += new EventHandler(netFS_Event_EventData);
                netFS.Event_EventCancelResult += new EventHandler(netFS_Event_EventCancelResult);
                netFS.Event_ReadDataStatus += new EventHandler(netFS_Event_ReadDataStatus);
            }
            // ResponseXml and LoadCameraInfo both work under this folder.
            String remotePath = @"C:\ProgramData\\NVR" + @"\Remote";
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(remotePath))
            {
                Directory.CreateDirectory(remotePath);
            }

            // Reset to now before LoadCameraInfo and Initialize; in local mode FS_ReadHourInfo
            // later replaces it with a recorded minute.
            SearchDate = DateTime.Now;
            // Must come before Initialize, because FS_CameraAllOpen walks cameras and
            // CreateDisplayWnd reads SelectedCamera.
            LoadCameraInfo();
            Initialize();
            InitListBox();
            // Nothing in Initialize waits on this event; the first wait happens in the first
            // one-second tick.
            m_WaitProcess = new ManualResetEvent(false);

        }

        /// <summary>
        /// Requires splashForm to be set, which the constructor's wait loop ensures before the
        /// first call.
        /// </summary>
        void SetSplashMsg(string strMsg )
        {
            splashForm.SetStatus(strMsg);
            DebugView.Out(strMsg);
        }
        /// <summary>
        /// Polls splashDone every 50 ms. The form is created, shown, closed and disposed all on this
        /// thread.
        /// </summary>
        void SplashFormProc()
        {
            // Catches failures on the splash thread so that they are only logged.
            try
            {

                // The form is created on this thread, so its window belongs to this thread's
                // message loop, which DoEvents below keeps pumping.
                splashForm = new SplashForm(true);
                splashForm.Show();

                // Ends when MainForm_Load sets splashDone; polling every 50 ms means the 100 ms
                // sleep there usually covers one pass.
                while (!splashDone)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                splashForm.Close();
                splashForm.Dispose();
                splashForm = null;

            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + " SplashForm error"); 
            }
        }
        /// <summary>
        /// sender carries a status string, which is only logged.
        /// </summary>
        void netFS_Event_ReadDataStatus(object sender, EventArgs e)
        {
            DebugView.Out((string)sender);
        }
        /// <summary>
        /// Returns the Styles folder under the executable's folder, with a trailing backslash,
        /// whether the folder exists or not.
        /// </summary>
        public string StylesPath()
        {
            string AppPath = Path.GetDirectoryName(Application.ExecutablePath);
            if (Directory.Exists(AppPath + @"\Styles"))
            {
                return AppPath + @"\Styles\";
            }
            return AppPath + @"\Styles\";
        }

        /// <summary>
        /// Adds nothing beyond the base behavior.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            
        }
        #region::NetFS Event Process

        /// <summary>
        /// 70 px rows fit the 64 px tall thumbnails of imageList1.
        /// </summary>
        void InitListBox()
        {
            // The list draws thumbnails from imageList1, and netFS_Event_EventData adds each
            // packet's image to that same list.
            listBoxEvent.ImageList = imageList1;
            listBoxEvent.ItemHeight = 70;
        }
        /// <summary>
        /// sender is the reply word, "Open" or "Close".
        /// </summary>
        void netFS_Event_Open(object sender, EventArgs e)
        {

            string strCmd = (string)sender;
            if (strCmd == "Open")
            {
                System.Console.WriteLine("NetFS Open!!!");
            }
            else if (strCmd == "Close")
            {
                System.Console.WriteLine("NetFS Close!!!");
            }
            // Releases the waiter whether the reply is Open or Close.
            m_WaitProcess.Set();
        }

        /// <summary>
        /// Sets bOpenCamera on SelectedCamera, which InitLoadCalendar reads after its wait.
        /// SelectedCamera must not be null here.
        /// </summary>
        void netFS_Event_OpenCamera(object sender, EventArgs e)
        {
            string strCmd = (string)sender;
            if (strCmd == "Open")
            {
                System.Console.WriteLine("Camera Open -- >", SelectedCamera.No);
                SelectedCamera.bOpenCamera = true;
            }
            else if (strCmd == "Close")
            {
                System.Console.WriteLine("Camera Close -- >", SelectedCamera.No);
                SelectedCamera.bOpenCamera = false;
            }
            m_WaitProcess.Set();
        }

        /// <summary>
        /// Stores the month flags in m_cdMonths. With no cameras it returns before setting
        /// m_WaitProcess, so a waiter runs until its timeout.
        /// </summary>
        void netFS_Event_ResponseMonthInfo(object sender, EventArgs e)
        {

            InstantPlayer.NetFS.NetFSEventArgs args = (InstantPlayer.NetFS.NetFSEventArgs)e;
            // Clears previous highlights before the camera check, so a reply with no cameras
            // leaves the calendar blank.
            this.monthCalendar1.ResetDateInfo();
            if (cameras == null || cameras.Count == 0)
            {
                return;
            }

            m_cdMonths = args.data.ToCharArray(0, args.size);
            DebugView.Out("Response MonthInfo////////////////");
            m_WaitProcess.Set();
        }

        /// <summary>
        /// Marks the days that have recordings in the month GetMonthInfo asked for (selYear,
        /// selMonth). Char i stands for day i+1, and anything but '0' counts: "0011" highlights
        /// days 3 and 4. The data must not run past the month's last day, or the DateTime
        /// constructor throws.
        /// </summary>
        void netFS_Event_ResponseDaysInfo(object sender, EventArgs e)
        {
            
            InstantPlayer.NetFS.NetFSEventArgs args = (InstantPlayer.NetFS.NetFSEventArgs)e;
            
            // Every exit sets m_WaitProcess, so a waiter is released even on an empty or failed
            // reply.
            if(args == null || args.data == null)
            {
                m_WaitProcess.Set();
                return;
            }
            // Clears the previous month's highlights before the new days are added.
            this.monthCalendar1.ResetDateInfo();

            DebugView.Out(args.data);
            
            if (cameras == null || cameras.Count == 0 || !args.bSuccess)
            {
                m_WaitProcess.Set();
                return;
            }

            bool bFoundOne = false;
            int startDate = 0;
            // Items are collected first and added in one AddDateInfo call.
            List<Pabo.Calendar.DateItem> dateItems = new List<Pabo.Calendar.DateItem>();
            // args.size limits the chars taken from args.data, which must be at least that long.
            char[] cdDays = args.data.ToCharArray(0, args.size);
            for (int i = 0; i < cdDays.Length; i++)
            {
                if (cdDays[i] != '0')
                {
                    if (startDate == 0)
                        startDate = i + 1;
                    Pabo.Calendar.DateItem item = new Pabo.Calendar.DateItem();
                    // Uses selYear and selMonth as they are now, so they must still hold the month
                    // that was requested.
                    item.Date = new DateTime(selYear, selMonth, i + 1);
                    item.BackColor1 = System.Drawing.Color.GreenYellow;
                    item.Enabled = true;
                    item.BoldedDate = true;
                    dateItems.Add(item);

                    bFoundOne = true;
                }

            }
            // With no recorded day, the calendar stays as ResetDateInfo left it.
            if (bFoundOne)
            {
                monthCalendar1.AddDateInfo( dateItems.ToArray());
            }

            dateItems = null;

            DebugView.Out("Response Day Info////////////////");
            m_WaitProcess.Set();
        }

        /// <summary>
        /// Handles the per-minute recording map for one day. Each char stands for minute
        /// hour*60+minute. The chars '0' and '1' become bytes 0 and 1, and any other char is kept
        /// as its code for the timebar. fillPos is the first minute that is neither '\0' nor '0',
        /// and nLastMinute is the last such minute; both are minute indexes. Example: fillPos 545
        /// gives h 9 and m 5, a start at 09:05.
        /// </summary>
        void netFS_Event_Response1DayMinutesInfo(object sender, EventArgs e)
        {
            // Replies arrive on a network thread. Invoke runs this same method on the UI thread
            // and blocks the caller until it returns.
            if (this.InvokeRequired)
            {
                SafenetFS_Event_Response1DayMinutesInfo d = new SafenetFS_Event_Response1DayMinutesInfo(netFS_Event_Response1DayMinutesInfo);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                InstantPlayer.NetFS.NetFSEventArgs args = (InstantPlayer.NetFS.NetFSEventArgs)e;
                // Set before any early return, so anything waiting on m_WaitProcess is released
                // even when the reply is rejected below.
                m_WaitProcess.Set();
                // Runs before validation, so a rejected reply leaves an empty timebar and a blank
                // view.
                timeBar1.clearAll();
                one.NoVideoDraw();

                if (SelectedCamera == null || !args.bSuccess)
                {
                    TopMostMessageBox.Show(m_ResourceManager.GetString("MSG_1"));
                    return;
                }

                // args.size chars of data form the map, one char per minute.
                char[] chTimeR = args.data.ToCharArray(0, args.size);
                byte[] btTimeR = new byte[args.size];
                Array.Clear(btTimeR, 0, args.size);

                int i;
                int h = 0;
                int m = 0;
                int fillPos = -1;
                int nLastMinute = 0;
                
                // A single pass finds fillPos and nLastMinute and builds the byte map. Example:
                // "0012" gives bytes 0, 0, 1, 50 (the code of '2'), fillPos 2 and nLastMinute 3.
                for (i = 0; i < chTimeR.Length; i++)
                {
                    if (fillPos < 0 && chTimeR[i] > '\0' && chTimeR[i] != '0')
                        fillPos = i;
                    if (chTimeR[i] > '\0' && chTimeR[i] != '0')
                        nLastMinute = i;
                    // The cast keeps only the low 8 bits of the char; '0' and '1' are then
                    // replaced by 0 and 1.
                    btTimeR[i] = (byte)chTimeR[i];
                    if (chTimeR[i] == '0')
                        btTimeR[i] = (byte)(chTimeR[i] - '0');
                    else if (chTimeR[i] == '1')
                        btTimeR[i] = (byte)(chTimeR[i] - '0');
                }
                // No recorded minute: the message is shown and the timebar stays cleared.
                if (fillPos < 0)
                {
                    fillPos = 0;
                    string strMsg = m_ResourceManager.GetString("MSG_1");
                    TopMostMessageBox.Show(strMsg);
                    return;
                }
                // Minute index to clock time: 545 gives 9 and 5.
                h = fillPos / 60;
                m = fillPos % 60;


                // The pending bookmark or event minute is checked before initChannel. If that
                // minute has no recording, the target is dropped and the timebar stays cleared.
                // 0x30 is the char '0'. The index assumes the map covers the whole day, up to
                // minute 1439.
                if (curBookMark != null)
                {
                    byte bData= btTimeR[(curBookMark.tmBookMark.Hour * 60) + curBookMark.tmBookMark.Minute];
                    if (bData == 0 || bData == 0x30)
                    {
                        string strMsg = m_ResourceManager.GetString("MSG_1");
                        TopMostMessageBox.Show(strMsg);
                        curBookMark = null;
                        return;
                    }
                }
                else if (curEvent != null)
                {
                    DebugView.Out("2................");
                    DateTime tmEvent= CTime.ConvertFromUnixTimestamp(curEvent.dwLocal, (double)curEvent.dwLocal - curEvent.dwSystem);
                    byte bData = btTimeR[(tmEvent.Hour * 60) + tmEvent.Minute];
                    if (bData == 0 || bData == 0x30)
                    {
                        string strMsg = m_ResourceManager.GetString("MSG_1");
                        TopMostMessageBox.Show(strMsg);
                        curEvent = null;
                     
                        return;
                    }
                }
                    // The converted map goes to timebar channel 0; IsRecordTime and IsOverlapTime
                    // query the timebar for these values later.
                    timeBar1.initChannel(0, SelectedCamera.Name, true, btTimeR);

                // A bookmark wins over an event. Each target is cleared after its seek, so it
                // applies to one reply only.
                if (curBookMark != null)
                {
                    DebugView.Out("1................");
                    SeekTimeBar(curBookMark.tmBookMark.Hour, curBookMark.tmBookMark.Minute, curBookMark.tmBookMark.Second, true);
                    curBookMark = null;
                    return;
                }
                else if (curEvent != null)
                {
                    DebugView.Out("2................");
                    DateTime tmEvent = CTime.ConvertFromUnixTimestamp(curEvent.dwLocal, (double)curEvent.dwLocal - curEvent.dwSystem);
                    SeekTimeBar(tmEvent.Hour, tmEvent.Minute, tmEvent.Second, true);
                    curEvent = null;
                    return;
                }

                // Logs the direction before the first-position choice.
                DebugView.Out(string.Format("3................ BackPlay {0}", one.BackPlay));
                // Find first Position
                if (bSeekFirstPosition && !one.BackPlay)
                {
                    // bStop false keeps the current play state; the m_bForcePlay branch below
                    // relies on that after a day rollover.
                    SeekTimeBar(h, m, 0, false);
                }
                else if (one.BackPlay)
                {
                    // In reverse play the cursor is only moved to the last recorded minute, and no
                    // seek is sent.
                    timeBar1.setTimeIndex((uint)nLastMinute);
                }

                // Set by the day rollover in timer_1sec_Tick, so playback resumes once the next
                // day's map has arrived. It is cleared first so it fires once.
                if (m_bForcePlay)
                {
                    m_bForcePlay = false;
                    Play(true);
                }
            }
        }

        /// <summary>
        /// Accepts the reply without using its data and without setting m_WaitProcess.
        /// </summary>
        void netFS_Event_ResponseHoursInfo(object sender, EventArgs e)
        {
            InstantPlayer.NetFS.NetFSEventArgs args = (InstantPlayer.NetFS.NetFSEventArgs)e;
            if (SelectedCamera == null)
                return;

        }

        /// <summary>
        /// sender carries the total count as a boxed int. Zero shows a message. A positive count
        /// asks for the event rows with thumbnails and sizes the progress bar to that total.
        /// </summary>
        void netFS_Event_EventCounts(object sender, EventArgs e)
        {
            // Marshalled to the UI thread, because it updates the label and the progress bar.
            if (this.InvokeRequired)
            {
                SafenetFS_Event_EventCounts d = new SafenetFS_Event_EventCounts(netFS_Event_EventCounts);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Unboxing throws if sender is anything other than a boxed int.
                eventTotal = (int)sender;
                lbEventCounts.Text = "Count : " + eventTotal.ToString();

                if (eventTotal == 0)
                {
                    TopMostMessageBox.Show(m_ResourceManager.GetString("MSG_5"));
                }
                if (eventTotal > 0)
                {
                    // Rows are requested for SelectedCamera.No; each arrives in
                    // netFS_Event_EventData.
                    netFS.RequestEventDataWithImage(SelectedCamera.No);
                    ShowProgress(true, eventTotal);
                }

            }
        }

        /// <summary>
        /// The cancel reply is only logged; the UI was already reset by btnCancel_Click.
        /// </summary>
        void netFS_Event_EventCancelResult(object sender, EventArgs e)
        {
            NetCmdEventArgs args = (NetCmdEventArgs)e;
            DebugView.Out(args.strPacket);
        }
        /// <summary>
        /// Adds one event row per packet. The bNowClosing check runs before Invoke, so no row is
        /// marshalled onto a closing form. Field [1] must be "0". Then [2] is dwChannel, [3]
        /// dwType, [4] dwLocal, [5] dwSystem, [6] bDST and [7] the thumbnail byte count. The
        /// thumbnail bytes start at offset 128 of args.Buffer.
        /// </summary>
        void netFS_Event_EventData(object sender, EventArgs e)
        {
            if(bNowClosing)
                return;
            if (this.InvokeRequired)
            {
                SafenetFS_Event_EventData d = new SafenetFS_Event_EventData(netFS_Event_EventData);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                NetCmdEventArgs args = (NetCmdEventArgs)e;

                // Comma-separated fields; the image bytes travel separately in args.Buffer.
                // Example: fields ending ",0,3,1,..." give channel 3 and type 1, Motion.
                string[] strRecv = args.strPacket.Split(',');

                if (strRecv.Length < 8 || strRecv[1] != "0")
                    return;
                
                CS_EVENT_RECORD recordEvt = new CS_EVENT_RECORD();
                // A field that fails TryParse leaves 0 in that member.
                uint.TryParse(strRecv[2], out recordEvt.dwChannel);
                uint.TryParse(strRecv[3], out recordEvt.dwType);

                uint.TryParse(strRecv[4], out recordEvt.dwLocal);
                uint.TryParse(strRecv[5], out recordEvt.dwSystem);
                uint.TryParse(strRecv[6], out recordEvt.bDST);
                
                int nDataSize = 0;
                // Zero or unparsable means no thumbnail, and the row uses image 0.
                int.TryParse(strRecv[7], out nDataSize);
                try
                {
                    if (nDataSize > 0)
                    {
                        // Throws if 128 + nDataSize runs past the buffer; the catch below logs it
                        // and the row is not added.
                        MemoryStream ms = new MemoryStream(args.Buffer, 128, nDataSize);
                        using (Image img = Image.FromStream(ms))
                        {
                            // A copy: the list draws from the image it holds, after img is disposed.
                            imageList1.Images.Add(new Bitmap(img));
                        }
                    }
                    
                    // Same conversion as in listBoxEvent_MouseDoubleClick, so the listed time and
                    // the seek target agree.
                    DateTime dtLocal = CTime.ConvertFromUnixTimestamp(recordEvt.dwLocal, (double)recordEvt.dwLocal - recordEvt.dwSystem);
                    string strEventName="";
                    // dwType is matched as a single value, so a packet with more than one bit set
                    // shows "Unknown".
                    switch (recordEvt.dwType)
                    {
                        case 1:
                            strEventName = "Motion"; break;
                        case 2:
                            strEventName = "Sensor"; break;
                        case 4:
                            strEventName = "Alarm"; break;
                        case 8:
                            strEventName = "Continue"; break;
                        default:
                            strEventName = "Unknown"; break;
                    }

                    // Uses the channel number from the packet, not SelectedCamera.
                    Camera cam = GetCameraByNo( recordEvt.dwChannel );
                    // Rows for a channel that is not in cameras are not listed; they leave the
                    // total instead of advancing listBoxIndex.
                    if (cam == null)
                        eventTotal--;
                    else
                    {
                        // Three ';' parts, which GListBox draws as three lines, for example
                        // "1.Front;Motion;<time>". The time follows the current culture.
                        string strMsg = string.Format("{0}.{1};{2};{3}", ++listBoxIndex, cam.Name, strEventName, dtLocal.ToString());
                        // The new thumbnail is the last image in imageList1. Rows without one use
                        // image 0.
                        int nImageIndex = nDataSize > 0 ? imageList1.Images.Count - 1 : -1;
                        if (nImageIndex == -1)
                            nImageIndex = 0;
                        GListBoxItem item = new GListBoxItem(strMsg, nImageIndex);
                        item.Tag = recordEvt;
                        // From the 20th row on, list redraw is suspended and the list is disabled.
                        // This lasts until the row count reaches eventTotal or Cancel is pressed.
                        if (listBoxIndex == 20)
                        {
                            // Only on the 20th row, so BeginUpdate is called once per search.
                            listBoxEvent.BeginUpdate();
                            listBoxEvent.Enabled = false;
                        }
                        listBoxEvent.Items.Add(item);
                        lbEventCounts.Text = string.Format("Count : {0}/{1}", listBoxIndex, eventTotal);
                        SetProgress(listBoxIndex );
                    }
                    // Also true when skipped rows lower eventTotal to listBoxIndex. This
                    // re-enables the list and hides the progress bar.
                    if (eventTotal <= listBoxIndex)
                    {
                        ShowProgress(false, 0);
                        listBoxEvent.EndUpdate();
                        listBoxEvent.Enabled = true;
                    }
                }
                catch (Exception ex)
                {
                    // Logs a bad image or packet without stopping later rows.
                    DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
            
        }

        #endregion



        #region::NetCmd Event Process

        /// <summary>
        /// Reads the camera list from Remote\&lt;server IP&gt;_&lt;live port&gt;\device.xml. A
        /// missing file leaves cameras unset. The camera named on the command line is preferred;
        /// otherwise the first camera in the list is used.
        /// </summary>
        void LoadCameraInfo()
        {
            // Also called from ResponseXml on a network thread, so it marshals itself.
            if(this.InvokeRequired)
            {
                SafeLoadCameraInfo d = new SafeLoadCameraInfo(LoadCameraInfo);
                this.Invoke(d, new object[] { });
            }
            else
            {
                // The same folder as ResponseXml's baseDir, under the server's IP and live port.
                string filename = @"C:\ProgramData\\NVR" + @"\Remote\" + Server_IP + "_" + Server_LivePort.ToString() + @"\device.xml";
                if (!File.Exists(filename))
                {
                    // Shows the full path so the expected location is visible.
                    MessageBox.Show("Not found files." + filename);
                    return;
                }
                CameraInfo cmi = new CameraInfo();
                // Replaces the whole list; earlier Camera objects, including SelectedCamera, are
                // no longer part of it.
                cameras = cmi.Load(filename);

                // GetCameraByNo needs cameras set, which the line above does.
                SelectedCamera = GetCameraByNo(selCameraNo);
                if (SelectedCamera == null)
                    SelectedCamera = cameras[0];
                // Clearing the items drops the selection. The SelectedItem assignment below raises
                // SelectedIndexChanged, which returns early while one is null.
                cbCameraList.Items.Clear();
                foreach (Camera cam in cameras)
                {
                    cbCameraList.Items.Add(cam.Name);
                }
                if (SelectedCamera != null)
                    cbCameraList.SelectedItem = SelectedCamera.Name;
            }
        }

        /// <summary>
        /// Sets m_WaitProcess to end the WaitForMillisecond call in timer_1sec_Tick early.
        /// </summary>
        void netCmd_Event_Connected(object sender, EventArgs e)
        {
            // Marshalled so that bConnected and m_WaitProcess change on the UI thread, where the
            // wait loop pumps messages.
            if (this.InvokeRequired)
            {
                SafenetCmd_Event_Connected d = new SafenetCmd_Event_Connected(netCmd_Event_Connected);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                DebugView.Out("NVR_Media connected!");
                // Read by timer_1sec_Tick right after the wait, and by GetMonthInfo.
                bConnected = true;
                m_WaitProcess.Set();
            }
        }

        /// <summary>
        /// Runs on the raising thread without marshalling. The countdown of 3 gives the relay until
        /// the fourth timer tick to reconnect before timer_1sec_Tick exits.
        /// </summary>
        void netCmd_Event_Disconnected(object sender, EventArgs e)
        {
            // Only the flag and the countdown change; playback is not stopped here.
            DebugView.Out("NVR_Media disconnected!");
            bConnected = false;
            ConnectionStatusCount = 3;
        }

        /// <summary>
        /// Runs on the raising thread. ResponseXml and NotifyChangedXml run there too; only
        /// LoadCameraInfo and MediaErrorReturn marshal.
        /// </summary>
        void netCmd_Event_RecvCommandData(object sender, EventArgs e)
        {
            NetCmdEventArgs args = (NetCmdEventArgs)e;

            // Four command numbers share MediaErrorReturn. Any other number is ignored.
            switch (args.Cmd)
            {
                case 1000:
                    ResponseXml(args);
                    break;

                case 1001:
                    NotifyChangedXml(args);
                    break;

                case 3022:
                    MediaErrorReturn(args);
                    break;
                case 3023:
                    MediaErrorReturn(args);
                    break;
                case 3032:
                    MediaErrorReturn(args);
                    break;
                case 3033:
                    MediaErrorReturn(args);
                    break;
            }
        }
        /// <summary>
        /// Marshals to the UI thread, signals one's receive event, then stops playback.
        /// </summary>
        void MediaErrorReturn(EventArgs e)
        {
            if(this.InvokeRequired)
            {
                SafeMediaErrorReturn d = new SafeMediaErrorReturn(MediaErrorReturn);
                this.Invoke(d, new object[] { e });
            }
            else
            {
                // Signals one's receive event so that anything waiting on data stops waiting.
                if (one != null)
                    one.SetReceiveDataEvent();

                Play(false);
            }
            
        }

        /// <summary>
        /// Saves a relayed XML file in this server's folder under Remote, where LoadCameraInfo
        /// reads device.xml. GetFullPath collapses any ".." segments; a name that resolves outside
        /// baseDir fails the prefix test and is dropped. Only the exact, case-sensitive name
        /// "device.xml" reruns LoadCameraInfo; its new selection reloads the camera at the next
        /// tick.
        /// </summary>
        void ResponseXml(NetCmdEventArgs e)
        {
            // GetFullPath collapses the doubled backslash in the literal and keeps the trailing
            // one, so a folder whose name merely starts with the same text fails the prefix test.
            string baseDir = Path.GetFullPath(@"C:\ProgramData\\NVR" + @"\Remote\" + Server_IP + "_" + Server_LivePort.ToString() + @"\");
            string filename = Path.GetFullPath(baseDir + requestXml);
            if (!filename.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                DebugView.Out("ResponseXml: invalid file name " + requestXml);
                return;
            }
            // StreamWriter creates or overwrites the file.
            using (StreamWriter outfile = new StreamWriter(filename))
            {
                outfile.Write(e.strPacket);
            }
            // Other names are only saved to disk.
            if (requestXml.Equals("device.xml"))
            {
                LoadCameraInfo();
            }

        }

        /// <summary>
        /// The packet body is the name of the changed file. It becomes requestXml and is requested
        /// back through the relay. The reply arrives under command 1000, and ResponseXml writes it
        /// under that name.
        /// </summary>
        void NotifyChangedXml(NetCmdEventArgs e)
        {
            // The packet text is used as the name as it arrives; ResponseXml checks it before
            // writing.
            requestXml = e.strPacket;
            // The name is appended directly after the command number, with no separator.
            netCmd.Send_RelayCommand("1000" + requestXml);
        }
        #endregion

        /// <summary>
        /// Looks up a camera by exact display name. Returns null for no list, an empty list or a
        /// null name.
        /// </summary>
        Camera GetCamera(List<Camera> cameras, string cname )
        {
            // Both checks return null, and callers must handle it.
            if (cameras == null || cameras.Count == 0)
                return null;
            if (cname == null)
                return null;

            foreach(Camera cam in cameras)
            {
                if(cam.Name == cname)
                {
                    return cam;
                }
            }
            return null;
        }



        private void MainForm_Load(object sender, EventArgs e)
        {
            // The title carries the assembly name and its full version.
            Assembly asm = Assembly.GetExecutingAssembly();
            System.Version ver = asm.GetName().Version;
            this.Text = asm.GetName().Name + " Ver." + ver.ToString();
            // Replaces the constructor's instance; a handler that fires before this line sets the
            // old instance.
            m_WaitProcess = new ManualResetEvent(false);

            // Applies localized texts before the skins and tooltips.
            UpdateLanguage();
            LoadSkins();
            this.monthCalendar1.Header.TextColor = System.Drawing.Color.Black;

            // Start items 0 to 23 and end items 1 to 24, so the item at an index is also its hour
            // value.
            for (int i = 0; i < 24; i++)
            {
                this.cbEventStart.Items.Add(i);
                this.cbEventEnd.Items.Add(i + 1);
            }

            // Both indexes are set to the current hour, which gives a one-hour range such as 14 to
            // 15.
            this.cbEventStart.SelectedIndex = DateTime.Now.Hour;
            this.cbEventEnd.SelectedIndex = DateTime.Now.Hour;
            // One channel only: every timebar call in this form uses channel 0.
            timeBar1.setModeOneChannel();
            timeBar1.Event_panelCursorMouseClick += new EventHandler(timeBar_panelCursorMouseClick);
            timeBar1.Event_panelAxisMouseClick += new EventHandler(timeBar_panelAxisMouseClick);
            timeBar1.Event_panelCursorMouseDrag += new EventHandler(timeBar_panelCursorMouseDrag);
            
            // Enables range control on the timebar.
            timeBar1.rangeControl(true);
            initToolTip();

            // Mono, 8000 Hz, 16-bit output, opened once here and released by AUDIO.FreeAudio in
            // MainForm_FormClosing.
            AUDIO.InitAudio(1, 8000, 16);
            try
            {
                // Ends the loop in SplashFormProc. The 100 ms sleep gives that thread time to
                // close the form; there is no join.
                splashDone = true;
                Thread.Sleep(100);
                splashThread = null;
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Localized texts come from the resource table by key; the designer texts show until this
        /// runs.
        /// </summary>
        private void UpdateLanguage()
        {
            System.Resources.ResourceManager res = m_ResourceManager;
            
            // The leading spaces leave room for the label's left-aligned image.
            this.lbCameraSelect.Text = "     " + res.GetString("LB_CAMERA_SEL");
            this.tabPage1.Text = res.GetString("TAB_CALENDAR");
            this.tabPage2.Text = res.GetString("TAB_BOOKMARK");
            this.tabPage3.Text = res.GetString("TAB_EVENT");
            this.lbHourRange.Text = res.GetString("LB_HOURRANGE");
            this.colHBookMarkComment.Text = res.GetString("BM_COL1");
            this.colHCamera.Text = res.GetString("BM_COL2");
            this.colHBookMarkTime.Text = res.GetString("BM_COL3");
            this.tsmGo.Text = res.GetString("BM_GO");
            this.tsmDel.Text = res.GetString("BM_DEL");
            this.tsmDeleteAll.Text = res.GetString("BM_DEL_ALL");
            this.btnBookmarkDel.Text = res.GetString("BM_DEL");
            this.btnBookmarkGo.Text = res.GetString("BM_GO");
        }

        /// <summary>
        /// A single try covers all five files, so the first missing file also skips those after it,
        /// which keep their designer images.
        /// </summary>
        private void LoadSkins()
        {
            try
            {
                this.btnBackPlay.Image = Image.FromFile(SKINSPATH + "btnBack.Image.png");
                this.btnFast.Image = Image.FromFile(SKINSPATH + "btnFast.Image.png");
                this.btnNext.Image = Image.FromFile(SKINSPATH + "btnNext.Image.png");
                this.btnPlay.Image = Image.FromFile(SKINSPATH + "btnPlay.Image.png");
                this.btnSlow.Image = Image.FromFile(SKINSPATH + "btnSlow.Image.png");
            }
            catch(Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Lets Initialize re-invoke itself on the UI thread.
        /// </summary>
        delegate void SafeInitialize();
        
        /// <summary>
        /// Local mode needs the store open. If NvrFS.Open fails, nothing below runs, so there is no
        /// display, no timers and no bookmark list. Remote mode loads months later, after
        /// connecting. bInitLoad makes the next timer tick connect and load the calendar.
        /// </summary>
        private void Initialize()
        {
            if (this.InvokeRequired)
            {
                SafeInitialize d = new SafeInitialize(Initialize);
                this.Invoke(d, new object[] { });
                return;
            }
            // Local: the store must open first, then every camera is opened before any read.
            if (!bRemote)
            {
                // 1 means the store opened.
                if (NvrFS.Open(1) == 1)
                {
                    FS_CameraAllOpen();
                }
                else
                {
                    return;
                }

                // The view must exist before GetMonthInfo, whose month reads use SelectedCamera.
                CreateDisplayWnd();
                InitCalendar();
                GetMonthInfo(DateTime.Now.Year, DateTime.Now.Month);
                // Stores the same list that LoadCameraInfo already assigned.
                SetCameras(cameras);

            }
            else
            {
                // No month request here; bConnected is still false, so GetMonthInfo would return
                // at once.
                CreateDisplayWnd();
                InitCalendar();
                SetCameras(cameras);

            }

            // Handlers are attached once, since Initialize runs once per form.
            timer_1sec.Tick += new EventHandler(timer_1sec_Tick);
            timer_1sec.Interval = 1000;
            timer_1sec.Start();

            timer_100ms.Tick += new EventHandler(timer_100ms_Tick);
            timer_100ms.Interval = 100;
            timer_100ms.Start();

            // Loaded after the timers start; a failure is logged and the list stays empty.
            InitBookmarkList();

            bInitLoad = true;
        }

        /// <summary>
        /// Forwards the 100 ms tick to the view while it exists.
        /// </summary>
        void timer_100ms_Tick(object sender, EventArgs e)
        {
            if (one != null)
                one.timer_100ms_Tick();
        }

        /// <summary>
        /// Resets the view for SelectedCamera, which is taken from the combo box text. selDay 0
        /// means no day has been chosen yet, so today's day in the calendar's active month is used.
        /// bReOpenCamera chooses ReOpenCamera over OpenCamera in remote mode.
        /// </summary>
        private void InitLoadCalendar(bool bReOpenCamera)
        {
            // Requires one, SelectedCamera and a combo selection.
            this.Cursor = Cursors.WaitCursor;
            monthCalendar1.Enabled = false;
            
            // Stops playback before the view and the timebar are cleared.
            Play(false);
            
            one.NoVideoDraw();
            
            timeBar1.clearAll();
            timeBar1.DispRange24Hours();
            
            // cbCameraList must have a selected item, because ToString is called on it.
            SelectedCamera = GetCamera(cameras, cbCameraList.SelectedItem.ToString());

            one.SetCamera( SelectedCamera);

            // Each camera load resets the AVI frame rate offered by btnAVI_Click to 1.
            one.SaveFrameRate = 1; //기본값 고정

            if (selDay == 0)
            {
                selYear = monthCalendar1.ActiveMonth.Year;
                selMonth = monthCalendar1.ActiveMonth.Month;
                selDay = DateTime.Now.Day;
            }

            // selDay is kept across camera changes, so the new camera opens on the same date.
            if(selDay > 0  && selDay <=31)
            {
                if (!bRemote)
                {
                    // Local: GetMonthInfo marks days, and FS_ReadHourInfo puts SearchDate on that
                    // day's first recorded minute before any bookmark override.
                    GetMonthInfo(selYear, selMonth);
                    DateTime dtSelected = new DateTime(selYear, selMonth, selDay);
                    FS_ReadHourInfo(dtSelected);
                    // A bookmark being gone to is sought instead of the day's first recording.
                    if (curBookMark != null)
                    {
                        SearchDate = curBookMark.tmBookMark;
                        curBookMark = null;
                    }
                    // The cursor is moved before the seek, which sends it back to m_PrevPos if the
                    // minute has no recording.
                    timeBar1.setTimeIndex((uint)(this.SearchDate.Hour * 60 + this.SearchDate.Minute));

                    // Second 0: a bookmark's seconds are not used on this path.
                    SeekTimeBar(SearchDate.Hour, SearchDate.Minute, 0, true);

                    
                }
                else
                {
                    // Reset before the request, so only this camera's open reply ends the wait.
                    m_WaitProcess.Reset();
                    if(!bReOpenCamera)
                        netFS.OpenCamera(SelectedCamera.No);
                    else
                        netFS.ReOpenCamera(SelectedCamera.No);
                    // Up to MAX_DELAY_TIME, pumping messages so that the marshalled reply handler
                    // can run.
                    WaitForMillisecond(MAX_DELAY_TIME);

                    // The camera-open reply sets bOpenCamera and ends the wait. Without it the
                    // month and day are not requested here.
                    if (SelectedCamera.bOpenCamera)
                    {
                        GetMonthInfo(selYear, selMonth);
                        DateTime dtSelected = new DateTime(selYear, selMonth, selDay);

                        monthCalendar1.ClearSelection();
                        // Selecting the day moves the calendar to the chosen date.
                        monthCalendar1.SelectDate(dtSelected);
                    }
                }
            }

            // Re-enables what cbCameraList_SelectedIndexChanged disabled.
            monthCalendar1.Enabled = true;
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Lets GetMonthInfo queue itself with BeginInvoke.
        /// </summary>
        delegate void SafeGetMonthInfo(int year, int month);
        /// <summary>
        /// Runs on the UI thread once a second and handles deferred work in a fixed order: stall
        /// check, one-shot connect, day check, camera change, connection countdown and day
        /// rollover.
        /// </summary>
        void timer_1sec_Tick(object sender, EventArgs e)
        {
            DateTime time = DateTime.Now;
            bool bSeek = false;
            string strMsg;
            // Same lock as Play, so bPlaying cannot change during the stall check.
            lock (this)
            {
                // nReadEventCount counts frame-time events from one_Event_ReadDataTime since the
                // previous tick. Zero while playing means no frame arrived in that second. If the
                // clock is already past SeekDT, BaseDT is moved back to SeekDT.
                if (bPlaying)
                {
                    if (nReadEventCount == 0)
                    {
                        // Skipped until the view has a camera name.
                        if (one.CameraName != null )
                        {
                            if(one.IsPlay() && time.CompareTo(one.SeekDT) > 0)
                            {
                                time = one.SeekDT;
                                bSeek = true;
                            }
                        }
                        
                        if (bSeek)
                        {
                            one.BaseDT = time;
                            DebugView.Out(string.Format("<<<<  Move SeekTime {0:T} >>>>>>", time));
                            // Pumps messages so the view can act on the new base time before the
                            // rest of the tick.
                            Application.DoEvents();
                        }
                    }
                    // Cleared even when frames arrived, so each tick counts one second.
                    nReadEventCount = 0;
                }
            }
            // One-shot connect after Initialize, in remote mode. m_WaitProcess is reset before
            // Init_RelayMedia because a ManualResetEvent stays signaled until reset.
            // netCmd_Event_Connected sets it and ends the wait early; otherwise the wait runs for
            // MAX_DELAY_TIME.
            if (bInitLoad)
            {
                bInitLoad = false;
                // SockIdx -1 means there is no relay socket yet.
                if (bRemote && netCmd.SockIdx == -1)
                {
                    m_WaitProcess.Reset();
                    netCmd.Init_RelayMedia();
                    WaitForMillisecond(MAX_DELAY_TIME);
                }
                if (bConnected)
                {
                    this.Cursor = Cursors.WaitCursor;
                    
                    MediaRS.SendSelectChannel(netCmd.SockIdx, uint.MaxValue);
                    if (netCmd.SockIdx != -1)
                    {
                        // Sends the file-session open; its reply sets m_WaitProcess, and nothing
                        // waits on it here.
                        netFS.Open();
                    }
                    this.Cursor = Cursors.Arrow;
                    // The first load uses OpenCamera; later camera changes use ReOpenCamera.
                    InitLoadCalendar(false);
                 }
            }
            if (bCheckSelectDay)
            {
                if (SearchDate.Day != selDay)
                {
                    bSeekFirstPosition = true;
                    SearchDate = new DateTime(SearchDate.Year, SearchDate.Month, selDay);
                    // Remote only: netFS is null in local mode.
                    netFS.Request1DayMinutesInfo(SelectedCamera.No, SearchDate.Year, SearchDate.Month, selDay);
                }
                bCheckSelectDay = false;
            }

            // A camera change made in the combo box is applied here, up to one second later and
            // outside the SelectedIndexChanged handler.
            if(bChangedCameraList)
            {
                bChangedCameraList = false;
                // Runs here, on a tick, and not inside the combo handler.
                InitLoadCalendar(true);
            }

            // ConnectionStatusCount is tested before the decrement. A value of 3 is therefore
            // checked on the fourth tick, and the starting 5 on the sixth. Past zero it goes
            // negative and never equals zero again, so each countdown checks the connection once.
            // If still disconnected at that point, the application exits.
            if (bRemote)
            {
                // Post-decrement: the test sees the old value.
                if (ConnectionStatusCount-- == 0)
                {
                    if (!bConnected)
                    {
                        
                        try
                        {
                            timer_1sec.Stop();
                            timer_100ms.Stop();

                            strMsg = m_ResourceManager.GetString("MSG_3");
                            DebugView.Out(strMsg);
                            TopMostMessageBox.Show(strMsg);
                            // Exit raises FormClosing, which runs the normal shutdown.
                            Application.Exit();
                        }
                        catch (Exception ex)
                        {
                            DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                        }
                    }

                    
                }
            }
            // Day rollover in remote playback, flagged by one_Event_ReadDataTime. Selecting
            // ReadTime's date moves the calendar to the new day. m_bForcePlay makes the next
            // minute-map reply restart playback.
            if (m_bNextDayProcess)
            {
                // Cleared first, so one rollover is handled once.
                m_bNextDayProcess = false;
                m_bForcePlay = true;
                monthCalendar1.ClearSelection();
                monthCalendar1.SelectDate(this.ReadTime);
            }
        }

        /// <summary>
        /// Waits up to nMillisecond in 10 ms slices and pumps messages between slices, so handlers
        /// marshalled to the UI thread can run and set m_WaitProcess. It returns early once the
        /// event is set. 10000 gives at most 1000 slices, 15 gives one slice, and values under 10
        /// do not wait at all.
        /// </summary>
        public void WaitForMillisecond(int nMillisecond)
        {
            // Integer division: 10000 gives 1000 slices.
            int nTick = nMillisecond/10;
            int i = 0;
            while (i++ < nTick)
            {
                // A true result means the event is set; it is not reset here, so it stays signaled
                // until the next Reset.
                if (!m_WaitProcess.WaitOne(10))
                    Application.DoEvents();
                else
                    break;
            }
        }

        /// <summary>
        /// The timebar index is minutes since midnight, 0 to 1439: 605 gives 10:05. All three
        /// timebar handlers seek there with playback stopped.
        /// </summary>
        void timeBar_panelCursorMouseDrag(object sender, EventArgs e)
        {
            // The cursor's minute index after the drag.
            int nMinute = (int)timeBar1.getTimeIndex();
            int hour = nMinute / 60;
            int tm = nMinute % 60;
            SeekTimeBar(hour, tm, 0, true);
        }

        void timeBar_panelAxisMouseClick(object sender, EventArgs e)
        {
            int nMinute = (int)timeBar1.getTimeIndex();
            int hour = nMinute / 60;
            int tm = nMinute % 60;
            SeekTimeBar(hour, tm, 0, true);
        }

        void timeBar_panelCursorMouseClick(object sender, EventArgs e)
        {
            int nMinute = (int)timeBar1.getTimeIndex();
            int hour = nMinute / 60;
            int tm = nMinute % 60;
            SeekTimeBar(hour, tm, 0, true);
        }
        /// <summary>
        /// Public and volatile; SeekTimeBar sets it for the length of a seek.
        /// </summary>
        public volatile bool m_bIgnoreSeek = false;
        /// <summary>
        /// Starts at 0, so a rejected first seek puts the cursor at 00:00.
        /// </summary>
        int m_PrevPos = 0;
        /// <summary>
        /// Moves the cursor and the decoder to hour:minute:second on the day held in SearchDate. If
        /// that minute has no recording, the cursor snaps back to m_PrevPos, the last minute that
        /// was accepted. m_bIgnoreSeek drops a second seek that arrives while this one is still
        /// running. DoEvents, Refresh and the message box below all pump messages, and timebar drag
        /// events can re-enter here.
        /// </summary>
        private void SeekTimeBar(int hour, int minute, int second, bool bStop )
        {
            // Console trace of each entry; remote seeks also trace their exit.
            System.Console.WriteLine("SeekTimeBar Enter...................");
            // False only for the first-position seek after a minute map, which keeps the current
            // play state.
            if (bStop)
                Play(false);
            // Checked after stopping, so playback stops even without a camera.
            if (SelectedCamera == null)
                return;
            // Example: 10:05 gives 605, the timebar's index.
            int nMinute = (hour * 60) + minute;
            // IsRecordTime counts any value above zero as recorded, so a minute flagged by
            // IsOverlapTime still passes.
            if(!IsRecordTime(nMinute ))
            {
                // The rejected seek leaves SearchDate and the view unchanged.
                timeBar1.setTimeIndex((uint)m_PrevPos);
                return;
            }
            if (m_bIgnoreSeek)
            {
                DebugView.Out("IgoreSeekTimebar..............");
            }
            else
            {
                m_bIgnoreSeek = true;
                // Recorded before the read, so a later rejected seek snaps back to this minute.
                m_PrevPos = nMinute;
                timeBar1.setTimeIndex((uint)nMinute);
                // The date comes from SearchDate, so the day must already be set; the time comes
                // from the arguments.
                DateTime dt = new DateTime(SearchDate.Year, SearchDate.Month, SearchDate.Day, hour, minute, second);
                if (!bRemote)
                {
                    this.Cursor = Cursors.WaitCursor;
                    // Local: the view reads the store directly at dt.
                    if (one != null)
                        one.FS_ReadData(dt);
                    // Pumps messages so the view can repaint before the cursor returns.
                    Application.DoEvents();
                    this.Cursor = Cursors.Arrow;
                }
                else
                {
                    // In remote mode SearchDate moves to the seek time, and later requests refer
                    // to it. Local mode leaves SearchDate unchanged.
                    SearchDate = dt;
                    // Only remote playback asks about the overlap flag. Yes sends OverlapTime
                    // false and No sends true. A minute without the flag always sends false.
                    if (IsOverlapTime(dt))
                    {
                        DialogResult result = TopMostMessageBox.Show(m_ResourceManager.GetString("MSG7"), m_ResourceManager.GetString("MSG8"), MessageBoxButtons.YesNo);
                        if (result == DialogResult.Yes)
                        {
                            netFS.OverlapTime = false;
                        }
                        else
                        {
                            netFS.OverlapTime = true;
                        }
                    }
                    else
                    {
                        netFS.OverlapTime = false;
                    }
                    // Set before every remote data request.
                    one.bDualDecoding = true;
                    // Asks for data from SearchDate, which now equals dt.
                    netFS.RequestData(SelectedCamera.No, SearchDate);
                    one.ClearBackGround();
                    this.Refresh();
                    System.Console.WriteLine("SeekTimeBar leave...................");
                }

                // Cleared on both paths, so the next seek is accepted.
                m_bIgnoreSeek = false;
            }
        }

        /// <summary>
        /// Tests bit 64 of the timebar's value for that minute.
        /// </summary>
        private bool IsOverlapTime(DateTime dtSeek)
        {
            // Queries timebar channel 0 for the value stored for that minute.
            int nTime = timeBar1.getCameraEvent(0, dtSeek.Hour * 60 + dtSeek.Minute);
            if ((nTime & 64) > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Any value above zero counts. Example: the byte 50 stored for a '2' in the minute map
        /// counts as recorded, and 0 does not.
        /// </summary>
        public bool IsRecordTime(int nTime )
        {
            int nChannelTime = 0;
            nChannelTime = timeBar1.getCameraEvent(  0, nTime);
            if(nChannelTime <= 0) 
                return false;
            else
                return true;
        }

        /// <summary>
        /// Creates the single SearchOne view and fits it between panel1 and panel2. With the
        /// designer sizes, height is 476 - (6 + 26) - 10 = 434 and width is 519 - 10 = 509. The top
        /// at 36 sits 4 px below panel1.
        /// </summary>
        private void CreateDisplayWnd()
        {
            // Called once from Initialize, so one is replaced only there.
            one = new SearchOne();
            one.SetCamera( SelectedCamera);
            // Hardware rendering mode for the view.
            one.D3D = D3DFORMAT.HW;
            
            if(SelectedCamera != null)
            {
                // Title is name-ip; skipped when no camera is loaded.
                one.SetTitle(SelectedCamera.Name + "-" + SelectedCamera.Ip);
            }
            

            // Anchored on all sides, so the view grows with panel 1.
            one.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            // Mono's SplitterPanel.Width reads 0; the client width is the same (no border).
            one.Width = splitContainer1.Panel1.ClientSize.Width - 10;
            one.Height = panel2.Location.Y - (panel1.Location.Y + panel1.Height) - 10;
            one.Location = new System.Drawing.Point(6, 36);
            splitContainer1.Panel1.Controls.Add(one);
            // Subscribed once, since the view is created once.
            one.Event_ReadDataTime += new EventHandler(one_Event_ReadDataTime);
            one.Event_AVIBackupDone += new EventHandler(one_Event_AVIBackupDone);
            one.MouseDoubleClick += new MouseEventHandler(one_MouseDoubleClick);
            // In local mode netFS is null when it is handed over here.
            one.SetNetCmd(netCmd, netFS);
        }

        /// <summary>
        /// sender carries the path of the finished AVI.
        /// </summary>
        private void one_Event_AVIBackupDone(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                one_Event_AVIBackupDoneSafe d = new one_Event_AVIBackupDoneSafe(one_Event_AVIBackupDone);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                TopMostMessageBox.Show("AVI Path : " + (string)sender, "AVI Backup", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Double-clicking the view does nothing.
        /// </summary>
        void one_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Lets one_Event_AVIBackupDone re-invoke itself on the UI thread.
        /// </summary>
        delegate void one_Event_AVIBackupDoneSafe(object sender, EventArgs e);

        /// <summary>
        /// Raised with the DateTime of each decoded frame. nMinute holds a minute index: 13:07:45
        /// gives 787. The timebar cursor moves only when that minute changes. SeekTime.Year == 1
        /// means SeekTime is still default(DateTime).
        /// </summary>
        void one_Event_ReadDataTime(object sender, EventArgs e)
        {
            // Counted before the lock; the one-second tick reads and clears it.
            nReadEventCount++;
            int nMinute;
            lock (this)
            {

                // sender must be a boxed DateTime.
                ReadTime = (DateTime)sender ;
                DateTime time = ReadTime;
                nMinute = ((time.Hour * 60) + time.Minute);

                if (SeekTime.Year == 1)
                    SeekTime = ReadTime;
                // A frame from a different day than SeekTime means playback crossed midnight.
                // Local mode reloads the new day's map at once. Remote mode leaves the reload to
                // timer_1sec_Tick through m_bNextDayProcess.
                if (ReadTime.Day != SeekTime.Day)
                {
                    // Local: the new day's map is read at once, and FS_ReadHourInfo also moves
                    // SearchDate to that day's first recorded minute.
                    if(!bRemote)
                        FS_ReadHourInfo(ReadTime);
                    else
                    {
                        bSeekFirstPosition = false;
                        m_bNextDayProcess = true;
                    }
                    
                    DebugView.Out(string.Format("Change Day===>{0:T}", ReadTime));
                }
                // Unchanged minutes skip the cursor update; SeekTime changes only when the minute
                // does.
                if(timeBar1.getTimeIndex() != nMinute)
                {
                    SeekTime = ReadTime;
                    timeBar1.setTimeIndex((uint)( SeekTime.Hour * 60 + SeekTime.Minute));
                }
            }
        }

        /// <summary>
        /// Opens every camera in the local store. The number is passed as ASCII digits padded to
        /// two: 3 becomes {'0','3'}, while 123 stays three chars.
        /// </summary>
        private void FS_CameraAllOpen()
        {
            // Nothing is opened without a camera list.
            if (cameras == null)
                return;
            foreach(Camera cam in cameras)
            {
                byte[] unicodeBytes;
                byte[] asciiBytes;
                char[] asciiChars;
                // "00" gives at least two digits; the conversion to ASCII leaves digits unchanged.
                unicodeBytes = Encoding.Unicode.GetBytes(cam.No.ToString("00"));
                asciiBytes = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, unicodeBytes);

                asciiChars = new char[Encoding.ASCII.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
                Encoding.ASCII.GetChars(asciiBytes, 0, asciiBytes.Length, asciiChars, 0);

                NvrFS.CameraOpen(asciiChars);
                unicodeBytes = null; asciiBytes = null; asciiChars = null;
            }
        }

        /// <summary>
        /// Builds the 1440-minute map for one day from the local store. For each hour flagged in
        /// btHourR, its 60 minute flags are copied to offset hour*60. SearchDate becomes the first
        /// recorded minute: with hours 7 and 9 flagged and minute 12 the first in hour 7, it
        /// becomes 07:12. If nothing is recorded, it becomes 00:00.
        /// </summary>
        private void FS_ReadHourInfo(DateTime dt )
        {
            // Without a camera the timebar keeps its old map.
            if (SelectedCamera == null)
                return;
            // 24 hour flags, 60 minute flags reused for every hour, and the 1440-minute map for
            // the timebar.
            byte[] btHourR = new byte[24];
            byte[] btTimeR = new byte[60];
            byte[] cFullR = new byte[1440];
            
            // Cleared before the reads, so a failed read leaves the timebar empty.
            timeBar1.clearAll();//For Timebar
            // -1 means no recorded hour has been seen yet.
            int startHour=-1;
            int startMinute = 0;
            
            System.Console.WriteLine("checked Camera {0}-{1}", SelectedCamera.Name, SelectedCamera.No);

            char[] camNo = null;
            {
                // Same two-digit ASCII number as in FS_CameraAllOpen.
                byte[] unicodeBytes = Encoding.Unicode.GetBytes(SelectedCamera.No.ToString("00"));
                byte[] asciiBytes = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, unicodeBytes);

                camNo = new char[Encoding.ASCII.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
                Encoding.ASCII.GetChars(asciiBytes, 0, asciiBytes.Length, camNo, 0);
            }

            // A failed hour read leaves the timebar cleared and SearchDate unchanged.
            if (NvrFS.Read_Hour(camNo, dt.Year, dt.Month, dt.Day, btHourR) != 0) return;
            int i;
            for (i = 0; i < btHourR.Length; i++)
            {
                // Only the value 1 marks a recorded hour.
                if (btHourR[i] == 1)
                {
                    if (startHour == -1)
                        startHour = i;
                    // If the minute read fails for an hour, its 60 minutes stay zero. If that hour
                    // is the first flagged one, startMinute stays 0.
                    if ((NvrFS.Read_Minute(camNo, dt.Year, dt.Month, dt.Day, i, 0, btTimeR) == 0))
                    {
                        if (startHour == i)
                        {
                            // Only the first flagged hour is scanned for startMinute.
                            for (int j = 0; j < btTimeR.Length; j++)
                            {
                                if (btTimeR[j] == 1)
                                {
                                    startMinute = j;
                                    break;
                                }
                            }
                        }

                        // Copies one hour into its slot: hour 9 fills indexes 540 to 599.
                        Array.Copy(btTimeR, 0, cFullR, (i) * 60, btTimeR.Length);

                    }
                }
            }
            // With no recorded hour, the cursor starts at 00:00.
            if (startHour < 0) startHour = 0;// for init All timecursor
            
            // SearchDate gets the day of dt and the first recorded hour and minute.
            SearchDate = new DateTime(dt.Year, dt.Month, dt.Day, startHour, startMinute, 0);
                timeBar1.initChannel(0, SelectedCamera.Name, true, cFullR);
                Array.Clear(cFullR, 0, 1440);

            btHourR = null; btTimeR = null; cFullR = null; camNo = null;
        }
        #region::Window Event Process
        /// <summary>
        /// Splash state shared with SplashFormProc: the constructor waits for splashForm to be set,
        /// and MainForm_Load sets splashDone.
        /// </summary>
        bool splashDone = false;
        Thread splashThread;
        SplashForm splashForm;
        /// <summary>
        /// The button text shows which way the next click moves the panel.
        /// </summary>
        private void btnExpand_Click(object sender, EventArgs e)
        {
            bExpanded = !bExpanded;
            if (bExpanded)
            {
                splitContainer1.Panel2Collapsed = false;
                btnExpand.Text = "<";
            }
            else
            {
                splitContainer1.Panel2Collapsed = true;
                // Moves the splitter 400 px from the right edge while Panel2 is hidden.
                splitContainer1.SplitterDistance = this.Width - 400;
                btnExpand.Text = ">";
            }
        }

        /// <summary>
        /// Shutdown order matters. It first cancels any event download, then sets bNowClosing so
        /// queued event rows are dropped. Both timers stop before playback stops so no tick can
        /// restart it, and then it waits for the player. Bookmarks are saved, or the file is
        /// deleted when the list is empty. Remote mode then closes the camera, the file session and
        /// the relay in that order, with short message pumps between.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The cancel is sent before bNowClosing is set; rows already queued are dropped by the
            // flag.
            if(SelectedCamera != null && netFS != null)
                netFS.RequestEventCancel(SelectedCamera.No);
            bNowClosing = true;
            // Pumps once so that queued invokes see bNowClosing.
            Application.DoEvents();
            Thread.Sleep(10);
            timer_1sec.Stop();
            timer_100ms.Stop();
            // Needs one to exist.
            Play(false);

            // Waits for the view to stop playing before the store and the relay are closed below.
            if (one != null)
                one.WaitForStop();


            // Bookmarks are stored per server, like device.xml.
            BookMarkXml bxml = new BookMarkXml();
            bxml.Init(Server_IP, Server_LivePort);
            if (BookmarkList != null && BookmarkList.Count > 0)
                bxml.SaveBookMarkList(BookmarkList);
            else
                bxml.DeleteFile();

            // Pairs with AUDIO.InitAudio in MainForm_Load.
            AUDIO.FreeAudio();
            if (bRemote)
            {
                
                // The camera, session and relay are closed only if a socket was opened.
                if (netCmd.SockIdx != -1)
                {
                    // Uses SelectedCamera, which must be set.
                    netFS.CloseCamera(SelectedCamera.No);
                    Application.DoEvents();
                    Thread.Sleep(50);
                    Application.DoEvents();
                    netFS.Close();
                    Application.DoEvents();
                    Thread.Sleep(50);
                    Application.DoEvents();
                    netCmd.Close_RelayMedia();
                    netCmd = null;
                }
            }
            else
            {
                // Pairs with NvrFS.Open in Initialize.
                NvrFS.Close();
            }
        }

        #endregion
        #region::Play Control Event Process
        #region::Calendar
        /// <summary>
        /// Subscribes the calendar events and shows the current month in place of the designer's
        /// month.
        /// </summary>
        void InitCalendar()
        {
            this.monthCalendar1.DaySelected += new Pabo.Calendar.DaySelectedEventHandler(monthCalendar1_DaySelected);
            this.monthCalendar1.MonthChanged += new Pabo.Calendar.MonthChangedEventHandler(monthCalendar1_MonthChanged);
            
            monthCalendar1.ActiveMonth.Year = DateTime.Now.Year;
            monthCalendar1.ActiveMonth.Month = DateTime.Now.Month;

        }
        /// <summary>
        /// selYear and selMonth hold the month last loaded, so returning to that month sends no new
        /// request.
        /// </summary>
        void monthCalendar1_MonthChanged(object sender, Pabo.Calendar.MonthChangedEventArgs e)
        {
            // Returning to the month already loaded sends no request.
            if (selYear == e.Year && selMonth == e.Month)
                return;
            // Keeps selDay valid: 31 becomes 28 for February of a non-leap year.
            selDay = Math.Min(selDay, DateTime.DaysInMonth(e.Year, e.Month)); // 31일 → 30일까지인 달
            // In remote mode this also stores the new month in selYear and selMonth.
            GetMonthInfo(e.Year, e.Month);
        }

        delegate void SafemonthCalendar1_DaySelected(object sender, Pabo.Calendar.DaySelectedEventArgs e);
        /// <summary>
        /// Both modes stop playback first. Local mode reads the day map, which puts SearchDate on
        /// the first recorded minute, then seeks there. Remote mode only requests the map, and the
        /// seek happens in netFS_Event_Response1DayMinutesInfo. e.Days[0] is parsed with the
        /// thread's current culture.
        /// </summary>
        void monthCalendar1_DaySelected(object sender, Pabo.Calendar.DaySelectedEventArgs e)
        {
            
            // Marshalled because the calendar can raise this off the UI thread, for example after
            // SelectDate.
            if (this.InvokeRequired)
            {
                SafemonthCalendar1_DaySelected d = new SafemonthCalendar1_DaySelected(monthCalendar1_DaySelected);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                if (!bRemote)
                {
                    Play(false);
                    this.Cursor = Cursors.WaitCursor;
                    // e.Days[0] is the day as text.
                    DateTime dt = DateTime.Parse(e.Days[0]);
                    // Moves SearchDate to the first recorded minute of that day.
                    FS_ReadHourInfo(dt);

                    selYear = dt.Year;
                    selMonth = dt.Month;
                    selDay = dt.Day;

                    this.Cursor = Cursors.Arrow;

                    // Seeks to the minute found by FS_ReadHourInfo.
                    SeekTimeBar(SearchDate.Hour, SearchDate.Minute, 0, true );
                }
                else // Remote모드이면
                {
                    Play(false);
                    // Remote: midnight of the chosen day; the seek comes later with the map reply.
                    SearchDate = DateTime.Parse(e.Days[0]);
                    selYear = SearchDate.Year;
                    selMonth = SearchDate.Month;
                    selDay = SearchDate.Day;

                    // Set so the map reply seeks to the day's first recording, unless a pending
                    // bookmark or event comes first.
                    bSeekFirstPosition = true;
                    this.Cursor = Cursors.WaitCursor;
                    // The reply arrives in netFS_Event_Response1DayMinutesInfo.
                    netFS.Request1DayMinutesInfo(SelectedCamera.No, SearchDate.Year, SearchDate.Month, SearchDate.Day);
                    // SeekTime is set to the chosen day, so one_Event_ReadDataTime compares later
                    // frames against it.
                    SeekTime = SearchDate;
                    this.Cursor = Cursors.Arrow;
                }
            }
            
        }
        
        /// <summary>
        /// bPlaying is written under the same lock that timer_1sec_Tick reads it with. The button
        /// icons follow the state: the active direction shows the stop image and the other shows
        /// its play image.
        /// </summary>
        void Play(bool enable)
        {
            // The same lock as timer_1sec_Tick.
            lock (this)
            {
                bPlaying = enable;
                // Called inside the lock, so the view's state and bPlaying change together.
                one.StartPlay(enable);
                DebugView.Out("Play : " + enable.ToString()); 
            }

            try
            {
            // The icons are chosen from bPlaying and BackPlay.
            if (bPlaying == false)
            {
                btnPlay.Image = Image.FromFile(SKINSPATH + "btnPlay.Image.png");
                btnBackPlay.Image = Image.FromFile(SKINSPATH + "btnBackPlay.Image.png");
            }
            else
            {
                if (one.BackPlay)
                {
                    btnPlay.Image = Image.FromFile(SKINSPATH + "btnPlay.Image.png");
                    btnBackPlay.Image = Image.FromFile(SKINSPATH + "btnStop.Image.png");
                }
                else
                {
                    btnBackPlay.Image = Image.FromFile(SKINSPATH + "btnBackPlay.Image.png");
                    btnPlay.Image = Image.FromFile(SKINSPATH + "btnStop.Image.png");
                    
                }
            }
            }
            catch (Exception ex)
            {
                // A missing skin file leaves the button's image as it was (as in LoadSkins).
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            // Every call pumps messages and blocks for about 100 ms, so other handlers can run in
            // between.
            Application.DoEvents();
            Thread.Sleep(100);
            Application.DoEvents();
        }
        /// <summary>
        /// Off the UI thread, this call is queued with BeginInvoke and returns at once. Remote mode
        /// only sends the request, and the days arrive in netFS_Event_ResponseDaysInfo. When not
        /// connected, it returns with the calendar cleared. Local mode reads the days directly:
        /// byte i of cdDays marks day i+1.
        /// </summary>
        private void GetMonthInfo( int year, int month)
        {
            // Marshalled with BeginInvoke, so it does not block the caller.
            if (this.InvokeRequired)
            {
                SafeGetMonthInfo d = new SafeGetMonthInfo(GetMonthInfo);
                this.BeginInvoke(d, new object[] { year, month });
            }
            else
            {
                this.monthCalendar1.ResetDateInfo();
                if (bRemote)
                {
                    // Without a connection the calendar stays cleared.
                    if (!bConnected)
                        return;
                    // Stored before the request, since the reply builds its dates from them.
                    selYear = year;
                    selMonth = month;
                    // Days arrive in netFS_Event_ResponseDaysInfo.
                    netFS.RequestDaysInfo(SelectedCamera.No, year, month);
                    try
                    {
                        this.monthCalendar1.Refresh();
                    }
                    catch(Exception ex)
                    {
                        DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                    }

                }
                else
                {
                    // Local reads need SelectedCamera, which is set whenever cameras has items.
                    if (cameras == null || cameras.Count == 0)
                        return;
                    selYear = year;
                    selMonth = month;
                    DateTime dt = new DateTime(year, month, 1);
                    bool bFoundOne = false;
                    int startDate = 0;

                    List<Pabo.Calendar.DateItem> dateItems = new List<Pabo.Calendar.DateItem>();

                    // 32 bytes; Read_Day must leave bytes past the month's last day zero, or the
                    // DateTime constructor below throws.
                    byte[] cdDays = new byte[32];
                    {
                        char[] camNo = null;
                        {
                            byte[] unicodeBytes = Encoding.Unicode.GetBytes(SelectedCamera.No.ToString("00"));
                            byte[] asciiBytes = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, unicodeBytes);

                            camNo = new char[Encoding.ASCII.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
                            Encoding.ASCII.GetChars(asciiBytes, 0, asciiBytes.Length, camNo, 0);
                        }
                        // A failed read returns with the calendar as ResetDateInfo left it.
                        if (NvrFS.Read_Day(camNo, dt.Year, dt.Month, cdDays) != 0) return;
                    }

                    for (int i = 0; i < cdDays.Length; i++)
                    {
                        if (cdDays[i] != 0)
                        {
                            if (startDate == 0)
                                startDate = i + 1;
                            Pabo.Calendar.DateItem item = new Pabo.Calendar.DateItem();
                            item.Date = new DateTime(dt.Year, dt.Month, i + 1);
                            item.BackColor1 = System.Drawing.Color.GreenYellow;
                            item.Enabled = true;
                            item.BoldedDate = true;
                            dateItems.Add(item);
                            bFoundOne = true;
                        }

                    }
                    if (bFoundOne)
                    {
                        monthCalendar1.AddDateInfo(dateItems.ToArray());
                    }
                    else
                    {
                        // Clears again when no day is recorded.
                        monthCalendar1.ResetDateInfo();
                    }
                    // Redraws the calendar with the new marks.
                    this.monthCalendar1.Refresh();
                    dateItems = null;

                    cdDays = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Either direction. The index steps down one speed at a time (x32 ... x1, 1/2 ... 1/16)
        /// and wraps back to 4 (x1) below index 0.
        /// </summary>
        private void btnSlow_Click(object sender, EventArgs e)
        {
            // Example: from index 7 (x8) to 6 (x4), giving PBInterval 7 with bOnlyIntra false.
            if (--idxPlaySpeed < 0)
            {
                idxPlaySpeed = 4;
                one.PBInterval = arPlaySpeed[idxPlaySpeed];
                one.bOnlyIntra = false;
                one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];
            }
            else
            {
                // Negative entries are the intra-only speeds.
                if (arPlaySpeed[idxPlaySpeed] > 0)
                {
                    one.PBInterval = arPlaySpeed[idxPlaySpeed];
                    one.bOnlyIntra = false;
                    one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];
                }
                else
                {
                    one.PBInterval = Math.Abs(arPlaySpeed[idxPlaySpeed]);
                    one.bOnlyIntra = true;
                    one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];
                }
            }

        }

        /// <summary>
        /// Always resets to x1. From reverse play it switches to forward and plays; otherwise it
        /// toggles between play and stop.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            // Speed is reset before the direction changes.
            idxPlaySpeed = 4;
            one.PBInterval = arPlaySpeed[idxPlaySpeed];
            one.bOnlyIntra = false;
            one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];

            // Leaving reverse play always starts forward play.
            if (one.BackPlay)
            {
                one.BackPlay = false;
                Play(true);
            }
            else
            {
                if (bPlaying)
                    Play(false);
                else
                    Play(true);
            }
        }

        /// <summary>
        /// Mirror of btnPlay_Click. It resets to x1, then either switches to reverse or toggles
        /// between play and stop.
        /// </summary>
        private void btnBackPlay_Click(object sender, EventArgs e)
        {
            // Speed is reset before the direction changes.
            idxPlaySpeed = 4;
            one.PBInterval = arPlaySpeed[idxPlaySpeed];
            one.bOnlyIntra = false;
            one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];

            if (one.BackPlay == false)
            {
                one.BackPlay = true;
                
                Play(true);
            }
            else
            {
                if (bPlaying)
                    Play(false);
                else 
                    Play(true);
            }
        }

        /// <summary>
        /// Stops playback, then steps once. Local reads the next frame directly; remote asks for
        /// data after one.SeekDT.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Play(false);
            if (!bRemote)
            {
                this.Cursor = Cursors.WaitCursor;
                one.FS_ReadNextData();
                Application.DoEvents();
                this.Cursor = Cursors.Arrow;
                
            }
            else
            {
                netFS.RequestNextData(SelectedCamera.No, one.SeekDT);
            }
            
        }

        /// <summary>
        /// Forward play only. The index steps up to 9 ("x32") and wraps back to 4 past the end.
        /// </summary>
        private void btnFast_Click(object sender, EventArgs e)
        {
            // Reverse play keeps its speed. Example: from index 4 (x1) to 5 (x2) gives PBInterval
            // 15; from 6 to 7 gives 66 with bOnlyIntra set.
            if (one.BackPlay) return;
            if (++idxPlaySpeed >= arPlaySpeed.Length)
            {
                idxPlaySpeed = 4;
                one.PBInterval = arPlaySpeed[idxPlaySpeed];
                one.bOnlyIntra = false;
                one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];
            }
            else
            {
                if (arPlaySpeed[idxPlaySpeed] > 0)
                {
                    one.PBInterval = arPlaySpeed[idxPlaySpeed];
                    one.bOnlyIntra = false;
                    one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];
                }
                else
                {
                    one.PBInterval = Math.Abs(arPlaySpeed[idxPlaySpeed]);
                    one.bOnlyIntra = true;
                    one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];
                }
            }
        }
        #endregion

        /// <summary>
        /// The right-hand panel is kept 400 px wide. Nothing is resized while the form is
        /// minimized.
        /// </summary>
        private void splitContainer1_Resize(object sender, EventArgs e)
        {
            // Sizes are not changed while the form is minimized.
            if (WindowState == FormWindowState.Minimized)
                return;

            // The guard keeps SplitterDistance positive on narrow widths.
            if(this.Width > 400)
                splitContainer1.SplitterDistance = this.Width - 400;
            // Passes the view's bottom edge, so one must exist.
            one.scrollSizeUpdate(one.Location.Y + one.Height);
        }

        /// <summary>
        /// Only stores the list; nothing is reloaded.
        /// </summary>
        public void SetCameras(List<Camera> cameras)
        {
            this.cameras = cameras;
        }

        /// <summary>
        /// one is null while the constructor's LoadCameraInfo fills the list, so that first
        /// selection is ignored. The reload is only flagged here and runs in timer_1sec_Tick.
        /// </summary>
        private void cbCameraList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Checked first, since the constructor's LoadCameraInfo raises this before the view
            // exists.
            if (one == null)
                return;

            this.Cursor = Cursors.WaitCursor;
            // Shows the full 24-hour range for the new camera.
            timeBar1.setDispRange(24);
            // Disabled until InitLoadCalendar turns it back on at the end.
            monthCalendar1.Enabled = false;

            // Switches to the calendar tab so the new camera's days are shown.
            tabControl1.SelectedTab = tabPage1;
            idxPlaySpeed = 4;
            one.PBInterval = arPlaySpeed[idxPlaySpeed];
            one.bOnlyIntra = false;
            one.strPlaySpeed = arStrPlaySpeed[idxPlaySpeed];
            this.Cursor = Cursors.Arrow;
            // The next tick reloads with ReOpenCamera.
            bChangedCameraList = true;


        }

        /// <summary>
        /// BookMarkIndex ends as the Index of the last loaded bookmark, and new bookmarks number on
        /// from it: loading 1, 2, 5 gives 6 next.
        /// </summary>
        private void InitBookmarkList()
        {
            // Loads from the per-server bookmark file; a failure is logged and the list stays
            // empty.
            try{
                    BookMarkXml bxml = new BookMarkXml();
                    bxml.Init(Server_IP, Server_LivePort);
                    System.Collections.Generic.IEnumerable<BookMark> bookmarks = bxml.LoadBookMarkList();
                    // Created here, since AddBookMarkListView adds to it.
                    if(BookmarkList == null)
                        BookmarkList = new List<BookMark>();
                    
                    if (bookmarks != null)
                    {
                        foreach(BookMark bm in bookmarks)
                        {
                            // Loaded items are expected in index order, so the last one sets the
                            // counter.
                            BookMarkIndex = bm.Index;
                            // Adds the bookmark to BookmarkList as well as to the list view.
                            AddBookMarkListView(bm);
                        }
                    }
            }catch(Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <summary>
        /// When stopped, the bookmark takes SeekDT instead of the last frame time in ReadTime. The
        /// mouse cursor is then placed on the new row and its label is opened for editing.
        /// </summary>
        private void btnBookmark_Click(object sender, EventArgs e)
        {
            // Needs both a camera and the view.
            if (SelectedCamera == null || one == null)
                return;
            try
            {
                // When stopped, ReadTime would be stale, so the position the view last sought is
                // taken instead.
                if(!one.IsPlay())
                    ReadTime = one.SeekDT;
                DebugView.Out(string.Format("Bookmark Add ch[{0}], {1}", SelectedCamera.Name, ReadTime.ToString() ));
                // Stores the camera number and its current name.
                BookMark bm = new BookMark(++BookMarkIndex, SelectedCamera.No, SelectedCamera.Name, this.ReadTime);
                // Switches to the bookmark tab first, so the new row is visible for editing.
                tabControl1.SelectedTab = tabPage2;
                AddBookMarkListView(bm);
                ListViewItem item = m_curListViewItem; // 정렬된 목록에서는 마지막 줄이 아님

                // Moves the mouse pointer to the new row's position on screen.
                Cursor.Position = lvBookMark.PointToScreen(item.Position);
                

                // The edited text is saved by lvBookMark_AfterLabelEdit.
                item.BeginEdit();
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only selected rows are removed.
        /// </summary>
        private void btnBookmarkDel_Click(object sender, EventArgs e)
        {
            if (lvBookMark.SelectedItems == null || lvBookMark.SelectedItems.Count == 0)
            {
                return;
            }
            // Logs the first selected row.
            DebugView.Out (string.Format("BookMark Del index {0}", lvBookMark.SelectedItems[0]));

            foreach (ListViewItem item in lvBookMark.SelectedItems)
            {
                // Removes the bookmark object held in the row's Tag.
                BookmarkList.Remove((BookMark)item.Tag);
                lvBookMark.Items.Remove(item);
            }
        }

        /// <summary>
        /// Matches the bookmark's camera by number first and refreshes its stored name from
        /// cameras; a name match alone also counts. curBookMark stays set, so the camera reload
        /// (local) or the remote minute-map reply seeks to it. Reselecting the same camera calls the
        /// change handler directly, because setting the already selected item raises no
        /// SelectedIndexChanged.
        /// </summary>
        private void btnBookmarkGo_Click(object sender, EventArgs e)
        {

            try
            {
                if (lvBookMark.SelectedItems == null || lvBookMark.SelectedItems.Count == 0)
                {
                    return;
                }
                // curBookMark is set before the checks below.
                BookMark bm = curBookMark = (BookMark)lvBookMark.SelectedItems[0].Tag;
                if (bm == null)
                    return;

                bool bFoundOne = false;
                // Requires cameras to be loaded.
                foreach (Camera cam in cameras)
                {
                    if (cam.No == bm.CameraNo)
                    {
                        bFoundOne = true;
                        // The name and the row are refreshed from the current camera list.
                        bm.Name = cam.Name;
                        ListViewItem item = lvBookMark.SelectedItems[0];
                        item.SubItems[1].Text = cam.Name;
                        lvBookMark.Invalidate();
                    }
                    else if (cam.Name == bm.Name)
                    {
                        bFoundOne = true;
                    }
                }
                if (!bFoundOne)
                {
                    TopMostMessageBox.Show(m_ResourceManager.GetString("MSG_1"));
                    return;
                }

                // The calendar state moves to the bookmark's day, which the camera reload then
                // uses.
                SearchDate = bm.tmBookMark;
                selYear = SearchDate.Year;
                selMonth = SearchDate.Month;
                selDay = SearchDate.Day;


                // Setting a different item raises SelectedIndexChanged, which flags the reload.
                if (cbCameraList.SelectedItem.ToString() != bm.Name)
                {
                    cbCameraList.SelectedItem = bm.Name;
                }
                else
                {
                    cbCameraList_SelectedIndexChanged(sender, e);
                }
                // Local: seeks now; the reload on the next tick seeks to curBookMark again.
                if (!bRemote)
                {
                    SeekTimeBar(bm.tmBookMark.Hour, bm.tmBookMark.Minute, bm.tmBookMark.Second, true);
                }
                else
                {
                    // Remote: the map reply seeks to curBookMark instead of the first recording.
                    bSeekFirstPosition = false;
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <summary>
        /// Adds to both BookmarkList and the list view, and remembers the new row.
        /// </summary>
        private void AddBookMarkListView(BookMark bm)
        {
            try
            {
                if (bm.Comment == null)
                    bm.Comment = "";
                BookmarkList.Add(bm);

                ListViewItem item = new ListViewItem(bm.Comment);
                item.SubItems.Add(bm.Name);
                // Written in the current culture; ListViewItemComparer parses it back with
                // TryParse, so time sorting follows the same culture.
                item.SubItems.Add(bm.tmBookMark.ToString());
                item.Tag = bm;
                lvBookMark.Items.Add(item);
                m_curListViewItem = item;
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }



        /// <summary>
        /// Double-click behaves the same as Go.
        /// </summary>
        private void lvBookMark_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnBookmarkGo_Click(sender, e);
        }



        /// <summary>
        /// false asks for a capture; btnPrint_Click passes true.
        /// </summary>
        private void btnCapture_Click(object sender, EventArgs e)
        {
            if (one == null)
                return;
            one.DoStillImage(false);
        }

        /// <summary>
        /// The edited text is stored on the bookmark of the edited row.
        /// </summary>
        private void lvBookMark_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the edit is cancelled, and the comment is then kept.
            if (e.Label == null)
                return;
            try
            {
                // e.Item is the index of the edited row.
                ListViewItem item = lvBookMark.Items[e.Item];
                BookMark bm = (BookMark)item.Tag;
                bm.Comment = e.Label;
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Lets LoadCameraInfo re-invoke itself on the UI thread.
        /// </summary>
        delegate void SafeLoadCameraInfo();

        /// <summary>
        /// Context-menu Go, the same as the button.
        /// </summary>
        private void tsmGo_Click(object sender, EventArgs e)
        {
            btnBookmarkGo_Click(sender, e);
        }

        /// <summary>
        /// Context-menu Delete, the same as the button.
        /// </summary>
        private void tsmDel_Click(object sender, EventArgs e)
        {
            btnBookmarkDel_Click(sender, e);
        }

        /// <summary>
        /// BookMarkIndex is kept, so numbering continues after Delete All.
        /// </summary>
        private void tsmDeleteAll_Click(object sender, EventArgs e)
        {
            DebugView.Out("tsmDeleteAll_Click Delete All ");
            BookmarkList.Clear();
            lvBookMark.Items.Clear();
        }

        /// <summary>
        /// The first click on any column sorts descending, because Sorting starts at None. Later
        /// clicks alternate.
        /// </summary>
        private void lvBookMark_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // None and Ascending both lead to descending.
            if (lvBookMark.Sorting == SortOrder.Ascending || lvBookMark.Sorting == SortOrder.None)
            {
                // The comparer gets the clicked column and the direction.
                lvBookMark.ListViewItemSorter = new ListViewItemComparer(e.Column, "desc");
                lvBookMark.Sorting = SortOrder.Descending;
            }
            else
            {
                lvBookMark.ListViewItemSorter = new ListViewItemComparer(e.Column, "asc");
                lvBookMark.Sorting = SortOrder.Ascending;
            }
            // Resorts at once with the new comparer.
            lvBookMark.Sort();
        }


        /// <summary>
        /// Failures are logged; a missing resource key gives a null tooltip text.
        /// </summary>
        void initToolTip()
        {
            try
            {
                System.Resources.ResourceManager res = m_ResourceManager;
                toolTip1.SetToolTip(btnAVI, res.GetString("BTN_AVI_TOOLTIP"));
                toolTip1.SetToolTip(btnBackPlay, res.GetString("BTN_BACKPLAY_TOOLTIP"));
                toolTip1.SetToolTip(btnBookmark, res.GetString("BTN_BOOKMARK_TOOLTIP"));
                toolTip1.SetToolTip(btnCapture, res.GetString("BTN_CAPTURE_TOOLTIP"));
                toolTip1.SetToolTip(btnFast, res.GetString("BTN_FAST_TOOLTIP"));
                toolTip1.SetToolTip(btnSlow, res.GetString("BTN_SLOW_TOOLTIP"));
                toolTip1.SetToolTip(btnPrint, res.GetString("BTN_PRINT_TOOLTIP"));
                toolTip1.SetToolTip(btnPlay, res.GetString("BTN_PLAY_TOOLTIP"));
                toolTip1.SetToolTip(btnNext, res.GetString("BTN_NEXT_TOOLTIP"));
           }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// 프린트 버튼 클릭
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // true asks for printing; btnCapture_Click passes false.
            if (one == null)
                return;
            one.DoStillImage(true);
        }

        /// <summary>
        /// AVI 버튼 클릭 bSaveAvi
        /// </summary>
        private void btnAVI_Click(object sender, EventArgs e)
        {
            // Toggles AVI export. Starting an export stops playback and forces forward direction
            // before the dialog opens; Cancel clears the flag again. During export, the controls
            // in DisableCtrlForAVIRecording are disabled while btnAVI stays usable to stop it.
            bSaveAvi = !bSaveAvi;
            // Start of an export.
            if (bSaveAvi)
            {
                if (bPlaying)
                {
                    Play(false);
                }

                if (one.BackPlay)
                {
                    one.BackPlay = false;
                }

                AviSetupForm aviForm = new AviSetupForm();
                // The dialog starts from the current rate, which InitLoadCalendar resets to 1.
                aviForm.FrameRate = one.SaveFrameRate;
                if(aviForm.ShowDialog() == DialogResult.OK)
                {
                    // The view records only after OK.
                    one.SaveAvi = bSaveAvi;
                    one.SaveFrameRate = aviForm.FrameRate;
                    one.AviSaveDir = aviForm.SaveDir;
                    btnAVI.Image = Image.FromFile(SKINSPATH + "btnAVI.Image_2.png");
                        // Export runs during forward playback.
                        Play(true);
                }
                else
                {
                    bSaveAvi = false;
                }
            }
            else
            {
                // Stopping ends recording but leaves playback running.
                one.SaveAvi = bSaveAvi;
                btnAVI.Image = Image.FromFile(SKINSPATH + "btnAVI.Image.png");
            }
            // Controls are enabled again only when no export is running.
            DisableCtrlForAVIRecording(!bSaveAvi);
        }

        #region::Event Tab
        /// <summary>
        /// Only the event tab does anything on selection.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControl1.SelectedIndex)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    // Entering the event tab hides the bar and the Cancel button.
                    ShowProgress(false, eventTotal);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Date changes take effect only when Reload is pressed.
        /// </summary>
        private void dtpEvent_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Images and rows are cleared together so each row's thumbnail index (Images.Count - 1)
        /// stays in step with imageList1. Resetting listBoxIndex restarts the numbering and the
        /// 20-row redraw threshold.
        /// </summary>
        private void RequestEventInfo(DateTime dtSeek, int startHour, int endHour )
        {
            
            // Clearing both together keeps the image indexes in step with the rows.
            imageList1.Images.Clear();
            listBoxEvent.Items.Clear();
            listBoxIndex = 0;
            // Local mode has no netFS, so only the lists are cleared.
            if(netFS != null )
                netFS.RequestEventInfo(SelectedCamera.No, dtSeek, startHour, endHour);
        }

        /// <summary>
        /// These delegates let the named handlers re-invoke themselves on the UI thread.
        /// </summary>
        delegate void SafenetFS_Event_EventCounts(object sender, EventArgs e);
        delegate void SafenetFS_Event_EventData(object sender, EventArgs e);
        delegate void SafenetFS_Event_Response1DayMinutesInfo(object sender, EventArgs e);
        delegate void SafenetCmd_Event_Connected(object sender, EventArgs e);
        delegate void SafeMediaErrorReturn(EventArgs e);

        /// <summary>
        /// Linear search by number. cameras must already be loaded.
        /// </summary>
        private Camera GetCameraByNo(uint camNo )
        {
            // Returns the first camera with that number, or null if none.
            foreach(Camera cam in cameras)
            {
                if (cam.No == camNo)
                {
                    return cam;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Clicking the count label does nothing.
        /// </summary>
        private void lbEventCounts_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same flow as btnBookmarkGo_Click, with curEvent as the pending target. The event time
        /// comes from dwLocal, with dwLocal - dwSystem as the second argument to
        /// ConvertFromUnixTimestamp.
        /// </summary>
        private void listBoxEvent_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Playback stops even when no row is selected.
            GListBoxItem li = (GListBoxItem)listBoxEvent.SelectedItem;
            Play(false);
            if (li != null)
            {
                CS_EVENT_RECORD recordEvt = null;
                recordEvt = (CS_EVENT_RECORD)li.Tag;
                if (recordEvt == null)
                    return;
                // The pending target consumed by the next reload or map reply.
                curEvent = recordEvt;
                // Same conversion as when the row was built.
                SearchDate = CTime.ConvertFromUnixTimestamp(recordEvt.dwLocal, (double)recordEvt.dwLocal - recordEvt.dwSystem);
                selYear = SearchDate.Year;
                selMonth = SearchDate.Month;
                selDay = SearchDate.Day;


                // Rows exist only for channels found in cameras, so the camera is found unless the
                // list has been reloaded since.
                Camera cam =GetCameraByNo(recordEvt.dwChannel);

                // A different camera flags the reload; the same camera calls the handler directly.
                if (cbCameraList.SelectedItem.ToString() != cam.Name)
                {
                    cbCameraList.SelectedItem = cam.Name;
                }
                else
                {
                    cbCameraList_SelectedIndexChanged(sender, e);
                }
                if (!bRemote)
                {
                    SeekTimeBar(SearchDate.Hour, SearchDate.Minute, SearchDate.Second, true);
                }
                else
                {
                    bSeekFirstPosition  = false;
                }
                
            }
        }

        /// <summary>
        /// Unparsable combo text falls back to hours 0 and 1.
        /// </summary>
        private void btnReload_Click(object sender, EventArgs e)
        {
            // Clears any earlier cancel, so progress shows again.
            bCancelEventRequest = false;
            int startHour = 0;
            int.TryParse(this.cbEventStart.Text, out startHour);
            int endHour = 1;
            int.TryParse(this.cbEventEnd.Text, out endHour);
            // dtpEvent.Value is passed with its date and time.
            RequestEventInfo(dtpEvent.Value, startHour, endHour);
        }

        /// <summary>
        /// Shows or hides the bar and Cancel together.
        /// </summary>
        void ShowProgress(bool bShow ,int Max)
        {
            if(bShow)
            {
                progressBar1.Show();
                btnCancel.Show();
                progressBar1.Maximum = Max;
                progressBar1.Minimum = 0;
                // The step grows with the total: 50 rows give 1, 500 give 10, 5000 give 100.
                if(Max < 100)
                {
                    progressBar1.Step = 1;
                }
                else if(Max < 1000)
                {
                    progressBar1.Step = 10;
                }
                else
                {
                    progressBar1.Step = 100;
                }
            }
            else
            {
                progressBar1.Hide();
                btnCancel.Hide();
            }
            
        }

        /// <summary>
        /// After Cancel, rows still arriving do not bring the bar back.
        /// </summary>
        void SetProgress(int nPos)
        {
            // Returns while cancelled, so the bar stays hidden.
            if (bCancelEventRequest)
                return;
            progressBar1.Visible = true;
            // The value must stay within 0 and the Maximum set by ShowProgress.
            progressBar1.Value = nPos;
        }

        /// <summary>
        /// bCancelEventRequest stops SetProgress from showing the bar again for rows already on
        /// their way. The list update suspended at the 20th row is ended here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Sends the cancel only in remote mode; netFS is null otherwise.
            if (netFS != null)
                netFS.RequestEventCancel(SelectedCamera.No);
            bCancelEventRequest = true;
            ShowProgress(false, 0);
            // Ends the update begun at the 20th row and re-enables the list.
            listBoxEvent.ResumeLayout();
            listBoxEvent.EndUpdate();
            listBoxEvent.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Setting the start item moves the end item to the same index.
        /// </summary>
        private void cbEventStart_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Start items run 0 to 23 and end items 1 to 24, so the same index makes a one-hour
            // range: start 9 gives end 10.
            cbEventEnd.SelectedIndex = cbEventStart.SelectedIndex;
        }

        /// <summary>
        /// Turns the playback, bookmark and navigation controls on or off together; btnAVI is not
        /// in the list.
        /// </summary>
        private void DisableCtrlForAVIRecording(bool bEnable)
        {
            cbCameraList.Enabled = bEnable;
            timeBar1.Enabled = bEnable;
            
            btnSlow.Enabled = bEnable;
            btnBackPlay.Enabled = bEnable;
            btnPlay.Enabled = bEnable;
            btnNext.Enabled = bEnable;
            btnBookmark.Enabled = bEnable;
            btnCapture.Enabled = bEnable;
            btnPrint.Enabled = bEnable;
            tabControl1.Enabled = bEnable;
            btnFast.Enabled = bEnable;
        }

        /// <summary>
        /// Passes every message to the base form.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        #region::Designer
        /// <summary>
        /// Holds the components created with it; Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnExpand;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSlow;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnAVI;
        private System.Windows.Forms.Button btnCapture;
        private System.Windows.Forms.Button btnFast;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPlay;
        private TimeBarUserControl.TimeBar timeBar1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btnBookmark;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cbCameraList;
        private System.Windows.Forms.Label lbCameraSelect;
        private System.Windows.Forms.ListView lvBookMark;
        private System.Windows.Forms.ColumnHeader colHCamera;
        private System.Windows.Forms.ColumnHeader colHBookMarkTime;
        private System.Windows.Forms.Button btnBookmarkGo;
        private System.Windows.Forms.Button btnBookmarkDel;
        private System.Windows.Forms.ColumnHeader colHBookMarkComment;
        private System.Windows.Forms.Button btnBackPlay;
        private System.Windows.Forms.ContextMenuStrip contextMenuBookmark;
        private System.Windows.Forms.ToolStripMenuItem tsmGo;
        private System.Windows.Forms.ToolStripMenuItem tsmDel;
        private System.Windows.Forms.ToolStripMenuItem tsmDeleteAll;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DateTimePicker dtpEvent;
        private System.Windows.Forms.Label lbEventCounts;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lbServerIP;
        /// <summary>
        /// GListBox draws its rows itself; InitListBox sets its images and row height.
        /// </summary>
        private GListBox listBoxEvent;
        /// <summary>
        /// Its DaySelected and MonthChanged events are attached in InitCalendar.
        /// </summary>
        private Pabo.Calendar.MonthCalendar monthCalendar1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbHourRange;
        private System.Windows.Forms.ComboBox cbEventEnd;
        private System.Windows.Forms.ComboBox cbEventStart;
        /// <summary>
        /// Skins the form in the Office 2007 Obsidian style.
        /// </summary>
        private SkinFramework.SkinningManager skinningManager1;

        /// <summary>
        /// Disposes components first, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. InitListBox later overrides the list's ItemHeight of 12 with 70.
        /// StartPosition Manual lets the args constructor place the window, and TopMost keeps it
        /// above other windows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbServerIP = new System.Windows.Forms.Label();
            this.btnExpand = new System.Windows.Forms.Button();
            this.lbCameraSelect = new System.Windows.Forms.Label();
            this.cbCameraList = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.timeBar1 = new TimeBarUserControl.TimeBar();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnAVI = new System.Windows.Forms.Button();
            this.btnBookmark = new System.Windows.Forms.Button();
            this.btnCapture = new System.Windows.Forms.Button();
            this.btnFast = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBackPlay = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnSlow = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.monthCalendar1 = new Pabo.Calendar.MonthCalendar();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnBookmarkGo = new System.Windows.Forms.Button();
            this.lvBookMark = new System.Windows.Forms.ListView();
            this.colHBookMarkComment = new System.Windows.Forms.ColumnHeader();
            this.colHCamera = new System.Windows.Forms.ColumnHeader();
            this.colHBookMarkTime = new System.Windows.Forms.ColumnHeader();
            this.contextMenuBookmark = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmGo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.btnBookmarkDel = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.cbEventEnd = new System.Windows.Forms.ComboBox();
            this.cbEventStart = new System.Windows.Forms.ComboBox();
            this.lbHourRange = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbEventCounts = new System.Windows.Forms.Label();
            this.dtpEvent = new System.Windows.Forms.DateTimePicker();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnReload = new System.Windows.Forms.Button();
            this.listBoxEvent = new GListBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.skinningManager1 = new SkinFramework.SkinningManager();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.contextMenuBookmark.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1MinSize = 510;
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(868, 625);
            this.splitContainer1.SplitterDistance = 519;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.Resize += new System.EventHandler(this.splitContainer1_Resize);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.panel1.Controls.Add(this.lbServerIP);
            this.panel1.Controls.Add(this.btnExpand);
            this.panel1.Controls.Add(this.lbCameraSelect);
            this.panel1.Controls.Add(this.cbCameraList);
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(510, 26);
            this.panel1.TabIndex = 2;
            // 
            // lbServerIP
            // 
            this.lbServerIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbServerIP.AutoSize = true;
            this.lbServerIP.BackColor = System.Drawing.Color.Transparent;
            this.lbServerIP.ForeColor = System.Drawing.Color.White;
            this.lbServerIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbServerIP.Location = new System.Drawing.Point(354, 7);
            this.lbServerIP.Name = "lbServerIP";
            this.lbServerIP.Size = new System.Drawing.Size(120, 12);
            this.lbServerIP.TabIndex = 2;
            this.lbServerIP.Text = "           Server IP:    ";
            this.lbServerIP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnExpand
            // 
            this.btnExpand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExpand.BackColor = System.Drawing.SystemColors.Control;
            this.btnExpand.Font = new System.Drawing.Font("굴림", 8.25F);
            this.btnExpand.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnExpand.Location = new System.Drawing.Point(480, 2);
            this.btnExpand.Margin = new System.Windows.Forms.Padding(1);
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.Size = new System.Drawing.Size(23, 23);
            this.btnExpand.TabIndex = 0;
            this.btnExpand.Text = "<";
            this.btnExpand.UseVisualStyleBackColor = false;
            this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
            // 
            // lbCameraSelect
            // 
            this.lbCameraSelect.AutoSize = true;
            this.lbCameraSelect.ForeColor = System.Drawing.Color.White;
            this.lbCameraSelect.Image = ((System.Drawing.Image)(resources.GetObject("lbCameraSelect.Image")));
            this.lbCameraSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbCameraSelect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbCameraSelect.Location = new System.Drawing.Point(4, 7);
            this.lbCameraSelect.Name = "lbCameraSelect";
            this.lbCameraSelect.Size = new System.Drawing.Size(138, 12);
            this.lbCameraSelect.TabIndex = 1;
            this.lbCameraSelect.Text = "      Camera Selection :";
            this.lbCameraSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbCameraList
            // 
            this.cbCameraList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCameraList.FormattingEnabled = true;
            this.cbCameraList.Location = new System.Drawing.Point(147, 2);
            this.cbCameraList.Name = "cbCameraList";
            this.cbCameraList.Size = new System.Drawing.Size(189, 20);
            this.cbCameraList.TabIndex = 0;
            this.cbCameraList.SelectedIndexChanged += new System.EventHandler(this.cbCameraList_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.timeBar1);
            this.panel2.Controls.Add(this.btnPrint);
            this.panel2.Controls.Add(this.btnAVI);
            this.panel2.Controls.Add(this.btnBookmark);
            this.panel2.Controls.Add(this.btnCapture);
            this.panel2.Controls.Add(this.btnFast);
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Controls.Add(this.btnBackPlay);
            this.panel2.Controls.Add(this.btnPlay);
            this.panel2.Controls.Add(this.btnSlow);
            this.panel2.Location = new System.Drawing.Point(6, 476);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(509, 145);
            this.panel2.TabIndex = 1;
            // 
            // timeBar1
            // 
            this.timeBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.timeBar1.BackColor = System.Drawing.Color.Transparent;
            this.timeBar1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timeBar1.ForeColor = System.Drawing.Color.White;
            this.timeBar1.Location = new System.Drawing.Point(3, 8);
            this.timeBar1.Name = "timeBar1";
            this.timeBar1.Size = new System.Drawing.Size(501, 83);
            this.timeBar1.TabIndex = 2;
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnPrint.Location = new System.Drawing.Point(445, 98);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(65, 40);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnAVI
            // 
            this.btnAVI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAVI.Image = ((System.Drawing.Image)(resources.GetObject("btnAVI.Image")));
            this.btnAVI.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnAVI.Location = new System.Drawing.Point(382, 98);
            this.btnAVI.Name = "btnAVI";
            this.btnAVI.Size = new System.Drawing.Size(65, 40);
            this.btnAVI.TabIndex = 1;
            this.btnAVI.UseVisualStyleBackColor = true;
            this.btnAVI.Click += new System.EventHandler(this.btnAVI_Click);
            // 
            // btnBookmark
            // 
            this.btnBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBookmark.Image = ((System.Drawing.Image)(resources.GetObject("btnBookmark.Image")));
            this.btnBookmark.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBookmark.Location = new System.Drawing.Point(252, 98);
            this.btnBookmark.Name = "btnBookmark";
            this.btnBookmark.Size = new System.Drawing.Size(65, 40);
            this.btnBookmark.TabIndex = 1;
            this.btnBookmark.UseVisualStyleBackColor = true;
            this.btnBookmark.Click += new System.EventHandler(this.btnBookmark_Click);
            // 
            // btnCapture
            // 
            this.btnCapture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCapture.Image = ((System.Drawing.Image)(resources.GetObject("btnCapture.Image")));
            this.btnCapture.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCapture.Location = new System.Drawing.Point(317, 98);
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Size = new System.Drawing.Size(65, 40);
            this.btnCapture.TabIndex = 1;
            this.btnCapture.UseVisualStyleBackColor = true;
            this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // btnFast
            // 
            this.btnFast.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnFast.Image = ((System.Drawing.Image)(resources.GetObject("btnFast.Image")));
            this.btnFast.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFast.Location = new System.Drawing.Point(168, 99);
            this.btnFast.Name = "btnFast";
            this.btnFast.Size = new System.Drawing.Size(39, 36);
            this.btnFast.TabIndex = 1;
            this.btnFast.UseVisualStyleBackColor = true;
            this.btnFast.Click += new System.EventHandler(this.btnFast_Click);
            // 
            // btnNext
            // 
            this.btnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
            this.btnNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnNext.Location = new System.Drawing.Point(128, 99);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(39, 36);
            this.btnNext.TabIndex = 1;
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBackPlay
            // 
            this.btnBackPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnBackPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnBackPlay.Image")));
            this.btnBackPlay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBackPlay.Location = new System.Drawing.Point(48, 99);
            this.btnBackPlay.Name = "btnBackPlay";
            this.btnBackPlay.Size = new System.Drawing.Size(39, 36);
            this.btnBackPlay.TabIndex = 1;
            this.btnBackPlay.UseVisualStyleBackColor = true;
            this.btnBackPlay.Click += new System.EventHandler(this.btnBackPlay_Click);
            // 
            // btnPlay
            // 
            this.btnPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
            this.btnPlay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnPlay.Location = new System.Drawing.Point(88, 99);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(39, 36);
            this.btnPlay.TabIndex = 1;
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnSlow
            // 
            this.btnSlow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSlow.Image = ((System.Drawing.Image)(resources.GetObject("btnSlow.Image")));
            this.btnSlow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSlow.Location = new System.Drawing.Point(8, 99);
            this.btnSlow.Name = "btnSlow";
            this.btnSlow.Size = new System.Drawing.Size(39, 36);
            this.btnSlow.TabIndex = 1;
            this.btnSlow.UseVisualStyleBackColor = true;
            this.btnSlow.Click += new System.EventHandler(this.btnSlow_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(345, 622);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.tabPage1.Controls.Add(this.monthCalendar1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(337, 596);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "달 력";
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.ActiveMonth.Month = 10;
            this.monthCalendar1.ActiveMonth.Year = 2011;
            this.monthCalendar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.monthCalendar1.Footer.Align = Pabo.Calendar.mcTextAlign.Center;
            this.monthCalendar1.Footer.BackColor1 = System.Drawing.Color.Gray;
            this.monthCalendar1.Footer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthCalendar1.Footer.Format = Pabo.Calendar.mcTodayFormat.Long;
            this.monthCalendar1.Footer.GradientMode = Pabo.Calendar.mcGradientMode.BackwardDiagonal;
            this.monthCalendar1.Header.BackColor1 = System.Drawing.Color.FromArgb(236, 236, 236);
            this.monthCalendar1.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthCalendar1.Header.TextColor = System.Drawing.Color.White;
            this.monthCalendar1.ImageList = null;
            this.monthCalendar1.Location = new System.Drawing.Point(3, 6);
            this.monthCalendar1.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
            this.monthCalendar1.MinDate = new System.DateTime(2001, 10, 11, 17, 45, 34, 589);
            this.monthCalendar1.Month.BackgroundImage = null;
            this.monthCalendar1.Month.DateFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthCalendar1.Month.FormatTrailing = false;
            this.monthCalendar1.Month.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.SelectionMode = Pabo.Calendar.mcSelectionMode.One;
            this.monthCalendar1.ShowToday = false;
            this.monthCalendar1.Size = new System.Drawing.Size(331, 373);
            this.monthCalendar1.TabIndex = 0;
            this.monthCalendar1.Weekdays.BackColor1 = System.Drawing.Color.Silver;
            this.monthCalendar1.Weekdays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.monthCalendar1.Weekdays.TextColor = System.Drawing.Color.Black;
            this.monthCalendar1.Weeknumbers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.tabPage2.Controls.Add(this.btnBookmarkGo);
            this.tabPage2.Controls.Add(this.lvBookMark);
            this.tabPage2.Controls.Add(this.btnBookmarkDel);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(337, 596);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "북마크";
            // 
            // btnBookmarkGo
            // 
            this.btnBookmarkGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBookmarkGo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBookmarkGo.Location = new System.Drawing.Point(224, 568);
            this.btnBookmarkGo.Name = "btnBookmarkGo";
            this.btnBookmarkGo.Size = new System.Drawing.Size(103, 23);
            this.btnBookmarkGo.TabIndex = 3;
            this.btnBookmarkGo.Text = "Go";
            this.btnBookmarkGo.UseVisualStyleBackColor = true;
            this.btnBookmarkGo.Click += new System.EventHandler(this.btnBookmarkGo_Click);
            // 
            // lvBookMark
            // 
            this.lvBookMark.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvBookMark.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHBookMarkComment,
            this.colHCamera,
            this.colHBookMarkTime});
            this.lvBookMark.ContextMenuStrip = this.contextMenuBookmark;
            this.lvBookMark.FullRowSelect = true;
            this.lvBookMark.LabelEdit = true;
            this.lvBookMark.Location = new System.Drawing.Point(5, 6);
            this.lvBookMark.Name = "lvBookMark";
            this.lvBookMark.Size = new System.Drawing.Size(324, 555);
            this.lvBookMark.TabIndex = 1;
            this.lvBookMark.UseCompatibleStateImageBehavior = false;
            this.lvBookMark.View = System.Windows.Forms.View.Details;
            this.lvBookMark.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvBookMark_MouseDoubleClick);
            this.lvBookMark.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvBookMark_AfterLabelEdit);
            this.lvBookMark.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvBookMark_ColumnClick);
            // 
            // colHBookMarkComment
            // 
            this.colHBookMarkComment.Text = "Comment";
            this.colHBookMarkComment.Width = 100;
            // 
            // colHCamera
            // 
            this.colHCamera.Text = "Camera";
            this.colHCamera.Width = 70;
            // 
            // colHBookMarkTime
            // 
            this.colHBookMarkTime.Text = "발생 시간";
            this.colHBookMarkTime.Width = 170;
            // 
            // contextMenuBookmark
            // 
            this.contextMenuBookmark.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmGo,
            this.tsmDel,
            this.tsmDeleteAll});
            this.contextMenuBookmark.Name = "contextMenuBookmark";
            this.contextMenuBookmark.Size = new System.Drawing.Size(127, 70);
            // 
            // tsmGo
            // 
            this.tsmGo.Name = "tsmGo";
            this.tsmGo.Size = new System.Drawing.Size(126, 22);
            this.tsmGo.Text = "Go";
            this.tsmGo.Click += new System.EventHandler(this.tsmGo_Click);
            // 
            // tsmDel
            // 
            this.tsmDel.Name = "tsmDel";
            this.tsmDel.Size = new System.Drawing.Size(126, 22);
            this.tsmDel.Text = "Delete";
            this.tsmDel.Click += new System.EventHandler(this.tsmDel_Click);
            // 
            // tsmDeleteAll
            // 
            this.tsmDeleteAll.Name = "tsmDeleteAll";
            this.tsmDeleteAll.Size = new System.Drawing.Size(126, 22);
            this.tsmDeleteAll.Text = "Delete All";
            this.tsmDeleteAll.Click += new System.EventHandler(this.tsmDeleteAll_Click);
            // 
            // btnBookmarkDel
            // 
            this.btnBookmarkDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBookmarkDel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBookmarkDel.Location = new System.Drawing.Point(97, 568);
            this.btnBookmarkDel.Name = "btnBookmarkDel";
            this.btnBookmarkDel.Size = new System.Drawing.Size(119, 23);
            this.btnBookmarkDel.TabIndex = 2;
            this.btnBookmarkDel.Text = "Del";
            this.btnBookmarkDel.UseVisualStyleBackColor = true;
            this.btnBookmarkDel.Click += new System.EventHandler(this.btnBookmarkDel_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.tabPage3.Controls.Add(this.cbEventEnd);
            this.tabPage3.Controls.Add(this.cbEventStart);
            this.tabPage3.Controls.Add(this.lbHourRange);
            this.tabPage3.Controls.Add(this.label1);
            this.tabPage3.Controls.Add(this.progressBar1);
            this.tabPage3.Controls.Add(this.lbEventCounts);
            this.tabPage3.Controls.Add(this.dtpEvent);
            this.tabPage3.Controls.Add(this.btnCancel);
            this.tabPage3.Controls.Add(this.btnReload);
            this.tabPage3.Controls.Add(this.listBoxEvent);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(337, 596);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "이벤트";
            // 
            // cbEventEnd
            // 
            this.cbEventEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEventEnd.FormattingEnabled = true;
            this.cbEventEnd.Location = new System.Drawing.Point(175, 34);
            this.cbEventEnd.Name = "cbEventEnd";
            this.cbEventEnd.Size = new System.Drawing.Size(48, 20);
            this.cbEventEnd.TabIndex = 10;
            // 
            // cbEventStart
            // 
            this.cbEventStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEventStart.FormattingEnabled = true;
            this.cbEventStart.Location = new System.Drawing.Point(80, 34);
            this.cbEventStart.Name = "cbEventStart";
            this.cbEventStart.Size = new System.Drawing.Size(48, 20);
            this.cbEventStart.TabIndex = 10;
            this.cbEventStart.SelectedIndexChanged += new System.EventHandler(this.cbEventStart_SelectedIndexChanged);
            // 
            // lbHourRange
            // 
            this.lbHourRange.AutoSize = true;
            this.lbHourRange.BackColor = System.Drawing.Color.Transparent;
            this.lbHourRange.ForeColor = System.Drawing.Color.White;
            this.lbHourRange.Location = new System.Drawing.Point(11, 39);
            this.lbHourRange.Name = "lbHourRange";
            this.lbHourRange.Size = new System.Drawing.Size(61, 12);
            this.lbHourRange.TabIndex = 9;
            this.lbHourRange.Text = "시간 :      ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(146, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(14, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "~";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progressBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBar1.Location = new System.Drawing.Point(11, 569);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(187, 23);
            this.progressBar1.TabIndex = 5;
            // 
            // lbEventCounts
            // 
            this.lbEventCounts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbEventCounts.AutoSize = true;
            this.lbEventCounts.BackColor = System.Drawing.Color.Transparent;
            this.lbEventCounts.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbEventCounts.Location = new System.Drawing.Point(9, 551);
            this.lbEventCounts.Name = "lbEventCounts";
            this.lbEventCounts.Size = new System.Drawing.Size(46, 12);
            this.lbEventCounts.TabIndex = 2;
            this.lbEventCounts.Text = "Count :";
            this.lbEventCounts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbEventCounts.Click += new System.EventHandler(this.lbEventCounts_Click);
            // 
            // dtpEvent
            // 
            this.dtpEvent.Location = new System.Drawing.Point(7, 7);
            this.dtpEvent.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
            this.dtpEvent.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpEvent.Name = "dtpEvent";
            this.dtpEvent.Size = new System.Drawing.Size(216, 21);
            this.dtpEvent.TabIndex = 1;
            this.dtpEvent.ValueChanged += new System.EventHandler(this.dtpEvent_ValueChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Image = global::InstantPlayer.Properties.Resources.DeleteHS;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(204, 569);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(39, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnReload
            // 
            this.btnReload.Image = ((System.Drawing.Image)(resources.GetObject("btnReload.Image")));
            this.btnReload.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnReload.Location = new System.Drawing.Point(238, 9);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(36, 21);
            this.btnReload.TabIndex = 4;
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // listBoxEvent
            // 
            this.listBoxEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxEvent.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxEvent.ImageList = null;
            this.listBoxEvent.ItemHeight = 12;
            this.listBoxEvent.Location = new System.Drawing.Point(7, 64);
            this.listBoxEvent.Name = "listBoxEvent";
            this.listBoxEvent.Size = new System.Drawing.Size(322, 472);
            this.listBoxEvent.TabIndex = 3;
            this.listBoxEvent.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxEvent_MouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(96, 64);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // skinningManager1
            // 
            this.skinningManager1.DefaultSkin = SkinFramework.DefaultSkin.Office2007Obsidian;
            this.skinningManager1.ParentForm = this;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(868, 625);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(820, 600);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "InstantPlayer";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.contextMenuBookmark.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
