using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using InstantPlay;
using InstantPlayer;
using Xunit;
using static NVR.Tests.TestKit;

namespace NVR.Tests
{
    /// <summary>
    /// InstantPlayer in local mode, reading a store that the test records into through the NVR
    /// stand-in's recorder: camera 1 (Front) at 10:00:00-10:00:02 and 10:05:00 today, camera 2
    /// (Back) at 11:00:00 today and on another day of the month.
    /// </summary>
    public class InstantPlayerTests
    {
        /// <summary>
        /// Fixed when the class is first used, so recording and assertions share one day.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;
        /// <summary>
        /// The 2nd when today is the 1st and the 1st otherwise: always in this month and never
        /// today.
        /// </summary>
        static readonly DateTime OtherDay = new DateTime(Today.Year, Today.Month, Today.Day == 1 ? 2 : 1);
        const string RemoteDeviceXml = @"C:\ProgramData\\NVR\Remote\127.0.0.1_7500\device.xml";
        const string BookmarkXml = @"C:\ProgramData\\NVR\Remote\127.0.0.1_7500\bookmark.xml";

        /// <summary>
        /// xunit runs a shadow copy of the assemblies, and Mono looks for the native stand-ins
        /// beside InstantPlayer.exe: they are copied there.
        /// </summary>
        static InstantPlayerTests()
        {
            Assembly player = typeof(MainForm).Assembly;
            foreach (string lib in new[] { "libNvrFS.so", "libAUDIO.so" })
            {
                string to = Path.Combine(Path.GetDirectoryName(player.Location), lib);
                // Copied only when missing; an existing copy is kept.
                if (!File.Exists(to))
                    File.Copy(Path.Combine(Path.GetDirectoryName(new Uri(player.CodeBase).LocalPath), lib), to);
            }
        }

