/*
 * Hosts a grid of live video tiles for one display panel, routes frames, audio and server
 * notifications from a NetCmd connection to them, and keeps each server told which channels and
 * which transcoding types this panel needs. SetCameras assigns cameras to tiles by display
 * position and picks a view mode; SetPosDisplayWnd shows the tiles in the mask, places them from a
 * layout table and sends channel masks and transcoding types. Command packets are marshalled to
 * the UI thread, video goes straight to the matching tile, and audio of the focused tile is
 * batched for a background thread that plays it. A one-second timer resumes drawing after
 * NoDrawCount counts down, applies deferred resizes and resends requests, while a 100 ms timer
 * ticks every tile. The bDual flag makes the same code drive a second panel, using DisplayPos2nd,
 * SecondMask and decoder indices offset by the tile count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace NVRClient
{
    public partial class DisplayLive : UserControl
    {
        /// <summary>
        /// Number of tiles CreateLiveWnd builds and the bound for several loops that index liveList
        /// directly and for the usedPos array in SetCameras; SetMaxCamera therefore has to run
        /// before the tiles exist.
        /// </summary>
        int MAX_LIVE_CH = 32;
        /// <summary>
        /// One LiveOne tile per slot; a tile's Tag holds the display position it is placed at, -1
        /// meaning none, and its camera field the camera it shows, null for a blank tile.
        /// </summary>
        List<LiveOne> liveList = new List<LiveOne>();

        /// <summary>
        /// Each row of a layout table is {column, row, column span, row span} in grid cells, and
        /// generateRect reads the rows in order, so row k gives the rectangle for display position
        /// k. Here positions 0 to 3 fill a 2x2 grid left to right, top to bottom.
        /// </summary>
        int[,] view4Layout = new int[,] { { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 0, 1, 1, 1 }, { 1, 1, 1, 1 } };
        int[,] view6Layout = new int[,] { { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 } };
        /// <summary>
        /// Eight positions on a 4x4 grid: position 0 spans a 3x3 block at the top left, positions 1
        /// to 3 run down the right column and 4 to 7 along the bottom row.
        /// </summary>
        int[,] view8Layout = new int[,] { { 0, 0, 3, 3 }, { 3, 0, 1, 1 }, { 3, 1, 1, 1 }, { 3, 2, 1, 1 }, { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 } };
        int[,] view9Layout = new int[,] { { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 }, { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 } };
        /// <summary>
        /// Ten positions on a 4x4 grid: two 2x2 blocks across the top half, then eight single cells
        /// in the two bottom rows.
        /// </summary>
        int[,] view10Layout = new int[,] { { 0, 0, 2, 2 }, { 2, 0, 2, 2 }, { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 }, { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 } };
        int[,] view12Layout = new int[,] { { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 }, { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 }, { 3, 1, 1, 1 }, { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 } };
        int[,] view16Layout = new int[,] { { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 }, { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 }, { 3, 1, 1, 1 }, { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 }, { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 } };
        int[,] view25Layout = new int[,] { { 0, 0, 1, 1 }, { 1, 0, 1, 1 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 }, { 4, 0, 1, 1 }, { 0, 1, 1, 1 }, { 1, 1, 1, 1 }, { 2, 1, 1, 1 }, { 3, 1, 1, 1 }, { 4, 1, 1, 1 }, { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 }, { 4, 2, 1, 1 }, { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 }, { 4, 3, 1, 1 }, { 0, 4, 1, 1 }, { 1, 4, 1, 1 }, { 2, 4, 1, 1 }, { 3, 4, 1, 1 }, { 4, 4, 1, 1 } };
        /// <summary>
        /// Used for view mode 32 on a 6x6 grid: a 2x2 block at the origin followed by single cells
        /// filling the rest; generateRect reads as many rows as the view mode it is given.
        /// </summary>
        int[,] view33Layout = new int[,] { { 0, 0, 2, 2 }, { 2, 0, 1, 1 }, { 3, 0, 1, 1 }, { 4, 0, 1, 1 }, { 5, 0, 1, 1 }, { 2, 1, 1, 1 }, { 3, 1, 1, 1 }, { 4, 1, 1, 1 }, { 5, 1, 1, 1 }, { 0, 2, 1, 1 }, { 1, 2, 1, 1 }, { 2, 2, 1, 1 }, { 3, 2, 1, 1 }, { 4, 2, 1, 1 }, { 5, 2, 1, 1 }, { 0, 3, 1, 1 }, { 1, 3, 1, 1 }, { 2, 3, 1, 1 }, { 3, 3, 1, 1 }, { 4, 3, 1, 1 }, { 5, 3, 1, 1 }, { 0, 4, 1, 1 }, { 1, 4, 1, 1 }, { 2, 4, 1, 1 }, { 3, 4, 1, 1 }, { 4, 4, 1, 1 }, { 5, 4, 1, 1 }, { 0, 5, 1, 1 }, { 1, 5, 1, 1 }, { 2, 5, 1, 1 }, { 3, 5, 1, 1 }, { 4, 5, 1, 1 }, { 5, 5, 1, 1 } };

        /// <summary>
        /// Maps a camera count to the view mode chosen for it, indexed by count minus one: 1 camera
        /// gives 1, 2 to 4 give 4, 5 or 6 give 6, 7 or 8 give 8, 9 gives 9, 10 gives 10, 11 or 12
        /// give 12, 13 to 16 give 16, 17 to 25 give 25 and 26 to 32 give 32.
        /// </summary>
        int[] viewForcameras = new int[] { 1, 4, 4, 4, 6, 6, 8, 8, 9, 10, 12, 12, 16, 16, 16, 16, 25, 25, 25, 25,
                                           25, 25, 25, 25, 25,
                                           32, 32, 32, 32, 32, 32, 32,
                                           64, 64, 64, 64, 64, 64, 64,
                                           64, 64, 64, 64, 64, 64, 64,
                                           64, 64, 64, 64, 64, 64, 64,
                                           64, 64, 64, 64, 64, 64, 64,
                                           64, 64, 64, 64, 64, 64, 64 };

        /// <summary>
        /// Rectangles of the current multi-tile layout indexed by display position; rebuilt by
        /// generateRect, and its count bounds which tags get transcoding requests.
        /// </summary>
        List<Rectangle> rectList = new List<Rectangle>();
        /// <summary>
        /// Last list handed to SetCameras; frames are passed to tiles only while it is non-empty.
        /// </summary>
        List<Camera> selectedCameras;
        /// <summary>
        /// Cameras of the tiles shown by the last SetPosDisplayWnd; ServerChannelMask builds the
        /// servers' channel masks from it.
        /// </summary>
        List<Camera> viewCameras = new List<Camera>();
        /// <summary>
        /// Drives timer_Tick; both timers get their handlers in DisplayLive_Load and run only
        /// between ShowLive(true) and ShowLive(false).
        /// </summary>
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer timer100ms = new System.Windows.Forms.Timer();
        /// <summary>
        /// True while a double-click has narrowed the view to one tile, so the next double-click
        /// restores postMask and postViewMode.
        /// </summary>
        bool bFocusCamera = false;
        /// <summary>
        /// Tile last pressed with the mouse; only its camera's audio reaches PlayAudio.
        /// </summary>
        LiveOne FocusedCamera;

        public event EventHandler Event_FocusCamera;
        public event EventHandler Event_TotalFPS;
        public event EventHandler Event_FullScreen;
        public event EventHandler Event_SwapChannelPos;

        /// <summary>
        /// Set by SetCameras once the tiles are assigned; until then command and audio callbacks
        /// return at once and video stops before reaching the tiles.
        /// </summary>
        public bool Ready { get; set; }
        /// <summary>
        /// Marks the second panel: positions come from DisplayPos2nd, server masks from SecondMask,
        /// decoder indices are offset, JPEG saving is skipped, the delayed transcoding check runs,
        /// and only this panel detaches its network handlers in Close.
        /// </summary>
        public bool bDual { get; set; }
        NetCmd netCmd;
        bool bAddEventHandler = false;
        /// <summary>
        /// While above zero, video and audio are dropped and event marks are not set on tiles;
        /// timer_Tick counts it down once a second and, on reaching zero, re-enables drawing and
        /// resends channel masks and transcoding types. Setting it to 1 pauses drawing until the
        /// next tick.
        /// </summary>
        public volatile int NoDrawCount;
        /// <summary>
        /// Frames received since the last one-second tick, counted before any filtering and reset
        /// after Event_TotalFPS is raised.
        /// </summary>
        int totalFps = 0;
        /// <summary>
        /// Bit n set means display position n is shown; postMask and postViewMode keep the layout a
        /// double-click replaced.
        /// </summary>
        public uint curMask;
        public uint postMask;
        public int viewMode;
        public int postViewMode;

        bool showLive = false;
        bool bResizeWindow = false;
        public bool ParentFormMinimized = false;
        /// <summary>
        /// Countdown used only by the second panel: one_Resize sets it to 2 and each tick
        /// post-decrements it, so ticks see 2, 1, then 0 and the check runs on the third tick after
        /// the last resize; later ticks leave it negative until the next resize.
        /// </summary>
        public int IsCheckTranscoding = 0;
        /// <summary>
        /// When true, each tile's transcoding type is recomputed from its size by
        /// GetTranscodingMode instead of being kept as last set.
        /// </summary>
        public bool AutoVideoSize = true;
        /// <summary>
        /// Servers last read from the main window by ServerChannelMask; timer_Tick sends schedule
        /// requests to each of them.
        /// </summary>
        public List<NVRClient.Server.Server> servList = new List<NVRClient.Server.Server>();

        TwowayForm twForm;
        object objectLock = new object();
        /// <summary>
        /// Set by NotifyCameraEvent for a camera with no PostEventValue yet; timer_Tick clears it
        /// and sends the request.
        /// </summary>
        volatile bool bGetScheduleInfo = false;

        /// <summary>
        /// AudioBuffer collects incoming audio up to 6400 bytes; AudioPlayBuffer holds a full batch
        /// for AudioThread, with AudioPlayBufferOffset as its length, and is also the lock object
        /// shared by both sides.
        /// </summary>
        byte[] AudioBuffer;
        byte[] AudioPlayBuffer;
        int AudioOffset;
        int AudioPlayBufferOffset;
        /// <summary>
        /// InputEvent tells AudioThread a batch is ready; ExitThreadEvent ends the thread.
        /// </summary>
        SyncEvents _audioEvents;
        Thread thread;

        /// <summary>
        /// Used to re-enter netCmd_Event_ReceivedData on the UI thread.
        /// </summary>
        delegate void SafenetCmd_Event_ReceivedData(object sender, EventArgs e);

        /// <summary>
        /// Main-panel constructor; tiles are created later in DisplayLive_Load, so SetMaxCamera
        /// called before the control loads still decides the tile count.
        /// </summary>
        public DisplayLive()
        {
            DebugView.Out(string.Format("1. DisplayLive start"));
            InitializeComponent();
            DebugView.Out(string.Format("2. DisplayLive start"));
            AudioOffset = 0;
        }

        /// <summary>
        /// Changes only the bound used by loops; tiles already created are neither added nor
        /// removed.
        /// </summary>
        public void SetMaxCamera(int nMax)
        {
            MAX_LIVE_CH = nMax;
        }

        /// <summary>
        /// Second-panel constructor; the tiles are built at once with the current MAX_LIVE_CH, and
        /// DisplayLive_Load then skips creating them.
        /// </summary>
        public DisplayLive(bool bDual)
        {
            this.bDual = bDual;
            InitializeComponent();
            CreateLiveWnd();
        }

        /// <summary>
        /// Attaches this panel's three handlers once; bAddEventHandler makes later calls do
        /// nothing, and a null netCmd is ignored. AddEventPublishing stays true while the handlers
        /// are added, after pending UI messages are processed around a 10 ms pause. Close reverses
        /// the same steps for the second panel.
        /// </summary>
        public void SetNetCmd(NetCmd netCmd)
        {
            try
            {
                if (bAddEventHandler == false && netCmd != null)
                {
                    this.netCmd = netCmd;

                    netCmd.AddEventPublishing = true;
                    Application.DoEvents();
                    Thread.Sleep(10);
                    Application.DoEvents();

                    this.netCmd.Event_ReceivedData += new EventHandler(netCmd_Event_ReceivedData);
                    this.netCmd.Event_RecvAudioData += new EventHandler(netCmd_Event_RecvAudioData);
                    this.netCmd.Event_RecvVideoData += new EventHandler(netCmd_Event_RecvVideoData);

                    netCmd.AddEventPublishing = false;

                    bAddEventHandler = true;
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// When raised on another thread, Invoke re-calls this method on the UI thread and blocks
        /// the raising thread until it returns. Nothing is done before Ready or while the main
        /// window is closing. Command 1200 goes to NotifyCameraEvent, 1205 to NotifyScheduleType,
        /// 1207 to SaveJpeg and 1217 or 1219 to TwowayAudioStatus; others are ignored.
        /// </summary>
        void netCmd_Event_ReceivedData(object sender, EventArgs e)
        {
            if (Ready == false)
                return;

            if (this.InvokeRequired)
            {
                SafenetCmd_Event_ReceivedData d = new SafenetCmd_Event_ReceivedData(netCmd_Event_ReceivedData);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                if (Program.mainWnd != null && Program.mainWnd.bNowClosing)
                    return;

                NetCmdEventArgs arg = (NetCmdEventArgs)e;
                switch (arg.Cmd)
                {
                    case 1200: //서버 에서 카메라 이벤트
                        NotifyCameraEvent(e);
                        break;
                    case 1205: //서버의 카메라 스케줄 타입
                        NotifyScheduleType(e);
                        break;
                    case 1207:
                        SaveJpeg(e);
                        break;
                    case 1217:
                    case 1219:
                        TwowayAudioStatus(e);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gathers audio chunks and hands them over in batches of at most 6400 bytes. A chunk that
        /// would overflow the buffer first flushes what is there to AudioPlayBuffer and signals
        /// AudioThread, then lands at offset 0. Example: 2000-byte chunks fill offsets 0 to 6000;
        /// the fourth sees 6000 + 2000 &gt; 6400, so 6000 bytes are flushed and it is copied to the
        /// start. Chunks larger than 6400 bytes or than their own array are dropped. AudioStart
        /// must have created _audioEvents.
        /// </summary>
        void PlayAudio(byte[] Buffer, int nSize)
        {
            if (AudioBuffer == null)
                AudioBuffer = new byte[6400];
            if (AudioPlayBuffer == null)
                AudioPlayBuffer = new byte[6400];

            if (Buffer == null || nSize <= 0 || nSize > Buffer.Length || nSize > AudioBuffer.Length)
                return;

            if (AudioOffset + nSize > 6400)
            {
                // The audio thread plays and resets under the same lock, so the play buffer is
                // not overwritten mid-play and a fresh signal is not cleared.
                lock (AudioPlayBuffer)
                {
                    AudioPlayBufferOffset = AudioOffset;
                    Array.Copy(AudioBuffer, 0, AudioPlayBuffer, 0, AudioOffset);
                    AudioOffset = 0;
                    _audioEvents.InputEvent.Set();
                }
            }

            Array.Copy(Buffer, 0, AudioBuffer, AudioOffset, nSize);
            AudioOffset += nSize;
        }

        /// <summary>
        /// Audio from the focused tile's camera, matched by camera number and socket index and with
        /// PlayAudio set on that tile, is played; for another tile showing the camera only
        /// AudioCount rises, up to 2, without playback. Nothing happens before Ready or while
        /// drawing is paused.
        /// </summary>
        void netCmd_Event_RecvAudioData(object sender, EventArgs e)
        {
            if (Ready == false || NoDrawCount > 0)
                return;

            NetAudEventArgs arg = (NetAudEventArgs)e;

            if (FocusedCamera != null && FocusedCamera.camera != null && FocusedCamera.camera.No == arg.CameraNo && FocusedCamera.PlayAudio && FocusedCamera.camera.server.SockIdx == arg.SockIdx)
            {
                FocusedCamera.AudioCount++;
                PlayAudio(arg.Buffer, arg.Size);
            }
            else
            {
                try
                {
                    foreach (LiveOne l in liveList)
                    {
                        if (l.camera != null && l.camera.server != null && l.camera.No == arg.CameraNo && l.camera.server.SockIdx == arg.SockIdx)
                        {
                            if (l.AudioCount < 2)
                                l.AudioCount++;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugView.Out(Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Reads the first 124 characters of the text header: its first ';' field is split on ','
        /// and ':' into camera number at index 0 (zero-based, since GetCameraBySockAndNo compares
        /// it with No - 1), event letter at index 1, text length at index 5 and on/off value at
        /// index 6. Packets under 128 bytes, a bad length or an unknown camera stop processing.
        /// </summary>
        void NotifyCameraEvent(EventArgs e)
        {
            if (liveList == null || liveList.Count == 0)
                return;

            try
            {
                NetCmdEventArgs arg = (NetCmdEventArgs)e;
                if (arg.Size < 128)
                    return;

                string packet = arg.strPacket.Substring(0, 124); //128 - 4

                string[] sztok = packet.Split(';');
                string[] szString = sztok[0].Split(',', ':');

                int nLength = 0;
                int.TryParse(szString[5], out nLength);
                int val = 0;
                int.TryParse(szString[6], out val);
                // The text must fit in the bytes after the 128-byte header, where it is copied
                // from.
                if (nLength < 0 || nLength > arg.Buffer.Length - 128)
                    return;
                byte[] textData = new byte[nLength];
                System.Buffer.BlockCopy(arg.Buffer, 128, textData, 0, nLength);

                int No = int.Parse(szString[0]);
                Camera camera = GetCameraBySockAndNo(arg.SockIdx, No);

                if (camera == null)
                    return;

                // No PostEventValue means no schedule reply has arrived for this camera yet, so
                // timer_Tick is asked to request it.
                if (camera.PostEventValue == 0)
                    bGetScheduleInfo = true;

                // "M" always counts as on with bit 1; "S" uses bit 2 and "A" bit 4, and both also
                // update the main window's sensor or alarm status on and off; any other letter
                // keeps bit 1 with the on/off value. Only when on is the bit ORed into EventType
                // and the keep times restarted from PostEventValue.
                int nEvent = 1; //Motion
                bool bEventOn = val == 0 ? false : true;

                if (szString[1] == "M")
                {
                    nEvent = 1;
                    bEventOn = true;
                }
                else if (szString[1] == "S")
                {
                    nEvent = 2;

                    if (bEventOn)
                        camera.SensorEventKeepTime = camera.PostEventValue;
                    Program.mainWnd.SetSensorStatus(camera, bEventOn);
                }
                else if (szString[1] == "A")
                {
                    nEvent = 4;

                    if (bEventOn)
                        camera.AlarmEventKeepTime = camera.PostEventValue;
                    Program.mainWnd.SetAlarmStatus(camera, bEventOn);
                }
                if (bEventOn)
                {
                    camera.EventType |= nEvent;
                    camera.MotionEventKeepTime = camera.PostEventValue;
                }

                // Cameras not being decoded skip the tile mark and the e-map and event viewer
                // updates below.
                if (camera.NoDecoding == true)
                    return;

                // Each panel finds its tile through its own position field.
                int tag = bDual ? camera.DisplayPos2nd : camera.DisplayPos;

                LiveOne one = FindLiveOneByTag(tag);

                if (Program.mainWnd == null)
                    return;

                // The tile is marked only while the main window's current menu is "Site" and
                // drawing is not paused.
                if (tag != -1 && one != null && Program.mainWnd.curMenu.Equals("Site"))
                {
                    if (bEventOn)
                    {
                        if (NoDrawCount <= 0)
                            one.nEvent = camera.PostEventValue;
                    }

                    if (one.bShowLog == true)
                        DebugView.Out(string.Format("Cmd[{0}]-{1}]", arg.Cmd, packet));
                }

                // E-map and event viewer get every parsed event, on or off, unless turned off in
                // the debug settings.
                if (Program.mainWnd != null && Program.mainWnd.debugEnable.NoSendEmapEventList == false)
                {
                    if (Program.mainWnd.emapCtrl.bReady)
                        EMap.EMapCtrl.SetCameraEvent(nEvent, camera.server.Name, camera.No, val);

                    if (EventViewer.IsShowEventViewer() == 1)
                        EventViewer.InsertEventMsg(nEvent, camera.server.Name, camera.Name, DateTime.Now.ToString(), textData, nLength);
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Both two-way audio replies are handled alike: the second comma field becomes the status,
        /// passed with the command number to the open two-way form; with no form nothing more
        /// happens, and parse errors are logged.
        /// </summary>
        private void TwowayAudioStatus(EventArgs e)
        {
            try
            {
                twForm = Program.mainWnd.twForm;
                NetCmdEventArgs arg = (NetCmdEventArgs)e;
                DebugView.Out(arg.Cmd.ToString() + arg.strPacket);
                string[] strArr = arg.strPacket.Split(',');
                int status = 0;
                if (strArr.Length > 0)
                    int.Parse(strArr[0]);
                if (strArr.Length > 1)
                    status = int.Parse(strArr[1]);
                if (twForm == null)
                    return;
                twForm.SetStatus(arg.Cmd, status);
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// Stores a still image for one camera: the header gives a 1-based camera number and a byte
        /// length, and the bytes after the 128-byte header are written to C plus the two-digit
        /// camera number, so camera 7 writes C07.jpg, replacing any earlier file. The second panel
        /// skips this.
        /// </summary>
        private void SaveJpeg(EventArgs e)
        {
            try
            {
                NetCmdEventArgs arg = (NetCmdEventArgs)e;
                if (arg.Size < 128 || bDual == true)
                    return;

                string packet = arg.strPacket.Substring(0, 124); //128 - 4

                string[] sztok = packet.Split(',');

                int No;
                if (int.TryParse(sztok[0], out No) == false)
                    return;

                int nLength;
                if (int.TryParse(sztok[1], out nLength) == false)
                    return;

                if (nLength <= 0 || nLength > arg.Buffer.Length - 128)
                    return;

                byte[] Data = new byte[nLength];
                System.Buffer.BlockCopy(arg.Buffer, 128, Data, 0, nLength);

                // The packet's number is 1-based, GetCameraBySockAndNo takes zero-based numbers.
                Camera camera = GetCameraBySockAndNo(arg.SockIdx, No - 1);

                if (camera == null)
                    return;

                String path = "C:\\ProgramData" + "\\" + "\\" + "NVR" + "\\" + "Remote" + "\\" + "jpg" + "\\";
                if (System.IO.Directory.Exists(path) == false)
                    System.IO.Directory.CreateDirectory(path);

                String fileName = String.Format("{0}C{1}.jpg", path, camera.No.ToString("00"));
                using (System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    fs.Write(Data, 0, nLength);
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// The reply is a ';'-separated list of camera, record type and post value entries with
        /// 1-based camera numbers. An unparsable record type gives 1; a post value of 0 or a
        /// missing one gives 5, otherwise it is raised by one, so "4,2,5" gives camera 4 record
        /// type 2 and PostEventValue 6. Afterwards each tile with a camera refreshes its record
        /// type and emergency state.
        /// </summary>
        void NotifyScheduleType(EventArgs e)
        {
            if (liveList == null || liveList.Count == 0)
                return;

            try
            {
                NetCmdEventArgs arg = (NetCmdEventArgs)e;
                //리턴되는 문자열예제
                // 1,0,5;2,0,5;3,0,5;4,2,5;5,0,5; ...
                string[] semiArr = arg.strPacket.Split(';');
                foreach (string oneChannel in semiArr)
                {
                    string[] oneValue = oneChannel.Split(',');
                    int nCamNo = 0;
                    if (int.TryParse(oneValue[0], out nCamNo))
                    {
                        int channel = int.Parse(oneValue[0]) - 1;
                        Camera camera = GetCameraBySockAndNo(arg.SockIdx, channel);
                        if (camera == null)
                            continue;
                        if (oneValue.Length >= 2)
                            camera.RecordType = int.TryParse(oneValue[1], out channel) ? channel : 1;
                        if (oneValue.Length >= 3)
                            camera.PostEventValue = int.Parse(oneValue[2]) == 0 ? 5 : int.Parse(oneValue[2]) + 1;
                        else
                            camera.PostEventValue = 5;
                    }
                }
                DebugView.Out(arg.strPacket);

                foreach (LiveOne l in liveList)
                {
                    if (l.camera != null)
                    {
                        // Only the low four bits go to the tile; bit 0x08 alone sets Emergency,
                        // and the server's EmergencyMask bit for the camera follows it. Example:
                        // RecordType 0x0A gives tile type 10 and Emergency true; for camera No 3
                        // that sets 0x4 in the mask.
                        l.SetRecType(l.camera.RecordType & 0xf);

                        if ((l.camera.RecordType & 0x08) > 0)
                            l.camera.Emergency = true;
                        else
                            l.camera.Emergency = false;

                        Camera camera = l.camera;
                        uint cammask = (uint)0x1 << (camera.No - 1);
                        if (camera.Emergency)
                            camera.server.EmergencyMask |= cammask;
                        else
                            camera.server.EmergencyMask &= ~cammask;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Picks the transcoding type for a tile from the source height: 2 when a quarter of it
        /// still covers the tile height, 1 when half does, else 0. With a 1080-line source, also
        /// assumed when OrgHeight is 0, a 220-pixel tile gets 2 (270 &gt;= 220), a 400-pixel tile 1
        /// (540 &gt;= 400) and a 600-pixel tile 0.
        /// </summary>
        int GetTranscodingMode(LiveOne one)
        {
            if (one == null || one.camera == null)
                return 0;

            int nHeight = one.camera.OrgHeight;
            if (nHeight == 0)
                nHeight = 1080;
            if (one.bShowLog == true)
                DebugView.Out(string.Format("{0}x{1} => {2}x{3} S[{4}], C[{5}]]", one.camera.OrgWidth, one.camera.OrgHeight, one.Width, one.Height, one.camera.server.Name, one.camera.Name));

            if (nHeight / 4 >= one.Height)
                return 2;
            if (nHeight / 2 >= one.Height)
                return 1;

            return 0;
        }

        /// <summary>
        /// No Invoke is used, so this runs on whichever thread raises the event. Every frame is
        /// counted for the FPS figure first. In the first panel, frames of the e-map's camera go to
        /// the e-map, which after a camera change waits for a frame with FrameType 1, and frames of
        /// the single-camera form's camera go to that form, both even before Ready. The tile
        /// showing the camera then gets the frame unless the window is minimized or drawing is
        /// paused, in which case ReadyFrameType is cleared.
        /// </summary>
        void netCmd_Event_RecvVideoData(object sender, EventArgs e)
        {
            totalFps++;

            if (Program.mainWnd != null && Program.mainWnd.debugEnable.NoDecodingAll == true)
                return;

            NetVidEventArgs arg = (NetVidEventArgs)e;

            try
            {
                Camera camera = GetCameraBySockAndNo(arg.SockIdx, arg.CameraNo);
                if (camera == null)
                    return;

                if (Program.mainWnd != null && bDual == false)
                {
                    NVRClientMain pMainWnd = Program.mainWnd;
                    if (pMainWnd != null)
                    {
                        if (pMainWnd.emapCtrl.serverName != null && camera.server.Name == pMainWnd.emapCtrl.serverName && camera.No == pMainWnd.emapCtrl.cameraNo)
                        {
                            if (pMainWnd.emapCtrl.bChangedCamera == true && arg.FrameType != 1)
                                return;

                            pMainWnd.emapCtrl.bChangedCamera = false;
                            EMap.EMapCtrl.SendVideoData(arg.Codec, (uint)arg.Width, (uint)arg.Height, arg.Buffer, arg.Size);
                        }

                        LiveOneForm pLiveOneForm = pMainWnd.liveOneForm;
                        if (pLiveOneForm != null)
                        {
                            if (pLiveOneForm.ServerName == camera.server.Name && pLiveOneForm.CamNo == camera.No && pLiveOneForm.Ready)
                            {
                                if (pLiveOneForm.GetCamera() == null || pLiveOneForm.GetCamera() != camera)
                                    pLiveOneForm.SetInfo(camera);

                                pLiveOneForm.SetVideoData(arg.CameraNo, arg.Buffer, arg.Width, arg.Height, arg.Codec, arg.FrameType, arg.Size);
                            }
                        }
                    }
                }

                if (Ready == false)
                    return;

                if (liveList == null || liveList.Count == 0)
                    return;

                int tag = bDual ? camera.DisplayPos2nd : camera.DisplayPos;
                LiveOne one = FindLiveOneByTag(tag);
                if (tag != -1 && liveList.Count > tag && one != null)
                {
                    if (ParentFormMinimized == true || NoDrawCount > 0)
                    {
                        one.ReadyFrameType = false;
                        return;
                    }

                    if (selectedCameras != null && selectedCameras.Count > 0)
                    {
                        // The frame's camera number is zero-based, hence the comparison with No -
                        // 1.
                        if (arg.CameraNo == one.camera.No - 1 && one.Visible)
                        {
                            one.OnVideoDataSafe(arg.CameraNo, arg.Buffer, arg.Width, arg.Height, (byte)arg.Codec, arg.FrameType, arg.Size);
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
        /// Returns the first tile that has a camera and whose Tag equals the position; blank tiles
        /// are skipped, so a position without a camera yields null.
        /// </summary>
        LiveOne FindLiveOneByTag(int tag)
        {
            foreach (LiveOne l in liveList)
            {
                if (l.camera != null)
                {
                    if ((int)l.Tag == tag)
                    {
                        return l;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the server with this socket index in the main window's list and returns its camera
        /// whose No - 1 equals No, so No is zero-based. Holds the same lock Close takes while
        /// freeing tiles. Gives null with no main window, server or camera.
        /// </summary>
        Camera GetCameraBySockAndNo(int sockIdx, int No)
        {
            if (Program.mainWnd == null || Program.mainWnd.serverList == null)
                return null;

            lock (this)
            {
                foreach (var serv in Program.mainWnd.serverList)
                {
                    if (serv.SockIdx == sockIdx)
                    {
                        if (serv.cameras != null)
                        {
                            foreach (var cam in serv.cameras)
                            {
                                if (cam.No - 1 == No)
                                    return cam;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Assigns cameras to tiles and picks a layout. All tiles are first blanked (title "#n", no
        /// camera, Tag -1) and drawing is paused with NoDrawCount 1, even for a null or empty list.
        /// If the connection is missing or there are more cameras than MAX_LIVE_CH, nothing more
        /// happens and Ready keeps its value.
        /// </summary>
        public void SetCameras(List<Camera> cameras)
        {
            selectedCameras = cameras;
            if (liveList == null)
                return;

            setDisplayStatus(0); //"카메라를 선택하세요");
            this.NoDrawCount = 1; //clear - change resolution
            int d = 1;
            foreach (LiveOne l in liveList)
            {
                l.SetTitle(String.Format("  #{0}", d++));
                l.camera = null;
                l.SetRecType(0);
                l.clearTitleColor();
                l.Tag = -1;
                l.resetDZoom();
            }

            if (cameras == null)
                return;

            if (cameras.Count == 0 || liveList == null || liveList.Count == 0)
                return;

            if (netCmd == null)
            {
                DebugView.Out("NetCmd가 초기화 되지 않았습니다.");
                return;
            }

            if (selectedCameras.Count > MAX_LIVE_CH)
                return;

            bool[] usedPos = new bool[MAX_LIVE_CH];
            int mIdx = 0;
            for (int j = 0; j < cameras.Count; j++)
            {
                Camera camera = cameras[j];

                int No = bDual ? camera.DisplayPos2nd : camera.DisplayPos;

                // A camera with no position (or one beyond the tiles) leaves its tile blank, and
                // the tile gets a free position below.
                if (No == -1 || No >= MAX_LIVE_CH) //
                {
                    mIdx++;
                    continue;
                }

                // A camera takes the tile at its list index, so a camera without position leaves
                // that tile blank for the next loop.
                liveList[mIdx].Tag = No;
                liveList[mIdx].camera = camera;
                if (usedPos[No] == false)
                    usedPos[No] = true;
                mIdx++;
            }

            // Each blank tile takes the lowest position no earlier tile holds. Example: cameras at
            // positions 0 and 2 on tiles 0 and 1 leave tile 2 with position 1 and tile 3 with
            // position 3.
            for (int i = 0; i < liveList.Count; i++)
            {
                if (liveList[i].camera == null)
                {
                    for (int j = 0; j < usedPos.Length; j++)
                    {
                        if (usedPos[j] == false)
                        {
                            liveList[i].Tag = j;
                            usedPos[j] = true;
                            break;
                        }
                    }
                }
            }

            // The view mode is reset from viewForcameras when unset, smaller than the camera count
            // needs, or while the main window switches views; otherwise a larger mode stays. With
            // 5 cameras and viewMode 0, viewForcameras[4] is 6 and the mask becomes 0x3F, showing
            // positions 0 to 5.
            uint n_mask = 0;
            if (viewMode == 0)
            {
                viewMode = viewForcameras[cameras.Count - 1];
            }
            else if (viewMode < viewForcameras[cameras.Count - 1])
            {
                viewMode = viewForcameras[cameras.Count - 1];
            }
            else if (Program.mainWnd.IsSwitchingView)
            {
                viewMode = viewForcameras[cameras.Count - 1];
            }

            for (int i = 0; i < MAX_LIVE_CH; i++)
            {
                if (i >= viewMode)
                    break;

                n_mask |= (uint)(1 << i);
            }

            SetPosDisplayWnd(n_mask, viewMode);

            Ready = true;
        }

        /// <summary>
        /// Rebuilds this panel's channel mask on every server from the given cameras: the panel's
        /// own mask is cleared, then bit No - 1 is set for each camera with a display position.
        /// Each connected server is then sent its channel selection and a 1205 request, whose reply
        /// returns as command 1205 to NotifyScheduleType. servList is refreshed from the main
        /// window here.
        /// </summary>
        private void ServerChannelMask(List<Camera> cameras)
        {
            servList = Program.mainWnd.serverList;
            foreach (var server in servList)
            {
                if (bDual == false)
                    server.FirstMask = 0;
                else
                    server.SecondMask = 0;
            }

            foreach (Camera camera in cameras)
            {
                if (camera.server != null)
                {
                    NVRClient.Server.Server serv = camera.server;
                    int tag = bDual ? camera.DisplayPos2nd : camera.DisplayPos;
                    if (tag == -1)
                        continue;

                    if (bDual == false)
                        serv.FirstMask |= (uint)1 << camera.No - 1;
                    else
                        serv.SecondMask |= (uint)1 << camera.No - 1;
                }
            }

            foreach (var server in servList)
            {
                if (server.bConnected)
                {
                    netCmd.SendSelectChannel(server);
                    netCmd.Send_RelayCommand(server, "1205");
                }
            }
        }

        /// <summary>
        /// Timer handlers are attached here but the timers start only in ShowLive(true); the audio
        /// thread starts now and runs until Close. Embedded setups keep a black background, others
        /// turn dark gray.
        /// </summary>
        private void DisplayLive_Load(object sender, EventArgs e)
        {
            // The second panel made its tiles in its constructor.
            if (liveList.Count == 0)
                CreateLiveWnd();
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Interval = 1000;

            this.timer100ms.Tick += new EventHandler(timer100ms_Tick);
            this.timer100ms.Interval = 100;

            AudioStart();

            if (Program.mainWnd != null)
            {
                if (Program.mainWnd.setup.bEmbeddedType == true)
                {
                    this.BackColor = Color.Black;
                    return;
                }
            }
            this.BackColor = Color.DarkGray;
        }
        #region DisplayStatus
        delegate void SafesetDisplayStatus(int status);

        /// <summary>
        /// Only embedded setups change the label: 0 clears and hides it, 1 shows the DISPLAY_STATUS
        /// resource text, other values clear the text without hiding it. Calls from other threads
        /// are re-run on the UI thread.
        /// </summary>
        public void setDisplayStatus(int status)
        {
            if (this.InvokeRequired)
            {
                SafesetDisplayStatus d = new SafesetDisplayStatus(setDisplayStatus);
                this.Invoke(d, new object[] { status });
            }
            else
            {
                if (Program.mainWnd == null)
                    return;
                System.Resources.ResourceManager m_ResourceManager = Program.mainWnd.m_ResourceManager;

                if (Program.mainWnd != null)
                {
                    if (Program.mainWnd.setup.bEmbeddedType == true)
                    {
                        switch (status)
                        {
                            case 0:
                                {
                                    this.lbDisplayStatus.Text = "";
                                    this.lbDisplayStatus.Hide();
                                    break;
                                }
                            case 1:
                                {
                                    this.lbDisplayStatus.Text = m_ResourceManager.GetString("DISPLAY_STATUS");
                                    this.lbDisplayStatus.Show();
                                    break;
                                }
                            default:
                                {
                                    this.lbDisplayStatus.Text = "";
                                    break;
                                }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Gives each tile its 100 ms tick.
        /// </summary>
        void timer100ms_Tick(object sender, EventArgs e)
        {
            if (liveList != null)
            {
                foreach (LiveOne l in liveList)
                {
                    l.timer100ms_Tick();
                }
            }
        }

        /// <summary>
        /// Runs in this order: NoDrawCount countdown and, when it reaches zero, resumed drawing
        /// with fresh channel masks and transcoding types; each tile's one-second tick; the FPS
        /// report; a layout pass if the control was resized; schedule requests when an event asked
        /// for them; and, in the second panel, the delayed transcoding check.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (NoDrawCount > 0)
            {
                Console.WriteLine("NoDrawCount = {0}", NoDrawCount);
                if (--NoDrawCount == 0)
                {
                    foreach (LiveOne l in liveList)
                    {
                        l.SetNoDrawing(false);
                    }

                    int tag = 0;

                    // Masks are rebuilt from the cameras the last layout showed.
                    ServerChannelMask(viewCameras);

                    for (int i = 0; i < MAX_LIVE_CH; i++)
                    {
                        tag = (int)liveList[i].Tag;
                        if (tag != -1 && tag < rectList.Count)
                        {
                            if (liveList[i].camera != null)
                            {
                                // With AutoVideoSize off, the tile's stored type is resent
                                // unchanged.
                                if (AutoVideoSize)
                                {
                                    int val = GetTranscodingMode(liveList[i]);
                                    liveList[i].nTranscodingType = val;
                                }

                                netCmd.SendTranscodingType(liveList[i].camera.server, liveList[i].camera.No, liveList[i].nTranscodingType);
                            }
                        }
                    }
                }
            }

            if (liveList != null)
            {
                foreach (LiveOne l in liveList)
                {
                    l.timer1sec_Tick();
                }
            }
            // The count goes out as text such as "25 fps" in the sender argument, and is reset
            // only while someone listens.
            if (Event_TotalFPS != null)
            {
                Event_TotalFPS(totalFps.ToString() + " fps", e);
                totalFps = 0;
            }

            // Resize events only set a flag, so layout runs at most once per tick with the current
            // mask and view mode.
            if (bResizeWindow)
            {
                bResizeWindow = false;
                SetPosDisplayWnd(curMask, viewMode);
                DebugView.Out(string.Format(" DisplayLive Width,Height {0}x{1}", this.Width, this.Height));
            }

            if (bGetScheduleInfo)
            {
                bGetScheduleInfo = false;
                foreach (var serv in servList)
                {
                    netCmd.Send_RelayCommand(serv, "1205");
                }
            }

            // A type is sent only for tiles whose computed type changed and that have a camera;
            // masks are resent afterwards.
            if (bDual == true)
            {
                if (IsCheckTranscoding-- == 0)
                {
                    foreach (LiveOne l in liveList)
                    {
                        int nTranscodingMode = GetTranscodingMode(l);
                        if (nTranscodingMode != l.nTranscodingType && l.camera != null && AutoVideoSize)
                        {
                            l.nTranscodingType = nTranscodingMode;
                            netCmd.SendTranscodingType(l.camera.server, l.camera.No, l.nTranscodingType);
                            l.ReadyFrameType = false;
                        }
                    }

                    ServerChannelMask(viewCameras);
                }
            }
        }

        /// <summary>
        /// Repeated calls with the same value do nothing. Showing starts both timers and pauses
        /// drawing until the next tick; hiding stops them. Every tile's decoder is reset either
        /// way.
        /// </summary>
        public void ShowLive(bool enable)
        {
            if (showLive == enable)
                return;

            showLive = enable;

            if (showLive)
            {
                timer.Start();
                timer100ms.Start();
                this.NoDrawCount = 1;//need
            }
            else
            {
                if (this.timer != null)
                    this.timer.Stop();
                if (this.timer100ms != null)
                    this.timer100ms.Stop();
            }

            ResetDecoder();
        }

        /// <summary>
        /// Builds MAX_LIVE_CH hidden tiles with Tag equal to their index and wires their mouse,
        /// resize and option events to this panel. The second panel's decoder indices start at
        /// MAX_LIVE_CH, so with 32 tiles the panels use 0 to 31 and 32 to 63.
        /// </summary>
        void CreateLiveWnd()
        {
            try
            {
                for (int i = 0; i < MAX_LIVE_CH; i++)
                {
                    LiveOne one = new LiveOne();
                    one.Visible = false;
                    one.SetTitle("#" + (i + 1));
                    liveList.Add(one);
                    if (bDual)
                        one.DecoderIndex = i + MAX_LIVE_CH;
                    else
                        one.DecoderIndex = i;
                    one.Tag = i;
                    one.bAutoVideoSize = AutoVideoSize;

                    one.MouseDoubleClick += new MouseEventHandler(one_MouseDoubleClick);
                    one.MouseDown += new MouseEventHandler(one_MouseDown);
                    one.MouseUp += new MouseEventHandler(one_MouseUp);
                    one.MouseMove += new MouseEventHandler(one_MouseMove);
                    one.Resize += new EventHandler(one_Resize);
                    one.Event_AdjustDisplayRatio += new EventHandler(one_Event_AdjustDisplayRatio);
                    one.Event_FullScreen += new EventHandler(one_Event_FullScreen);
                    one.Event_TranscodingType += new EventHandler(one_Event_TranscodingType);
                    one.Event_NoDrawing += new EventHandler(one_Event_NoDrawing);
                    one.Event_NoDecoding += new EventHandler(one_Event_NoDecoding);
                    one.Event_AutoVideoSize += new EventHandler(one_Event_AutoVideoSize);

                    one.Event_MicEnable += new EventHandler(one_Event_MicEnable);

                    this.Controls.Add(one);
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Uses one two-way form kept on the main window, made anew when none exists, and points it
        /// at the camera of the tile that raised the event.
        /// </summary>
        void one_Event_MicEnable(object sender, EventArgs e)
        {
            twForm = Program.mainWnd.twForm;
            if (twForm == null)
            {
                Program.mainWnd.twForm = twForm = new TwowayForm();
                twForm.Disposed += new EventHandler(twForm_Disposed);
            }
            twForm.SetCamera(((LiveOne)sender).camera);
            twForm.Show();
        }

        /// <summary>
        /// Clears both references so the next microphone request makes a new form.
        /// </summary>
        void twForm_Disposed(object sender, EventArgs e)
        {
            Program.mainWnd.twForm = null;
            twForm = null;
        }

        /// <summary>
        /// The tile passes the new setting as the sender; it is saved to the last-screen settings
        /// and copied to every tile, so a change on one tile applies to all.
        /// </summary>
        void one_Event_AutoVideoSize(object sender, EventArgs e)
        {
            AutoVideoSize = (bool)sender;
            try
            {
                if (Program.mainWnd != null)
                {
                    if (Program.mainWnd.setup != null)
                    {
                        Program.mainWnd.setup.lastScreen.AutoVideoSize = AutoVideoSize;
                        Program.mainWnd.SaveLastScreen();
                    }
                }

                foreach (LiveOne l in liveList)
                {
                    l.SetAutoVideoSize((bool)sender);
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same propagation to the tiles without saving the setting.
        /// </summary>
        public void SetAutoVideoSize(bool bEnable)
        {
            AutoVideoSize = bEnable;
            foreach (LiveOne l in liveList)
            {
                l.SetAutoVideoSize(AutoVideoSize);
            }
        }

        /// <summary>
        /// Tile option events carry their value as the sender and are applied to every tile.
        /// </summary>
        void one_Event_NoDecoding(object sender, EventArgs e)
        {
            foreach (LiveOne l in liveList)
            {
                l.SetNoDecoding((bool)sender);
            }
        }

        void one_Event_NoDrawing(object sender, EventArgs e)
        {
            foreach (LiveOne l in liveList)
            {
                l.SetNoDrawing((bool)sender);
            }
        }

        /// <summary>
        /// A type chosen on one tile is applied to every tile and sent for each one with a camera
        /// through the main window's connection, with drawing stopped on the tiles while streams
        /// change.
        /// </summary>
        void one_Event_TranscodingType(object sender, EventArgs e)
        {
            try
            {
                foreach (LiveOne l in liveList)
                {
                    l.nTranscodingType = (int)sender;
                    l.NoDraw = true;
                    if (l.camera != null)
                        Program.mainWnd.netCmd.SendTranscodingType(l.camera.server, l.camera.No, l.nTranscodingType);
                }
                this.NoDrawCount = 1; // 해상도 변경: 다음 틱에 그리기 재개
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// The flag in the sender goes to every tile and then to Event_FullScreen listeners.
        /// </summary>
        void one_Event_FullScreen(object sender, EventArgs e)
        {
            foreach (LiveOne l in liveList)
            {
                l.SetFullScreenStatus((bool)sender);
            }

            if (Event_FullScreen != null)
            {
                Event_FullScreen(sender, e);
            }
        }

        public void SetFullScreenStatus(bool bEnable)
        {
            foreach (LiveOne l in liveList)
            {
                l.SetFullScreenStatus(bEnable);
            }
        }

        void one_Event_AdjustDisplayRatio(object sender, EventArgs e)
        {
            bool keepAR = (bool)sender;
            foreach (LiveOne l in liveList)
            {
                l.SetDisplayRatio(keepAR);
            }
        }

        /// <summary>
        /// Only arms the delayed transcoding check of the second panel.
        /// </summary>
        void one_Resize(object sender, EventArgs e)
        {
            LiveOne one = (LiveOne)sender;
            if (one == null || netCmd == null)
            {
                DebugView.Out("Error return : Not ready one or netCmd");
                return;
            }

            IsCheckTranscoding = 2;
        }

        void one_MouseMove(object sender, MouseEventArgs e)
        {
            LiveOne one = (LiveOne)sender;
            if (one == null || one.camera == null)
                return;

            DebugView.Out(string.Format(one.camera.Name + " MouseMove! Pos({0},{1})->NewPos({2},{3})", e.X, e.Y, one.Location.X + e.X, one.Location.Y + e.Y));

        }
        /// <summary>
        /// Mouse coordinates are relative to the pressed tile, so adding its location gives a point
        /// in this control, which GetRectPos maps to the tile under it. Releasing on another
        /// visible tile swaps the two; the same tile or empty space does nothing, and tiles without
        /// a camera cannot be dragged.
        /// </summary>
        void one_MouseUp(object sender, MouseEventArgs e)
        {
            LiveOne one = (LiveOne)sender;
            if (one.camera == null)
                return;
            int newX = e.X + one.Location.X;
            int newY = e.Y + one.Location.Y;
            LiveOne liveOne = GetRectPos(newX, newY);
            if (liveOne == null)
                return;
            if (liveOne == null || one == liveOne)
                return;

            SwapChannelPos(one, liveOne);
        }

        /// <summary>
        /// Pressing a tile with a camera highlights it, routes its audio to PlayAudio and tells
        /// listeners which camera was chosen.
        /// </summary>
        void one_MouseDown(object sender, MouseEventArgs e)
        {
            LiveOne one = (LiveOne)sender;
            if (one.camera == null)
                return;
            DebugView.Out(string.Format(one.camera.Name + " MouseDown! Pos({0},{1})->NewPos({2},{3})", e.X, e.Y, one.Location.X + e.X, one.Location.Y + e.Y));

            SetFocusCamera(one);
            FocusedCamera = one;

            if (Event_FocusCamera != null)
            {
                Event_FocusCamera(one.camera, e);
            }
        }
        /// <summary>
        /// Highlights exactly this tile and makes it the audio source.
        /// </summary>
        private void SetFocusCamera(LiveOne one)
        {
            FocusedCamera = one;
            for (int j = 0; j < liveList.Count; j++)
            {
                if (liveList[j].Equals(one) == true)
                    liveList[j].SetFocusCamera(true);
                else
                    liveList[j].SetFocusCamera(false);
            }
        }

        /// <summary>
        /// Highlights tiles showing the given camera without changing FocusedCamera, so audio
        /// routing stays as it was.
        /// </summary>
        public void SetFocusCamera(Camera c)
        {
            for (int j = 0; j < liveList.Count; j++)
            {
                if (liveList[j].camera != null && liveList[j].camera.Equals(c) == true)
                    liveList[j].SetFocusCamera(true);
                else
                    liveList[j].SetFocusCamera(false);
            }
        }

        /// <summary>
        /// The first double-click saves the current mask and mode, then shows only the clicked tile
        /// in view mode 1 with its Tag bit set, position 5 giving 0x20; the next double-click
        /// restores the saved layout. bFocusCamera is set after SetPosDisplayWnd because that
        /// method clears it.
        /// </summary>
        void one_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            LiveOne one = (LiveOne)sender;
            int block = 0;

            if (bFocusCamera)
            {
                SetPosDisplayWnd(postMask, postViewMode);
                return;
            }

            for (int i = 0; i < liveList.Count; i++)
            {
                if (liveList[i].Equals(one) == true)
                {
                    liveList[i].Show();
                }
                else
                {
                    liveList[i].Hide();
                }
            }
            postMask = curMask;
            postViewMode = this.viewMode;

            block += (1 << (int)one.Tag);
            SetPosDisplayWnd((uint)block, 1);

            bFocusCamera = true;
        }

        /// <summary>
        /// Shows tiles whose position bit is set in mask and hides the rest, records shown cameras
        /// in viewCameras, then lays out and informs the servers. View mode 1 stretches the last
        /// shown tile over the control; larger modes take rectangles from the layout tables.
        /// </summary>
        void SetPosDisplayWnd(uint mask, int viewMode)
        {
            viewCameras.Clear();

            int lastShowPos = -1;  //last show pos
            int w = this.Width;
            int h = this.Height;

            this.viewMode = viewMode;
            this.curMask = mask;

            if (liveList == null || liveList.Count == 0)
                return;

            int tag = -1;
            for (int i = 0; i < MAX_LIVE_CH; i++)
            {
                // Tag is an object; parsing its text gives the int position.
                tag = Int32.Parse(liveList[i].Tag.ToString());
                if (tag != -1)
                {
                    if (((mask >> tag) & 1) == 1)
                    {
                        liveList[i].Show();
                        if (liveList[i].camera != null)
                        {
                            viewCameras.Add(liveList[i].camera);
                            liveList[i].camera.Show = true;
                        }
                        lastShowPos = i;
                    }
                    else
                    {
                        liveList[i].Hide();
                        if (liveList[i].camera != null)
                            liveList[i].camera.Show = false;
                    }
                    liveList[i].SetViewMode(viewMode);
                }
            }

            int nRows;
            switch (viewMode)
            {
                case 1:
                    {
                        if (lastShowPos != -1)
                        {
                            liveList[lastShowPos].Location = new Point(0, 0);
                            liveList[lastShowPos].Width = w - 1;
                            liveList[lastShowPos].Height = h - 1;

                            // In single view every server's mask is cleared and only the shown
                            // camera's server gets that camera's bit, then each server is sent its
                            // selection.
                            foreach (var server in Program.mainWnd.serverList)
                            {
                                if (bDual == false)
                                    server.FirstMask = 0;
                                else
                                    server.SecondMask = 0;

                                if (liveList[lastShowPos].camera != null && server.Equals(liveList[lastShowPos].camera.server))
                                {
                                    if (bDual == false)
                                        server.FirstMask = (uint)1 << (liveList[lastShowPos].camera.No - 1);
                                    else
                                        server.SecondMask = (uint)1 << (liveList[lastShowPos].camera.No - 1);
                                }
                                netCmd.SendSelectChannel(server);
                                if (AutoVideoSize)
                                {
                                    int val = GetTranscodingMode(liveList[lastShowPos]);
                                    liveList[lastShowPos].nTranscodingType = val;
                                    
                                    if (liveList[lastShowPos] != null && liveList[lastShowPos].camera != null)
                                        netCmd.SendTranscodingType(liveList[lastShowPos].camera.server, liveList[lastShowPos].camera.No, val);
                                }
                            }
                        }
                    }
                    break;
                case 4: // 2 by 2
                    nRows = 2;
                    int nColumns = 2;
                    generateRect(viewMode, nRows, nColumns, view4Layout);
                    break;
                case 6: // 2 by 3
                    nRows = 2;
                    nColumns = 3;
                    generateRect(viewMode, nRows, nColumns, view6Layout);
                    break;
                case 8:
                    nRows = 4;
                    nColumns = 4;
                    generateRect(viewMode, nRows, nColumns, view8Layout);
                    break;
                case 9:
                    nRows = 3;
                    nColumns = 3;
                    generateRect(viewMode, nRows, nColumns, view9Layout);

                    break;
                case 10:
                    nRows = 4;
                    nColumns = 4;
                    generateRect(viewMode, nRows, nColumns, view10Layout);

                    break;
                case 12:
                    nRows = 3;
                    nColumns = 4;
                    generateRect(viewMode, nRows, nColumns, view12Layout);

                    break;

                case 16: // 4 by 4
                    nRows = 4;
                    nColumns = 4;
                    generateRect(viewMode, nRows, nColumns, view16Layout);
                    break;
                case 25: // 5 by 5
                    nRows = 5;
                    nColumns = 5;
                    generateRect(viewMode, nRows, nColumns, view25Layout);
                    break;
                case 32: // 6 by 6
                    nRows = 6;
                    nColumns = 6;
                    generateRect(viewMode, nRows, nColumns, view33Layout);
                    break;
                default:
                    break;
            }

            // The control is hidden while tiles move so it is not drawn half laid out; each tile
            // with a position takes that position's rectangle.
            if (viewMode > 1)
            {
                this.Hide();

                for (int i = 0; i < MAX_LIVE_CH; i++)
                {
                    tag = (int)liveList[i].Tag;
                    if (tag != -1)
                    {
                        liveList[i].Location = rectList[tag % rectList.Count].Location;
                        liveList[i].Width = rectList[tag % rectList.Count].Width;
                        liveList[i].Height = rectList[tag % rectList.Count].Height;
                    }
                }

                this.Show();

                // Masks come from the cameras just shown; each placed tile then has its
                // transcoding type sent and ReadyFrameType cleared.
                ServerChannelMask(viewCameras);
                for (int i = 0; i < MAX_LIVE_CH; i++)
                {
                    tag = (int)liveList[i].Tag;
                    if (tag != -1 && tag < rectList.Count)
                    {
                        if (liveList[i].camera != null)
                        {
                            if (AutoVideoSize)
                            {
                                int val = GetTranscodingMode(liveList[i]);

                                liveList[i].nTranscodingType = val;
                            }

                            netCmd.SendTranscodingType(liveList[i].camera.server, liveList[i].camera.No, liveList[i].nTranscodingType);
                            liveList[i].ReadyFrameType = false;
                        }
                    }
                }
            }
            else if (viewMode == 1)
            {
                ServerChannelMask(viewCameras);
            }

            // Any relayout ends the single-tile state of a double-click.
            bFocusCamera = false;
        }

        /// <summary>
        /// Resends each placed tile's transcoding type, recomputed when AutoVideoSize is on,
        /// without changing the layout.
        /// </summary>
        public void SendTransCodingTypeForRestoreWindow()
        {
            int tag = -1;
            for (int i = 0; i < MAX_LIVE_CH; i++)
            {
                tag = (int)liveList[i].Tag;
                if (tag != -1 && tag < rectList.Count)
                {
                    if (liveList[i].camera != null)
                    {
                        if (AutoVideoSize)
                        {
                            int val = GetTranscodingMode(liveList[i]);

                            liveList[i].nTranscodingType = val;
                        }

                        netCmd.SendTranscodingType(liveList[i].camera.server, liveList[i].camera.No, liveList[i].nTranscodingType);
                        liveList[i].ReadyFrameType = false;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the control into col by row equal cells with integer division and builds the
        /// first rects rectangles from the table rows, each one pixel short in width and height.
        /// Example: a 548x449 control in 8-view gives 137x112 cells, so row {0,0,3,3} becomes
        /// (0,0,410,335).
        /// </summary>
        void generateRect(int rects, int row, int col, int[,] rc)
        {
            rectList.Clear();
            int w = this.Width / col;
            int h = this.Height / row;

            for (int i = 0; i < rects; i++)
            {
                Rectangle r = new Rectangle((rc[i, 0] * w), (rc[i, 1] * h), (rc[i, 2] * w) - 1, (rc[i, 3] * h) - 1);
                rectList.Add(r);
            }
            return;
        }

        /// <summary>
        /// Layout itself waits for the next one-second tick.
        /// </summary>
        private void DisplayLive_Resize(object sender, EventArgs e)
        {
            if (liveList == null || liveList.Count == 0)
                return;

            this.bResizeWindow = true;
        }

        /// <summary>
        /// Stops the timers, frees each tile under the lock GetCameraBySockAndNo also takes, clears
        /// the lists, stops the audio thread and closes any two-way form. Only the second panel
        /// detaches its network handlers, with the same AddEventPublishing steps as SetNetCmd.
        /// </summary>
        public void Close()
        {
            this.ShowLive(false);
            lock (this)
            {
                if (liveList != null)
                {
                    foreach (LiveOne l in liveList)
                    {
                        l.Free();
                    }
                }
            }
            liveList.Clear();
            rectList.Clear();
            AudioWaitForStop();

            if (twForm != null)
            {
                Program.mainWnd.twForm.Close();
                Program.mainWnd.twForm = null;
                twForm = null;
            }

            if (bDual == true)
            {
                netCmd.AddEventPublishing = true;
                Application.DoEvents();
                Thread.Sleep(10);
                Application.DoEvents();

                DebugView.Out("before remove Event...");
                this.netCmd.Event_ReceivedData -= new EventHandler(netCmd_Event_ReceivedData);
                this.netCmd.Event_RecvAudioData -= new EventHandler(netCmd_Event_RecvAudioData);
                this.netCmd.Event_RecvVideoData -= new EventHandler(netCmd_Event_RecvVideoData);
                DebugView.Out("after remove Event...");

                netCmd.AddEventPublishing = false;
            }
        }

        /// <summary>
        /// Relayout happens only when mode or mask differ from the current ones.
        /// </summary>
        public void SetViewMode(uint mask, int viewMode)
        {
            if (this.viewMode != viewMode || curMask != mask)
            {
                this.SetPosDisplayWnd(mask, viewMode);
            }
        }

        public void ResetDecoder()
        {
            if (liveList == null || liveList.Count == 0)
                return;

            foreach (LiveOne l in liveList)
            {
                l.ResetDecoder(false);
                l.ResetDraw(false);
            }
        }

        /// <summary>
        /// Returns the first visible tile with a position whose bounds contain the point;
        /// Rectangle.Contains leaves out the right and bottom edges.
        /// </summary>
        public LiveOne GetRectPos(int x, int y)
        {
            Point pt = new Point(x, y);
            for (int i = 0; i < MAX_LIVE_CH; i++)
            {
                if ((int)liveList[i].Tag != -1 && liveList[i].Visible == true)
                {
                    Size sz = new Size(liveList[i].Width, liveList[i].Height);
                    Rectangle r = new Rectangle(liveList[i].Location, sz);
                    if (r.Contains(pt) == true)
                    {
                        return liveList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Exchanges location, size and Tag of two tiles and writes each one's new position into
        /// its camera's DisplayPos or DisplayPos2nd, so a later SetCameras places them the same
        /// way. Listeners get a SwapEventArgs as the sender.
        /// </summary>
        public void SwapChannelPos(LiveOne org1, LiveOne new1)
        {
            Point location = org1.Location;
            int width = org1.Width;
            int height = org1.Height;
            int tag = (int)org1.Tag;
            org1.Location = new1.Location;
            org1.Width = new1.Width;
            org1.Height = new1.Height;
            org1.Tag = new1.Tag;

            if (org1.camera != null)
            {
                if (bDual == false)
                    org1.camera.DisplayPos = (int)new1.Tag;
                else
                    org1.camera.DisplayPos2nd = (int)new1.Tag;
            }

            new1.Location = location;
            new1.Width = width;
            new1.Height = height;
            new1.Tag = tag;

            if (new1.camera != null)
            {
                if (bDual == false)
                    new1.camera.DisplayPos = tag;
                else
                    new1.camera.DisplayPos2nd = tag;
            }

            new1.Invalidate();

            SwapEventArgs swapArg = new SwapEventArgs();
            swapArg.orgOne = org1;
            swapArg.newOne = new1;
            if (Event_SwapChannelPos != null)
            {
                Event_SwapChannelPos(swapArg, new EventArgs());
            }
        }

        /// <summary>
        /// Each call replaces _audioEvents, while the thread is started only once.
        /// </summary>
        public void AudioStart()
        {
            _audioEvents = new SyncEvents();
            if (thread == null)
            {
                thread = new Thread(AudioThread);
                thread.Start();
            }
        }

        /// <summary>
        /// AudioStart must have run first; the exit signal is set and the thread joined before the
        /// reference is dropped.
        /// </summary>
        public void AudioWaitForStop()
        {
            _audioEvents.ExitThreadEvent.Set();
            if (thread != null)
            {
                thread.Join();
                thread = null;
            }
        }

        /// <summary>
        /// Waits up to 5 ms per round for the exit signal, then checks for a ready batch without
        /// waiting. The buffer is pinned so AUDIO.Play gets a pointer to its first byte and the
        /// batch length.
        /// </summary>
        public unsafe void AudioThread()
        {
            try
            {
                while (_audioEvents.ExitThreadEvent.WaitOne(5) != true)
                {
                    if (_audioEvents.InputEvent.WaitOne(0))
                    {
                        lock (AudioPlayBuffer)
                        {
                            fixed (byte* pSrcBytes = &AudioPlayBuffer[0])
                            {
                                AUDIO.Play(pSrcBytes, AudioPlayBufferOffset);
                                AudioPlayBufferOffset = 0;
                            }
                            _audioEvents.InputEvent.Reset();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                DebugView.Out(string.Format("AudioThread....End...", Environment.NewLine));
            }
        }

        /// <summary>
        /// In embedded setups a right click raises Event_FullScreen with false as the sender.
        /// </summary>
        private void DisplayLive_MouseUp(object sender, MouseEventArgs e)
        {
            DebugView.Out("DisplayLive_MouseUp....." + e.Button.ToString() + " " + e.Clicks.ToString());
            if (e.Button == MouseButtons.Right)
            {
                if(Program.mainWnd.setup.bEmbeddedType && Event_FullScreen != null)
                    Event_FullScreen(false, e);
            }
        }

        /// <summary>
        /// Same right-click handling for the status label, which covers part of the panel.
        /// </summary>
        private void lbDisplayStatus_MouseUp(object sender, MouseEventArgs e)
        {
            DebugView.Out("lbDisplayStatus_MouseUp....." + e.Button.ToString() + " " + e.Clicks.ToString());
            if (e.Button == MouseButtons.Right)
            {
                if (Program.mainWnd.setup.bEmbeddedType && Event_FullScreen != null)
                    Event_FullScreen(false, e);
            }
        }
    }
}
