using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using NvrSetup;

namespace MakeUserControl
{
    /// <summary>
    /// The weekly recording board of the schedule tab: seven rows (Sun..Sat) of 24 hour cells.
    /// Each day is kept as 24 digits, as schedule.xml holds them: '1' continuous (orange),
    /// '2' event (green-yellow), '3' no recording (gray). Pressing the mouse on a cell and
    /// dragging paints the cells passed over with m_nDrawType (1 continuous, 2 event, 3 erase).
    /// </summary>
    public class ScheduleBoard : UserControl
    {
        private const int CELL = 20;
        private const int LABEL_WIDTH = 40;
        private const int HEADER_HEIGHT = 20;

        /// <summary>
        /// 1 continuous, 2 event, 3 erase. Starts at 3, the radio button MainPage checks first.
        /// </summary>
        public int m_nDrawType = 3;

        public char[] m_szSun = new char[24];
        public char[] m_szMon = new char[24];
        public char[] m_szTue = new char[24];
        public char[] m_szWed = new char[24];
        public char[] m_szThu = new char[24];
        public char[] m_szFri = new char[24];
        public char[] m_szSat = new char[24];

        private Canvas m_Canvas = new Canvas();
        private Rectangle[,] m_Cells = new Rectangle[7, 24];
        private bool m_bDrawing = false;
        private int m_nLastDay = -1;
        private int m_nLastHour = -1;

        public ScheduleBoard()
        {
            m_Canvas.Width = LABEL_WIDTH + 24 * CELL;
            m_Canvas.Height = HEADER_HEIGHT + 7 * CELL;
            m_Canvas.Background = new SolidColorBrush(Colors.White);

            for (int nHour = 0; nHour < 24; nHour++)
            {
                TextBlock txtHour = new TextBlock();
                txtHour.Text = nHour.ToString();
                txtHour.FontSize = 10;
                Canvas.SetLeft(txtHour, LABEL_WIDTH + nHour * CELL + 3);
                Canvas.SetTop(txtHour, 3);
                m_Canvas.Children.Add(txtHour);
            }

            string[] strDays = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            for (int nDay = 0; nDay < 7; nDay++)
            {
                TextBlock txtDay = new TextBlock();
                txtDay.Text = strDays[nDay];
                txtDay.FontSize = 11;
                Canvas.SetLeft(txtDay, 3);
                Canvas.SetTop(txtDay, HEADER_HEIGHT + nDay * CELL + 2);
                m_Canvas.Children.Add(txtDay);

                char[] szDay = GetDay(nDay);
                for (int nHour = 0; nHour < 24; nHour++)
                {
                    szDay[nHour] = '3';

                    Rectangle rect = new Rectangle();
                    rect.Width = CELL;
                    rect.Height = CELL;
                    rect.Stroke = new SolidColorBrush(Colors.White);
                    rect.StrokeThickness = 1;
                    Canvas.SetLeft(rect, LABEL_WIDTH + nHour * CELL);
                    Canvas.SetTop(rect, HEADER_HEIGHT + nDay * CELL);
                    m_Canvas.Children.Add(rect);
                    m_Cells[nDay, nHour] = rect;
                    PaintCell(nDay, nHour);
                }
            }

            m_Canvas.MouseLeftButtonDown += OnMouseDown;
            m_Canvas.MouseMove += OnMouseMove;
            m_Canvas.MouseLeftButtonUp += OnMouseUp;
            this.Content = m_Canvas;
        }

        /// <summary>
        /// Shows one camera's week. A day shorter than 24 digits keeps '3' for the hours missing.
        /// </summary>
        public void SetScheduleData(schedule src)
        {
            string[] strDays = new string[] { src.Sun, src.Mon, src.Tue, src.Wed, src.Thu, src.Fri, src.Sat };
            for (int nDay = 0; nDay < 7; nDay++)
            {
                char[] szDay = GetDay(nDay);
                for (int nHour = 0; nHour < 24; nHour++)
                {
                    if (strDays[nDay] != null && nHour < strDays[nDay].Length)
                        szDay[nHour] = strDays[nDay][nHour];
                    else
                        szDay[nHour] = '3';
                    PaintCell(nDay, nHour);
                }
            }
        }

