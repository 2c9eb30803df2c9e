#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Timers;

#endregion

namespace TimeBarUserControl
{
    /// <summary>
    /// TimeBar UserControlModule
    /// </summary>
    public class TimeBar : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Number of channel slots in data; the painting, hit-testing and clearAll loops run up to
        /// it, so it must not exceed data.Length. init replaces it with the caller's count and
        /// setModeOneChannel sets it to 1.
        /// </summary>
        public int m_nCameraNum = 16;
        /// <summary>
        /// Number of channel rows that fit in panelAxis, as computed by settimeBarDispNum: (axis
        /// height - marginAxisMarking) / marginTimebar. For example, a 126-pixel axis gives (126 -
        /// 20) / 20 = 5 rows.
        /// </summary>
        private int timeBarDispNum;
        /// <summary>
        /// Number of enabled channels to skip before the first drawn row. panelAxis_Paint,
        /// panelName_Paint and panelNameMouseMove each count down a copy of it over enabled
        /// channels only, so disabled channels use no scroll steps.
        /// </summary>
        private int timeBarCurIndex;

        /// <summary>
        /// Widths in pixels: marginName is the name column left of the axis, marginCursor the strip
        /// above it for the marker and time label, marginBottom the strip below it for the
        /// scrollbar, and marginButton the column right of it for the vertical scrollbar. Axis
        /// pixel 0 lies at x = marginName in control coordinates, and every marker-position formula
        /// relies on that.
        /// </summary>
        private int marginName = 100;
        private int marginCursor = 20;
        private int marginBottom = 30;
        private int marginButton = 50;
        /// <summary>
        /// Vertical pitch of channel rows: bar row i is drawn at y = (i + 1) * marginTimebar inside
        /// the axis, and name row j is offset by j * marginTimebar.
        /// </summary>
        private int marginTimebar = 20;
        /// <summary>
        /// Height kept free at the bottom of the axis for tick labels; it is subtracted before the
        /// axis height is divided into rows.
        /// </summary>
        private int marginAxisMarking = 20;

        /// <summary>
        /// Number of hours visible across one axis width. timeDataMapping divides 24 by it, so only
        /// divisors of 24 make the visible width show exactly displayRange hours; rangeControl only
        /// steps through 1, 2, 3, 4, 6, 8, 12 and 24.
        /// </summary>
        private int displayRange = 12;
        /// <summary>
        /// Number of minor tick slots per hour. timeDataMapping places one minor tick every 60 /
        /// displayMinRange minutes, so 6 gives 10-minute ticks and 12 gives 5-minute ticks.
        /// </summary>
        private int displayMinRange = 6;


