using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace InstantPlay
{
    public enum D3DFORMAT { HW, SW }

    /// <summary>
    /// The video view of one camera's recordings. In local mode it reads the frames from the
    /// recorder's store through NvrFS: FS_ReadData shows the frame recorded at (or first after) a
    /// time and FS_ReadNextData the one after it. In remote mode the frames come from the recorder
    /// through NetCmd's Event_RecvRecordData. Every frame goes through ShowFrame, which raises
    /// Event_ReadDataTime with its time (a boxed DateTime) as sender on the UI thread. The picture
    /// is drawn scaled to the view with the title at its top left.
    ///
    /// StartPlay(true) plays from SeekDT forward, or backward when BackPlay is set, on a thread of
    /// its own, reading on from BaseDT. Each frame is shown after the time between it and the
    /// frame before, at the speed PBInterval gives: 33 ms is the recorder's normal frame interval,
    /// so PBInterval 33 plays in real time, 15 about twice as fast and 400 twelve times slower.
    /// With bOnlyIntra only intra frames are read, and one is shown every PBInterval ms for each
    /// second of recording. A gap in the recording is played as one second.
    /// While SaveAvi is set, every frame shown is also written to an AVI file in AviSaveDir.
    /// </summary>
    public class SearchOne : UserControl
    {
        const int MAX_FRAME_SIZE = 4 * 1024 * 1024;
        const int HEADER_SIZE = 128;

        InstantPlayer.Camera camera;
        char[] camNo;
        string strTitle = "";
        Bitmap picture;
        Bitmap stillImage;
        bool bNoVideo = true;
        volatile bool bNewFrame = false;
        byte[] frameBuffer = new byte[MAX_FRAME_SIZE];
        byte[] frameHeader = new byte[HEADER_SIZE];
        NetCmd netCmd;
        InstantPlayer.NetFS.NetFS netFS;

        Thread playThread;
        volatile bool bStop = true;
        volatile int playGen = 0;
        ManualResetEvent stopEvent = new ManualResetEvent(false);
        AutoResetEvent receiveEvent = new AutoResetEvent(false);
        NetCmdEventArgs received;
        Stopwatch shownWatch = new Stopwatch();
        DateTime baseDT;
        volatile bool bResync = false;
        object aviLock = new object();
        AviWriter aviWriter;
        bool saveAvi = false;

        public event EventHandler Event_ReadDataTime;
        /// <summary>
        /// Raised when an AVI export ends, with the file's path as sender.
        /// </summary>
        public event EventHandler Event_AVIBackupDone;

        public SearchOne()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        public D3DFORMAT D3D { get; set; }
        /// <summary>
        /// Time of the frame shown last, or of the last seek.
        /// </summary>
        public DateTime SeekDT { get; private set; }
        public bool BackPlay { get; set; }
        public bool bDualDecoding { get; set; }
        public string strPlaySpeed { get; set; } = "x1";
        public int SaveFrameRate { get; set; } = 1;
        public string AviSaveDir { get; set; }

        public int PBInterval { get; set; } = 33;
        public bool bOnlyIntra { get; set; }

        /// <summary>
        /// The recording time playback reads on from. Setting it while playing makes the play
        /// thread drop the frame it waits for and read again from there (MainForm does so when no
        /// frame came for a second).
        /// </summary>
        public DateTime BaseDT
        {
            get { return baseDT; }
            set
            {
                baseDT = value;
                bResync = true;
                receiveEvent.Set();
            }
        }

        /// <summary>
        /// Starts or ends the AVI export. The file is made at the first frame shown; ending the
        /// export closes it and raises Event_AVIBackupDone.
        /// </summary>
        public bool SaveAvi
        {
            get { return saveAvi; }
            set
            {
                string fileName = null;
                lock (aviLock)
                {
                    saveAvi = value;
                    if (!value && aviWriter != null)
                    {
                        aviWriter.Close();
                        fileName = aviWriter.FileName;
                        aviWriter = null;
                    }
                }
                if (fileName != null && Event_AVIBackupDone != null)
                    Event_AVIBackupDone(fileName, EventArgs.Empty);
            }
        }

        public string CameraName
        {
            get { return camera != null ? camera.Name : null; }
        }

        /// <summary>
        /// The camera whose recordings are read; the title follows it.
        /// </summary>
        public void SetCamera(InstantPlayer.Camera cam)
        {
            camera = cam;
            camNo = cam != null ? cam.No.ToString("00").ToCharArray() : null;
            if (cam != null)
                SetTitle(cam.Name + "-" + cam.Ip);
        }

        public void SetTitle(string title)
        {
            strTitle = title;
            Invalidate();
        }

        public void SetNetCmd(NetCmd cmd, InstantPlayer.NetFS.NetFS fs)
        {
            netCmd = cmd;
            netFS = fs;
            if (netCmd != null)
                netCmd.Event_RecvRecordData += new EventHandler(netCmd_Event_RecvRecordData);
        }

        /// <summary>
        /// A recorded frame from the recorder: while playing it is the frame the play thread
        /// waits for, otherwise the answer to a seek or a next-frame request, shown at once.
        /// </summary>
        void netCmd_Event_RecvRecordData(object sender, EventArgs e)
        {
            NetCmdEventArgs args = (NetCmdEventArgs)e;
            if (camera == null || args.CameraNo != camera.No)
                return;
            if (IsPlay())
            {
                lock (receiveEvent)
                    received = args;
                receiveEvent.Set();
            }
            else
                ShowFrame(args.Header, args.Buffer, args.Size);
        }

        /// <summary>
        /// Drops the picture and shows "No Video".
        /// </summary>
        public void NoVideoDraw()
        {
            SetPicture(null);
            bNoVideo = true;
            Invalidate();
        }

        /// <summary>
        /// Drops the picture and leaves the view black until the next frame.
        /// </summary>
        public void ClearBackGround()
        {
            SetPicture(null);
            bNoVideo = false;
            Invalidate();
        }

        public bool IsPlay()
        {
            return playThread != null && !bStop;
        }

        /// <summary>
        /// true starts playing from SeekDT in the BackPlay direction (a running play restarts);
        /// false tells the play thread to end, without waiting for it (WaitForStop waits).
        /// </summary>
        public void StartPlay(bool bPlay)
        {
            bStop = true;
            playGen++;
            stopEvent.Set();
            if (!bPlay)
                return;
            WaitForStop();
            if (camera == null)
                return;
            bStop = false;
            stopEvent.Reset();
            BaseDT = SeekDT;
            playThread = new Thread(new ThreadStart(PlayThread));
            playThread.IsBackground = true;
            playThread.Name = "SearchOne play";
            playThread.Start();
        }

        public void WaitForStop()
        {
            Thread t = playThread;
            if (t != null && t != Thread.CurrentThread)
            {
                bStop = true;
                stopEvent.Set();
                t.Join();
            }
            playThread = null;
        }

        /// <summary>
        /// Ends the play thread's wait for a frame from the recorder (on a media error).
        /// </summary>
        public void SetReceiveDataEvent()
        {
            receiveEvent.Set();
        }

        /// <summary>
        /// Milliseconds to wait between the frame shown at 'last' and the one at t.
        /// </summary>
        double Delay(DateTime t, DateTime last)
        {
            double rate = (bOnlyIntra ? 1000.0 : 33.0) / Math.Max(1, PBInterval);
            return Math.Min(Math.Abs((t - last).TotalMilliseconds), 1000) / rate;
        }

        void PlayThread()
        {
            int dir = BackPlay ? -1 : 1;
            DateTime last = SeekDT;
            byte[] data = new byte[MAX_FRAME_SIZE];
            byte[] hdr = new byte[HEADER_SIZE];
            bool bPending = false;
            try
            {
                shownWatch.Restart();
                while (!bStop)
                {
                    if (bResync)
                    {
                        bResync = false;
                        last = BaseDT;
                        if (netFS == null && camNo != null)
                            ReadAt(last, data, hdr);
                    }
                    int len = data.Length;
                    if (!ReadFrame(dir, last, ref data, ref hdr, ref len))
                    {
                        // Nothing there yet (the end of the recording): try again shortly.
                        stopEvent.WaitOne(200);
                        continue;
                    }
                    bPending = true;
                    DateTime t = FrameTime(hdr);
                    double wait;
                    while (!bStop && !bResync && (wait = Delay(t, last) - shownWatch.Elapsed.TotalMilliseconds) > 0)
                        stopEvent.WaitOne((int)Math.Ceiling(Math.Min(wait, 50)));
                    if (bStop)
                        break;
                    if (bResync)
                        continue;
                    ShowFrame(hdr, data, len);
                    shownWatch.Restart();
                    bPending = false;
                    last = t;
                }
                // A frame read but not shown: the store's read position goes back to the one shown.
                if (bPending && netFS == null && camNo != null)
                    ReadAt(SeekDT, data, hdr);
            }
            catch (Exception ex)
            {
                NVRSearch.DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// The next frame in direction dir after the one at 'last': locally from the store's read
        /// position, remotely by asking the recorder and waiting for its answer.
        /// </summary>
        bool ReadFrame(int dir, DateTime last, ref byte[] data, ref byte[] hdr, ref int len)
        {
            if (netFS == null)
                return camNo != null && (len = ReadStep(dir, bOnlyIntra, data, hdr)) >= 0;
            lock (receiveEvent)
                received = null;
            receiveEvent.Reset();
            if (dir > 0)
                netFS.RequestNextData(camera.No, last);
            else
                netFS.RequestPrevData(camera.No, last);
            WaitHandle.WaitAny(new WaitHandle[] { receiveEvent, stopEvent }, 2000);
            lock (receiveEvent)
            {
                if (received == null || received.Header == null)
                    return false;
                hdr = received.Header;
                data = received.Buffer;
                len = received.Size;
            }
            return true;
        }

        public void DoStillImage(bool bPrint)
        {
            lock (this)
            {
                if (picture == null)
                    return;
                stillImage = new Bitmap(picture);
            }
            try
            {
                if (!bPrint)
                {
                    using (SaveFileDialog dlg = new SaveFileDialog())
                    {
                        dlg.Filter = "JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp";
                        dlg.FileName = string.Format("CH{0:00}_{1:yyyyMMdd_HHmmss}.jpg", camera != null ? camera.No : 0, SeekDT);
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                            stillImage.Save(dlg.FileName, dlg.FilterIndex == 2 ? ImageFormat.Bmp : ImageFormat.Jpeg);
                    }
                }
                else
                {
                    using (PrintDocument doc = new PrintDocument())
                    using (PrintDialog dlg = new PrintDialog())
                    {
                        doc.DocumentName = strTitle;
                        doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
                        dlg.Document = doc;
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            try
                            {
                                doc.Print();
                            }
                            catch (InvalidPrinterException ex)
                            {
                                // No printer (the dialog lets OK through without one).
                                MessageBox.Show(this, ex.Message, doc.DocumentName);
                            }
                        }
                    }
                }
            }
            finally
            {
                stillImage.Dispose();
                stillImage = null;
            }
        }

        /// <summary>
        /// The still picture as large as the margins allow, keeping its shape, with the title and
        /// time under it.
        /// </summary>
        void doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle area = e.MarginBounds;
            float scale = Math.Min((float)area.Width / stillImage.Width, (float)(area.Height - 40) / stillImage.Height);
            int w = (int)(stillImage.Width * scale);
            int h = (int)(stillImage.Height * scale);
            e.Graphics.DrawImage(stillImage, area.Left, area.Top, w, h);
            e.Graphics.DrawString(strTitle + "  " + SeekDT.ToString("yyyy-MM-dd HH:mm:ss"), Font, Brushes.Black, area.Left, area.Top + h + 10);
            e.HasMorePages = false;
        }

        /// <summary>
        /// The view's bottom edge moved: redraw at the new size.
        /// </summary>
        public void scrollSizeUpdate(int nBottom)
        {
            Invalidate();
        }

        /// <summary>
        /// Repaints when a frame has come in since the last tick.
        /// </summary>
        public void timer_100ms_Tick()
        {
            if (bNewFrame)
            {
                bNewFrame = false;
                Invalidate();
            }
        }

        /// <summary>
        /// Shows the frame recorded at dt, or the first one after it on that day. Without one the
        /// view shows "No Video".
        /// </summary>
        public void FS_ReadData(DateTime dt)
        {
            WaitForStop();
            SeekDT = dt;
            if (camNo == null)
                return;
            int len = ReadAt(dt, frameBuffer, frameHeader);
            if (len < 0)
            {
                NoVideoDraw();
                return;
            }
            ShowFrame(frameHeader, frameBuffer, len);
        }

        /// <summary>
        /// Shows the frame after the one shown last.
        /// </summary>
        public void FS_ReadNextData()
        {
            WaitForStop();
            if (camNo == null)
                return;
            int len = ReadStep(1, false, frameBuffer, frameHeader);
            if (len < 0)
                return;
            ShowFrame(frameHeader, frameBuffer, len);
        }

        /// <summary>
        /// Shows a JPEG frame with its header (hdr, 52 bytes) and raises Event_ReadDataTime with
        /// the frame's local time on the UI thread; during an AVI export the frame is also written
        /// to the file. May be called from any thread.
        /// </summary>
        public void ShowFrame(byte[] hdr, byte[] data, int len)
        {
            DateTime frameTime = FrameTime(hdr);
            Bitmap bmp;
            using (MemoryStream ms = new MemoryStream(data, 0, len))
            using (Image img = Image.FromStream(ms))
            {
                bmp = new Bitmap(img);
            }
            SetPicture(bmp);
            bNoVideo = false;
            SeekDT = frameTime;
            bNewFrame = true;
            WriteAviFrame(data, len, bmp.Width, bmp.Height, frameTime);

            int gen = playGen;
            if (InvokeRequired)
                BeginInvoke(new RaiseReadDataTimeSafe(RaiseReadDataTime), new object[] { frameTime, gen });
            else
            {
                Invalidate();
                RaiseReadDataTime(frameTime, gen);
            }
        }

        delegate void RaiseReadDataTimeSafe(DateTime frameTime, int gen);

        /// <summary>
        /// A frame of a play that has since stopped or restarted is no longer announced.
        /// </summary>
        void RaiseReadDataTime(DateTime frameTime, int gen)
        {
            if (gen != playGen)
                return;
            if (Event_ReadDataTime != null)
                Event_ReadDataTime(frameTime, EventArgs.Empty);
        }

        void WriteAviFrame(byte[] data, int len, int width, int height, DateTime frameTime)
        {
            lock (aviLock)
            {
                if (!saveAvi)
                    return;
                if (aviWriter == null)
                {
                    string fileName = Path.Combine(AviSaveDir, string.Format("CH{0:00}_{1:yyyyMMdd_HHmmss}.avi", camera != null ? camera.No : 0, frameTime));
                    aviWriter = new AviWriter(fileName, SaveFrameRate, width, height);
                }
                aviWriter.AddFrame(data, len);
            }
        }

        /// <summary>
        /// The frame's local time from its header: eight 16-bit fields from byte 16 (year, month,
        /// weekday, day, hour, minute, second, millisecond).
        /// </summary>
        static DateTime FrameTime(byte[] hdr)
        {
            return new DateTime(U16(hdr, 16), U16(hdr, 18), U16(hdr, 22), U16(hdr, 24), U16(hdr, 26), U16(hdr, 28), U16(hdr, 30));
        }

        static int U16(byte[] hdr, int offset)
        {
            return hdr[offset] | (hdr[offset + 1] << 8);
        }

        /// <summary>
        /// Reads the stored frame at dt (or the first after it that day); its size, or -1.
        /// </summary>
        unsafe int ReadAt(DateTime dt, byte[] data, byte[] hdr)
        {
            ushort[] ymdhms = { (ushort)dt.Year, (ushort)dt.Month, (ushort)dt.Day, (ushort)dt.Hour, (ushort)dt.Minute, (ushort)dt.Second };
            int len = data.Length;
            return NvrFS.Read3(camNo, ymdhms, 0, data, hdr, &len) == 0 ? len : -1;
        }

        /// <summary>
        /// Reads the stored frame after (dir 1) or before (dir -1) the one read last; its size, or -1.
        /// </summary>
        unsafe int ReadStep(int dir, bool bIntra, byte[] data, byte[] hdr)
        {
            int len = data.Length;
            int ret = dir > 0 ? NvrFS.Read_Next2(camNo, data, hdr, &len, bIntra ? 1 : 0) : NvrFS.Read_Prev2(camNo, data, hdr, &len, bIntra ? 1 : 0);
            return ret == 0 ? len : -1;
        }

        void SetPicture(Bitmap bmp)
        {
            lock (this)
            {
                if (picture != null)
                    picture.Dispose();
                picture = bmp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            lock (this)
            {
                if (picture != null)
                    g.DrawImage(picture, ClientRectangle);
            }
            using (Brush brush = new SolidBrush(ForeColor))
            {
                if (bNoVideo)
                {
                    using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        g.DrawString("No Video", Font, brush, ClientRectangle, sf);
                }
                g.DrawString(strTitle, Font, brush, 4, 4);
                if (IsPlay())
                {
                    string speed = (BackPlay ? "<< " : ">> ") + strPlaySpeed + (saveAvi ? "  AVI" : "");
                    SizeF size = g.MeasureString(speed, Font);
                    g.DrawString(speed, Font, brush, ClientSize.Width - size.Width - 4, 4);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StartPlay(false);
                WaitForStop();
                lock (aviLock)
                {
                    if (aviWriter != null)
                        aviWriter.Close();
                    aviWriter = null;
                }
                SetPicture(null);
            }
            base.Dispose(disposing);
        }
    }
}
