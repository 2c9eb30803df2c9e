// Stand-in for the vendor control library Pabo.Calendar: the property groups of its
// MonthCalendar (header, footer, month grid, weekday row, week numbers) and the date items it
// marks. Each group repaints its calendar when a value changes.
using System;
using System.Drawing;

namespace Pabo.Calendar
{
    public enum mcTextAlign { Left, Center, Right }
    public enum mcTodayFormat { Short, Long }
    public enum mcGradientMode { None, Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal }
    public enum mcSelectionMode { None, One, MultiSimple, MultiExtended }

    public abstract class CalendarProps
    {
        internal MonthCalendar Owner;
        protected void Changed()
        {
            if (Owner != null)
                Owner.Invalidate();
        }
    }

    /// <summary>
    /// The month shown. Setting Year or Month moves the calendar there and raises MonthChanged.
    /// </summary>
    public class ActiveMonth : CalendarProps
    {
        int year = DateTime.Today.Year;
        int month = DateTime.Today.Month;
        public int Year
        {
            get { return year; }
            set { if (year != value) { year = value; Owner?.OnActiveMonthChanged(); } }
        }
        public int Month
        {
            get { return month; }
            set { if (month != value) { month = value; Owner?.OnActiveMonthChanged(); } }
        }
    }

    public class Header : CalendarProps
    {
        Color backColor1 = SystemColors.ActiveCaption;
        Font font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        Color textColor = Color.White;
        public Color BackColor1 { get { return backColor1; } set { backColor1 = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
        public Color TextColor { get { return textColor; } set { textColor = value; Changed(); } }
    }

    public class Footer : CalendarProps
    {
        mcTextAlign align = mcTextAlign.Center;
        Color backColor1 = SystemColors.Control;
        Font font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        mcTodayFormat format = mcTodayFormat.Short;
        mcGradientMode gradientMode = mcGradientMode.None;
        public mcTextAlign Align { get { return align; } set { align = value; Changed(); } }
        public Color BackColor1 { get { return backColor1; } set { backColor1 = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
        public mcTodayFormat Format { get { return format; } set { format = value; Changed(); } }
        public mcGradientMode GradientMode { get { return gradientMode; } set { gradientMode = value; Changed(); } }
    }

    public class Month : CalendarProps
    {
        Image backgroundImage;
        Font dateFont = new Font("Microsoft Sans Serif", 8.25F);
        bool formatTrailing = true;
        Font textFont = new Font("Microsoft Sans Serif", 8.25F);
        public Image BackgroundImage { get { return backgroundImage; } set { backgroundImage = value; Changed(); } }
        public Font DateFont { get { return dateFont; } set { dateFont = value; Changed(); } }
        /// <summary>
        /// When true, days of the previous and next month in the grid show their date items too.
        /// </summary>
        public bool FormatTrailing { get { return formatTrailing; } set { formatTrailing = value; Changed(); } }
        public Font TextFont { get { return textFont; } set { textFont = value; Changed(); } }
    }

    public class Weekdays : CalendarProps
    {
        Color backColor1 = Color.White;
        Font font = new Font("Microsoft Sans Serif", 8.25F);
        Color textColor = Color.Black;
        public Color BackColor1 { get { return backColor1; } set { backColor1 = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
        public Color TextColor { get { return textColor; } set { textColor = value; Changed(); } }
    }

    public class Weeknumbers : CalendarProps
    {
        Font font = new Font("Microsoft Sans Serif", 8.25F);
        public Font Font { get { return font; } set { font = value; Changed(); } }
    }

    /// <summary>
    /// Marks one day: its cell is filled with BackColor1 and its number drawn bold when
    /// BoldedDate. A day whose item is not Enabled cannot be selected.
    /// </summary>
    public class DateItem
    {
        public DateTime Date { get; set; }
        public Color BackColor1 { get; set; } = Color.Empty;
        public bool Enabled { get; set; } = true;
        public bool BoldedDate { get; set; }
    }

    public class DaySelectedEventArgs : EventArgs
    {
        public DaySelectedEventArgs(string[] days) { Days = days; }
        /// <summary>
        /// The selected days as DateTime.ToShortDateString() texts of the current culture.
        /// </summary>
        public string[] Days { get; }
    }

    public class MonthChangedEventArgs : EventArgs
    {
        public MonthChangedEventArgs(int year, int month) { Year = year; Month = month; }
        public int Year { get; }
        public int Month { get; }
    }

    public delegate void DaySelectedEventHandler(object sender, DaySelectedEventArgs e);
    public delegate void MonthChangedEventHandler(object sender, MonthChangedEventArgs e);
}