        /// <summary>
        /// One entry per channel slot. TimeBarData is a struct, so writes through data[i].field
        /// change the array element itself, not a copy.
        /// </summary>
        private TimeBarData[] data;
        /// <summary>
        /// Supplies localized message and tooltip texts by key from the executing assembly's
        /// resources.
        /// </summary>
        private System.Resources.ResourceManager m_ResourceManager = new System.Resources.ResourceManager("TimeBarUserControl.LangRes.Lang", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// toolTip1 shows the hovered time and the range hints; toolTip2 shows full channel names
        /// over panelName.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Label inside panelCursor that shows the cursor minute as HH:MM next to the marker.
        /// </summary>
        private System.Windows.Forms.Label labelTime;

        string[] m_strCamNameDisp;
        /// <summary>
        /// Tick kind for each mapped pixel, parallel to m_npPix2Time: 1 marks the first pixel of an
        /// hour (drawn with an hour label), 2 marks the first pixel of a minor slot that is not
        /// already an hour tick, and 0 marks nothing.
        /// </summary>
        int[] m_npTimePixIndex;

        /// <summary>
        /// Minute of day (0 to 1439) for each pixel of the full-day strip, finalPix entries long;
        /// any pixel index used to read it must stay below finalPix.
        /// </summary>
        public uint[] m_npPix2Time;
        /// <summary>
        /// finalPageNum is how many axis widths the day spans (24 / displayRange), finalPix is the
        /// total strip width in pixels, and minPerPix is the minutes per pixel rounded up, which
        /// bounds the search distance in findTimeToPix and the tick search in timeDataMapping.
        /// </summary>
        public int finalPageNum;
        public int finalPix;
        public int minPerPix;

        /// <summary>
        /// Minute of day (0 to 1439) the cursor points at; it feeds the time label and is the
        /// centre UpdateRange scrolls to.
        /// </summary>
        uint timeDataIndex;
        /// <summary>
        /// Minute of day at the axis's left edge. Subtracting its mapped pixel from a time's mapped
        /// pixel gives that time's x offset inside the axis.
        /// </summary>
        uint timeDataDispIndex;

        /// <summary>
        /// HH:MM text produced by TimeIndex2TimeString and copied into labelTime.
        /// </summary>
        string timeDataString;

        bool m_bpanelCursorPoint = false;

        /// <summary>
        /// MousePointAxisPre holds the screen pointer position from the previous timer tick, used
        /// to detect a resting mouse. MousePointAxis holds the last mouse position in panelAxis
        /// coordinates, where the hint tooltip appears.
        /// </summary>
        Point MousePointAxisPre = new Point();
        Point MousePointAxis = new Point();

        /// <summary>
        /// Horizontal scroll steps in minutes. panelBottom_Paint resets them from displayRange, and
        /// the large step also enters the scrollbar Maximum.
        /// </summary>
        int m_nHScrollerSmallChange = 10;
        int m_nHScrollerLargeChange = 20;

        /// <summary>
        /// Ticks once per second while the mouse rests over the axis, so the range hint can appear.
        /// panelAxisMouseMove starts it; the other panels' mouse-move handlers and clearAll stop
        /// it.
        /// </summary>
        public System.Windows.Forms.Timer timer;
        int timerCnt = 0;
        private bool m_bWheelMessage = false;
        /// <summary>
        /// True while toolTip1 shows a time or a hint; the other panels' mouse-move handlers use it
        /// to clear that tip and stop the timer only once.
        /// </summary>
        private bool m_bToolTip = false;
        /// <summary>
        /// True while the name tooltip is armed for the name under the mouse, so SetToolTip runs
        /// once per entry into a name rather than on every move.
        /// </summary>
        private bool m_bToolTipName = false;
        /// <summary>
        /// Child panels: panelCursor is the top strip, panelName the name column, panelAxis the
        /// timeline, panelButton the right column with the vertical scrollbar, and panelBottom the
        /// strip with the horizontal scrollbar and range button. panelSeek and panelVirtualLine are
        /// thin vertical lines for the cursor and the hover position, and panelCursorPoint is the
        /// triangular marker above the cursor line.
        /// </summary>
        private DoubleBufferPanel panelCursor;
        private DoubleBufferPanel panelName;
        private DoubleBufferPanel panelAxis;
        private DoubleBufferPanel panelButton;
        private DoubleBufferPanel panelSeek;
        private DoubleBufferPanel panelVirtualLine;
        private DoubleBufferPanel panelBottom;
        private DoubleBufferPanel panelCursorPoint;
        private System.Windows.Forms.ToolTip toolTip2;
        private Button buttonRange;
        /// <summary>
        /// Set by setModeOneChannel. It switches painting to one centred bar, draws no names, and
        /// makes initChannel ignore every index except 0.
        /// </summary>
        private bool m_bModeOneChannel = false;
        /// <summary>
        /// Re-entrance guard for the two axis click handlers. It is set while a click is converted
        /// to a minute and the click event is raised, and cleared afterwards or on an exception, so
        /// a click arriving during that work is dropped.
        /// </summary>
        private volatile bool m_bLimitDoubleClick = false;

        /// <summary>
        /// Lays out the child panels from the margins and the size InitializeComponent gave the
        /// control, fills 16 default channels that have no state, builds the time mapping, wires
        /// the mouse handlers, and creates both scrollbars and the rest timer. With the designer
        /// size of 759 by 176, the axis comes out 609 by 126 pixels, so 5 rows fit.
        /// </summary>
        public TimeBar()
        {
            this.InitializeComponent();


            // The name column and right column have fixed widths, and the axis gets the remaining
            // width and height.
            this.panelAxis.Location = new Point(this.Location.X + this.marginName, this.Location.Y + this.marginCursor);
            this.panelAxis.Size = new Size(this.Width - this.marginName - this.marginButton, this.Height - this.marginCursor - this.marginBottom);

            this.panelName.Location = new Point(this.Location.X, this.Location.Y + this.marginCursor);
            this.panelName.Size = new Size(this.marginName, this.Height - this.marginCursor - this.marginBottom);

            this.panelButton.Location = new Point(this.Location.X + this.panelName.Width + this.panelAxis.Width, this.Location.Y + this.marginCursor);
            this.panelButton.Size = new Size(this.marginButton, this.Height - this.marginCursor - this.marginBottom);

            this.panelCursor.Location = new Point(this.Location.X, this.Location.Y);
            this.panelCursor.Size = new Size(this.Width, this.marginCursor);

            this.panelBottom.Location = new Point(this.Location.X, this.marginCursor + this.panelAxis.Height);
            this.panelBottom.Size = new Size(this.Width, this.marginBottom);

            // Each vertical line and the marker are centred on their x by subtracting half their
            // width; every later repositioning follows the same pattern.
            this.panelSeek.Size = new Size(3, this.Height - this.marginCursor - this.marginBottom);
            this.panelSeek.Location = new Point(this.Location.X + this.marginName - this.panelSeek.Width / 2, this.Location.Y + this.marginCursor);
            this.panelSeek.BackColor = Color.Purple;

            this.panelVirtualLine.Size = new Size(1, this.panelSeek.Size.Height);
            this.panelVirtualLine.Location = new Point(this.Location.X + this.marginName - this.panelSeek.Width / 2, this.panelCursor.Height);
            this.panelVirtualLine.BackColor = Color.Purple;

            // The marker sits just above the axis top, with its centre at axis pixel 0.
            this.panelCursorPoint.Location = new Point(this.marginName - this.panelCursorPoint.Width / 2, this.marginCursor - this.panelCursorPoint.Height - 1);

            // A new struct array holds null names and false flags, so each slot is filled here.
            // timeState stays null until a caller supplies state, and painting draws no bar
            // segments for a null state.
            this.data = new TimeBarData[m_nCameraNum];

            for (int i = 0; i < m_nCameraNum; i++)
            {
                this.data[i].m_strCamName = "channel_" + i;
                this.data[i].m_bCamOn = true;
                this.data[i].timeState = null;
            }
            this.timeBarDispNum = (this.panelAxis.Height - this.marginAxisMarking) / this.marginTimebar;

            this.settimeBarDispNum();

            this.timeBarCurIndex = 0;
            // The mapping must exist before any findTimeToPix call, because findTimeToPix scans
            // m_npPix2Time up to finalPix.
            this.timeDataMapping();

            this.timeDataIndex = 0;
            // Initial label spot right of the marker; panelCursor_Paint moves it whenever the top
            // strip repaints.
            this.labelTime.Location = new Point(this.marginName + this.panelCursorPoint.Width, this.panelCursor.Height - 15);
            this.panelCursor.Invalidate();

            // Mouse handlers for the panels are wired here; Paint, Resize and range-button
            // handlers are wired in InitializeComponent.
            panelCursor.MouseClick += new MouseEventHandler(panelCursorMouseClick);
            panelAxis.MouseWheel += new MouseEventHandler(panelAxisMouseWheel);
            panelAxis.MouseClick += new MouseEventHandler(panelAxisMouseClick);
            panelAxis.MouseMove += new MouseEventHandler(panelAxisMouseMove);
            panelAxis.MouseLeave += new EventHandler(panelAxisMouseLeave);
            panelAxis.MouseHover += new EventHandler(panelAxisMouseHover);

            panelVirtualLine.MouseLeave += new EventHandler(panelVirtualLineMouseLeave);
            panelVirtualLine.MouseClick += new MouseEventHandler(panelVirtualLineMouseClick);

            panelName.MouseHover += new EventHandler(panelNameMouseHover);
            panelName.MouseMove += new MouseEventHandler(panelNameMouseMove);

            panelCursor.MouseMove += new MouseEventHandler(panelCursorMouseMove);


            panelButton.MouseMove += new MouseEventHandler(panelButtonMouseMove);

            panelBottom.MouseMove += new MouseEventHandler(panelBottomMouseMove);

            // The hover line stays hidden until the mouse moves over the axis.
            this.panelVirtualLine.Hide();

            // The scrollbars are created here, not in the designer code. Their size, range and
            // steps are set in panelBottom_Paint and panelButton_Paint, so they are configured
            // only after those panels first paint.
            this.hScroller = new HScrollBar();
            this.panelBottom.Controls.Add(this.hScroller);
            this.hScroller.Scroll += new ScrollEventHandler(this.hScroller_Scroll);
            this.hScroller.MouseHover += new EventHandler(this.hScroller_ScrollMouseHover);


            this.vScroller = new VScrollBar();
            this.panelButton.Controls.Add(this.vScroller);
            this.vScroller.Scroll += new ScrollEventHandler(this.vScroller_Scroll);
            this.vScroller.MouseHover += new EventHandler(this.vScroller_ScrollMouseHover);

            // A WinForms timer raises Tick on the UI thread, so timer_Tick can touch controls
            // directly.
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
        }

        /// <summary>
        /// Row count depends only on the axis height and two fixed margins, so it is recomputed
        /// after anything that can change that height.
        /// </summary>
        private void settimeBarDispNum()
        {
            this.timeBarDispNum = (this.panelAxis.Height - this.marginAxisMarking) / this.marginTimebar;
        }

        /// <summary>
        /// Hovering a scrollbar clears both tooltips so a time or name tip does not stay over it.
        /// </summary>
        private void hScroller_ScrollMouseHover(object sender, EventArgs e)
        {
            this.toolTip1.RemoveAll();
            this.toolTip2.RemoveAll();
        }
        private void vScroller_ScrollMouseHover(object sender, EventArgs e)
        {
            this.toolTip1.RemoveAll();
            this.toolTip2.RemoveAll();
        }
        /// <summary>
        /// The scrollbar value is taken directly as the new left-edge minute, and the cursor marker
        /// is then placed for that window.
        /// </summary>
        private void hScroller_Scroll(object sender, ScrollEventArgs e)
        {
            this.timeDataDispIndex = (uint)e.NewValue;
            int nPixPosition = 0;
            Point p;
            // Cursor minute at or past the right edge: with displayRange 12 and a left edge of
            // 300, any cursor minute from 1020 on pins the seek line and marker to the axis's
            // right end.
            if (this.timeDataIndex >= this.timeDataDispIndex + this.displayRange * 60)
            {
                this.panelSeek.Location = new Point(this.marginName - this.panelSeek.Width / 2 + this.panelAxis.Width, this.panelSeek.Location.Y);
                this.panelVirtualLine.Location = this.panelSeek.Location;
                this.panelVirtualLine.Hide();
                this.panelCursorPoint.Location = new Point(this.marginName - this.panelCursorPoint.Width / 2 + this.panelAxis.Width, this.panelCursorPoint.Location.Y);
                this.panelCursor.Invalidate();
            }
            else if (this.timeDataIndex > timeDataDispIndex)
            {
                nPixPosition = this.findTimeToPix(this.timeDataIndex) - this.findTimeToPix(this.timeDataDispIndex);
                this.panelSeek.Location = new Point(nPixPosition + this.marginName - this.panelSeek.Width / 2, this.panelSeek.Location.Y);
                this.panelVirtualLine.Location = this.panelSeek.Location;
                p = new Point(nPixPosition + this.marginName - this.panelCursorPoint.Width / 2, this.panelCursorPoint.Location.Y);
                this.panelCursorPoint.Location = p;
                this.panelCursor.Invalidate();
            }
            else if (this.timeDataIndex <= timeDataDispIndex)
            {
                this.panelSeek.Location = new Point(this.marginName - this.panelSeek.Width / 2, this.panelSeek.Location.Y);
                this.panelVirtualLine.Location = this.panelSeek.Location;
                this.panelVirtualLine.Hide();
                this.panelCursorPoint.Location = new Point(this.marginName - this.panelCursorPoint.Width / 2, this.panelCursorPoint.Location.Y);
                this.panelCursor.Invalidate();
            }

            // The bars are redrawn for the new window wherever the cursor landed.
            this.panelAxis.Invalidate();
        }
        private void vScroller_Scroll(object sender, ScrollEventArgs e)
        {
            // Adds the scrollbar's change, not its value, to timeBarCurIndex. For example, moving
            // from 2 to 3 skips one more enabled channel before the first row.
            int nTempChannelIndex = e.NewValue - e.OldValue;
            this.timeBarCurIndex += nTempChannelIndex;
            this.panelAxis.Invalidate();
            this.panelName.Invalidate();
        }
        
        public void DispRange24Hours()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call, so the range has changed by
                // the time this returns.
                this.Invoke(new SafeDispRange24Hours(DispRange24Hours));
                return;
            }
            this.displayRange = 24;
            this.UpdateRange();
        }

        /// <summary>
        /// Switches to one large bar. The name and right columns shrink to 10 pixels, data is
        /// rebuilt with a single empty slot, and the mapping and row count are recomputed for the
        /// wider axis. Earlier channel data is dropped, so state must be supplied afterwards, for
        /// example through initChannel with index 0.
        /// </summary>
        public void setModeOneChannel()
        {
            this.m_bModeOneChannel = true;
            this.m_nCameraNum = 1;
            this.marginName = 10;
            this.marginButton = 10;
            // Setting the axis Size raises panelAxis_Resize, which rebuilds the mapping and moves
            // the markers for the new width.
            this.panelAxis.Size = new Size(this.Width - this.marginName - this.marginButton, this.Height - this.marginCursor - this.marginBottom);
            this.panelAxis.Location = new Point(this.marginName, this.panelAxis.Location.Y);
            this.panelName.Size = new Size(this.marginName, this.Height - this.marginCursor - this.marginBottom);
            this.panelButton.Size = new Size(this.marginButton, this.Height - this.marginCursor - this.marginBottom);
            this.panelButton.Location = new Point(this.Location.X + this.marginName + this.panelAxis.Width, this.panelButton.Location.Y);
            this.panelCursor.Size = new Size(this.Width, this.marginCursor);
            this.panelBottom.Size = new Size(this.Width, this.marginBottom);
            this.panelBottom.Location = new Point(this.panelBottom.Location.X, this.Height - this.marginBottom);
            this.panelSeek.Size = new Size(this.panelSeek.Width, this.panelAxis.Height);
            this.panelVirtualLine.Size = new Size(this.panelVirtualLine.Width, this.panelAxis.Height);

            this.data = new TimeBarData[m_nCameraNum];

            for (int i = 0; i < m_nCameraNum; i++)
            {
                this.data[i].m_strCamName = "";
                this.data[i].m_bCamOn = true;
                this.data[i].timeState = null;
            }
            // The mapping is rebuilt after the resize so finalPix matches the final axis width.
            this.timeDataMapping();

            this.settimeBarDispNum();
            // With a single slot there is nothing to scroll vertically.
            this.vScroller.Enabled = false;
            this.vScroller.Hide();
        }

        /// <summary>
        /// Copies one channel's 1440 per-minute state bytes into its slot, reusing the slot's
        /// buffer when one exists. cameraState must hold at least 1440 bytes, since
        /// Buffer.BlockCopy throws on a shorter source, and channelIndex must be below data.Length.
        /// In one-channel mode, indexes other than 0 return without effect.
        /// </summary>
        public void initChannel(int channelIndex, string cameraName, bool cameraOn, byte[] cameraState)
        {
            if (this.m_bModeOneChannel)
            {
                if (channelIndex != 0)
                {
                    return;
                }
            }
            this.data[channelIndex].m_strCamName = cameraName;
            this.data[channelIndex].m_bCamOn = cameraOn;
            if (this.data[channelIndex].timeState == null)
            {
                this.data[channelIndex].timeState = new byte[1440];
            }
            Array.Clear(this.data[channelIndex].timeState, 0, 1440);
            Buffer.BlockCopy(cameraState, 0, this.data[channelIndex].timeState, 0, 1440);

            // All panels repaint because the name, on flag and state can each change what they
            // show.
            this.panelAxis.Invalidate();
            this.panelName.Invalidate();
            this.panelCursor.Invalidate();
            this.panelButton.Invalidate();
            this.panelBottom.Invalidate();

        }

        /// <summary>
        /// Empties every slot: names become blank, channels off and state null, so no bars or names
        /// are drawn. The slot count and cursor minute are kept.
        /// </summary>
        public void clearAll()
        {
            if (this.InvokeRequired)
            {
                clearAllSafe Ex = new clearAllSafe(clearAll);
                this.Invoke(Ex);
                return;
            }
            // The rest timer is stopped first so it cannot pop the range hint over the cleared
            // control.
            if (this.timer.Enabled)
            {
                this.timer.Stop();
            }
            this.toolTip1.RemoveAll();
            this.toolTip2.RemoveAll();
            for (int nChannel = 0; nChannel < this.m_nCameraNum; nChannel++)
            {
                this.data[nChannel].m_strCamName = "";
                this.data[nChannel].m_bCamOn = false;
                this.data[nChannel].timeState = null;
            }
            // The mapping and row count are rebuilt so the ticks stay correct for the current
            // size.
            this.timeDataMapping();

            this.settimeBarDispNum();
            this.panelName.Invalidate();
            this.panelAxis.Invalidate();
            this.panelCursor.Invalidate();
            this.panelButton.Invalidate();
            this.panelBottom.Invalidate();
        }

        /// <summary>
        /// Only stores the width and repaints. Panel sizes are recomputed from it on the next
        /// TimeBar_Resize.
        /// </summary>
        public void setMarginName(int margin)
        {
            this.marginName = margin;

            this.upDateScreen();
        }

        /// <summary>
        /// Turning a channel off removes both its bar and its name and shifts later channels up,
        /// because both painters skip disabled slots.
        /// </summary>
        public void setChannelOnOff(int channelNum, bool cameraOn)
        {
            this.data[channelNum].m_bCamOn = cameraOn;
            this.panelName.Invalidate();
            this.panelAxis.Invalidate();
        }

        public void upDateScreen()
        {
            this.panelAxis.Invalidate();
            this.panelCursor.Invalidate();
            this.panelName.Invalidate();
            this.panelButton.Invalidate();
            this.panelBottom.Invalidate();
        }

        /// <summary>
        /// Replaces all channel data. channelNum sets the slot count, and cameraName, cameraOn and
        /// cameraState must each cover that many channels, with at least 1440 minutes per row of
        /// cameraState. The cursor returns to minute 0 at the axis's left end; timeDataDispIndex is
        /// left as it was.
        /// </summary>
        public void init(int channelNum, int displayHourRange, string[] cameraName, bool[] cameraOn, byte[,] cameraState)
        {
            this.m_nCameraNum = channelNum;
            this.displayRange = displayHourRange;
            this.data = new TimeBarData[this.m_nCameraNum];

            int cameraNameLength = 0;
            for (int nCam = 0; nCam < this.m_nCameraNum; nCam++)
            {
                this.data[nCam].m_strCamName = cameraName[nCam];
                this.data[nCam].m_bCamOn = cameraOn[nCam];
                // data is a fresh array here, so every slot gets a newly allocated state buffer.
                if (this.data[nCam].timeState == null)
                {
                    this.data[nCam].timeState = new byte[1440];
                }
                if (cameraNameLength < this.data[nCam].m_strCamName.Length)
                {
                    cameraNameLength = this.data[nCam].m_strCamName.Length;
                }
                for (int n = 0; n < 1440; n++)
                {
                    this.data[nCam].timeState[n] = cameraState[nCam, n];
                }
            }
            // The mapping is rebuilt because displayHourRange can change the number of pages.
            this.timeDataMapping();

            this.panelCursorPoint.Location = new Point(this.marginName - this.panelCursorPoint.Width / 2, this.panelCursor.Height - this.panelCursorPoint.Height);
            this.panelSeek.Location = new Point(this.Location.X + this.marginName - this.panelSeek.Width / 2, this.Location.Y + this.marginCursor);
            this.timeDataIndex = 0;
            // Row count is refreshed so painting stops at the rows that fit.
            this.settimeBarDispNum();

            this.panelAxis.Invalidate();
            this.panelName.Invalidate();
        }

        /// <summary>
        /// Stores the range without checking it and recentres through UpdateRange. Unlike
        /// rangeControl, it leaves displayMinRange as it was.
        /// </summary>
        public void setDispRange(int range)
        {
            this.displayRange = range;
            this.UpdateRange();
        }

        /// <summary>
        /// Changes only the width; the line's x is recentred on the next repositioning.
        /// </summary>
        public void setSeekBarThickness(int th)
        {
            this.panelSeek.Size = new Size(th, this.panelSeek.Height);
        }

        public void setCameraName(int index, string name)
        {
            this.data[index].m_strCamName = name;
            this.panelName.Invalidate();
        }

        public uint getTimeIndex()
        {
            return this.timeDataIndex;
        }

        /// <summary>
        /// Returns the raw state byte for a channel and minute, 0 when the channel has no state
        /// yet, and -1 when the channel index is outside 0 to m_nCameraNum - 1. time must be 0 to
        /// 1439 for channels that have state.
        /// </summary>
        public int getCameraEvent(int channel, int time)
        {
            if (channel > -1 && channel < this.m_nCameraNum && this.data[channel].timeState == null)
            {
                return 0;
            }

            if (channel > -1 && channel < this.m_nCameraNum)
            {
                return this.data[channel].timeState[time];
            }
            return -1;
        }

        /// <summary>
        /// Moves the cursor to a minute of day, clamping 1440 and above to 1439, and marshals to
        /// the UI thread when needed. Every branch ends in UpdateRange, which recentres the window
        /// on the new minute and repositions all markers, so the positions set in the branches are
        /// recalculated there.
        /// </summary>
        public void setTimeIndex(uint time)
        {
            if (this.InvokeRequired)
            {
                setTimeIndexSafe Ex = new setTimeIndexSafe(setTimeIndex);
                this.Invoke(Ex, time);
                return;
            }
            if (time < 1440)
            {
                this.timeDataIndex = time;
            }
            else
            {
                this.timeDataIndex = 1439;
            }
            if (this.timeDataIndex >= this.timeDataDispIndex && this.timeDataIndex < this.timeDataDispIndex + this.displayRange * 60)
            {
                int t1 = this.findTimeToPix(this.timeDataIndex);
                int t2 = this.findTimeToPix(this.timeDataDispIndex);
                int diff = t1 - t2;
                // A negative offset means the cursor's mapped pixel lies left of the window's
                // first pixel, so the markers are left for UpdateRange to place.
                if (diff < 0)
                {
                    this.panelCursor.Invalidate();
                    this.UpdateRange();
                    return;
                }
                this.panelSeek.Location = new Point(this.marginName + diff - this.panelSeek.Width / 2, this.panelSeek.Location.Y);
                this.panelVirtualLine.Location = new Point(this.marginName + diff - this.panelVirtualLine.Width / 2, this.panelVirtualLine.Location.Y);
                this.panelCursorPoint.Location = new Point(this.marginName + diff - this.panelCursorPoint.Width / 2, this.panelCursorPoint.Location.Y);
                this.panelCursor.Invalidate();
                this.UpdateRange();
            }
            else if (this.timeDataIndex == this.timeDataDispIndex + this.displayRange * 60)
            {
                // A cursor exactly at the right edge becomes the new left edge before UpdateRange
                // recentres.
                this.timeDataDispIndex = this.timeDataIndex;
                this.panelSeek.Location = new Point(this.marginName - this.panelSeek.Width / 2, this.panelSeek.Location.Y);
                this.panelVirtualLine.Location = new Point(this.marginName - this.panelVirtualLine.Width / 2, this.panelVirtualLine.Location.Y);
                this.panelCursorPoint.Location = new Point(this.marginName - this.panelCursorPoint.Width / 2, this.panelCursorPoint.Location.Y);
                this.panelCursor.Invalidate();
                this.panelAxis.Invalidate();
                this.UpdateRange();
            }
            else
            {
                this.UpdateRange();
            }
        }

        /// <summary>
        /// Keeps the fixed-width name and right columns and gives the axis the remaining width.
        /// panelBottom is pinned to the bottom edge and the vertical lines take the axis height;
        /// the row count is recomputed because the axis height can change.
        /// </summary>
        private void TimeBar_Resize(object sender, System.EventArgs e)
        {
            this.panelAxis.Size = new Size(this.Width - this.marginName - this.marginButton, this.Height - this.marginCursor - this.marginBottom);
            this.panelName.Size = new Size(this.marginName, this.Height - this.marginCursor - this.marginBottom);
            this.panelButton.Size = new Size(this.marginButton, this.Height - this.marginCursor - this.marginBottom);
            this.panelButton.Location = new Point(this.marginName + this.panelAxis.Width, this.panelName.Location.Y);
            this.panelCursor.Size = new Size(this.Width, this.marginCursor);
            this.panelBottom.Size = new Size(this.Width, this.marginBottom);
            this.panelBottom.Location = new Point(this.panelBottom.Location.X, this.Height - this.marginBottom);
            this.panelSeek.Size = new Size(this.panelSeek.Width, this.panelAxis.Height);
            this.panelVirtualLine.Size = new Size(this.panelVirtualLine.Width, this.panelAxis.Height);
            this.panelCursorPoint.Invalidate();
            this.panelBottom.Invalidate();
            this.panelButton.Invalidate();
            this.settimeBarDispNum();
        }

        /// <summary>
        /// finalPix depends on the axis width, so the mapping is rebuilt first. The seek line,
        /// hover line and marker are then moved to the cursor minute's new offset from the left
        /// edge.
        /// </summary>
        private void panelAxis_Resize(object sender, System.EventArgs e)
        {
            this.timeDataMapping();
            int t1 = this.findTimeToPix(this.timeDataIndex);
            int t2 = this.findTimeToPix(this.timeDataDispIndex);
            int diff = t1 - t2;
            this.panelSeek.Location = new Point(this.marginName + diff - this.panelSeek.Width / 2, this.panelSeek.Location.Y);
            this.panelVirtualLine.Location = new Point(this.marginName + diff - this.panelVirtualLine.Width / 2, this.panelVirtualLine.Location.Y);
            this.panelCursorPoint.Location = new Point(this.marginName + diff - this.panelCursorPoint.Width / 2, this.panelCursorPoint.Location.Y);
            this.panelCursor.Invalidate();
        }

        /// <summary>
        /// Handles the Paint event of the panelAxis control
        /// </summary>
        /// <param name="sender">Control event sender</param>
        /// <param name="e">Paint event argument</param>
        private void panelAxis_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            int p = 0, i = 0;

            try
            {
                Pen pen = new Pen(Color.Gray, 3F);
                Rectangle panelRect = this.panelAxis.ClientRectangle;
                this.panelAxis.BackColor = Color.White;
                e.Graphics.DrawRectangle(pen, panelRect);

                // Columns are read from the full-day strip, starting at the left-edge minute's
                // pixel and running one axis width.
                int rightPointer = this.panelAxis.Width;
                int timeBegin = 0;

                timeBegin = this.findTimeToPix(this.timeDataDispIndex);
                if (timeBegin == -1)
                {
                    return;
                }

                Pen PenDash12 = new Pen(System.Drawing.Color.Gray, 1F);
                PenDash12.DashPattern = new float[] { 5, 5, 5, 5 };
                Pen PenDash12_point = new Pen(System.Drawing.Color.Gray, 1F);
                PenDash12_point.DashPattern = new float[] { 10, 1, 10, 5 };

                // For each visible column d, the mapped pixel p = timeBegin + d decides the tick.
                // Hour ticks draw a full-height dashed line and a two-digit hour label; minor
                // ticks draw a 5-pixel mark at the bottom.
                for (p = timeBegin; p < timeBegin + rightPointer; p++)
                {
                    int d = p - timeBegin;

                    if (this.m_npTimePixIndex[p] == 1)
                    {
                        uint t = this.m_npPix2Time[p];
                        uint h = t / 60;
                        e.Graphics.DrawLine(PenDash12, panelRect.X + d, panelRect.Location.Y + panelRect.Height, panelRect.Location.X + d, panelRect.Location.Y);
                        string tempTime = "";
                        if (h < 10)
                        {
                            tempTime = "0" + h;
                        }
                        else
                        {
                            tempTime = h + "";
                        }
                        System.Drawing.Font drawFont = new System.Drawing.Font("Verdana", 8);

                        e.Graphics.DrawString(tempTime, drawFont, System.Drawing.Brushes.Black, panelRect.Location.X + d, panelRect.Height - 15);

                    }
                    else if (this.m_npTimePixIndex[p] == 2)
                    {
                        e.Graphics.DrawLine(PenDash12_point, panelRect.Location.X + d, panelRect.Height, panelRect.Location.X + d, panelRect.Height - 5);
                        uint t = this.m_npPix2Time[p];
                        uint m = t % 60;
                        // Minor tick labels: every minor tick shows its minute at ranges of 3
                        // hours or less, only the :30 tick shows at 4 to 8 hours, and none show
                        // above 8.
                        if (displayRange <= 3)
                        {
                            System.Drawing.Font drawFont = new System.Drawing.Font("Verdana", 6);
                            string tempTime = m + "";
                            e.Graphics.DrawString(tempTime, drawFont, System.Drawing.Brushes.Black, panelRect.Location.X + d, panelRect.Height - 10);
                        }
                        else if (displayRange <= 8)
                        {
                            if (m == 30)
                            {
                                System.Drawing.Font drawFont = new System.Drawing.Font("Verdana", 6);
                                string tempTime = m + "";

                                e.Graphics.DrawString(tempTime, drawFont, System.Drawing.Brushes.Black, panelRect.Location.X + d, panelRect.Height - 10);
                            }
                        }
                    }
                }
                // Rows go to enabled channels in slot order. The first timeBarCurIndex enabled
                // channels are skipped, and each further one takes the next row until
                // timeBarDispNum rows are drawn. For example, with channels 0, 2 and 5 enabled and
                // timeBarCurIndex 1, channel 2 gets row 0 and channel 5 gets row 1.
                int nTempTimeBarCurIndex = this.timeBarCurIndex;
                i = 0;
                if (false == m_bModeOneChannel)
                {
                    for (p = 0; p < this.m_nCameraNum; p++)
                    {
                        if (this.data[p].m_bCamOn)
                        {
                            if (i == this.timeBarDispNum)
                            {
                                break;
                            }
                            if (nTempTimeBarCurIndex <= 0)
                            {
                                pen.Width = 8F;
                                pen.Color = Color.Gray;
                                for (int d = 0; d < rightPointer; d++)
                                {
                                    int a = d + timeBegin;
                                    // Each column draws a 1-pixel-long, 8-pixel-thick segment
                                    // coloured by the state byte of the column's minute. The
                                    // checks run in priority order: bit 6, then bit 3, then bit 0,
                                    // then bit 1, so a byte with bits 6 and 3 set (72) draws blue.
                                    uint t = this.m_npPix2Time[a];
                                    if (null != this.data[p].timeState)
                                    {
                                        int motion = this.data[p].timeState[t] & (1 << 6);
                                        int fail = this.data[p].timeState[t] & (1 << 3);
                                        int loss = this.data[p].timeState[t] & (1 << 0);
                                        int mask = this.data[p].timeState[t] & (1 << 1);
                                        int hddtest = 0;
                                        if (motion == 64)
                                        {
                                            pen.Color = Color.Blue;
                                        }
                                        else if (fail == 8)
                                        {
                                            pen.Color = Color.OrangeRed;
                                        }
                                        else if (loss == 1)
                                        {
                                            pen.Color = Color.Orange;
                                        }
                                        else if (mask == 2)
                                        {
                                            pen.Color = Color.GreenYellow;
                                        }
                                        else if (hddtest == 0)
                                        {
                                            pen.Color = Color.Gray;
                                        }
                                        e.Graphics.DrawLine(pen, panelRect.X + d, panelRect.Y + (i + 1) * this.marginTimebar, panelRect.X + (d + 1), panelRect.Y + (i + 1) * this.marginTimebar);
                                    }
                                }
                                // i counts drawn rows, so it advances only for channels past the
                                // skip count.
                                i++;
                            }
                            else
                            {
                                nTempTimeBarCurIndex--;
                            }
                        }
                    }
                }
                else
                {
                    // One-channel mode draws slot 0 as a single bar centred vertically. Columns
                    // drawn while the state is null keep the gray pen.
                    if (this.data[0].m_bCamOn)
                    {
                        pen.Width = 8F;
                        pen.Color = Color.Gray;
                        for (int d = 0; d < rightPointer; d++)
                        {
                            int a = d + timeBegin;
                            uint t = this.m_npPix2Time[a];
                            if (null != this.data[0].timeState)
                            {
                                int motion = this.data[0].timeState[t] & (1 << 6);
                                int fail = this.data[0].timeState[t] & (1 << 3);
                                int loss = this.data[0].timeState[t] & (1 << 0);
                                int mask = this.data[0].timeState[t] & (1 << 1);
                                int hddtest = 0;
                                if (motion == 64)
                                {
                                    pen.Color = Color.Blue;
                                }
                                else if (fail == 8)
                                {
                                    pen.Color = Color.OrangeRed;
                                }
                                else if (loss == 1)
                                {
                                    pen.Color = Color.Orange;
                                }
                                else if (mask == 2)
                                {
                                    pen.Color = Color.GreenYellow;
                                }
                                else if (hddtest == 0)
                                {
                                    pen.Color = Color.Gray;
                                }
                            }
                            e.Graphics.DrawLine(pen, panelRect.X + d, (this.panelAxis.Height - this.marginAxisMarking) / 2 + 5, panelRect.X + (d + 1), (this.panelAxis.Height - this.marginAxisMarking) / 2 + 5);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any drawing or indexing exception ends the paint, leaving the remaining elements
                // undrawn, and is only written to the console.
                Console.WriteLine(ex.Message + System.Environment.NewLine);
            }
        }

        /// <summary>
        /// Draws names for the same enabled channels, in the same order and rows as
        /// panelAxis_Paint, so names line up with bars; one-channel mode draws none.
        /// </summary>
        private void panelName_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen = new Pen(Color.Gray);
            pen.Width = 3;

            if (false == m_bModeOneChannel)
            {
                int i;
                int j = 0;
                int nTempTimeBarCurIndex = this.timeBarCurIndex;
                for (i = 0; i < this.m_nCameraNum; i++)
                {
                    if (this.data[i].m_bCamOn)
                    {
                        if (j == this.timeBarDispNum)
                        {
                            return;
                        }
                        if (nTempTimeBarCurIndex <= 0)
                        {
                            SizeF textSize = e.Graphics.MeasureString(this.data[i].m_strCamName, this.Font);
                            // Names wider than marginName - 10 are cut in proportion and padded
                            // with one dot per removed character. With marginName 100 and a
                            // 20-character name measuring 160 pixels, nt = 80 / 160 * 20 = 10, so
                            // 10 characters and 10 dots are drawn.
                            if (this.marginName - 10 < textSize.Width)
                            {
                                int n = this.data[i].m_strCamName.Length;
                                int nt = (int)((this.marginName - 20) / textSize.Width * n);
                                string tt = this.data[i].m_strCamName.Remove(nt, n - nt);
                                for (int k = nt; k < n; k++)
                                {
                                    tt += ".";
                                }
                                e.Graphics.DrawString(tt, this.Font, System.Drawing.Brushes.Black, this.panelName.Location.X + 5, this.panelName.Location.Y + j * this.marginTimebar - 8);
                            }
                            else
                            {
                                e.Graphics.DrawString(this.data[i].m_strCamName, this.Font, System.Drawing.Brushes.Black, this.panelName.Location.X + 5, this.panelName.Location.Y + j * this.marginTimebar - 8);
                            }
                            j++;
                        }
                        else
                        {
                            nTempTimeBarCurIndex--;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Sets the time label's text and position whenever panelCursor repaints, which is why
        /// marker moves are followed by panelCursor.Invalidate.
        /// </summary>
        private void panelCursor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            this.TimeIndex2TimeString(this.timeDataIndex);
            
            if (false == m_bModeOneChannel)
            {
                this.labelTime.Location = new Point(this.panelCursorPoint.Location.X + this.panelCursorPoint.Width + 5, this.panelCursorPoint.Location.Y - 5);
            }
            else
            {
                // In one-channel mode, the label moves to the marker's left when its measured text
                // would cross the control's right edge.
                SizeF textSize = e.Graphics.MeasureString(this.timeDataString, this.Font);
                Point ptPos = this.panelCursorPoint.Location;
                if (ptPos.X + this.panelCursorPoint.Width + 5 + (int)textSize.Width >= this.Width)
                {      
                    this.labelTime.Location = new Point(this.panelCursorPoint.Location.X + this.panelCursorPoint.Width + 5 - (int)textSize.Width - 20, this.panelCursorPoint.Location.Y - 5);
                }
                else
                {
                    this.labelTime.Location = new Point(this.panelCursorPoint.Location.X + this.panelCursorPoint.Width + 5, this.panelCursorPoint.Location.Y - 5);
                }
            }
       
            this.labelTime.Text = this.timeDataString;
        }

        /// <summary>
        /// Sizes and configures the horizontal scrollbar and range button on every repaint, because
        /// their layout depends on marginName, the control width and displayRange.
        /// </summary>
        private void panelBottom_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // draw scroll bar event
            try
            {
                this.hScroller.Height = 20;
                this.hScroller.Width = this.Width - this.marginName - this.marginButton;
                this.hScroller.Location = new Point(this.marginName, 0);

                this.buttonRange.Height = this.hScroller.Height;
                this.buttonRange.Width = this.vScroller.Width;
                this.buttonRange.Location = new Point(this.marginName + this.hScroller.Width, 0);
               
                // Larger page steps for wider ranges: 20 minutes from 8 hours up, 15 from 3 to 7,
                // and 10 below 3.
                if (this.displayRange >= 8)
                {
                    m_nHScrollerSmallChange = 10;
                    m_nHScrollerLargeChange = 20;
                }
                else if (this.displayRange >= 3)
                {
                    m_nHScrollerSmallChange = 10;
                    m_nHScrollerLargeChange = 15;
                }
                else
                {
                    m_nHScrollerSmallChange = 10;
                    m_nHScrollerLargeChange = 10;
                }
                this.hScroller.SmallChange = this.m_nHScrollerSmallChange;
                this.hScroller.LargeChange = this.m_nHScrollerLargeChange;
                this.hScroller.Minimum = 0;
                // A WinForms scrollbar can only reach Maximum - LargeChange + 1 through user
                // action, so adding LargeChange - 1 makes the highest left-edge minute 1440 -
                // displayRange * 60. For example, 12 hours with LargeChange 20 gives Maximum 739
                // and a top value of 720, which shows minutes 720 to 1440.
                this.hScroller.Maximum = 1440 - this.displayRange * 60 + (m_nHScrollerLargeChange - 1);
                // Setting Value outside Minimum..Maximum throws ArgumentOutOfRangeException; the
                // catch below absorbs it after the other settings have been applied.
                this.hScroller.Value = (int)this.timeDataDispIndex;
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                return;
            }

        }

        /// <summary>
        /// Draws the marker: a 3-pixel stem down the centre of the upper half and a filled purple
        /// triangle pointing down across the lower half.
        /// </summary>
        private void panelCursorPoint_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Color col = System.Drawing.Color.Purple;

            System.Drawing.Pen pen1 = new System.Drawing.Pen(col);
            pen1.Width = 3.0F;
            e.Graphics.DrawLine(pen1, panelCursorPoint.Width / 2, 0, panelCursorPoint.Width / 2, panelCursorPoint.Height / 2);

            System.Drawing.Point[] ptt = {
											new System.Drawing.Point(panelCursorPoint.Width / 2, panelCursorPoint.Height),
											new System.Drawing.Point(0, panelCursorPoint.Height / 2 ),
											new System.Drawing.Point(panelCursorPoint.Width, panelCursorPoint.Height / 2 )};

            System.Drawing.SolidBrush Brush1 = new System.Drawing.SolidBrush(col);
            e.Graphics.FillPolygon(Brush1, ptt);
        }

        /// <summary>
        /// Builds the pixel tables for the current axis width and range. The day is laid across
        /// finalPix = axis width * (24 / displayRange) pixels, and pixel i maps to floor(i * 1440 /
        /// finalPix); with a 445-pixel axis at 12 hours, finalPix is 890 and pixel 445 maps to
        /// minute 720. Exceptions are swallowed, and a failure before reallocation keeps the
        /// earlier tables.
        /// </summary>
        private void timeDataMapping()
        {
            int i = 0, k = 0;
            try
            {
                int Width = this.panelAxis.Width;

                finalPageNum = 24 / displayRange;
                finalPix = Width * finalPageNum;

                // Example: 445 pixels at 24 hours gives 1440 / 445 = 3.24, so minPerPix is 4.
                double dMinPerPix = 1440.0 / finalPix;
                minPerPix = (int)System.Math.Ceiling(dMinPerPix);


                m_npPix2Time = new uint[finalPix];
                Array.Clear(m_npPix2Time, 0, finalPix);

                for (i = 0; i < finalPix; i++)
                {
                    double d = (double)i / finalPix * 1440;
                    m_npPix2Time[i] = (uint)d;
                }

                bool[] timebool = new bool[24];
                m_npTimePixIndex = new int[finalPix];
                Array.Clear(timebool, 0, 24);
                Array.Clear(m_npTimePixIndex, 0, finalPix);

                // Hour ticks: pass i marks, for each hour not yet marked, the first pixel whose
                // minute within the hour equals i. An exact :00 pixel therefore wins, and
                // otherwise the earliest pixel up to minPerPix minutes after the hour is used.
                // Passes 0 to minPerPix reach every hour, since neighbouring pixels are at most
                // minPerPix minutes apart.
                for (i = 0; i < minPerPix + 1; i++)
                {
                    for (k = 0; k < finalPix; k++)
                    {
                        uint x = m_npPix2Time[k];
                        uint h = x / 60;

                        if (m_npPix2Time[k] % 60 == i)
                        {
                            if (false == timebool[h])
                            {
                                timebool[h] = true;
                                m_npTimePixIndex[k] = 1;
                            }
                        }
                    }
                }

                // Minor ticks use the same search over slots of divMin minutes, for example 144
                // ten-minute slots when displayMinRange is 6 or 288 five-minute slots when it is
                // 12, and never overwrite an hour tick.
                int divMin = 60 / displayMinRange;
                int items = 24 * displayMinRange;
                timebool = new bool[items];
                Array.Clear(timebool, 0, items);

                for (i = 0; i < minPerPix + 1; i++)
                {
                    for (k = 0; k < finalPix; k++)
                    {
                        uint x = m_npPix2Time[k];
                        uint m = x / (uint)divMin;

                        if (m_npPix2Time[k] % divMin == i)
                        {
                            if (false == timebool[m])
                            {
                                timebool[m] = true;

                                if (m_npTimePixIndex[k] == 0)
                                {
                                    m_npTimePixIndex[k] = 2;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Shows one channel earlier when possible and otherwise shows the range message. The
        /// channel-up event is raised in both cases.
        /// </summary>
        private void buttonUp_Click(object sender, System.EventArgs e)
        {
            if (this.timeBarCurIndex - 1 >= 0)
            {
                this.timeBarCurIndex--;
                this.panelAxis.Invalidate();
                this.panelName.Invalidate();
            }
            else
            {
                MessageBox.Show(this.m_ResourceManager.GetString("BTN_RANGE_OVER"));
            }         
            if (this.Event_panelButtonChannelUp != null)
            {
                this.Event_panelButtonChannelUp(this, e);
            }
        }
        private void buttonDown_Click(object sender, System.EventArgs e)
        {
            // Moves one channel later only while timeBarCurIndex + 2 < timeBarDispNum. With 5
            // rows, index 2 can still advance to 3 but index 3 cannot.
            if (this.timeBarCurIndex + 2 < this.timeBarDispNum)
            {
                this.timeBarCurIndex++;
                this.panelAxis.Invalidate();
                this.panelName.Invalidate();
            }
            else
            {
                MessageBox.Show(this.m_ResourceManager.GetString("BTN_RANGE_OVER"));
            }
            if (this.Event_panelButtonChannelDown != null)
            {
                this.Event_panelButtonChannelDown(this, e);
            }
        }

        /// <summary>
        /// Steps displayRange one level through 1, 2, 3, 4, 6, 8, 12, 24 and stops at either end; a
        /// value outside that list is left unchanged. UpdateRange then rebuilds the mapping and
        /// recentres on the cursor.
        /// </summary>
        public void rangeControl(bool up)
        {
            if (up)
            {
                if (this.displayRange == 1)
                {
                    this.displayRange = 2;
                }
                else if (this.displayRange == 2)
                {
                    this.displayRange = 3;
                }
                else if (this.displayRange == 3)
                {
                    this.displayRange = 4;
                }
                else if (this.displayRange == 4)
                {
                    this.displayRange = 6;
                }
                else if (this.displayRange == 6)
                {
                    this.displayRange = 8;
                }
                else if (this.displayRange == 8)
                {
                    this.displayRange = 12;
                }
                else if (this.displayRange == 12)
                {
                    this.displayRange = 24;
                }
                else if (this.displayRange == 24)
                {
                    this.displayRange = 24;
                }
            }
            else
            {
                if (this.displayRange == 1)
                {
                    this.displayRange = 1;
                }
                else if (this.displayRange == 2)
                {
                    this.displayRange = 1;
                }
                else if (this.displayRange == 3)
                {
                    this.displayRange = 2;
                }
                else if (this.displayRange == 4)
                {
                    this.displayRange = 3;
                }
                else if (this.displayRange == 6)
                {
                    this.displayRange = 4;
                }
                else if (this.displayRange == 8)
                {
                    this.displayRange = 6;
                }
                else if (this.displayRange == 12)
                {
                    this.displayRange = 8;
                }
                else if (this.displayRange == 24)
                {
                    this.displayRange = 12;
                }
            }

            // Ranges of 6 hours or less get 5-minute minor ticks, wider ranges get 10-minute
            // ticks.
            if (this.displayRange <= 6)
            {
                this.displayMinRange = 12;
            }
            else
            {
                this.displayMinRange = 6;
            }
            this.UpdateRange();

        }

        /// <summary>
        /// Rebuilds the mapping and centres a displayRange-hour window on the cursor minute,
        /// shifting it to stay inside the day.
        /// </summary>
        private void UpdateRange()
        {
            this.timeDataMapping();
            int t1 = (int)this.timeDataIndex - this.displayRange * 60 / 2;
            int t2 = (int)this.timeDataIndex + this.displayRange * 60 / 2;
            // Example at 12 hours: cursor 100 gives t1 = -260 and t2 = 820, shifted to 0 and 1080,
            // so the window starts at 0. Cursor 1400 gives 1040 to 1760, and the overshoot of 320
            // moves t1 to 720.
            if (t1 < 0)
            {
                t2 += t1 * -1;
                t1 = 0;
            }
            if (t2 >= 1440)
            {
                t1 -= t2 - 1440;
                t2 = 1440 - 101;
            }
            this.timeDataDispIndex = (uint)t1;

            // Markers are placed at the mapped-pixel difference between cursor and left edge.
            // panelBottom then repaints so the scrollbar Value picks up the new left edge.
            int diff = this.findTimeToPix(this.timeDataIndex) - this.findTimeToPix(this.timeDataDispIndex);
            this.panelSeek.Location = new Point(this.marginName + diff - this.panelSeek.Width / 2, this.panelSeek.Location.Y);
            this.panelVirtualLine.Location = new Point(this.marginName + diff - this.panelVirtualLine.Width / 2, this.panelVirtualLine.Location.Y);
            this.panelCursorPoint.Location = new Point(this.marginName + diff - this.panelCursorPoint.Width / 2, this.panelCursorPoint.Location.Y);
            this.panelBottom.Invalidate();
            this.panelAxis.Invalidate();
            this.panelCursor.Invalidate();
        }

        /// <summary>
        /// Widens the range one step, then notifies subscribers.
        /// </summary>
        private void buttonRUp_Click(object sender, System.EventArgs e)
        {
            this.rangeControl(true);
            if (this.Event_panelButtonRangeUp != null)
            {
                this.Event_panelButtonRangeUp(this, e);
            }
            
        }

        /// <summary>
        /// Narrows the range one step, then notifies subscribers.
        /// </summary>
        private void buttonRDown_Click(object sender, System.EventArgs e)
        {
            this.rangeControl(false);
            if (this.Event_panelButtonRangeDown != null)
            {
                this.Event_panelButtonRangeDown(this, e);
            }
            
        }

        /// <summary>
        /// Moving onto the top strip hides the axis time tooltip and stops the rest timer.
        /// </summary>
        private void panelCursorMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_bToolTip)
            {
                this.toolTip1.RemoveAll();
                m_bToolTip = false;
                this.timer.Stop();
                this.timerCnt = 0;
            }
        }

        /// <summary>
        /// Moving onto the right column hides the axis time tooltip and stops the rest timer.
        /// </summary>
        private void panelButtonMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_bToolTip)
            {
                this.toolTip1.RemoveAll();
                m_bToolTip = false;
                this.timer.Stop();
                this.timerCnt = 0;
            }
        }

        /// <summary>
        /// Moving onto the bottom strip hides the axis time tooltip and stops the rest timer.
        /// </summary>
        private void panelBottomMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_bToolTip)
            {
                this.toolTip1.RemoveAll();
                m_bToolTip = false;
                this.timer.Stop();
                this.timerCnt = 0;
            }
        }

        /// <summary>
        /// Clears the axis tooltip, then finds the drawn name row under the mouse by repeating the
        /// row assignment from panelName_Paint and testing each row's text rectangle.
        /// </summary>
        private void panelNameMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if (this.m_bToolTip)
            {
                this.toolTip1.RemoveAll();
                m_bToolTip = false;
                this.timer.Stop();
                this.timerCnt = 0;
            }
            int nTempTimeBarCurIndex = this.timeBarCurIndex;
            int i;
            int j = 0;
            int k = -1;
            bool bName = false;
            for (i = 0; i < this.m_nCameraNum; i++)
            {
                if (this.data[i].m_bCamOn)
                {                    
                    if (j == this.timeBarDispNum)
                    {
                        break;
                    }
                    if (nTempTimeBarCurIndex <= 0)
                    {
                        Graphics g = this.panelName.CreateGraphics();
                        SizeF textSize = g.MeasureString(this.data[i].m_strCamName, this.Font);
                        Rectangle textRect;
                        Point ptTestPos = this.panelName.Location;
                        // Each row's test rectangle starts at the name column's x, steps down
                        // marginTimebar per row, and is as tall as the measured name.
                        textRect = new Rectangle(ptTestPos.X, this.panelName.Location.Y + j * this.marginTimebar, this.panelName.Location.X + this.panelName.Width, (int)textSize.Height);

                        if (e.X > textRect.Location.X)
                        {
                            if (e.X < textRect.Location.X + textRect.Width)
                            {
                                if (e.Y > textRect.Location.Y)
                                {
                                    if (e.Y < textRect.Location.Y + textRect.Height)
                                    {
                                       //이름을 전체 다 보여주기 
                                        k = i;
                                        bName = true;
                                        break;
                                    }
                                }
                            }

                        }
                        j++;
                    }
                    else
                    {
                        nTempTimeBarCurIndex--;
                    }
                }
            }
            // The name tooltip is set once when the mouse enters a name and re-armed only after it
            // has left every name, so moving within one name does not restart the tooltip's
            // delays.
            if (false == this.m_bToolTipName)
            {
                if (bName)
                {
                    this.toolTip2.AutoPopDelay = 1000; //1 Sec
                    this.toolTip2.InitialDelay = 500; //1/2 Sec
                    this.toolTip2.ReshowDelay = 300; //3/10 Sec
                    this.toolTip2.SetToolTip(this.panelName, this.data[k].m_strCamName);
                    this.m_bToolTipName = true;
                }
            }
            else
            {
                if (false == bName)
                {
                    this.m_bToolTipName = false;
                }
            }
        }
        /// <summary>
        /// Hovering the name column clears the axis time tooltip.
        /// </summary>
        private void panelNameMouseHover(object sender, System.EventArgs e)
        {
            this.toolTip1.RemoveAll();
        }

        private void panelCursorMouseHover(object sender, System.EventArgs e)
        {
            this.toolTip1.RemoveAll();
        }

        private void panelButtonMouseHover(object sender, System.EventArgs e)
        {
            this.toolTip1.RemoveAll();
        }

        private void panelBottomMouseHover(object sender, System.EventArgs e)
        {
            this.toolTip1.RemoveAll();
        }

        /// <summary>
        /// A click on the top strip within the axis span moves the marker and seek line to the
        /// click and sets the cursor minute from the mapped pixel there. The accepted x range is
        /// marginName to marginName + axis width, because the 11-pixel marker's half width (5)
        /// cancels out. Exceptions are discarded.
        /// </summary>
        private void panelCursorMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                int nLeftLimit = this.marginName - this.panelCursorPoint.Width / 2;
                int nRightLimit = nLeftLimit + this.panelAxis.Width;
                if (e.X >= nLeftLimit + panelCursorPoint.Size.Width / 2)
                {
                    if (e.X < nRightLimit + panelCursorPoint.Size.Width / 2)
                    {
                        if (e.Y >= panelCursor.Location.Y)
                        {
                            if (e.Y < (panelCursor.Location.Y + panelCursor.Height))
                            {
                                Point ptCursorNow = new Point(e.X - this.panelCursorPoint.Size.Width / 2, this.panelCursorPoint.Location.Y);
                                this.panelCursorPoint.Location = ptCursorNow;
                                this.panelSeek.Location = new Point(ptCursorNow.X + this.panelCursorPoint.Size.Width / 2 - this.panelSeek.Width / 2, this.panelCursor.Height);
                                this.panelVirtualLine.Location = this.panelSeek.Location;

                                // Example: with marginName 100, a 1218-pixel strip and a left edge
                                // of 0, a click at x 300 gives barOffset 200, and pixel 200 maps
                                // to minute 236, shown as 03:56.
                                int barOffset = this.panelCursorPoint.Location.X - this.marginName + this.panelCursorPoint.Size.Width / 2;
                                int finalOffset = this.findTimeToPix(this.timeDataDispIndex) + barOffset;
                                this.timeDataIndex = this.m_npPix2Time[finalOffset];
                                this.panelCursor.Invalidate();
                                if (this.Event_panelCursorMouseClick != null)
                                {
                                    this.Event_panelCursorMouseClick(this, e);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// e.X is relative to panelAxis, so adding marginName converts it to control coordinates
        /// for the marker. The seek line follows the marker, and the minute is read at the
        /// left-edge pixel plus e.X.
        /// </summary>
        private void panelAxisMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_bLimitDoubleClick)
            {
                return;
            }
            

            try
            {
                // The guard is set before any work, so a click raised while a subscriber runs
                // returns at the check above.
                m_bLimitDoubleClick = true;
                Point ptCursorPoint = new Point(this.marginName + e.X - this.panelCursorPoint.Size.Width / 2, this.panelCursorPoint.Location.Y);
                this.panelCursorPoint.Location = ptCursorPoint;
                this.panelSeek.Location = new Point(this.panelCursorPoint.Location.X + this.panelCursorPoint.Size.Width / 2 - this.panelSeek.Width / 2, this.panelCursor.Height);
                int barOffset = this.panelCursorPoint.Location.X - this.marginName + this.panelCursorPoint.Size.Width / 2;
                int finalOffset = this.findTimeToPix(this.timeDataDispIndex) + barOffset;
                this.timeDataIndex = this.m_npPix2Time[finalOffset];
                this.panelCursor.Invalidate();
                this.panelAxis.Invalidate();

                if (this.Event_panelAxisMouseClick != null)
                {
                    this.Event_panelAxisMouseClick(this, e);
                }
                m_bLimitDoubleClick = false;
            }
            catch (System.Exception)
            {
                m_bLimitDoubleClick = false;
            }
        }
        /// <summary>
        /// Makes the hover line follow the mouse, starts the rest timer when no tooltip is up, and
        /// shows the hovered minute as HH:MM beside the pointer. The minute comes from the
        /// left-edge pixel plus e.X, the same pixel a click at that spot selects. Exceptions are
        /// discarded.
        /// </summary>
        private void panelAxisMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.X <= this.panelAxis.Width)
                {
                    this.MousePointAxis = e.Location;
                    this.panelVirtualLine.Show();
                    this.panelVirtualLine.Location = new Point(e.X + this.marginName, this.panelCursor.Height);
                    // Focusing the axis lets it receive MouseWheel, which WinForms sends to the
                    // focused control.
                    this.panelAxis.Focus();
                    if (false == m_bToolTip)
                    {
                        this.timer.Start();
                        this.timerCnt = 0;
                    }
                    int t1 = this.findTimeToPix(this.timeDataDispIndex);
                    
                    if(t1 + e.X <= this.finalPix)
                    {
                        uint time = this.m_npPix2Time[t1 + e.X];
                        uint h = time / 60;
                        uint m = time % 60;

                        string hourString;
                        if (h < 10)
                        {
                            hourString = "0" + h;
                        }
                        else
                        {
                            hourString = h + "";
                        }
                        string minuteString;
                        if (m < 10)
                        {
                            minuteString = "0" + m;
                        }
                        else
                        {
                            minuteString = m + "";
                        }

                        string tmpStr = hourString + ":" + minuteString;

                        m_bToolTip = true;
                        this.toolTip1.Show(tmpStr, this.panelAxis, e.X + 10, e.Y);
                    }

                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The hover line sits directly under the pointer, so entering it raises this leave event.
        /// Keeping it shown here stops it from vanishing under the pointer; it hides when the mouse
        /// leaves the line itself.
        /// </summary>
        private void panelAxisMouseLeave(object sender, System.EventArgs e)
        {
            this.panelVirtualLine.Show();
        }

        private void panelAxisMouseHover(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// A click on the hover line acts as an axis click at the line's position. The minute is
        /// read from the mapped pixel under the line, and the marker and seek line move there only
        /// when at least one channel has state. Event_panelAxisMouseClick is raised either way.
        /// </summary>
        private void panelVirtualLineMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.m_bLimitDoubleClick)
            {
                return;
            }
            m_bLimitDoubleClick = true;

            try
            {
                Point pt = this.panelVirtualLine.Location;

                int barOffset = pt.X - this.marginName + this.panelVirtualLine.Size.Width / 2;
                int finalOffset = this.findTimeToPix(this.timeDataDispIndex) + barOffset;
                this.timeDataIndex = this.m_npPix2Time[finalOffset];
                bool bDataNotNull = false;
                bool[] bDataNullCheck = new bool[this.data.Length];

                for (int j = 0; j < this.data.Length; j++)
                {
                    if (this.data[j].timeState != null)
                    {
                        bDataNullCheck[j] = true;
                    }
                    else
                    {
                        bDataNullCheck[j] = false;
                    }
                }
                for (int i = 0; i < this.data.Length; i++)
                {
                    if (bDataNullCheck[i])
                    {
                        bDataNotNull = true;
                    }
                }
               
                if (bDataNotNull)
                {
                    // marginName cancels out, so the marker is centred on the hover line's x.
                    this.panelCursorPoint.Location = new Point(this.marginName + this.panelVirtualLine.Location.X - this.marginName - this.panelCursorPoint.Size.Width / 2, this.panelCursorPoint.Location.Y);
                    this.panelSeek.Location = new Point(this.panelCursorPoint.Location.X + this.panelCursorPoint.Size.Width / 2 - this.panelSeek.Width / 2, this.panelCursor.Height);
                    this.panelCursor.Invalidate();
                }
                this.panelAxis.Invalidate();
                if (this.Event_panelAxisMouseClick != null)
                {
                    this.Event_panelAxisMouseClick(this, e);
                }
                m_bLimitDoubleClick = false;
            }
            catch (System.Exception)
            {
                m_bLimitDoubleClick = false;
            }
        }

        private void panelVirtualLineMouseLeave(object sender, System.EventArgs e)
        {
            this.panelVirtualLine.Hide();
        }

        /// <summary>
        /// Inverse of m_npPix2Time: for distances j = 0 to minPerPix, it scans every pixel and
        /// returns the first whose minute minus time equals j, so one call can make up to
        /// (minPerPix + 1) * finalPix comparisons. The difference is taken in uint before widening,
        /// so an earlier minute wraps to a large value and only pixels at or after time match. With
        /// 890 pixels, minute 722 has no exact pixel, and j = 1 finds pixel 447, which maps to 723.
        /// </summary>
        private int findTimeToPix(uint time)
        {
            int i, j;
            int Pix = -1;
            bool flag = false;
            try
            {
                for (j = 0; j < this.minPerPix + 1; j++)
                {
                    for (i = 0; i < this.finalPix; i++)
                    {
                        uint m = this.m_npPix2Time[i];
                        if (System.Math.Abs((long)(m - time)) == j)
                        {
                            Pix = i;
                            flag = true;
                            break;
                        }
                    }
                    if (flag)
                    {
                        break;
                    }
                }
                // When nothing matches, finalPix is returned, one past the last pixel.
                if (false == flag || Pix == -1)
                {
                    Pix = finalPix;
                }
            }
            catch (System.Exception)
            {
            }
            return Pix;
        }

        /// <summary>
        /// Formats a minute of day as zero-padded HH:MM into timeDataString; for example, 236
        /// becomes 03:56.
        /// </summary>
        private void TimeIndex2TimeString(uint timeindex)
        {
            uint h = timeindex / 60;
            uint m = timeindex % 60;
            string hourString;
            if (h < 10)
            {
                hourString = "0" + h;
            }
            else
            {
                hourString = h + "";
            }
            string minuteString;
            if (m < 10)
            {
                minuteString = "0" + m;
            }
            else
            {
                minuteString = m + "";
            }
            this.timeDataString = hourString + ":" + minuteString;
        }

        /// <summary>
        /// Only the sign of the wheel step is used, so one event changes the range by one level
        /// however many notches it carries. A delta under one notch (120) divides to 0 and narrows.
        /// </summary>
        private void panelAxisMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int delta = 0;
            delta = e.Delta / 120;
            if (delta > 0)
            {
                this.rangeControl(true);
            }
            else
            {
                this.rangeControl(false);
            }
        }

        /// <summary>
        /// Same label update as the multi-channel branch of panelCursor_Paint.
        /// </summary>
        private void cursorTimePaint()
        {
            this.TimeIndex2TimeString(this.timeDataIndex);
            this.labelTime.Location = new Point(this.panelCursorPoint.Location.X + this.panelCursorPoint.Width + 5, this.panelCursorPoint.Location.Y - 5);
            this.labelTime.Text = this.timeDataString;
                     
        }

        /// <summary>
        /// Counts consecutive one-second ticks in which the screen pointer has not moved. On the
        /// second still tick, the range hint appears at the last axis mouse position and the count
        /// restarts, so the hint reappears after every two still ticks.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            Point cursorPosition = System.Windows.Forms.Cursor.Position;
            if (cursorPosition == this.MousePointAxisPre)
            {
                timerCnt++;
            }
            else
            {
                this.timerCnt = 0;
            }

            if (this.timerCnt == 2)
            {
                string ss = this.m_ResourceManager.GetString("TOOLTIP_ADJUST_RANGE");               
                this.toolTip1.Show(ss, this.panelAxis, this.MousePointAxis.X + 10, this.MousePointAxis.Y);
                this.timerCnt = 0;
            }
            this.MousePointAxisPre = System.Windows.Forms.Cursor.Position;
        }
        /// <summary>
        /// Configures the vertical scrollbar on every repaint: full axis height and values from 0
        /// to m_nCameraNum in steps of 1, each step becoming a one-channel row shift in
        /// vScroller_Scroll.
        /// </summary>
        private void panelButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            
            try
            {
                this.vScroller.Height = this.panelAxis.Height;
                this.vScroller.Width = 20;
                this.vScroller.Location = new Point(0, 0);
                this.vScroller.Minimum = 0;
                this.vScroller.Maximum = this.m_nCameraNum;
                this.vScroller.SmallChange = 1;
                this.vScroller.LargeChange = 1;
                
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                return;
            }
        }

        /// <summary>
        /// Jumps straight to the 24-hour view and recentres on the cursor; displayMinRange stays as
        /// it was.
        /// </summary>
        private void buttonRange_Click(object sender, EventArgs e)
        {
            this.displayRange = 24;
            this.UpdateRange();
        }

        /// <summary>
        /// The hint is positioned in whole-control coordinates, offset by the axis height from the
        /// button's position within panelBottom. m_bToolTip makes the other panels' mouse-move
        /// handlers clear it.
        /// </summary>
        private void buttonRange_MouseHover(object sender, EventArgs e)
        {
            this.m_bToolTip = true;
            string ss = this.m_ResourceManager.GetString("TOOLTIP_RANGE_BACK");
            this.toolTip1.Show(ss, this, this.buttonRange.Location.X + 10, this.buttonRange.Location.Y + this.panelAxis.Height);
        }

        private void buttonRange_MouseLeave(object sender, EventArgs e)
        {
            this.toolTip1.RemoveAll();
            this.m_bToolTip = false;
        }




        #region Designer
        /// <summary>
        /// Native C# Delegate
        /// </summary>
        public event EventHandler Event_panelCursorMouseClick;
        /// <summary>
        /// Raised by both axis clicks and hover-line clicks after timeDataIndex has been updated;
        /// handlers can read the new minute with getTimeIndex.
        /// </summary>
        public event EventHandler Event_panelAxisMouseClick;
        public event EventHandler Event_panelCursorMouseDrag;
        /// <summary>
        /// The channel and range button events fire after the control's own handling, even when the
        /// channel index could not move.
        /// </summary>
        public event EventHandler Event_panelButtonChannelUp;
        public event EventHandler Event_panelButtonChannelDown;
        public event EventHandler Event_panelButtonRangeUp;
        public event EventHandler Event_panelButtonRangeDown;

        /// <summary>
        /// Delegate types passed to Control.Invoke by the thread-marshalling public methods.
        /// </summary>
        private delegate void setTimeIndexSafe(uint time);
        private delegate void clearAllSafe();
        private delegate void SafeDispRange24Hours();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private VScrollBar vScroller;
        private HScrollBar hScroller;
        /// <summary>
        /// Per-channel slot: the display name, whether the channel gets a row, and 1440 state
        /// bytes, one per minute of the day, whose bits 6, 3, 0 and 1 choose the bar colour.
        /// </summary>
        private struct TimeBarData
        {
            public string m_strCamName;
            public bool m_bCamOn;
            public byte[] timeState;

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. The constructor replaces these sizes and positions with its
        /// margin-based layout, except panelCursorPoint's 11 by 11 size, which the marker offsets
        /// rely on. Both tooltips are added to components, so Dispose releases them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.panelCursorPoint = new TimeBarUserControl.DoubleBufferPanel();
            this.panelBottom = new TimeBarUserControl.DoubleBufferPanel();
            this.buttonRange = new System.Windows.Forms.Button();
            this.panelVirtualLine = new TimeBarUserControl.DoubleBufferPanel();
            this.panelButton = new TimeBarUserControl.DoubleBufferPanel();
            this.panelSeek = new TimeBarUserControl.DoubleBufferPanel();
            this.panelAxis = new TimeBarUserControl.DoubleBufferPanel();
            this.panelName = new TimeBarUserControl.DoubleBufferPanel();
            this.panelCursor = new TimeBarUserControl.DoubleBufferPanel();
            this.labelTime = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            this.panelCursor.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCursorPoint
            // 
            this.panelCursorPoint.Location = new System.Drawing.Point(702, 32);
            this.panelCursorPoint.Name = "panelCursorPoint";
            this.panelCursorPoint.Size = new System.Drawing.Size(11, 11);
            this.panelCursorPoint.TabIndex = 7;
            this.panelCursorPoint.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCursorPoint_Paint);
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom.Controls.Add(this.buttonRange);
            this.panelBottom.Location = new System.Drawing.Point(20, 120);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(705, 42);
            this.panelBottom.TabIndex = 6;
            this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBottom_Paint);
            // 
            // buttonRange
            // 
            this.buttonRange.Location = new System.Drawing.Point(675, 21);
            this.buttonRange.Name = "buttonRange";
            this.buttonRange.Size = new System.Drawing.Size(27, 21);
            this.buttonRange.TabIndex = 8;
            this.buttonRange.UseVisualStyleBackColor = true;
            this.buttonRange.MouseLeave += new System.EventHandler(this.buttonRange_MouseLeave);
            this.buttonRange.Click += new System.EventHandler(this.buttonRange_Click);
            this.buttonRange.MouseHover += new System.EventHandler(this.buttonRange_MouseHover);
            // 
            // panelVirtualLine
            // 
            this.panelVirtualLine.Location = new System.Drawing.Point(745, 0);
            this.panelVirtualLine.Name = "panelVirtualLine";
            this.panelVirtualLine.Size = new System.Drawing.Size(3, 176);
            this.panelVirtualLine.TabIndex = 5;
            // 
            // panelButton
            // 
            this.panelButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelButton.BackColor = System.Drawing.Color.Transparent;
            this.panelButton.Location = new System.Drawing.Point(581, 30);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(97, 75);
            this.panelButton.TabIndex = 4;
            this.panelButton.Paint += new System.Windows.Forms.PaintEventHandler(this.panelButton_Paint);
            // 
            // panelSeek
            // 
            this.panelSeek.Location = new System.Drawing.Point(753, 0);
            this.panelSeek.Name = "panelSeek";
            this.panelSeek.Size = new System.Drawing.Size(3, 176);
            this.panelSeek.TabIndex = 3;
            // 
            // panelAxis
            // 
            this.panelAxis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAxis.BackColor = System.Drawing.Color.Transparent;
            this.panelAxis.Location = new System.Drawing.Point(130, 30);
            this.panelAxis.Name = "panelAxis";
            this.panelAxis.Size = new System.Drawing.Size(445, 75);
            this.panelAxis.TabIndex = 2;
            this.panelAxis.Paint += new System.Windows.Forms.PaintEventHandler(this.panelAxis_Paint);
            this.panelAxis.Resize += new System.EventHandler(this.panelAxis_Resize);
            // 
            // panelName
            // 
            this.panelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelName.Location = new System.Drawing.Point(11, 30);
            this.panelName.Name = "panelName";
            this.panelName.Size = new System.Drawing.Size(113, 75);
            this.panelName.TabIndex = 1;
            this.panelName.Paint += new System.Windows.Forms.PaintEventHandler(this.panelName_Paint);
            // 
            // panelCursor
            // 
            this.panelCursor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCursor.Controls.Add(this.labelTime);
            this.panelCursor.Location = new System.Drawing.Point(10, 5);
            this.panelCursor.Name = "panelCursor";
            this.panelCursor.Size = new System.Drawing.Size(668, 18);
            this.panelCursor.TabIndex = 0;
            this.panelCursor.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCursor_Paint);
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point(115, 19);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(45, 14);
            this.labelTime.TabIndex = 1;
            this.labelTime.Text = "label1";
            // 
            // TimeBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelCursorPoint);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelVirtualLine);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.panelSeek);
            this.Controls.Add(this.panelAxis);
            this.Controls.Add(this.panelName);
            this.Controls.Add(this.panelCursor);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TimeBar";
            this.Size = new System.Drawing.Size(759, 176);
            this.Resize += new System.EventHandler(this.TimeBar_Resize);
            this.panelBottom.ResumeLayout(false);
            this.panelCursor.ResumeLayout(false);
            this.panelCursor.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
