/*
 * Reads recorded frames per camera from the NvrFS store and packs them, grouped by time, into a
 * ring of three SyncBlock playback buffers. Open opens the store and every camera; FS_ReadDaysInfo
 * and FS_Read1DayMinutesInfo report which days and minutes hold recordings through events.
 * FS_GetFirstIFrames seeks each checked camera to a minute and fills the ring. Fill then reads
 * forward or backward across cameras up to the shared time cursor m_dbDisplay, and NextFillBuffer
 * and PrevFillBuffer rotate the read and write indexes and signal the worker thread to refill.
 * Per-channel state is indexed by position in the checked camera list and carries each camera's
 * pending frame from one Fill to the next.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NVRSearch;

namespace NVRSearch
{
    public class FSManager
    {
        /// <summary>
        /// Fill sets WORK while packing a block and FULL once the block holds at least one frame;
        /// Clear and a fill that packs no frames set EMPTY.
        /// </summary>
        public enum BUFFER_STATUS {
            EMPTY,
            FULL,
            WORK
        }

        /// <summary>
        /// One playback block, holding the frames of all channels for one step of the time cursor.
        /// Init sizes every per-channel array to MAX_SEARCH_CH, and Clear resets the counts without
        /// zeroing the byte buffers.
        /// </summary>
        public class SyncBlock
        {
            public BUFFER_STATUS nBufferStatus;

            /// <summary>
            /// Set to m_dbDisplay as each channel finishes, before Fill moves the cursor on, so it
            /// holds the time this block was filled for.
            /// </summary>
            public double dbBlockTime;   // time display
            /// <summary>
            /// NextFillBuffer sets this to 0 and PrevFillBuffer sets it to nMaxFrames - 1, so
            /// playback starts at the end that matches the direction.
            /// </summary>
            public int nAccessFrame;     // current frame index
            /// <summary>
            /// Largest frame count of any single channel in the block, capped at 45 by Fill; it
            /// selects byPlayMap.
            /// </summary>
            public int nMaxFrames;       // total number of displaying frames
            /// <summary>
            /// 각 카메라별로 저장된 영상 프레임의 합.
            /// </summary>
            public int nTotalFrames;     // total frames
            /// <summary>
            /// 영상 데이터의 총 길이.
            /// </summary>
            public int nDataSize;        // buffer size
            /// <summary>
            /// Direction and I-frame flag that were in force when the block was filled; Clear
            /// resets them to forward and false.
            /// </summary>
            public bool bForwardData;
            public bool bIFrameData;

            /// <summary>
            /// 각 카메라별 영상 프레임 갯수.
            /// </summary>
            public int[] nChFrames;
            public int[] nChAccess;
            /// <summary>
            /// 실제 데이터의 바이너리 Buffer
            /// </summary>
            public byte[] byBuffer;
            /// <summary>
            /// Refers to one of the FrameTable maps, chosen by nMaxFrames; Clear only drops the
            /// reference.
            /// </summary>
            public byte[,] byPlayMap;
            /// <summary>
            /// Frame descriptors per channel. Each one's dwSequence is the byte offset of its frame
            /// in byBuffer. Forward fills append and backward fills insert at the front, so each
            /// list stays in time order.
            /// </summary>
            public List<CS_DATA_REF>[] listDataRef;

            /// <summary>
            /// Channel i owns the region that starts at i * MAX_CH_AUDIO_BUFFER, and
            /// nChAudioSize[i] bytes of it are in use.
            /// </summary>
            public byte[] byAudioBuffer;
            /// <summary>
            /// 카메라 채널 별 오디오 총 길이
            /// </summary>
            public int[] nChAudioSize;
            /// <summary>
            /// Codec of the audio held in each channel's region. 0 means no audio yet, and a change
            /// of codec restarts the region at size 0.
            /// </summary>
            public int[] nAudioCodec;
        }

        /// <summary>
        /// Size of the block ring; the read and write indexes wrap around modulo this count.
        /// </summary>
        public const int MAX_SYNC_BUFFER = 3;
		public const int MAX_DELAY_TIME = 10000;

        /// <summary>
        /// Worker created by Start and joined by Stop; null while no worker exists.
        /// </summary>
        private Thread thread;


        /// <summary>
        /// These defaults are replaced in the constructor from the camera count.
        /// </summary>
        public int MAX_SEARCH_CH = 16;
        public int MAX_CH_BUFFER = (1024 * 1024);
        /// <summary>
        /// With MaxCamera 16 the constructor makes this 16 * 1,048,576 = 16,777,216 bytes per
        /// block, and the audio buffer 16 * 32,000 = 512,000 bytes.
        /// </summary>
        public int MAX_VIDEO_BUFFER = (32 * (1024 * 1024));
        public int MAX_CH_AUDIO_BUFFER = (32 * 1000);
        public int MAX_AUDIO_BUFFER = (32 * (32 * 1000));

        /// <summary>
        /// Ring of MAX_SYNC_BUFFER blocks; nWritePos is refilled while nReadPos is shown.
        /// </summary>
        private SyncBlock[] m_stSyncBlock;
        /// <summary>
        /// Latest frame read for each channel, indexed like checkedcameras. When Fill stops reading
        /// a channel, the frame held here is the one that passed the cursor, and it is packed first
        /// on that channel's next turn.
        /// </summary>
        public CS_DATA_REF[] m_ChDataRef;   //* Search
        /// <summary>
        /// 1 after GetDataRefInfo rejected a frame size and 0 after a good read; Fill skips
        /// channels whose value is not 0.
        /// </summary>
        public int[] m_nChError;            //* Search
        /// <summary>
        /// Time of each channel's current frame from CTime.ConvertToUnixTimestamp on its local
        /// time, with milliseconds dropped; 0 means no frame, and the min and max searches ignore
        /// it.
        /// </summary>
        public double[] m_dbChTime;         //* Search
        DateTime m_tmSeek;
        bool m_bDST;
        /// <summary>
        /// Passed to every Fill from this class; forward reads then request Read_Next2 with flag 1
        /// instead of 0.
        /// </summary>
        public bool m_bIFrame;
        /// <summary>
        /// Direction of playback. It picks Read_Next2 or Read_Prev2, the starting value of the time
        /// search, and the way the ring indexes move.
        /// </summary>
        public bool m_bForward = true;

        /// <summary>
        /// Every camera; Open opens them and Close closes them.
        /// </summary>
        private System.Collections.Generic.List<Camera> cameras;
        /// <summary>
        /// Cameras chosen for searching. Their list position is the channel index into every
        /// per-channel array, so the count must not exceed MAX_SEARCH_CH.
        /// </summary>
        private System.Collections.Generic.List<Camera> checkedcameras;
        /// <summary>
        /// Raised with an FSEventArgs that carries the merged 32-byte day table.
        /// </summary>
        public event EventHandler Event_ReadDays;
        /// <summary>
        /// Raised once per camera with that camera's 1440-byte minute table.
        /// </summary>
        public event EventHandler Event_ReadMinutes;

        /// <summary>
        /// 다음 또는 이전으로 갱신할 m_stSyncBlock 의 인덱스.
        /// </summary>
        private int nWritePos;
        /// <summary>
        /// 뷰에 표시할 m_stSyncBlock 의 인덱스.
        /// </summary>
        private int nReadPos;

        /// <summary>
        /// Stop sets exitThreadEvent; NextFillBuffer and PrevFillBuffer set fillEvent to wake the
        /// worker. Start replaces both events.
        /// </summary>
        EventWaitHandle exitThreadEvent = new ManualResetEvent(false);
        EventWaitHandle fillEvent = new ManualResetEvent(false);
        /// <summary>
        /// True after Stop. NextFillBuffer and PrevFillBuffer then call Fill directly instead of
        /// signalling the worker.
        /// </summary>
        bool m_bExit = false;

        /// <summary>
        /// Shared time cursor. Forward fills pack frames at this time and then move it to the
        /// earliest pending channel time; backward fills move it to the latest.
        /// </summary>
        public double m_dbDisplay;        //* Find First Time

        System.Diagnostics.Stopwatch m_StopWatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Set only after NvrFS reports a successful open; the read methods refuse to run while it
        /// is false.
        /// </summary>
        public bool bOpenFileSystem = false;

        /// <summary>
        /// Scratch buffer that receives each read's payload before GetDataRefInfo copies it into
        /// the channel's own buffer.
        /// </summary>
        byte[] byEncData;
        public byte[] byDisplayBuffer;
        /// <summary>
        /// Search() 했을 때 카메라 별로 오디오 데이터를 저장하는 buffer.
        /// </summary>
        public byte[] byAudioBuffer;

        /// <summary>
        /// Sizes follow from MaxCamera. For 16 cameras Init allocates 3 blocks of 16 MiB of video
        /// plus 16 channel buffers of 1 MiB, about 64 MiB before audio, so the camera count drives
        /// memory use directly.
        /// </summary>
        public FSManager(int MaxCamera)
        {
            this.MAX_SEARCH_CH = MaxCamera;
            this.MAX_CH_BUFFER = (1024 * 1024);
            this.MAX_VIDEO_BUFFER = (this.MAX_SEARCH_CH * this.MAX_CH_BUFFER);
            this.MAX_CH_AUDIO_BUFFER = (32 * 1000);
            this.MAX_AUDIO_BUFFER = (this.MAX_SEARCH_CH * this.MAX_CH_AUDIO_BUFFER);
            this.nWritePos = 0;
            this.Init();
        }

        /// <summary>
        /// FS_CameraAllOpen and Close iterate this list, so it must be set before Open.
        /// </summary>
        public void SetCameras(System.Collections.Generic.List<Camera> cams)
        {
            this.cameras = cams;
        }

        /// <summary>
        /// Clears NoRequestData on every newly checked camera so that each one is read again on the
        /// next fill.
        /// </summary>
        public void SetCheckedCameras(System.Collections.Generic.List<Camera> cams)
        {
            this.checkedcameras = cams;
            if (cams != null)
            {
                foreach (Camera c in cams)
                {
                    c.NoRequestData = false;
                }
            }
        }

        /// <summary>
        /// Replaces all buffers and channel state, which discards anything staged; the constructor
        /// calls it once the sizes are known.
        /// </summary>
        public void Init()
        {
            int i;
            int j;

            m_ChDataRef = new CS_DATA_REF[MAX_SEARCH_CH];
            m_nChError = new int[MAX_SEARCH_CH];
            m_stSyncBlock = new SyncBlock[MAX_SYNC_BUFFER];
            m_dbChTime = new double[MAX_SEARCH_CH];
            byDisplayBuffer = new byte[MAX_CH_BUFFER];
            byAudioBuffer = new byte[MAX_CH_AUDIO_BUFFER];
            nWritePos = 0;
            nReadPos = 0;
            this.byEncData = new byte[MAX_CH_BUFFER];

            // Each channel gets its own MAX_CH_BUFFER byte array, so GetDataRefInfo refuses frames
            // larger than that.
            for (i = 0; i < MAX_SEARCH_CH; i++)
            {
                m_ChDataRef[i] = new CS_DATA_REF();
                m_ChDataRef[i].data = new byte[MAX_CH_BUFFER];
                m_ChDataRef[i].tmData = new SystemTime();
                m_ChDataRef[i].tmLocal = new SystemTime();
            }

            // Each block gets full-size video and audio buffers up front, so Fill never allocates
            // byte storage, only descriptors.
            for (i = 0; i < MAX_SYNC_BUFFER; i++)
            {
                m_stSyncBlock[i] = new SyncBlock();
                m_stSyncBlock[i].dbBlockTime = 0;
                m_stSyncBlock[i].nMaxFrames = 0;
                m_stSyncBlock[i].nTotalFrames = 0;
                m_stSyncBlock[i].nDataSize = 0;
                m_stSyncBlock[i].nChFrames = new int[MAX_SEARCH_CH];
                m_stSyncBlock[i].nChAccess = new int[MAX_SEARCH_CH];

                m_stSyncBlock[i].byBuffer = new byte[MAX_VIDEO_BUFFER];
                m_stSyncBlock[i].byAudioBuffer = new byte[MAX_AUDIO_BUFFER];
                m_stSyncBlock[i].nChAudioSize = new int[MAX_SEARCH_CH];
                m_stSyncBlock[i].nAudioCodec = new int[MAX_SEARCH_CH];

                // One list per channel, as for the other per-channel arrays.
                m_stSyncBlock[i].listDataRef = new List<CS_DATA_REF>[MAX_SEARCH_CH];

                for (j = 0; j < MAX_SEARCH_CH; j++)
                {
                    m_stSyncBlock[i].listDataRef[j] = new List<CS_DATA_REF>();
                    m_stSyncBlock[i].nChFrames[j] = 0;
                    m_stSyncBlock[i].nChAudioSize[j] = 0;
                    m_stSyncBlock[i].nAudioCodec[j] = 0;
                }
            }
        }

        /// <summary>
        /// The literal "LocalServer" selects NvrFS.Open; any other string is passed as a folder
        /// path to Open_Direct. Only a return value of 1 counts as success, and only then are the
        /// cameras opened.
        /// </summary>
        public bool Open(string strPath)
        {
            int Value = 0;
            this.m_bExit = false;

            if (strPath.Equals("LocalServer"))
            {
                Value = NvrFS.Open();
            }
            else
            {
                // 백업 데이터를 검색할 DAT source 폴더의 경로를 인자로 전달
                Value = NvrFS.Open_Direct(strPath.ToCharArray());
            }

            // Here the open calls signal success with 1, while the read calls below signal it with
            // 0.
            if (Value == 1)
            {
                this.bOpenFileSystem = true;
                this.FS_CameraAllOpen();	// 파일 시스템 오픈 후
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 각 카메라 데이터를 참조할 수 있도록 FS 를 설정한다.
        /// </summary>
        private void FS_CameraAllOpen()
        {
            // Opens only cameras that are not open yet and records each result in bOpenCamera. A
            // camera number goes out as two digits, so camera 3 is sent as "03".
            int Value;
            foreach (Camera c in cameras)
            {
                if (!c.bOpenCamera)
                {
                    Value = NvrFS.CameraOpen(c.No.ToString("00").ToCharArray());
                    c.bOpenCamera = (Value == 1);
                }
            }
        }

        /// <summary>
        /// ORs each camera's 32-byte day table into one table. Cameras that are closed or whose
        /// Read_Day returns nonzero add nothing. Returns true and raises the event even when no
        /// camera contributed.
        /// </summary>
        public bool FS_ReadDaysInfo(int year, int month)
        {
            byte[] byDayBuffer = new byte[32];
            byte[] byTotalBuffer = new byte[32];

            if (this.bOpenFileSystem == false || this.checkedcameras == null)
            {
                return false;
            }

            Array.Clear(byTotalBuffer, 0, byTotalBuffer.Length);

            foreach(Camera c in this.checkedcameras)
            {
                if (c.bOpenCamera)
                {
                    string str = c.No.ToString("00");
                    if (NvrFS.Read_Day(str.ToCharArray(), year, month, byDayBuffer) == 0)
                    {
                        // For example, bytes 0x01 from one camera and 0x04 from another merge to
                        // 0x05 at the same index.
                        for (int i = 0; i < byDayBuffer.Length; i++)
                        {
                            byTotalBuffer[i] |= byDayBuffer[i];
                        }
                    }
                }
            }

            {
                // The arguments are filled in only when a handler is attached.
                FSEventArgs args = new FSEventArgs();
                if (this.Event_ReadDays != null)
                {
                    args.Buffer = byTotalBuffer;
                    args.Size = 32;
                    this.Event_ReadDays(this, args);
                }
            }
            return true;
        }

        /// <summary>
        /// For each open checked camera, reads the hour table and then the minute table of each of
        /// the 24 hours into slot hh * 60 of a 1440-byte day. Hour 13, for example, fills bytes 780
        /// to 839. A handler that keeps the array must copy it, because it is cleared and reused
        /// for the next camera.
        /// </summary>
        public bool FS_Read1DayMinutesInfo(DateTime dt)
        {
            byte[] byHourBuffer = new byte[24];
            byte[] byMinuteBuffer = new byte[60];
            // 1440 entries, one per minute of the day (24*60). The same buffer is passed for each
            // camera and cleared before its hours are read, so its event carries only its own
            // minutes.
            byte[] byBuffer = new byte[1440];
            int hh;
            int nCamera = 0;

            if (bOpenFileSystem == false || checkedcameras == null)
            {
                return false;
            }

            // One args object is reused for every camera, with Camera and Buffer replaced each
            // time.
            FSEventArgs args = new FSEventArgs();
            foreach(Camera c in this.checkedcameras)
            {
                if (c.bOpenCamera)
                {
                    DebugView.Out("checked Camera " + c.Name);
                    if (NvrFS.Read_Hour(c.No.ToString("00").ToCharArray(), dt.Year, dt.Month, dt.Day, byHourBuffer) == 0)
                    {
                        Array.Clear(byBuffer, 0, byBuffer.Length);
                        for (hh = 0; hh < byHourBuffer.Length; hh++)
                        {
                            Array.Clear(byMinuteBuffer, 0, 60);

                            if (byHourBuffer[hh] >= 0)
                            {
                                if (NvrFS.Read_Minute(c.No.ToString("00").ToCharArray(), dt.Year, dt.Month, dt.Day, hh, 0, byMinuteBuffer) == 0)
                                {
                                    Array.Copy(byMinuteBuffer, 0, byBuffer, (hh * 60), byMinuteBuffer.Length); // Merge Array
                                }
                            }
                        }

                        if (this.Event_ReadMinutes != null)
                        {
                            args.Camera = c;
                            args.Size = 1440;
                            args.Buffer = byBuffer;
                            this.Event_ReadMinutes(this, args); //* Call Search Window.....InitSearch
                        }

                        nCamera++;
                    }
                }
            }

            byHourBuffer = null;
            byMinuteBuffer = null;
            byBuffer = null;

            return true;
        }

        /// <summary>
        /// Resets all state, then positions each checked camera at a recorded minute with Read3 and
        /// takes the earliest frame time as m_dbDisplay. Then fills all three blocks in the current
        /// direction. Returns how many cameras were read, or 0 when none are checked.
        /// </summary>
        public unsafe int FS_GetFirstIFrames(DateTime dt, bool bDST)
        {
            if (this.checkedcameras.Count == 0)
            {
                return 0;
            }

            int len;
            int Value = -1;
            int Idx = -1;
            int nReadSuccessCount = 0;
            // Start of the minimum search; every real frame time is below it, and zero times are
            // skipped.
            m_dbDisplay = 9999999999;

            Reset();

            SystemTime tmSeek = new SystemTime();
            // The seek always starts at second 0 of the given minute; the hour and minute are
            // overwritten per camera below.
            usTime[0] = tmSeek.year = Convert.ToUInt16(dt.Year);
            usTime[1] = tmSeek.month = Convert.ToUInt16(dt.Month);
            usTime[2] = tmSeek.day = Convert.ToUInt16(dt.Day);
            usTime[3] = tmSeek.hour = Convert.ToUInt16(dt.Hour);
            usTime[4] = tmSeek.minute = Convert.ToUInt16(dt.Minute);
            usTime[5] = tmSeek.second = 0; 

            int minType = 0;

            foreach (Camera c in this.checkedcameras)
            {
                try
                {
                    // Idx advances before any skip, so it stays equal to the camera's position in
                    // checkedcameras, which is how Fill indexes the same channel.
                    Idx++;
                    c.NoRequestData = false;

                    if (!c.bOpenCamera)
                        continue;


                    int camNo = c.No;

                    // Passes the minute of the day, so 14:05 gives 845. A non-negative result is a
                    // minute of the day split back into hour and minute: 845 / 60 = 14 and 845 %
                    // 60 = 5. A negative result skips the camera.
                    if ((minType = Program.mainWnd.IsRecordingTime(Idx, tmSeek.hour * 60 + tmSeek.minute)) >= 0)
                    {
                        usTime[3] = (ushort)(minType / 60);
                        usTime[4] = (ushort)(minType % 60);
                        // Read3 writes the frame header into usData1 and the payload into
                        // byEncData, and returns 0 on success; len is passed by pointer, which is
                        // why the method is unsafe.
                        Value = NvrFS.Read3(camNo.ToString("00").ToCharArray(), usTime, bDST ? 1 : 0, byEncData, usData1, &len);
                    }
                    else
                    {
                        continue;
                    }

                    if (Value == 0)
                    {
                        nReadSuccessCount++;
                        GetDataRefInfo(usData1, Idx, byEncData);
                        // Keeps the smallest non-zero channel time. With times 1000, 0 and 900 the
                        // cursor becomes 900.
                        if (m_dbChTime[Idx] < m_dbDisplay)
                        {
                            if (m_dbChTime[Idx] != 0)
                            {
                                m_dbDisplay = m_dbChTime[Idx];
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }

            if (nReadSuccessCount > 0)
            {
                // Forward fills blocks 0, 1 and 2 with nReadPos left at 0 by Reset. Only the first
                // fill takes every channel, and if it fails the other two are skipped.
                if (m_bForward == true)
                {
                    nWritePos = 0; //* GOINF 1.....GOPREV 2
                    //* Buffer 0
                    if (Fill(nWritePos, m_bIFrame, true) == true)
                    {
                        //* Buffer 1
                        nWritePos++;
                        Fill(nWritePos, m_bIFrame, false);

                        //* Buffer 2
                        nWritePos++;
                        Fill(nWritePos, m_bIFrame, false);
                    }
                }
                else
                {
                    // Backward fills blocks 2, 1 and 0 and starts reading at block 2.
                    nReadPos = nWritePos = (MAX_SYNC_BUFFER - 1); //* GOINF 1.....GOPREV 2
                    if (Fill(nWritePos, m_bIFrame, true) == true)
                    {
                        nWritePos--;
                        Fill(nWritePos, m_bIFrame, false);

                        nWritePos--;
                        Fill(nWritePos, m_bIFrame, false);
                    }
                }
            }

            return nReadSuccessCount;
        }

        /// <summary>
        /// Zeroes every channel's time, error and header fields and clears its data, then empties
        /// all blocks. m_dbDisplay is left as it is.
        /// </summary>
        public void Reset()
        {
            int i;
            nWritePos = 0; //* GOINF 1.....GOPREV 2
            nReadPos = 0;

            for (i = 0; i < MAX_SEARCH_CH; i++)
            {
                m_dbChTime[i] = 0;
                m_nChError[i] = 0;

                m_ChDataRef[i].byChannel = 0;      //* 2
                m_ChDataRef[i].byCodec = 0;        //* 3
                m_ChDataRef[i].byFrameType = 0;    //* 4
                m_ChDataRef[i].wDataInfo1 = 0;     //* 5~6
                m_ChDataRef[i].wDataInfo2 = 0;     //* 7-8
                m_ChDataRef[i].wDataType = 0;      //* 9-10
                m_ChDataRef[i].dwSize = 0;         //* 11~14
                Array.Clear(m_ChDataRef[i].data, 0, MAX_CH_BUFFER);
            }

            for (i = 0; i < MAX_SYNC_BUFFER; i++)
            {
                Clear(i);
            }
        }

        /// <summary>
        /// Stores the seek time and DST flag and refills the current write block at once on the
        /// caller's thread.
        /// </summary>
        public void Seek(DateTime tmSeek, bool bDST)
        {
            this.m_tmSeek = tmSeek;
            this.m_bDST = bDST;
            Fill(nWritePos, m_bIFrame, false);
        }

        /// <summary>
        /// Packs one block. Each eligible channel first gets its pending frame; then frames are
        /// read until one passes m_dbDisplay, and that frame stays pending. Afterwards the cursor
        /// moves to the next channel time. Returns true for a FULL block and false for an empty
        /// block or a read error; after a read error the block stays WORK and the cursor does not
        /// move.
        /// </summary>
        public unsafe bool Fill(int nBuffIdx, bool bIFrame, bool bFirstFrame)
        {
            int i;
            int j;
            int nSearchCount = 0;
            int nMaxFrames = 0;
            double dbCalcTime = 0;
            bool bFill = false;

            // Clear Playback Buffer
            Clear(nBuffIdx);

            // StopWatch Control
            m_StopWatch.Reset();
            m_StopWatch.Start();

            CS_DATA_REF ref_ = null;

            m_stSyncBlock[nBuffIdx].nBufferStatus = BUFFER_STATUS.WORK;
            m_stSyncBlock[nBuffIdx].nTotalFrames = 0;
            m_stSyncBlock[nBuffIdx].nDataSize = 0;
            m_stSyncBlock[nBuffIdx].bForwardData = m_bForward;
            m_stSyncBlock[nBuffIdx].bIFrameData = bIFrame;

            // i-Frame 검색시 최대시간에서 최소시간을 찾는다.
            if (m_bForward == true)
            {
                // Forward searches for the smallest next time and backward for the largest, so the
                // start values are the opposite extremes.
                dbCalcTime = 9999999999; // 9,999,999,999
            }
            else
            {
                dbCalcTime = 0;
            }

            //* Check Verify DST
            bool bDSTData = false;
            // If any channel with good data has byDst 0, channels whose byDst is non-zero get
            // NoRequestData and receive no more forward reads. With byDst values 0, 1 and 0, only
            // the second camera is excluded.
            for (i = 0; i < checkedcameras.Count; i++)
            {
                if (m_nChError[i] == 0 && m_ChDataRef[i].dwSize != 0)
                {
                    if (m_ChDataRef[i].byDst == 0)
                    {
                        bDSTData = true;
                    }
                    else
                    {
                        checkedcameras[i].NoRequestData = true;		// Except Non-DST Camera Search
                    }
                }
            }

			//* Reset
			if (bDSTData == false)
			{
				// When no channel has byDst 0, every exclusion is lifted so that all cameras keep
				// reading.
				for (i = 0; i < checkedcameras.Count; i++)
				{
					checkedcameras[i].NoRequestData = false;	// Except Non-DST Camera Search
				}
			}
				
		
            // 가장 먼저 플레잉 될 카메라의 시간을 체크한다.
            for (i = 0; i < checkedcameras.Count; i++)
            {
                if (m_nChError[i] == 0 && m_ChDataRef[i].dwSize != 0)
                {
                    // backward 검색이거나, 표시 시간의 카메라이거나, 첫 화면 출력인 경우
                    if (m_bForward == false || m_dbChTime[i] == m_dbDisplay || bFirstFrame == true)
                    {
                        Camera c = this.checkedcameras[i];
                        if (c != null && c.bOpenCamera)
                        {
                            // Type 1 data goes into the block's video buffer and type 2 into the
                            // channel's audio region; other types are neither packed nor counted.
                            if (m_ChDataRef[i].wDataType == 1)
                            {
                                // An overflow of the pending frame clears the whole block and ends
                                // the channel loop, so frames already packed for other channels
                                // are dropped and the block ends EMPTY.
                                if (MAX_VIDEO_BUFFER < (m_stSyncBlock[nBuffIdx].nDataSize + m_ChDataRef[i].dwSize))
                                {
                                    DebugView.Out(string.Format("MAX_VIDEO_BUFFER..........Overflow {0}, frames {1} ",
                                        MAX_VIDEO_BUFFER, m_stSyncBlock[nBuffIdx].nTotalFrames));
                                    Clear(nBuffIdx);
                                    break;
                                }

                                // Read and Display Data
                                Array.Copy(m_ChDataRef[i].data, 0, m_stSyncBlock[nBuffIdx].byBuffer, m_stSyncBlock[nBuffIdx].nDataSize, m_ChDataRef[i].dwSize);

                                // A new descriptor is needed because m_ChDataRef[i] is overwritten
                                // by the next read; the times are copied field by field into fresh
                                // SystemTime objects, and the bytes themselves are located through
                                // dwSequence.
                                ref_ = new CS_DATA_REF();
                                ref_.tmData = new SystemTime();
                                ref_.tmLocal = new SystemTime();
                                ref_.tmLocal.year = m_ChDataRef[i].tmLocal.year;
                                ref_.tmLocal.month = m_ChDataRef[i].tmLocal.month;
                                ref_.tmLocal.day = m_ChDataRef[i].tmLocal.day;
                                ref_.tmLocal.hour = m_ChDataRef[i].tmLocal.hour;
                                ref_.tmLocal.minute = m_ChDataRef[i].tmLocal.minute;
                                ref_.tmLocal.second = m_ChDataRef[i].tmLocal.second;
                                ref_.tmLocal.millisecond = m_ChDataRef[i].tmLocal.millisecond;
                                ref_.tmData.year = m_ChDataRef[i].tmData.year;
                                ref_.tmData.month = m_ChDataRef[i].tmData.month;
                                ref_.tmData.day = m_ChDataRef[i].tmData.day;
                                ref_.tmData.hour = m_ChDataRef[i].tmData.hour;
                                ref_.tmData.minute = m_ChDataRef[i].tmData.minute;
                                ref_.tmData.second = m_ChDataRef[i].tmData.second;
                                ref_.tmData.millisecond = m_ChDataRef[i].tmData.millisecond;
                                ref_.dwSize = m_ChDataRef[i].dwSize;
                                ref_.byChannel = m_ChDataRef[i].byChannel;
                                ref_.byCodec = m_ChDataRef[i].byCodec;
                                ref_.byFrameType = m_ChDataRef[i].byFrameType;
                                ref_.byFlag = m_ChDataRef[i].byFlag;
                                ref_.wDataType = m_ChDataRef[i].wDataType;
                                ref_.wDataInfo1 = m_ChDataRef[i].wDataInfo1;
                                ref_.wDataInfo2 = m_ChDataRef[i].wDataInfo2;
                                ref_.byDst = m_ChDataRef[i].byDst;
                                // dwSize Offset Address
                                ref_.dwSequence = m_stSyncBlock[nBuffIdx].nDataSize;

                                // Forward accepts any pending video frame, but backward packs it
                                // only when byFrameType is 1.
                                if (m_bForward == true)
                                {
                                    m_stSyncBlock[nBuffIdx].listDataRef[i].Add(ref_);
                                    // The count is set to 1 rather than incremented because Clear
                                    // zeroed this block's channel counts and this is the channel's
                                    // first frame here.
                                    m_stSyncBlock[nBuffIdx].nChFrames[i] = 1;
                                    m_stSyncBlock[nBuffIdx].nTotalFrames++;
                                    m_stSyncBlock[nBuffIdx].nDataSize += m_ChDataRef[i].dwSize;
                                }
                                else if (m_ChDataRef[i].byFrameType == 1)
                                {
                                    m_stSyncBlock[nBuffIdx].listDataRef[i].Add(ref_);
                                    m_stSyncBlock[nBuffIdx].nChFrames[i] = 1;
                                    m_stSyncBlock[nBuffIdx].nTotalFrames++;
                                    m_stSyncBlock[nBuffIdx].nDataSize += m_ChDataRef[i].dwSize;
                                }
                            }
                            else if (m_ChDataRef[i].wDataType == 2)
                            {
                                if (m_bForward == true)
                                {
                                    // UildCode Change
                                    if (m_stSyncBlock[nBuffIdx].nAudioCodec[i] == 0)
                                    {
                                        m_stSyncBlock[nBuffIdx].nChAudioSize[i] = 0;
                                        m_stSyncBlock[nBuffIdx].nAudioCodec[i] = m_ChDataRef[i].byCodec;
                                    }
                                    else if (m_ChDataRef[i].byCodec != m_stSyncBlock[nBuffIdx].nAudioCodec[i])
                                    {
                                        m_stSyncBlock[nBuffIdx].nChAudioSize[i] = 0;
                                        m_stSyncBlock[nBuffIdx].nAudioCodec[i] = m_ChDataRef[i].byCodec;
                                    }

                                    // GET Audio Offset
                                    j = (i * MAX_CH_AUDIO_BUFFER);
                                    j += m_stSyncBlock[nBuffIdx].nChAudioSize[i];

                                    // The last 4 bytes of each audio payload are not copied, so
                                    // payloads under 4 bytes are refused.
                                    if (m_ChDataRef[i].dwSize < 4 || MAX_AUDIO_BUFFER < (j + (m_ChDataRef[i].dwSize - 4)))
                                    {
                                        DebugView.Out(
                                            string.Format("MAX_AUDIO_BUFFER..........{0} greater than MAX_AUDIO_BUFFER", MAX_AUDIO_BUFFER));
                                    }
                                    else
                                    {
                                        Array.Copy(m_ChDataRef[i].data, 0, m_stSyncBlock[nBuffIdx].byAudioBuffer, j, (m_ChDataRef[i].dwSize - 4));
                                        m_stSyncBlock[nBuffIdx].nChAudioSize[i] += (m_ChDataRef[i].dwSize - 4);
                                    }
                                }
                            }


                            // Reads this channel's following frames until one passes the cursor, a
                            // read fails, a size is rejected, or a buffer fills. The frame that
                            // ends the loop remains in m_ChDataRef[i] as the next pending frame.
                            do
                            {
                                nSearchCount = 0;
                                int len = 0;
                                int nCh = i;
                                int nCamNo = c.No;
                                
                                if (m_bForward == true)
                                {
                                    // An excluded camera gets no forward reads and adds only the
                                    // pending frame packed above.
                                    if (c.NoRequestData)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (bIFrame)
                                        {
                                            // Forward reads pass flag 1 when bIFrame is set and 0
                                            // otherwise; backward reads always pass 1.
                                            nSearchCount = NvrFS.Read_Next2(nCamNo.ToString("00").ToCharArray(), byEncData, usData1, &len, 1);
                                        }
                                        else
                                        {
                                            nSearchCount = NvrFS.Read_Next2(nCamNo.ToString("00").ToCharArray(), byEncData, usData1, &len, 0);
                                        }
                                    }
                                }
                                else
                                {
                                    nSearchCount = NvrFS.Read_Prev2(nCamNo.ToString("00").ToCharArray(), byEncData, usData1, &len, 1);
                                }

                                // Any non-zero result ends the whole fill at once.
                                if (nSearchCount != 0)
                                {
                                    DebugView.Out(string.Format("FsError {0}............", nSearchCount));
                                    return false;
                                }

                                // Replaces the channel's header, data and time with the frame just
                                // read.
                                GetDataRefInfo(usData1, nCh, byEncData);

                                // Error Check
                                if (m_nChError[i] != 0 || bFill == true)
                                {
                                    DebugView.Out("Search.....ErrorCode=" + m_nChError[i]);
                                    break;
                                }

                                // With the cursor at 1000 and forward frames at 1000, 1000 and
                                // 1001, the two frames at 1000 are packed and the frame at 1001
                                // becomes pending. An earlier frame is logged but still packed.
                                if (m_bForward == true)
                                {
                                    if (m_dbChTime[i] > m_dbDisplay)
                                        break;
                                    else if (m_dbChTime[i] < m_dbDisplay)
                                        DebugView.Out(string.Format("!!! 2. Need to Check Time (m_dbChTime[i] != m_dbDisplay) = {0} / {1} ", m_dbChTime[i], m_dbDisplay));
                                }
                                else
                                {
                                    // Backward mirrors this and stops at the first frame earlier
                                    // than the cursor.
                                    if (m_dbChTime[i] < m_dbDisplay)
                                        break;
                                    else if(m_dbChTime[i] > m_dbDisplay)
                                        DebugView.Out(string.Format("!!! Need to Check Time (m_dbChTime[i] != m_dbDisplay) = {0} / {1} ", m_dbChTime[i], m_dbDisplay));
                                }

                                if (m_ChDataRef[i].wDataType == 1)
                                {
                                    // Here an overflow only stops this channel, and its earlier
                                    // frames stay in the block.
                                    if (MAX_VIDEO_BUFFER < (m_stSyncBlock[nBuffIdx].nDataSize + m_ChDataRef[i].dwSize))
                                    {
                                        DebugView.Out(string.Format("MAX_VIDEO_BUFFER..........{0} greater than MAX_VIDEO_BUFFER", MAX_VIDEO_BUFFER));
                                        break;
                                    }

                                    // Read and Display Data
                                    Array.Copy(m_ChDataRef[i].data, 0, m_stSyncBlock[nBuffIdx].byBuffer, m_stSyncBlock[nBuffIdx].nDataSize, m_ChDataRef[i].dwSize);

                                    ref_ = new CS_DATA_REF();
                                    ref_.tmData = new SystemTime();
                                    ref_.tmLocal = new SystemTime();
                                    ref_.tmLocal.year = m_ChDataRef[i].tmLocal.year;
                                    ref_.tmLocal.month = m_ChDataRef[i].tmLocal.month;
                                    ref_.tmLocal.day = m_ChDataRef[i].tmLocal.day;
                                    ref_.tmLocal.hour = m_ChDataRef[i].tmLocal.hour;
                                    ref_.tmLocal.minute = m_ChDataRef[i].tmLocal.minute;
                                    ref_.tmLocal.second = m_ChDataRef[i].tmLocal.second;
                                    ref_.tmLocal.millisecond = m_ChDataRef[i].tmLocal.millisecond;
                                    ref_.tmData.year = m_ChDataRef[i].tmData.year;
                                    ref_.tmData.month = m_ChDataRef[i].tmData.month;
                                    ref_.tmData.day = m_ChDataRef[i].tmData.day;
                                    ref_.tmData.hour = m_ChDataRef[i].tmData.hour;
                                    ref_.tmData.minute = m_ChDataRef[i].tmData.minute;
                                    ref_.tmData.second = m_ChDataRef[i].tmData.second;
                                    ref_.tmData.millisecond = m_ChDataRef[i].tmData.millisecond;
                                    ref_.dwSize = m_ChDataRef[i].dwSize;
                                    ref_.byChannel = m_ChDataRef[i].byChannel;
                                    ref_.byCodec = m_ChDataRef[i].byCodec;
                                    ref_.byFrameType = m_ChDataRef[i].byFrameType;
                                    ref_.byFlag = m_ChDataRef[i].byFlag;
                                    ref_.wDataType = m_ChDataRef[i].wDataType;
                                    ref_.wDataInfo1 = m_ChDataRef[i].wDataInfo1;
                                    ref_.wDataInfo2 = m_ChDataRef[i].wDataInfo2;
                                    ref_.byDst = m_ChDataRef[i].byDst;
                                    // dwSize Offset Address
                                    ref_.dwSequence = m_stSyncBlock[nBuffIdx].nDataSize;

                                    // Backward reads arrive newest first, so inserting at the
                                    // front keeps each list oldest first.
                                    if (m_bForward == true)
                                        m_stSyncBlock[nBuffIdx].listDataRef[i].Add(ref_);
                                    else
                                        m_stSyncBlock[nBuffIdx].listDataRef[i].Insert(0, ref_);

                                    m_stSyncBlock[nBuffIdx].nChFrames[i]++;
                                    m_stSyncBlock[nBuffIdx].nTotalFrames++;
                                    m_stSyncBlock[nBuffIdx].nDataSize += m_ChDataRef[i].dwSize;
                                }
                                else if (m_ChDataRef[i].wDataType == 2)
                                {
                                    if (m_bForward == true)
                                    {
                                        // UildCode Change
                                        if (m_stSyncBlock[nBuffIdx].nAudioCodec[i] == 0)
                                        {
                                            m_stSyncBlock[nBuffIdx].nChAudioSize[i] = 0;
                                            m_stSyncBlock[nBuffIdx].nAudioCodec[i] = m_ChDataRef[i].byCodec;
                                        }
                                        else if (m_ChDataRef[i].byCodec != m_stSyncBlock[nBuffIdx].nAudioCodec[i])
                                        {
                                            m_stSyncBlock[nBuffIdx].nChAudioSize[i] = 0;
                                            m_stSyncBlock[nBuffIdx].nAudioCodec[i] = m_ChDataRef[i].byCodec;
                                        }

                                        // GET Audio Offset
                                        j = (i * MAX_CH_AUDIO_BUFFER);
                                        j += m_stSyncBlock[nBuffIdx].nChAudioSize[i];

                                        if (m_ChDataRef[i].dwSize < 4 || MAX_AUDIO_BUFFER < (j + (m_ChDataRef[i].dwSize - 4)))
                                        {
                                            DebugView.Out(
                                                string.Format("MAX_AUDIO_BUFFER..........{0} greater than MAX_AUDIO_BUFFER", MAX_AUDIO_BUFFER));
                                            break;
                                        }

                                        Array.Copy(m_ChDataRef[i].data, 0, m_stSyncBlock[nBuffIdx].byAudioBuffer, j, (m_ChDataRef[i].dwSize - 4));
                                        m_stSyncBlock[nBuffIdx].nChAudioSize[i] += (m_ChDataRef[i].dwSize - 4);
                                    }
                                }
                            } while (true);

                            m_stSyncBlock[nBuffIdx].dbBlockTime = m_dbDisplay;
                            m_stSyncBlock[nBuffIdx].nAccessFrame = 0;

                            // The largest single-channel count decides which play map the block
                            // uses.
                            if (m_stSyncBlock[nBuffIdx].nChFrames[i] > nMaxFrames)
                            {
                                nMaxFrames = m_stSyncBlock[nBuffIdx].nChFrames[i];
                            }

                            // Recomputed after each channel, so the value left after the last
                            // channel becomes the new cursor. Forward takes the earliest
                            // non-excluded time and backward the latest time.
                            if (m_bForward == true)
                            {
                                dbCalcTime = GetEarlyCameraTime(m_bForward);
                            }
                            else
                            {
                                dbCalcTime = GetLastCameraTime(m_bForward);
                            }
                        }
                    }
                }
            } // end for

            // An empty block leaves the cursor stuck when no channel time is found. Forward then
            // moves it up by one and backward down by one, so the next fill looks one step further
            // on.
            if (m_stSyncBlock[nBuffIdx].nTotalFrames < 1)
            {
                m_stSyncBlock[nBuffIdx].nBufferStatus = BUFFER_STATUS.EMPTY;

                // 인식 불가 상태.
                if (dbCalcTime == 9999999999 && m_bForward == true && m_dbDisplay != 9999999999)
                {
                    m_dbDisplay++;
                }
                else if (dbCalcTime == 0 && m_bForward == false)
                {
                    m_dbDisplay--;
                }

                return false;
            }

            // Counts from 31 to 45 all use m_byMap_31 through the default case.
            if (nMaxFrames > 45)
                nMaxFrames = 45;

            m_stSyncBlock[nBuffIdx].nMaxFrames = nMaxFrames;

            switch (m_stSyncBlock[nBuffIdx].nMaxFrames)
            {
                case 1:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_01;
                    break;
                case 2:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_02;
                    break;
                case 3:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_03;
                    break;
                case 4:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_04;
                    break;
                case 5:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_05;
                    break;
                case 6:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_06;
                    break;
                case 7:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_07;
                    break;
                case 8:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_08;
                    break;
                case 9:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_09;
                    break;
                case 10:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_10;
                    break;
                case 11:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_11;
                    break;
                case 12:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_12;
                    break;
                case 13:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_13;
                    break;
                case 14:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_14;
                    break;
                case 15:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_15;
                    break;
                case 16:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_16;
                    break;
                case 17:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_17;
                    break;
                case 18:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_18;
                    break;
                case 19:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_19;
                    break;
                case 20:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_20;
                    break;
                case 21:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_21;
                    break;
                case 22:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_22;
                    break;
                case 23:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_23;
                    break;
                case 24:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_24;
                    break;
                case 25:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_25;
                    break;
                case 26:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_26;
                    break;
                case 27:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_27;
                    break;
                case 28:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_28;
                    break;
                case 29:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_29;
                    break;
                case 30:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_30;
                    break;
                default:
                    m_stSyncBlock[nBuffIdx].byPlayMap = FrameTable.m_byMap_31;
                    break;
            }

            // Moving the cursor to the next channel time means the next forward fill takes exactly
            // the channels whose pending frame is at that time.
            m_dbDisplay = dbCalcTime;
            m_stSyncBlock[nBuffIdx].nBufferStatus = BUFFER_STATUS.FULL;
            m_StopWatch.Stop();
            m_StopWatch.Reset();
            return true;
        }

        /// <summary>
        /// Out-of-range indexes and missing blocks are ignored. Only the counters, lists and flags
        /// are reset, so old bytes stay in the buffers but no count reaches them.
        /// </summary>
        public void Clear(int nBuffer)
        {
            if (nBuffer < 0 || nBuffer >= MAX_SYNC_BUFFER)
                return;

            if (m_stSyncBlock[nBuffer] == null)
                return;

            lock (this)
            {
                m_stSyncBlock[nBuffer].nBufferStatus = BUFFER_STATUS.EMPTY;
                m_stSyncBlock[nBuffer].nAccessFrame = 0;
                m_stSyncBlock[nBuffer].nMaxFrames = 0;
                m_stSyncBlock[nBuffer].nTotalFrames = 0;
                m_stSyncBlock[nBuffer].nDataSize = 0;
                m_stSyncBlock[nBuffer].byPlayMap = null;
                m_stSyncBlock[nBuffer].bForwardData = true;
                m_stSyncBlock[nBuffer].bIFrameData = false;

                int i;
                for (i = 0; i < MAX_SEARCH_CH; i++)
                {
                    m_stSyncBlock[nBuffer].listDataRef[i].Clear();
                    m_stSyncBlock[nBuffer].nChFrames[i] = 0;
                    m_stSyncBlock[nBuffer].nChAccess[i] = 0;
                    m_stSyncBlock[nBuffer].nChAudioSize[i] = 0;			
                    m_stSyncBlock[nBuffer].nAudioCodec[i] = 0;
                }
            }
        }

        /// <summary>
        /// Parses the little-endian header in Buffer and returns the number of bytes consumed, 47.
        /// It reads the data and local times as eight 16-bit fields each, then a 32-bit size, four
        /// single bytes, three 16-bit fields and byDst. The payload is then copied and the channel
        /// time set.
        /// </summary>
        private uint GetDataRefInfo(byte[] Buffer, int nIdx, byte[] Data)
        {
            uint nRef = 0;

            // C# evaluates operands left to right, so the first nRef++ reads the low byte; bytes
            // 0x10, 0x02 give 16 + 512 = 528.
            m_ChDataRef[nIdx].tmData.year = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmData.month = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmData.weekday = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmData.day = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmData.hour = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmData.minute = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmData.second = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmData.millisecond = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));

            m_ChDataRef[nIdx].tmLocal.year = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmLocal.month = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmLocal.weekday = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmLocal.day = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmLocal.hour = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmLocal.minute = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmLocal.second = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].tmLocal.millisecond = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));

            // dwSize is built as a signed int, so a top byte of 0x80 or more makes it negative,
            // and the check below catches that.
            m_ChDataRef[nIdx].dwSize = Buffer[nRef++] + (Buffer[nRef++] << 8) + (Buffer[nRef++] << 16) + (Buffer[nRef++] << 24);
            m_ChDataRef[nIdx].byChannel = Buffer[nRef++];
            m_ChDataRef[nIdx].byCodec = Buffer[nRef++];
            m_ChDataRef[nIdx].byFrameType = Buffer[nRef++];
            m_ChDataRef[nIdx].byFlag = Buffer[nRef++];
            m_ChDataRef[nIdx].wDataType = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].wDataInfo1 = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].wDataInfo2 = Convert.ToUInt16(Buffer[nRef++] + (Buffer[nRef++] << 8));
            m_ChDataRef[nIdx].byDst = Buffer[nRef++];

            // The size must fit both the source payload and the channel buffer. A rejected frame
            // sets the error flag and keeps the previous channel time.
            if (m_ChDataRef[nIdx].dwSize < 0 || m_ChDataRef[nIdx].dwSize > Data.Length ||
                m_ChDataRef[nIdx].dwSize > m_ChDataRef[nIdx].data.Length)
            {
                DebugView.Out(string.Format("Invalid frame size {0}", m_ChDataRef[nIdx].dwSize));
                m_ChDataRef[nIdx].dwSize = 0;
                m_nChError[nIdx] = 1;
                return nRef;
            }

            Array.Copy(Data, 0, m_ChDataRef[nIdx].data, 0, m_ChDataRef[nIdx].dwSize);

            // Only whole seconds of the local time are used, so frames within the same second
            // share one time and are grouped in one block. DateTime throws on invalid fields, and
            // that exception leaves the method.
            m_dbChTime[nIdx] = (CTime.ConvertToUnixTimestamp(new DateTime(m_ChDataRef[nIdx].tmLocal.year, m_ChDataRef[nIdx].tmLocal.month,
                m_ChDataRef[nIdx].tmLocal.day, m_ChDataRef[nIdx].tmLocal.hour, m_ChDataRef[nIdx].tmLocal.minute, m_ChDataRef[nIdx].tmLocal.second)));

            m_nChError[nIdx] = 0;

            return nRef;
        }

        /// <summary>
        /// Returns the block at the read index itself, not a copy, so later Clear or Fill calls on
        /// that index change what the caller holds.
        /// </summary>
        public SyncBlock GetData()
        {
            // 항상 최대,중간,최소 갖는 구조체를 리턴해 주도록 한다.
            return m_stSyncBlock[nReadPos];
        }
        
        public void PutData(CS_DATA_REF datRef)
        {
        }

        /// <summary>
        /// Creates both events anew and starts a worker only when none exists.
        /// </summary>
        public void Start()
        {
            this.m_bExit = false;
            this.exitThreadEvent = new ManualResetEvent(false);
            this.fillEvent = new ManualResetEvent(false);

            if (this.thread == null)
            {
                this.thread = new System.Threading.Thread(this.WorkerThread);
                this.thread.Start();
            }
        }

        /// <summary>
        /// Sets the exit flag and event, then waits for the worker to end before dropping it.
        /// </summary>
        public void Stop()
        {
            m_bExit = true;
            this.exitThreadEvent.Set();
            if (this.thread != null)
            {
                this.thread.Join();  //* Thread Termination
                this.thread = null;
            }
        }

        /// <summary>
        /// An exception ends the loop and with it the thread; Running then reports false, and with
        /// m_bExit still false NextFillBuffer and PrevFillBuffer keep signalling an event nothing
        /// waits on.
        /// </summary>
        public void WorkerThread()
        {
            try
            {
                // Polls about every 5 ms. The fill event is reset before Fill, so a signal set
                // during a fill starts the next one.
                while (!this.exitThreadEvent.WaitOne(0)) //* Time Out
                {
                    if (this.fillEvent.WaitOne(5))	//* 5ms
                    {
                        this.fillEvent.Reset();
                        Fill(nWritePos, m_bIFrame, false);
                        if (m_bExit) break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugView.Out(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Advances both indexes around the ring. With read 0 and write 2 they become 1 and 0, so
        /// the block just shown is the one refilled.
        /// </summary>
        public void NextFillBuffer()
        {
            if (++nWritePos >= MAX_SYNC_BUFFER)
            {
                nWritePos = 0;
            }
            if (++nReadPos >= MAX_SYNC_BUFFER)
            {
                nReadPos = 0;
            }
            m_stSyncBlock[nReadPos].nAccessFrame = 0;

            if (m_bExit == false)
            {
                fillEvent.Set();
            }
            else
            {
                Fill(nWritePos, m_bIFrame, false);
            }
        }

        /// <summary>
        /// Moves both indexes back around the ring and sets playback of the new read block to its
        /// last frame; a block with nMaxFrames 0 gets -1.
        /// </summary>
        public void PrevFillBuffer()
        {
            if (--nWritePos < 0)
            {
                nWritePos = (MAX_SYNC_BUFFER - 1);
            }
            if (--nReadPos < 0)
            {
                nReadPos = (MAX_SYNC_BUFFER - 1);
            }
            m_stSyncBlock[nReadPos].nAccessFrame = (m_stSyncBlock[nReadPos].nMaxFrames - 1);

            if (m_bExit == false)
            {
                fillEvent.Set();
            }
            else
            {
                Fill(nWritePos, m_bIFrame, false);
            }
        }

        /// <summary>
        /// Join(0) returns true once the thread has ended, and the stale reference is then cleared.
        /// </summary>
        public bool Running
        {
            get
            {
                if (thread != null)
                {
                    if (!thread.Join(0))
                    {
                        return (true);
                    }
                    else
                    {
                        thread = null;
                    }
                }
                return (false);
            }
        }

        /// <summary>
        /// FileSystem 정상 닫기
        /// </summary>
        public void Close()
        {
            if (this.Running)
            {
                this.Stop();
            }

            if (this.cameras != null)
            {
                foreach (Camera c in this.cameras)
                {
                    if (c.bOpenCamera)
                    {
                        NvrFS.CameraClose(c.No.ToString("00").ToCharArray());
                    }
                    c.bOpenCamera = false;
                }
            }

            if (bOpenFileSystem)
            {
                NvrFS.Close();
            }

            bOpenFileSystem = false;
        }

        // 검색된 가장 빠른 시간값
        private double GetEarlyCameraTime(bool bForward)
        {
            double dbTime = bForward ? 9999999999 : 0;
            int i;
            for (i = 0; i < checkedcameras.Count; i++)
            {
                if ((m_dbChTime[i] < dbTime) && (m_dbChTime[i] != 0) && (checkedcameras[i].NoRequestData == false))
                {
                    dbTime = m_dbChTime[i];
                }
            }

            return dbTime;
        }

        /// <summary>
        /// Maximum over all MAX_SEARCH_CH channel times, skipping zeros; unlike GetEarlyCameraTime
        /// it ignores NoRequestData.
        /// </summary>
        private double GetLastCameraTime(bool bForward)
        {
            double dbTime = bForward ? 9999999999 : 0;
            for (int i = 0; i < MAX_SEARCH_CH; i++)
            {
                if (m_dbChTime[i] > dbTime && m_dbChTime[i] != 0)
                {
                    dbTime = m_dbChTime[i];
                }
            }

            return dbTime;
        }

        /// <summary>
        /// Returns the first checked camera with the given number, or null.
        /// </summary>
        private Camera GetCameraByNo(int camNo)
        {
            foreach(Camera c in this.checkedcameras)
            {
                if (camNo == c.No)
                {
                    return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Header buffer that every NvrFS read fills and GetDataRefInfo parses; only its first 47
        /// bytes are read.
        /// </summary>
        byte[] usData1 = new byte[128];
        /// <summary>
        /// FS_GetFirstIFrames reuses this array for every camera, replacing the hour and minute per
        /// camera before each Read3.
        /// </summary>
        ushort[] usTime = new ushort[6];    //* Year, Month, Day, Hour, Minute, Second
    }
}
