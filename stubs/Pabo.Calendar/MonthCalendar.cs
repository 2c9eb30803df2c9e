// Stand-in for the vendor control Pabo.Calendar.MonthCalendar: a month calendar that paints one
// month (header with the month and arrows to the previous and next month, weekday row, six weeks
// of days, optional today footer), marks days with DateItems, and selects a day by click or by
// SelectDate, raising DaySelected; moving to another month raises MonthChanged. Days outside
// MinDate..MaxDate are greyed and cannot be selected, nor can the calendar move past them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace Pabo.Calendar
{
    public class MonthCalendar : Control
    {
        readonly List<DateItem> dateItems = new List<DateItem>();
        DateTime selected = DateTime.MinValue;
        DateTime minDate = new DateTime(1753, 1, 1);
        DateTime maxDate = new DateTime(9998, 12, 31);

        public MonthCalendar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            ActiveMonth = new ActiveMonth { Owner = this };
            Header = new Header { Owner = this };
            Footer = new Footer { Owner = this };
            Month = new Month { Owner = this };
            Weekdays = new Weekdays { Owner = this };
            Weeknumbers = new Weeknumbers { Owner = this };
            BackColor = Color.White;
            Size = new Size(200, 180);
        }

        public ActiveMonth ActiveMonth { get; }
        public Header Header { get; }
        public Footer Footer { get; }
        public Month Month { get; }
        public Weekdays Weekdays { get; }
        public Weeknumbers Weeknumbers { get; }
        public ImageList ImageList { get; set; }
        public mcSelectionMode SelectionMode { get; set; } = mcSelectionMode.One;

        bool showToday = true;
        public bool ShowToday { get { return showToday; } set { showToday = value; Invalidate(); } }
        public DateTime MinDate { get { return minDate; } set { minDate = value; Invalidate(); } }
        public DateTime MaxDate { get { return maxDate; } set { maxDate = value; Invalidate(); } }

        public event DaySelectedEventHandler DaySelected;
        public event MonthChangedEventHandler MonthChanged;

        internal void OnActiveMonthChanged()
        {
            Invalidate();
            MonthChanged?.Invoke(this, new MonthChangedEventArgs(ActiveMonth.Year, ActiveMonth.Month));
        }

        public void AddDateInfo(DateItem[] items)
        {
            dateItems.AddRange(items);
            Invalidate();
        }

        public void ResetDateInfo()
        {
            dateItems.Clear();
            Invalidate();
        }

        /// <summary>
        /// The items marking that day, in the order they were added; empty when it has none.
        /// </summary>
        public DateItem[] GetDateInfo(DateTime date)
        {
            return dateItems.FindAll(i => i.Date.Date == date.Date).ToArray();
        }

        public void ClearSelection()
        {
            selected = DateTime.MinValue;
            Invalidate();
        }

        /// <summary>
        /// Selects the day, shows its month and raises DaySelected. A day outside MinDate..MaxDate,
        /// or one whose date item is disabled, is not selected.
        /// </summary>
        public void SelectDate(DateTime date)
        {
            if (SelectionMode == mcSelectionMode.None || !IsSelectable(date))
                return;
            selected = date.Date;
            if (ActiveMonth.Year != date.Year || ActiveMonth.Month != date.Month)
                ShowMonth(date.Year, date.Month);
            Invalidate();
            DaySelected?.Invoke(this, new DaySelectedEventArgs(new string[] { selected.ToShortDateString() }));
        }

        bool IsSelectable(DateTime date)
        {
            if (date.Date < minDate.Date || date.Date > maxDate.Date)
                return false;
            foreach (DateItem item in GetDateInfo(date))
            {
                if (!item.Enabled)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Moves to a month as one change: MonthChanged is raised once, with both values set.
        /// </summary>
        void ShowMonth(int year, int month)
        {
            ActiveMonth.Owner = null;
            ActiveMonth.Year = year;
            ActiveMonth.Month = month;
            ActiveMonth.Owner = this;
            OnActiveMonthChanged();
        }

        #region Layout and painting
        int HeaderHeight { get { return Header.Font.Height + 10; } }
        int WeekdayHeight { get { return Weekdays.Font.Height + 6; } }
        int FooterHeight { get { return showToday ? Footer.Font.Height + 8 : 0; } }

        Rectangle GridRect
        {
            get
            {
                int top = HeaderHeight + WeekdayHeight;
                return new Rectangle(0, top, ClientSize.Width, Math.Max(6, ClientSize.Height - top - FooterHeight));
            }
        }

        DateTime FirstCellDate
        {
            get
            {
                DateTime first = new DateTime(ActiveMonth.Year, ActiveMonth.Month, 1);
                int offset = ((int)first.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
                return first.AddDays(-offset);
            }
        }

        Rectangle CellRect(int index)
        {
            Rectangle g = GridRect;
            int w = g.Width / 7, h = g.Height / 6;
            return new Rectangle(g.X + (index % 7) * w, g.Y + (index / 7) * h, w, h);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (Month.BackgroundImage != null)
                g.DrawImage(Month.BackgroundImage, GridRect);

            // Header: month name between the arrows.
            Rectangle header = new Rectangle(0, 0, ClientSize.Width, HeaderHeight);
            using (Brush b = new SolidBrush(Header.BackColor1)) g.FillRectangle(b, header);
            string title = new DateTime(ActiveMonth.Year, ActiveMonth.Month, 1).ToString("Y", CultureInfo.CurrentCulture);
            using (Brush b = new SolidBrush(Header.TextColor))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(title, Header.Font, b, header, sf);
                g.DrawString("<", Header.Font, b, new Rectangle(0, 0, HeaderHeight, HeaderHeight), sf);
                g.DrawString(">", Header.Font, b, new Rectangle(ClientSize.Width - HeaderHeight, 0, HeaderHeight, HeaderHeight), sf);
            }

            // Weekday row.
            Rectangle grid = GridRect;
            int w = grid.Width / 7;
            Rectangle days = new Rectangle(0, HeaderHeight, ClientSize.Width, WeekdayHeight);
            using (Brush b = new SolidBrush(Weekdays.BackColor1)) g.FillRectangle(b, days);
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            int firstDay = (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            using (Brush b = new SolidBrush(Weekdays.TextColor))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int i = 0; i < 7; i++)
                    g.DrawString(names[(firstDay + i) % 7], Weekdays.Font, b, new Rectangle(i * w, HeaderHeight, w, WeekdayHeight), sf);
            }

            // Days.
            DateTime date = FirstCellDate;
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (Font bold = new Font(Month.DateFont, FontStyle.Bold))
            {
                for (int i = 0; i < 42; i++, date = date.AddDays(1))
                {
                    Rectangle cell = CellRect(i);
                    bool trailing = date.Month != ActiveMonth.Month;
                    bool inRange = date >= minDate.Date && date <= maxDate.Date;
                    DateItem[] items = (!trailing || Month.FormatTrailing) ? GetDateInfo(date) : new DateItem[0];
                    bool isBold = false;
                    foreach (DateItem item in items)
                    {
                        if (item.BackColor1 != Color.Empty)
                        {
                            using (Brush b = new SolidBrush(item.BackColor1))
                                g.FillRectangle(b, Rectangle.Inflate(cell, -1, -1));
                        }
                        isBold |= item.BoldedDate;
                    }
                    if (date == selected)
                    {
                        using (Pen p = new Pen(SystemColors.Highlight, 2))
                            g.DrawRectangle(p, Rectangle.Inflate(cell, -2, -2));
                    }
                    Color fore = (trailing || !inRange) ? SystemColors.GrayText : ForeColor;
                    using (Brush b = new SolidBrush(fore))
                        g.DrawString(date.Day.ToString(), isBold ? bold : Month.DateFont, b, cell, sf);
                }
            }

            // Footer: today's date.
            if (showToday)
            {
                Rectangle footer = new Rectangle(0, ClientSize.Height - FooterHeight, ClientSize.Width, FooterHeight);
                using (Brush b = new SolidBrush(Footer.BackColor1)) g.FillRectangle(b, footer);
                string today = Footer.Format == mcTodayFormat.Long ? DateTime.Today.ToLongDateString() : DateTime.Today.ToShortDateString();
                StringAlignment align = Footer.Align == mcTextAlign.Left ? StringAlignment.Near : Footer.Align == mcTextAlign.Right ? StringAlignment.Far : StringAlignment.Center;
                using (Brush b = new SolidBrush(ForeColor))
                using (StringFormat sf = new StringFormat { Alignment = align, LineAlignment = StringAlignment.Center })
                    g.DrawString(today, Footer.Font, b, footer, sf);
            }
        }
        #endregion

        /// <summary>
        /// A click on an arrow moves one month (not past MinDate or MaxDate); a click on a day of
        /// the shown month selects it.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < HeaderHeight)
            {
                DateTime first = new DateTime(ActiveMonth.Year, ActiveMonth.Month, 1);
                DateTime to;
                if (e.X < HeaderHeight)
                    to = first.AddMonths(-1);
                else if (e.X > ClientSize.Width - HeaderHeight)
                    to = first.AddMonths(1);
                else
                    return;
                if (to.AddMonths(1) > minDate.Date && to <= maxDate.Date)
                    ShowMonth(to.Year, to.Month);
                return;
            }
            for (int i = 0; i < 42; i++)
            {
                if (CellRect(i).Contains(e.Location))
                {
                    DateTime date = FirstCellDate.AddDays(i);
                    if (date.Month == ActiveMonth.Month)
                        SelectDate(date);
                    return;
                }
            }
        }
    }
}
