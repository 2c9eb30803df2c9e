using System;
using System.Drawing;
using System.Windows.Forms;

namespace scrollbar
{
    public partial class scroll : UserControl
    {
        //수직 일 때 true, 수평 일 때 false
        bool bOriention = false;

        //스크롤바 전체 길이
        int nScrollLength = 100;

        //스크롤바 전체 두께
        int nScrollDepth = 8;

        //스크롤바 선 두께
        int nLineDepth = 2;

        //스크롤바 커서 크기
        int nCurserSize = 20;

        //스크롤바 선 색
        Color colorLine = Color.ForestGreen;

        int nMaximum = 0;

        int nMinimum = 0;

        int nValue = 0;

        /// <summary>
        /// Pixels per value unit along the line, set by setRange. It is 0 when maximum equals
        /// minimum.
        /// </summary>
        float fPixelsPerValue = 0;

        public event EventHandler Scroll;

        bool bDrag = false;
        Point mCurrentPosition = new Point(0, 0);

        Color colorBack = Color.White;
        Color colorCurser = Color.Black;

        public scroll()
        {
            InitializeComponent();
            this.BackColor = colorBack;
            panelLine.BackColor = colorLine;

            panelCurser.BackColor = colorCurser;
        }

        public void setColor(Color backGround, Color curser)
        {
            colorBack = backGround;
            colorCurser = curser;

            this.BackColor = colorBack;
            panelCurser.BackColor = colorCurser;
        }

        public void setOriention(bool bOriention)
        {
            this.bOriention = bOriention;

            display();
        }