        static void Prepare()
        {
            string device = "<devices>" +
                "<device><ChNo>1</ChNo><CamName>Front</CamName><CamAddr>127.0.0.1</CamAddr></device>" +
                "<device><ChNo>2</ChNo><CamName>Back</CamName><CamAddr>127.0.0.1</CamAddr></device></devices>";
            // The same 24-character all-'1' string goes to every day and the holiday of both
            // channels, so RecordOnce takes both cameras at every time used here.
            string all = new string('1', 24);
            string schedule = "<schedules>";
            foreach (int ch in new[] { 1, 2 })
                schedule += "<schedule><ChNo>" + ch + "</ChNo><Sun>" + all + "</Sun><Mon>" + all + "</Mon><Tue>" + all + "</Tue><Wed>" + all +
                    "</Wed><Thu>" + all + "</Thu><Fri>" + all + "</Fri><Sat>" + all + "</Sat><Hol>" + all + "</Hol></schedule>";
            // The server's device and schedule files that the recorder reads, plus the same device
            // list in the player's remote cache.
            File.WriteAllText(NvrServer.NvrFiles.DeviceXml, device);
            File.WriteAllText(NvrServer.NvrFiles.ScheduleXml, schedule + "</schedules>");
            File.WriteAllText(RemoteDeviceXml, device);
            foreach (string skin in new[] { "btnBack", "btnBackPlay", "btnFast", "btnNext", "btnPlay", "btnSlow", "btnStop" })
                using (Bitmap blank = new Bitmap(24, 24))
                    blank.Save(@"C:\ProgramData\\NVR\InstantPlayer\Skins\" + skin + ".Image.png", ImageFormat.Png);

            // Camera 1 at 10:00:00, 10:00:01, 10:00:02 and 10:05:00; camera 2 at 11:00 today and
            // on OtherDay.
            foreach (int s in new[] { 0, 1, 2, 300 })
                Record(Today.AddHours(10).AddSeconds(s), 1);
            Record(Today.AddHours(11), 2);
            Record(OtherDay.AddHours(11), 2);
        }

        // Records the cameras the schedule names at that time; keeps the one asked for.
        static void Record(DateTime time, int camera)
        {
            NvrServer.Recorder.RecordOnce(time);
            // For camera 2 at 11:00 this deletes camera 1's 11:00 frame, leaving only Back.
            foreach (int other in new[] { 1, 2 })
                if (other != camera)
                    File.Delete(NvrServer.Store.FramePath(other, time));
        }

        static MainForm Start()
        {
            // No arguments means local mode.
            MainForm form = new MainForm(new string[0]);
            form.Show();
            Application.DoEvents();
            return form;
        }

        static T Get<T>(object o, string name)
        {
            // GetField returns null for an unknown name, so a misspelt field fails here with a
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        // A click on the time bar's cursor strip at that minute.
        static void ClickTimeBar(MainForm form, uint minute)
        {
            // The index is a minute of the day, e.g. 605 for 10:05; the handler is then called as
            // a click would call it.
            Get<TimeBarUserControl.TimeBar>(form, "timeBar1").setTimeIndex(minute);
            Call(form, "timeBar_panelCursorMouseClick", null, EventArgs.Empty);
        }

        [Fact]
        public void CalendarDayMapSeekAndCameraChangeReadTheStore()
        {
            using (new RunFolder())
            {
                Prepare();
                MainForm form = Start();
                try
                {
                    Pabo.Calendar.MonthCalendar calendar = Get<Pabo.Calendar.MonthCalendar>(form, "monthCalendar1");
                    TimeBarUserControl.TimeBar bar = Get<TimeBarUserControl.TimeBar>(form, "timeBar1");
                    SearchOne one = Get<SearchOne>(form, "one");
                    Assert.Equal(new[] { "Front", "Back" }, new[] { Get<ComboBox>(form, "cbCameraList").Items[0], Get<ComboBox>(form, "cbCameraList").Items[1] });
                    // Today has camera 1 frames; OtherDay holds only camera 2 frames.
                    Assert.Single(calendar.GetDateInfo(Today));
                    Assert.Empty(calendar.GetDateInfo(OtherDay));

                    // Picking the day: the minute map, and the first recorded frame shown.
                    calendar.SelectDate(Today);
                    // 600 and 605 are 10:00 and 10:05, which have frames; 601 has none.
                    Assert.Equal(1, bar.getCameraEvent(0, 600));
                    Assert.Equal(1, bar.getCameraEvent(0, 605));
                    Assert.Equal(0, bar.getCameraEvent(0, 601));
                    Assert.Equal(Today.AddHours(10), one.SeekDT);

                    // A click on a recorded minute shows its frame; one without recording is refused.
                    ClickTimeBar(form, 605);
                    Assert.Equal(Today.AddHours(10).AddMinutes(5), one.SeekDT);
                    // 700 is 11:40, with no camera 1 frame, so the cursor returns to 605 and the
                    // seek stays.
                    ClickTimeBar(form, 700);
                    Assert.Equal(605u, bar.getTimeIndex());
                    Assert.Equal(Today.AddHours(10).AddMinutes(5), one.SeekDT);

                    // Another camera reloads at the next tick (local mode opens no relay).
                    Get<ComboBox>(form, "cbCameraList").SelectedIndex = 1;
                    // The tick applies the camera change.
                    Call(form, "timer_1sec_Tick", null, EventArgs.Empty);
                    Assert.Equal("Back", one.CameraName);
                    // Back is recorded on OtherDay, so that day is now marked; its only frame
                    // today is at 11:00, minute 660.
                    Assert.Single(calendar.GetDateInfo(OtherDay));
                    Assert.Equal(0, bar.getCameraEvent(0, 600));
                    Assert.Equal(1, bar.getCameraEvent(0, 660));
                    Assert.Equal(Today.AddHours(11), one.SeekDT);

                    // The 31st, "<" to a month of 30 days, then the other camera: it loads (the 30th).
                    calendar.SelectDate(new DateTime(2025, 12, 31));
                    Call(calendar, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                    Get<ComboBox>(form, "cbCameraList").SelectedIndex = 0;
                    Call(form, "timer_1sec_Tick", null, EventArgs.Empty);
                    Assert.Equal("Front", one.CameraName);
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void BookmarksAreRenamedSortedGoneToAndKeptAcrossStarts()
        {
            using (new RunFolder())
            {
                Prepare();
                MainForm form = Start();
                ListView list = Get<ListView>(form, "lvBookMark");
                SearchOne one = Get<SearchOne>(form, "one");
                try
                {
                    Get<Pabo.Calendar.MonthCalendar>(form, "monthCalendar1").SelectDate(Today);
                    // The first bookmark is taken at the frame shown, 10:00.
                    Call(form, "btnBookmark_Click", null, EventArgs.Empty);

                    // The first click on the time column sorts the latest first; the bookmark
                    // added then (10:05) is the first row, and the comment typed goes to it.
                    Call(form, "lvBookMark_ColumnClick", list, new ColumnClickEventArgs(2));
                    ClickTimeBar(form, 605);
                    Call(form, "btnBookmark_Click", null, EventArgs.Empty);
                    Field<TextBox>(Field<object>(list, "item_control"), "edit_text_box").Text = "gate";   // Mono's edit box
                    // Moving focus off the edit box and processing events commits its text before
                    // the rows are read.
                    list.Focus();
                    Application.DoEvents();
                    Assert.Equal(Today.AddHours(10).AddMinutes(5), ((BookMark)list.Items[0].Tag).tmBookMark);
                    Assert.Equal("gate", ((BookMark)list.Items[0].Tag).Comment);
                    // The 10:00 bookmark, second after the sort, has no comment.
                    Assert.Equal("", ((BookMark)list.Items[1].Tag).Comment);

                    // A rename lands on the edited row.
                    Call(form, "lvBookMark_AfterLabelEdit", list, new LabelEditEventArgs(1, "door"));
                    Assert.Equal("door", ((BookMark)list.Items[1].Tag).Comment);

                    // Go to the 10:05 bookmark from 10:00; the reload at the next tick keeps it.
                    ClickTimeBar(form, 600);
                    list.Items[0].Selected = true;
                    // Goes to the selected 10:05 bookmark from 10:00, then runs a tick.
                    Call(form, "btnBookmarkGo_Click", null, EventArgs.Empty);
                    Call(form, "timer_1sec_Tick", null, EventArgs.Empty);
                    Assert.Equal(Today.AddHours(10).AddMinutes(5), one.SeekDT);

                    list.Items[0].Selected = false;
                    list.Items[1].Selected = true;
                    // Deleting the door row leaves only gate.
                    Call(form, "btnBookmarkDel_Click", null, EventArgs.Empty);
                    Assert.Single(list.Items);
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }

                // A fresh form reads the bookmarks the first form saved.
                form = Start();
                list = Get<ListView>(form, "lvBookMark");
                try
                {
                    Assert.Single(list.Items);
                    // The row text is the comment.
                    Assert.Equal("gate", list.Items[0].Text);
                    Assert.Equal(Today.AddHours(10).AddMinutes(5), ((BookMark)list.Items[0].Tag).tmBookMark);
                    Call(form, "tsmDeleteAll_Click", null, EventArgs.Empty);
                    Assert.Empty(list.Items);
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }
                // Deleting all and closing leaves no bookmark file behind.
                Assert.False(File.Exists(BookmarkXml));
            }
        }

        [Fact]
        public void CalendarSelectDateRaisesDaySelectedOnlyWithinItsRange()
        {
            Pabo.Calendar.MonthCalendar calendar = new Pabo.Calendar.MonthCalendar();
            // Dates after 2030 are out of range.
            calendar.MaxDate = new DateTime(2030, 12, 31);
            List<string> days = new List<string>();
            List<int> months = new List<int>();
            calendar.DaySelected += (s, e) => days.AddRange(e.Days);
            // Months are recorded as year * 100 + month, so March 2026 becomes 202603.
            calendar.MonthChanged += (s, e) => months.Add(e.Year * 100 + e.Month);

            calendar.SelectDate(new DateTime(2026, 3, 7));
            // This date is out of range: no event is raised and the shown month stays March.
            calendar.SelectDate(new DateTime(2031, 1, 1));

            Assert.Equal(new[] { new DateTime(2026, 3, 7).ToShortDateString() }, days);
            Assert.Equal(new[] { 202603 }, months);
            Assert.Equal(3, calendar.ActiveMonth.Month);
        }
    }
}
