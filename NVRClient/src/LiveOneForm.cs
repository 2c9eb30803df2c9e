/*
 * Hosts one LiveOne view for a single camera in an always-on-top window. The constructor
 * configures the view and starts the timer, and SetInfo then assigns the camera and title,
 * marshalled onto the UI thread. SetVideoData forwards each frame to the view until the form
 * starts closing. Each timer tick drives the view's 100 ms handler, and once per wall-clock second
 * its one-second handler, raising the window every fifth second. Closing sets the flag, stops the
 * timer and frees the view.
 */
using System;
using System.Windows.Forms;

namespace NVRClient
{
    public partial class LiveOneForm : Form
    {
        private bool bBringToFront = false;
        private int m_nLastSecond = 0;
        public String ServerName { get; set; }
        public String CamName { get; set; }
        public int CamNo { get; set; }

        public bool Ready { 
            get; set; } = false;

        private bool m_bClose = false; 

        public LiveOneForm()
        {
            InitializeComponent();
            liveOne1.ShowTitle(false);
            timer1.Start();
            liveOne1.DisableAllRatio = true;
            liveOne1.DisableCBTranscoding = true;
            liveOne1.DisableFullScreen = true;
            liveOne1.DisableAutoDataSize = true;
            liveOne1.SetFocusCamera(true);
            liveOne1.resetDZoom();
            m_nLastSecond = DateTime.Now.Second;
            m_bClose = false;
            Console.WriteLine("LiveOneForm() create.........");
        }

        public Camera GetCamera()
        {
            return liveOne1.camera;
        }

        public void SetInfo(Camera c)
        { 
            // Callers may be off the UI thread; Invoke re-enters SetInfo on the UI thread and
            // waits for it to finish.
            if( this.InvokeRequired){
                SafeSetInfo info = new SafeSetInfo(SetInfo);
                this.Invoke(info, c);
            }else{

                liveOne1.camera = c;

                liveOne1.DecoderIndex = 64;//假装我们是一个非测试解码器。这样能把解码重置为硬解码，从而支持1080P.
                liveOne1.Tag = 64;

                // For example, a camera named Gate on server NVR1 gives the title "#Gate (NVR1)".
                this.Text = string.Format("#{0} ({1})", c.Name, c.server.Name);
                liveOne1.SetTitle(this.Text);
                bBringToFront = true;
                liveOne1.resetDZoom();
            }
        }

        public void SetVideoData(int camNo, byte[] data, int w, int h, int codec, int frameType, int size)
        {
            // Once closing has begun the view has been freed, so frames that arrive later are
            // dropped.
            if(m_bClose == true)
            {
                return;
            }

            liveOne1.DecoderIndex = 64;//假装我们是一个非测试解码器。这样能把解码重置为硬解码，从而支持1080P.
            liveOne1.Tag = 64;

            liveOne1.OnVideoDataSafe(camNo, data, w, h, (byte)codec, frameType, size);
        }

        private void LiveOneForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_bClose = true;
            timer1.Stop();            
            liveOne1.Free();
            DebugView.Out("LiveOneForm_FormClosing...");
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer interval is left at its default, so a change in the seconds value, for
            // example from 4 to 5, marks a new second; reaching 5 also passes the modulo test
            // below.
            if( m_nLastSecond != DateTime.Now.Second ) 
            {
                liveOne1.timer1sec_Tick();
                m_nLastSecond = DateTime.Now.Second;

                if( m_nLastSecond % 5 == 0  )
                {
                    bBringToFront = true;

                    this.BringToFront();
                    DebugView.Out("LiveOneForm...this.TopMost = true;");
                }
            }

            if (liveOne1 != null)
            {
                liveOne1.timer100ms_Tick();
            }
        }

        protected override void OnActivated(System.EventArgs e)
        {
            bBringToFront = true;
            DebugView.Out("LiveOneForm...OnActivated");
            base.OnActivated(e);
        }

        protected override void OnDeactivate(System.EventArgs e)
        {
            bBringToFront = false;
            DebugView.Out("LiveOneForm...OnDeactivate");
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Has the same signature as SetInfo so that it can be passed to Invoke.
        /// </summary>
        private delegate void SafeSetInfo(Camera c);
    }
}