        public void setInit(bool bOriention, int scrollLength, int scrollDepth, int lineDepth, int curserLength)
        {
            this.bOriention = bOriention;
            nScrollLength = scrollLength;
            nScrollDepth = scrollDepth;
            nLineDepth = lineDepth;
            nCurserSize = curserLength;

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
        /// Reads the current line size, so call it after setInit or setOriention. Example: length
        /// 100 and thumb 20 give an 80 px line, and a range of 0 to 40 then gives 2 px per unit.
        /// </summary>
        public void setRange(int mini, int max)
        {
            nMinimum = mini;
            nMaximum = max;

            if (bOriention)
            {
                // Equal limits would divide by zero, so the scale becomes 0 and the thumb stays at
                // the line start.
                if (nMaximum - nMinimum == 0) fPixelsPerValue = 0;
                else fPixelsPerValue = (float)panelLine.Height / (nMaximum - nMinimum);
            }
            else
            {
                if (nMaximum - nMinimum == 0) fPixelsPerValue = 0;
                else fPixelsPerValue = (float)panelLine.Width / (nMaximum - nMinimum);
            }
        }

        /// <summary>
        /// Out-of-range values are ignored without an event. Callers raise Scroll themselves.
        /// </summary>
        public void setValue(int value)
        {
            if (value < nMinimum) return;
            if (value > nMaximum) return;

            nValue = value;

            float f = nValue - nMinimum;

            // Offset from the line start. Example: value 10 at 2 px per unit puts the thumb centre
            // 20 px along.
            int v = (int)(f * fPixelsPerValue);

            if (bOriention)
            {
                panelCurser.Location = new Point(panelCurser.Location.X, panelLine.Location.Y - panelCurser.Height / 2 + v);
            }
            else
            {
                panelCurser.Location = new Point(panelLine.Location.X - panelCurser.Width / 2 + v, panelCurser.Location.Y);
            }
        }

        /// <summary>
        /// Moves the thumb back to the line start but leaves nValue and fPixelsPerValue unchanged.
        /// </summary>
        private void display()
        {
            if (bOriention)
            {
                this.Width = nScrollDepth;
                this.Height = nScrollLength;

                // The line is shorter than the control by one thumb size and starts half a thumb
                // in. This keeps the thumb inside the control at both ends. Example: 100 and 20
                // give a line from 10 to 90.
                panelLine.Size = new Size(nLineDepth, nScrollLength - nCurserSize);
                panelLine.Location = new Point((nScrollDepth - panelLine.Width) / 2, nCurserSize / 2);

                // Thumb depth minus line depth, placed at lineDepth / 2, centres the thumb across
                // the control.
                panelCurser.Size = new Size(nScrollDepth - nLineDepth, nCurserSize);
                panelCurser.Location = new Point(nLineDepth / 2, panelLine.Location.Y - panelCurser.Height / 2);
            }
            else
            {
                this.Width = nScrollLength;
                this.Height = nScrollDepth;

                panelLine.Size = new Size(nScrollLength - nCurserSize, nLineDepth);
                panelLine.Location = new Point(nCurserSize / 2, (nScrollDepth - panelLine.Height) / 2);

                panelCurser.Size = new Size(nCurserSize, nScrollDepth - nLineDepth);
                panelCurser.Location = new Point(panelLine.Location.X - panelCurser.Width / 2, nLineDepth / 2);
            }
        }

        private void panelCurser_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Clicks on the control's own area across the line's full length step the value once
        /// toward the click.
        /// </summary>
        private void scroll_MouseDown(object sender, MouseEventArgs e)
        {

            Rectangle rect;
            //수직이면
            if (bOriention) rect = new Rectangle(0, panelLine.Location.Y, this.Width, panelLine.Height);
            else rect = new Rectangle(panelLine.Location.X, 0, panelLine.Width, this.Height);

            if (e.X > rect.Left && e.X < rect.Right && e.Y > rect.Top && e.Y < rect.Bottom)
            {
                int nTick = 0;
                int nCurserTick = 0;
                if (bOriention)
                {
                    nTick = e.Y - panelLine.Location.Y;
                    // This is the thumb's leading edge, not its centre, so a click on the thumb
                    // itself steps up.
                    nCurserTick = panelCurser.Location.Y - panelLine.Location.Y;
                }
                else
                {
                    nTick = e.X - panelLine.Location.X;
                    nCurserTick = panelCurser.Location.X - panelLine.Location.X;
                }

                if (nTick >= nCurserTick)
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

                if(Scroll != null) Scroll(this, new EventArgs()); 
            }
        }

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

        private void panelLine_MouseDown_1(object sender, MouseEventArgs e)
        {
            // Mouse coordinates here are already relative to panelLine, so the line offset is not
            // subtracted.
            int nTick = 0;
            int nCurserTick = 0;
            if (bOriention)
            {
                nTick = e.Y;
                nCurserTick = panelCurser.Location.Y - panelLine.Location.Y;
            }
            else
            {
                nTick = e.X;
                nCurserTick = panelCurser.Location.X - panelLine.Location.X;
            }

            if (nTick >= nCurserTick)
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
            this.Cursor = Cursors.Arrow;
        }

        private void panelCurser_MouseDown(object sender, MouseEventArgs e)
        {
            bDrag = true;
            // Grab point inside the thumb, kept so the thumb does not jump to the cursor.
            mCurrentPosition = new Point(e.X, e.Y);
        }

        private void panelCurser_MouseMove(object sender, MouseEventArgs e)
        {
            int y;
            int x;
            
            int t;
            if(bDrag)
            {
                if(bOriention)
                {
                    y = e.Y + panelCurser.Top - mCurrentPosition.Y;

                    // The thumb moves only while its centre stays on the line.
                    if (y + panelCurser.Height / 2 >= panelLine.Location.Y && y + panelCurser.Height / 2 <= panelLine.Location.Y + panelLine.Height)
                    {
                        x = panelCurser.Top - mCurrentPosition.Y + e.Y;

                        panelCurser.Top = x;

                        // Thumb centre measured from the line start.
                        t = panelCurser.Top + panelCurser.Height / 2 - panelLine.Location.Y;

                        // Each move event changes the value by at most one step. The value steps
                        // once the centre passes the pixel position of the next or previous value.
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
                    x = e.X + panelCurser.Left - mCurrentPosition.X;

                    if (x + panelCurser.Width / 2 >= panelLine.Location.X && x + panelCurser.Width / 2 <= panelLine.Location.X + panelLine.Width)
                    {
                        y = panelCurser.Left - mCurrentPosition.X + e.X;

                        panelCurser.Left = y;

                        t = panelCurser.Left + panelCurser.Width / 2 - panelLine.Location.X;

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

        private void panelCurser_MouseUp(object sender, MouseEventArgs e)
        {
            // The drag ends only on MouseUp from the thumb.
            bDrag = false;
        }
    }
}
