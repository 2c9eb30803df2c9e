/*
 * A custom scrollbar control built from two child panels: a thin line panel and a thumb panel that
 * slides along it. setInit or setOrientation sizes the control and both panels through display,
 * setRange turns the line's pixel length into a pixels-per-value scale, and setValue uses that
 * scale to place the thumb. Mouse clicks on the control's surface or on the line move the value
 * one unit toward the click, and dragging the thumb changes it one unit at a time. Every
 * mouse-driven change raises Scroll, while setValue raises nothing, so call setInit, then
 * setRange, then setValue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace scrollbar
{
    public partial class scroll : UserControl
    {
        //수직 일 때 true, 수평 일 때 false
        bool bOrientation = false;

        //스크롤바 전체 길이
        int nScrollLength = 100;

        //스크롤바 전체 두께
        int nScrollDepth = 8;

        //스크롤바 선 두께
        int nLineDepth = 2;

        //스크롤바 커서 크기
        int nCursorSize = 20;

        //스크롤바 선 색
        Color colorLine = Color.ForestGreen;

        /// <summary>
        /// Inclusive value range. setValue ignores values outside it, and the mouse handlers stop
        /// stepping at either end.
        /// </summary>
        int nMaximum = 0;

        int nMinimum = 0;

        int nValue = 0;

        /// <summary>
        /// Pixels along the line for one value unit. It is set only by setRange, and it stays zero
        /// when the range is empty, which keeps the thumb at the line start for every value.
        /// </summary>
        float fPixelsPerValue = 0;

        /// <summary>
        /// Raised after each value change caused by a click or drag on the control.
        /// </summary>
        public event EventHandler Scroll;

        /// <summary>
        /// True from a mouse-down on the thumb until its mouse-up. Only then does
        /// panelCursor_MouseMove move the thumb.
        /// </summary>
        bool bDrag = false;
        /// <summary>
        /// Point inside the thumb where it was grabbed, so the same point stays under the pointer
        /// while dragging.
        /// </summary>
        Point mCurrentPosition = new Point(0, 0);

        Color colorBack = Color.White;
        Color colorCursor = Color.Black;

        /// <summary>
        /// Only the designer layout is applied here. The panels keep their designer sizes until
        /// setInit or setOrientation calls display.
        /// </summary>
        public scroll()
        {
            InitializeComponent();
            this.BackColor = colorBack;
            panelLine.BackColor = colorLine;

            panelCursor.BackColor = colorCursor;
        }

        /// <summary>
        /// Changes the background and thumb colors. The line keeps colorLine.
        /// </summary>
        public void setColor(Color backGround, Color cursor)
        {
            colorBack = backGround;
            colorCursor = cursor;

            this.BackColor = colorBack;
            panelCursor.BackColor = colorCursor;
        }

        /// <summary>
        /// Re-lays out the panels but does not recompute fPixelsPerValue. The scale still uses the
        /// old line length until setRange runs again.
        /// </summary>
        public void setOrientation(bool bOrientation)
        {
            this.bOrientation = bOrientation;

            display();
        }

        public void setInit(bool bOrientation, int scrollLength, int scrollDepth, int lineDepth, int cursorLength)
        {
            this.bOrientation = bOrientation;
            nScrollLength = scrollLength;
            nScrollDepth = scrollDepth;
            nLineDepth = lineDepth;
            nCursorSize = cursorLength;

            display();
        }

        public int getMaximum()
        {
            return nMaximum;
        }

        public int getMinimum()
        {
            return nMinimum;
        }

        public int getValue()
        {
            return nValue;
        }

        /// <summary>
        /// Reads the current line size, so call it after setInit or setOrientation. Example: length
        /// 100 and thumb 20 give an 80 px line, and a range of 0 to 40 then gives 2 px per unit.
        /// </summary>
        public void setRange(int mini, int max)
        {
            nMinimum = mini;
            nMaximum = max;

            if (bOrientation)
            {
                // An equal minimum and maximum would divide by zero and give an infinite scale, so
                // the scale is zero instead.
                if (nMaximum - nMinimum == 0) fPixelsPerValue = 0;
                else fPixelsPerValue = (float)panelLine.Height / (nMaximum - nMinimum);
            }
            else
            {
                if (nMaximum - nMinimum == 0) fPixelsPerValue = 0;
                else fPixelsPerValue = (float)panelLine.Width / (nMaximum - nMinimum);
            }
        }

        public void setValue(int value)
        {
            if (value < nMinimum) return;
            if (value > nMaximum) return;

            nValue = value;

            // Offset from the minimum, converted to pixels and truncated. Example: a scale of 2
            // with value 15 and minimum 0 gives v = 30.
            float f = nValue - nMinimum;

            int v = (int)(f * fPixelsPerValue);

            if (bOrientation)
            {
                // Places the thumb's center v pixels past the line start. Example: horizontal,
                // line at x 10, thumb width 20, v 30 gives thumb x 30, so its center sits at 40.
                panelCursor.Location = new Point(panelCursor.Location.X, panelLine.Location.Y - panelCursor.Height / 2 + v);
            }
            else
            {
                panelCursor.Location = new Point(panelLine.Location.X - panelCursor.Width / 2 + v, panelCursor.Location.Y);
            }
        }

        /// <summary>
        /// Moves the thumb back to the line start but leaves nValue and fPixelsPerValue unchanged.
        /// </summary>
        private void display()
        {
            if (bOrientation)
            {
                this.Width = nScrollDepth;
                this.Height = nScrollLength;

                // The line is shorter than the control by one thumb length and inset by half of
                // it. This lets the thumb center reach both ends while the thumb stays inside the
                // control.
                panelLine.Size = new Size(nLineDepth, nScrollLength - nCursorSize);
                panelLine.Location = new Point((nScrollDepth - panelLine.Width) / 2, nCursorSize / 2);

                panelCursor.Size = new Size(nScrollDepth - nLineDepth, nCursorSize);
                panelCursor.Location = new Point(nLineDepth / 2, panelLine.Location.Y - panelCursor.Height / 2);
            }
            else
            {
                this.Width = nScrollLength;
                this.Height = nScrollDepth;

                panelLine.Size = new Size(nScrollLength - nCursorSize, nLineDepth);
                panelLine.Location = new Point(nCursorSize / 2, (nScrollDepth - panelLine.Height) / 2);

                panelCursor.Size = new Size(nCursorSize, nScrollDepth - nLineDepth);
                panelCursor.Location = new Point(panelLine.Location.X - panelCursor.Width / 2, nLineDepth / 2);
            }
        }

        private void panelCursor_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Handles clicks on the control's own surface. Clicks on the thumb or line panels go to
        /// their own handlers instead.
        /// </summary>
        private void scroll_MouseDown(object sender, MouseEventArgs e)
        {

            Rectangle rect;
            //수직이면
            if (bOrientation) rect = new Rectangle(0, panelLine.Location.Y, this.Width, panelLine.Height);
            else rect = new Rectangle(panelLine.Location.X, 0, panelLine.Width, this.Height);

            // Strict comparisons leave clicks exactly on the band's edges unhandled.
            if (e.X > rect.Left && e.X < rect.Right && e.Y > rect.Top && e.Y < rect.Bottom)
            {
                int nTick = 0;
                int nCursorTick = 0;
                if (bOrientation)
                {
                    nTick = e.Y - panelLine.Location.Y;
                    // Since the thumb is placed at its center minus half its size, this is the
                    // thumb's leading edge relative to the line start, not its center. Example:
                    // value offset 30 with thumb 20 gives 20, so a click at 25 steps the value up.
                    nCursorTick = panelCursor.Location.Y - panelLine.Location.Y;
                }
                else
                {
                    nTick = e.X - panelLine.Location.X;
                    nCursorTick = panelCursor.Location.X - panelLine.Location.X;
                }

                if (nTick >= nCursorTick)
                {
                    if (nValue >= nMaximum) return;

                    // nValue changes before setValue checks it, so the guard above keeps it within
                    // nMinimum and nMaximum.
                    setValue(++nValue);
                }
                else
                {
                    if (nValue <= nMinimum) return;

                    setValue(--nValue);
                }

                // Reached only when the value changed, because both ends of the range return
                // early.
                if(Scroll != null) Scroll(this, new EventArgs()); 
            }
        }

        /// <summary>
        /// Steps the value down by one unless it is already at the minimum, then raises Scroll.
        /// </summary>
        private void panelUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (nValue <= nMinimum) return;

            setValue(--nValue);

            if (Scroll != null) Scroll(this, new EventArgs());
        }

        private void panelDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (nValue >= nMaximum) return;

            setValue(++nValue);

            if (Scroll != null) Scroll(this, new EventArgs());
        }

        /// <summary>
        /// The event comes from the line panel, so e.X and e.Y already count from the line start.
        /// They need no subtraction, unlike in scroll_MouseDown.
        /// </summary>
        private void panelLine_MouseDown_1(object sender, MouseEventArgs e)
        {
            int nTick = 0;
            int nCursorTick = 0;
            if (bOrientation)
            {
                nTick = e.Y;
                nCursorTick = panelCursor.Location.Y - panelLine.Location.Y;
            }
            else
            {
                nTick = e.X;
                nCursorTick = panelCursor.Location.X - panelLine.Location.X;
            }

            if (nTick >= nCursorTick)
            {
                if (nValue >= nMaximum) return;

                setValue(++nValue);
            }
            else
            {
                if (nValue <= nMinimum) return;

                setValue(--nValue);
            }

            if (Scroll != null) Scroll(this, new EventArgs()); 
        }

        private void scroll_MouseMove(object sender, MouseEventArgs e)
        {
            // Resets the pointer shape whenever it moves over the control's own surface.
            this.Cursor = Cursors.Arrow;
        }

        private void panelCursor_MouseDown(object sender, MouseEventArgs e)
        {
            bDrag = true;
            mCurrentPosition = new Point(e.X, e.Y);
        }

        private void panelCursor_MouseMove(object sender, MouseEventArgs e)
        {
            int y;
            int x;
            
            int t;
            if(bDrag)
            {
                if(bOrientation)
                {
                    // e.Y is in thumb coordinates. Adding the current top and removing the grab
                    // offset gives the new thumb top.
                    y = e.Y + panelCursor.Top - mCurrentPosition.Y;

                    // The thumb moves only while its center stays within the line's span.
                    // Otherwise the move is ignored.
                    if (y + panelCursor.Height / 2 >= panelLine.Location.Y && y + panelCursor.Height / 2 <= panelLine.Location.Y + panelLine.Height)
                    {
                        panelCursor.Top = y;

                        t = panelCursor.Top + panelCursor.Height / 2 - panelLine.Location.Y;

                        // Steps at most one unit per move event. setValue then snaps the thumb to
                        // that value's exact pixel position. Example: a scale of 2 at value 15
                        // steps up when t reaches 32 and down when t falls to 28.
                        if (nValue < nMaximum && t >= (int)((nValue + 1 - nMinimum) * fPixelsPerValue))
                        {
                            setValue(++nValue);

                            if (Scroll != null) Scroll(this, new EventArgs());
                        }
                        else if (nValue > nMinimum && t <= (int)((nValue - 1 - nMinimum) * fPixelsPerValue))
                        {
                            setValue(--nValue);

                            if (Scroll != null) Scroll(this, new EventArgs());
                        }
                    }
                }
                else
                {
                    x = e.X + panelCursor.Left - mCurrentPosition.X;

                    if (x + panelCursor.Width / 2 >= panelLine.Location.X && x + panelCursor.Width / 2 <= panelLine.Location.X + panelLine.Width)
                    {
                        panelCursor.Left = x;

                        t = panelCursor.Left + panelCursor.Width / 2 - panelLine.Location.X;

                        if (nValue < nMaximum && t >= (int)((nValue + 1 - nMinimum) * fPixelsPerValue))
                        {
                            setValue(++nValue);

                            if (Scroll != null) Scroll(this, new EventArgs());
                        }
                        else if (nValue > nMinimum && t <= (int)((nValue - 1 - nMinimum) * fPixelsPerValue))
                        {
                            setValue(--nValue);

                            if (Scroll != null) Scroll(this, new EventArgs());
                        }
                    }
                }
            }
        }

        private void panelCursor_MouseUp(object sender, MouseEventArgs e)
        {
            // The thumb got the mouse-down, so Windows Forms capture delivers this release to it
            // even if the pointer has left it.
            bDrag = false;
        }
    }
}