        /// <summary>
        /// Gives the two query fragments MainPage sends after "ChNo=n&amp;", in the form
        /// "W1=&lt;24 digits&gt;&amp;W2=...&amp;W7=&lt;24 digits&gt;" (W1 Sunday .. W7 Saturday).
        /// The continuous fragment has '1' at the continuous hours and the motion fragment '2' at
        /// the event hours; every other hour is '0'.
        /// </summary>
        public void GetScheduleData(ref string strContinuous, ref string strMotion)
        {
            strContinuous = "";
            strMotion = "";
            for (int nDay = 0; nDay < 7; nDay++)
            {
                char[] szDay = GetDay(nDay);
                if (nDay > 0)
                {
                    strContinuous += "&";
                    strMotion += "&";
                }
                strContinuous += "W" + (nDay + 1) + "=";
                strMotion += "W" + (nDay + 1) + "=";
                for (int nHour = 0; nHour < 24; nHour++)
                {
                    strContinuous += (szDay[nHour] == '1') ? '1' : '0';
                    strMotion += (szDay[nHour] == '2') ? '2' : '0';
                }
            }
        }

        private char[] GetDay(int nDay)
        {
            switch (nDay)
            {
                case 0: return m_szSun;
                case 1: return m_szMon;
                case 2: return m_szTue;
                case 3: return m_szWed;
                case 4: return m_szThu;
                case 5: return m_szFri;
                default: return m_szSat;
            }
        }

        private void PaintCell(int nDay, int nHour)
        {
            char cValue = GetDay(nDay)[nHour];
            Color color = Colors.Gray;
            if (cValue == '1')
                color = Color.FromArgb(255, 255, 165, 0);       // Orange
            else if (cValue == '2')
                color = Color.FromArgb(255, 173, 255, 47);      // GreenYellow
            m_Cells[nDay, nHour].Fill = new SolidColorBrush(color);
        }

        /// <summary>
        /// Paints the cells from the last one painted to the one under the point, so a fast drag
        /// leaves no gaps; the position is clamped to the cells.
        /// </summary>
        private void DrawTo(Point pt)
        {
            int nHour = Math.Min(23, Math.Max(0, (int)Math.Floor((pt.X - LABEL_WIDTH) / CELL)));
            int nDay = Math.Min(6, Math.Max(0, (int)Math.Floor((pt.Y - HEADER_HEIGHT) / CELL)));
            if (m_nLastDay < 0)
            {
                m_nLastDay = nDay;
                m_nLastHour = nHour;
            }

            char cValue = '3';
            if (m_nDrawType == 1)
                cValue = '1';
            else if (m_nDrawType == 2)
                cValue = '2';

            int nSteps = Math.Max(Math.Abs(nDay - m_nLastDay), Math.Abs(nHour - m_nLastHour));
            for (int i = 0; i <= nSteps; i++)
            {
                int nD = m_nLastDay + (nSteps == 0 ? 0 : (nDay - m_nLastDay) * i / nSteps);
                int nH = m_nLastHour + (nSteps == 0 ? 0 : (nHour - m_nLastHour) * i / nSteps);
                GetDay(nD)[nH] = cValue;
                PaintCell(nD, nH);
            }
            m_nLastDay = nDay;
            m_nLastHour = nHour;
        }

        /// <summary>
        /// A press on the labels or the hour header starts no drawing.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(m_Canvas);
            if (pt.X < LABEL_WIDTH || pt.Y < HEADER_HEIGHT)
                return;

            m_bDrawing = true;
            m_nLastDay = -1;
            m_Canvas.CaptureMouse();
            DrawTo(pt);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (m_bDrawing)
                DrawTo(e.GetPosition(m_Canvas));
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            m_bDrawing = false;
            m_Canvas.ReleaseMouseCapture();
        }
    }
}
