using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace NVRClient
{
    /// <summary>
    /// 라이브 화면 한 칸: the camera's title, the focus frame, the record-type colour, event marks
    /// and the connection state, with the latest picture drawn under them. Tag is the tile's
    /// position. The settings menu raises the events below with the new value as sender (the tile
    /// itself for Event_MicEnable).
    /// </summary>
    public class LiveOne : UserControl
    {
        public event EventHandler Event_AdjustDisplayRatio;
        public event EventHandler Event_FullScreen;
        public event EventHandler Event_TranscodingType;
        public event EventHandler Event_NoDrawing;
        public event EventHandler Event_NoDecoding;
        public event EventHandler Event_AutoVideoSize;
        public event EventHandler Event_MicEnable;

        Camera cam;
        /// <summary>A tile given another camera (or none) drops the last one's picture.</summary>
        public Camera camera
        {
            get { return cam; }
            set
            {
                if (cam != value)
                    SetPicture(null);
                cam = value;
            }
        }
        public int DecoderIndex { get; set; }
        public int nEvent { get; set; }         // 이벤트 표시 남은 시간(초)
        public bool ResetDecode { get; set; }
        public bool SkipDraw { get; set; }
        public int UseD3D { get; set; }
        public int UseHWCodec { get; set; }

        public int nTranscodingType;
        public bool ReadyFrameType;
        public int AudioCount;
        public bool PlayAudio;
        public bool NoDraw;
        public bool bShowLog;
        public bool bAutoVideoSize = true;
        public bool DisableAllRatio;
        public bool DisableCBTranscoding;
        public bool DisableFullScreen;
        public bool DisableAutoDataSize;

        string title = "";
        bool showTitle = true;
        bool bFocus;
        int recType;
        int viewMode;
        bool bNoDecoding;
        bool bFullScreen;
        bool bKeepRatio;
        bool bBlink;
        int frames;
        int fps;
        Image picture;
        object pictureLock = new object();

        ContextMenuStrip menu = new ContextMenuStrip();
        ToolStripMenuItem miFullScreen, miRatio, miAutoSize, miNoDraw, miNoDecode, miMic;
        ToolStripMenuItem[] miTranscoding = new ToolStripMenuItem[3];

        public LiveOne()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.Black;
            ForeColor = Color.White;

            miFullScreen = new ToolStripMenuItem("Full Screen", null, delegate { Raise(Event_FullScreen, !bFullScreen); });
            miRatio = new ToolStripMenuItem("Keep Aspect Ratio", null, delegate { Raise(Event_AdjustDisplayRatio, !bKeepRatio); });
            miAutoSize = new ToolStripMenuItem("Auto Video Size", null, delegate { Raise(Event_AutoVideoSize, !bAutoVideoSize); });
            ToolStripMenuItem miSize = new ToolStripMenuItem("Video Size");
            string[] sizes = { "Full", "1/2", "1/4" };
            for (int i = 0; i < 3; i++)
            {
                int type = i;
                miTranscoding[i] = new ToolStripMenuItem(sizes[i], null, delegate { Raise(Event_TranscodingType, type); });
                miSize.DropDownItems.Add(miTranscoding[i]);
            }
            miNoDraw = new ToolStripMenuItem("No Drawing", null, delegate { Raise(Event_NoDrawing, !NoDraw); });
            miNoDecode = new ToolStripMenuItem("No Decoding", null, delegate { Raise(Event_NoDecoding, !bNoDecoding); });
            miMic = new ToolStripMenuItem("Two-way Audio", null, delegate { if (camera != null && Event_MicEnable != null) Event_MicEnable(this, EventArgs.Empty); });
            menu.Items.AddRange(new ToolStripItem[] { miFullScreen, miRatio, miAutoSize, miSize, miNoDraw, miNoDecode, miMic });
            menu.Opening += new System.ComponentModel.CancelEventHandler(menu_Opening);
            ContextMenuStrip = menu;
        }

        void Raise(EventHandler handler, object value)
        {
            if (handler != null)
                handler(value, EventArgs.Empty);
        }

        void menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            miFullScreen.Visible = !DisableFullScreen;
            miFullScreen.Checked = bFullScreen;
            miRatio.Visible = !DisableAllRatio;
            miRatio.Checked = bKeepRatio;
            miAutoSize.Visible = !DisableAutoDataSize;
            miAutoSize.Checked = bAutoVideoSize;
            miTranscoding[0].OwnerItem.Visible = !DisableCBTranscoding && !bAutoVideoSize;
            for (int i = 0; i < 3; i++)
                miTranscoding[i].Checked = nTranscodingType == i;
            miNoDraw.Checked = NoDraw;
            miNoDecode.Checked = bNoDecoding;
            miMic.Enabled = camera != null;
        }

        public void SetTitle(string s)
        {
            title = s;
            Invalidate();
        }

        public void ShowTitle(bool b)
        {
            showTitle = b;
            Invalidate();
        }

        public void SetFocusCamera(bool b)
        {
            bFocus = b;
            Invalidate();
        }

        public void clearTitleColor()
        {
            nEvent = 0;
            recType = 0;
            Invalidate();
        }

        /// <summary>1 continuous, 2 event, 3 none (as in the schedule); 0 unknown.</summary>
        public void SetRecType(int t)
        {
            recType = t;
            Invalidate();
        }

        public void SetViewMode(int m)
        {
            viewMode = m;
        }

        public void SetNoDrawing(bool b)
        {
            NoDraw = b;
            Invalidate();
        }

        public void SetNoDecoding(bool b)
        {
            bNoDecoding = b;
            if (camera != null)
                camera.NoDecoding = b;
            Invalidate();
        }

        public void SetAutoVideoSize(bool b)
        {
            bAutoVideoSize = b;
        }

        public void SetFullScreenStatus(bool b)
        {
            bFullScreen = b;
        }

        public void SetDisplayRatio(bool b)
        {
            bKeepRatio = b;
            Invalidate();
        }

        /// <summary>
        /// Drops the current picture; with bReset the next frame must be a key frame.
        /// </summary>
        public void ResetDecoder(bool bReset)
        {
            ResetDecode = bReset;
            ReadyFrameType = false;
            SetPicture(null);
        }

        public void ResetDraw(bool bReset)
        {
            SkipDraw = bReset;
            Invalidate();
        }

        public void resetDZoom()
        {
            Invalidate();
        }

        public void Free()
        {
            SetPicture(null);
            camera = null;
        }

        public void timer1sec_Tick()
        {
            fps = frames;
            frames = 0;
            if (nEvent > 0)
                nEvent--;
            Invalidate();
        }

        public void timer100ms_Tick()
        {
            if (nEvent > 0)
            {
                bBlink = !bBlink;
                Invalidate();
            }
        }

        /// <summary>
        /// A frame from the network thread: counted, and decoded when the framework can read it
        /// (JPEG, PNG, BMP). Frames of other codecs are counted only.
        /// </summary>
        public void OnVideoDataSafe(int camNo, byte[] data, int w, int h, byte codec, int frameType, int size)
        {
            frames++;
            if (frameType == 1)
                ReadyFrameType = true;
            if (camera != null)
            {
                camera.OrgWidth = w;
                camera.OrgHeight = h;
            }
            if (bNoDecoding || NoDraw || data == null || size <= 0)
                return;
            try
            {
                using (MemoryStream ms = new MemoryStream(data, 0, size))
                using (Image img = Image.FromStream(ms))
                {
                    SetPicture(new Bitmap(img));
                }
            }
            catch (ArgumentException)
            {
            }
        }

        void SetPicture(Image img)
        {
            lock (pictureLock)
            {
                if (picture != null)
                    picture.Dispose();
                picture = img;
            }
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(Invalidate));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rc = ClientRectangle;

            lock (pictureLock)
            {
                if (picture != null && !NoDraw && !SkipDraw)
                {
                    Rectangle dst = rc;
                    if (bKeepRatio && picture.Width > 0 && picture.Height > 0)
                    {
                        float scale = Math.Min((float)rc.Width / picture.Width, (float)rc.Height / picture.Height);
                        int dw = (int)(picture.Width * scale), dh = (int)(picture.Height * scale);
                        dst = new Rectangle((rc.Width - dw) / 2, (rc.Height - dh) / 2, dw, dh);
                    }
                    g.DrawImage(picture, dst);
                }
                else
                {
                    string state = camera == null ? "" : (camera.server != null && camera.server.bConnected ? camera.Name : "Disconnected");
                    TextRenderer.DrawText(g, state, Font, rc, Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }

            if (showTitle)
            {
                // Title bar: red while an event is marked, else the record-type colour.
                Color back = Color.FromArgb(64, 64, 64);
                if (nEvent > 0)
                    back = bBlink ? Color.Red : Color.DarkRed;
                else if (recType == 1)
                    back = Color.DarkGreen;
                else if (recType == 2)
                    back = Color.DarkOrange;
                Rectangle bar = new Rectangle(0, 0, rc.Width, Font.Height + 4);
                using (Brush b = new SolidBrush(back))
                    g.FillRectangle(b, bar);
                string text = title;
                if (camera != null)
                    text += "  " + camera.Name;
                if (bShowLog)
                    text += string.Format(" ({0} fps)", fps);
                TextRenderer.DrawText(g, text, Font, bar, Color.White, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }

            using (Pen p = new Pen(bFocus ? Color.Yellow : Color.DimGray, bFocus ? 3 : 1))
                g.DrawRectangle(p, 0, 0, rc.Width - 1, rc.Height - 1);
        }
    }
}
