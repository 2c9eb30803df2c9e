using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using InstantPlay;
using InstantPlayer;
using Xunit;

namespace NVR.Tests
{
    /// <summary>
    /// InstantPlayer's playback in local mode, through MainForm's buttons, on a store the test
    /// records into with the NVR stand-in's recorder (camera 1, Front). No play-button skins are
    /// made: playing and closing work without them.
    /// </summary>
    public class InstantPlayerPlaybackTests
    {
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Runs once per test class. It copies the native libraries next to the player assembly as
        /// loaded, from the folder its CodeBase names, when they are not already there.
        /// </summary>
        static InstantPlayerPlaybackTests()
        {
            Assembly player = typeof(MainForm).Assembly;
            foreach (string lib in new[] { "libNvrFS.so", "libAUDIO.so" })
            {
                string to = Path.Combine(Path.GetDirectoryName(player.Location), lib);
                if (!File.Exists(to))
                    File.Copy(Path.Combine(Path.GetDirectoryName(new Uri(player.CodeBase).LocalPath), lib), to);
            }
        }

        static MainForm Start(params DateTime[] frames)
        {
            // The player's camera names come from this device list, which must exist before
            // MainForm is built.
            File.WriteAllText(@"C:\ProgramData\\NVR\Remote\127.0.0.1_7500\device.xml",
                "<devices><device><ChNo>1</ChNo><CamName>Front</CamName><CamAddr>127.0.0.1</CamAddr></device></devices>");
            foreach (DateTime t in frames)
                NvrServer.Store.Write(1, t, NvrServer.Recorder.DrawFrame(1, "Front", t));
            MainForm form = new MainForm(new string[0]);
            form.Show();
            // Lets the form's load and show handlers run before the test drives it.
            Application.DoEvents();
            return form;
        }

        static T Get<T>(object o, string name)
        {
            // Reads only non-public instance fields. A name that is public or a property makes
            // GetField return null, and GetValue then throws.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static void Click(MainForm form, string handler)
        {
            // The handlers are invoked directly with a null sender, as a click on the button would
            // run them.
            typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        // Pumps messages until the list holds n times (or 10 s pass).
        static void WaitFor(List<DateTime> times, int n)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (times.Count < n && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.Equal(n, times.Count);
        }

        static List<DateTime> Times(SearchOne one)
        {
            List<DateTime> times = new List<DateTime>();
            // The event's sender is the time of the frame shown.
            one.Event_ReadDataTime += (s, e) => times.Add((DateTime)s);
            return times;
        }

        [Fact]
        public void PlayForwardAndBackRaiseTimesInOrderAcrossMidnight()
        {
            using (new RunFolder())
            {
                // Five frames one second apart around midnight: 23:59:58 and 23:59:59 yesterday,
                // then 00:00:00, 00:00:01 and 00:00:02 today.
                DateTime[] frames = { Today.AddSeconds(-2), Today.AddSeconds(-1), Today, Today.AddSeconds(1), Today.AddSeconds(2) };
                MainForm form = Start(frames);
                try
                {
                    SearchOne one = Get<SearchOne>(form, "one");
                    TimeBarUserControl.TimeBar bar = Get<TimeBarUserControl.TimeBar>(form, "timeBar1");
                    // Selecting yesterday seeks to its first recorded frame, 23:59:58.
                    Get<Pabo.Calendar.MonthCalendar>(form, "monthCalendar1").SelectDate(Today.AddDays(-1));
                    Assert.Equal(frames[0], one.SeekDT);
                    List<DateTime> times = Times(one);

                    Click(form, "btnPlay_Click");
                    // Shortened once playing, so the four frames come well within WaitFor's 10 s.
                    one.PBInterval = 2;
                    WaitFor(times, 4);
                    // The frame at the seek point is not raised again, only the four after it.
                    Assert.Equal(frames.Skip(1), times);
                    // Past midnight the time bar holds the new day's minutes, its cursor at 00:00.
                    Assert.Equal(1, bar.getCameraEvent(0, 0));
                    // Minute 1439 (23:59) of the new day holds no recording.
                    Assert.Equal(0, bar.getCameraEvent(0, 1439));
                    Assert.Equal(0u, bar.getTimeIndex());

                    // A second Play click stops playback before the backward run starts.
                    Click(form, "btnPlay_Click");
                    times.Clear();
                    Click(form, "btnBackPlay_Click");
                    Assert.True(one.BackPlay);
                    one.PBInterval = 2;
                    WaitFor(times, 4);
                    // From 00:00:02 back to 23:59:58, which moves the bar back to yesterday's last
                    // minute: 1439.
                    Assert.Equal(Enumerable.Reverse(frames).Skip(1), times);
                    Assert.Equal(1439u, bar.getTimeIndex());
                    Click(form, "btnBackPlay_Click");
                    Assert.False(one.IsPlay());
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void SpeedButtonsStepThroughEverySpeedAndWrapToNormal()
        {
            using (new RunFolder())
            {
                MainForm form = Start(Today.AddHours(10));
                try
                {
                    SearchOne one = Get<SearchOne>(form, "one");
                    Click(form, "btnFast_Click");
                    // One press from x1 gives x2 at interval 15.
                    Assert.Equal(new object[] { 15, false, "x2" }, new object[] { one.PBInterval, one.bOnlyIntra, one.strPlaySpeed });
                    for (int i = 0; i < 4; i++)
                        Click(form, "btnFast_Click");
                    // Four more presses reach x32. The interval stays 15 and only intra frames are
                    // decoded.
                    Assert.Equal(new object[] { 15, true, "x32" }, new object[] { one.PBInterval, one.bOnlyIntra, one.strPlaySpeed });
                    Click(form, "btnFast_Click");
                    // One press past x32 wraps to x1, interval 33.
                    Assert.Equal(new object[] { 33, false, "x1" }, new object[] { one.PBInterval, one.bOnlyIntra, one.strPlaySpeed });

                    // Slower steps down in either direction, to 1/16, then back to normal.
                    one.BackPlay = true;
                    Click(form, "btnSlow_Click");
                    // The first slow step doubles the x1 interval: 2 × 33 = 66.
                    Assert.Equal(new object[] { 66, "1/2" }, new object[] { one.PBInterval, one.strPlaySpeed });
                    for (int i = 0; i < 3; i++)
                        Click(form, "btnSlow_Click");
                    // Three more steps reach 1/16, at interval 400.
                    Assert.Equal(new object[] { 400, "1/16" }, new object[] { one.PBInterval, one.strPlaySpeed });
                    Click(form, "btnSlow_Click");
                    Assert.Equal(new object[] { 33, "x1" }, new object[] { one.PBInterval, one.strPlaySpeed });
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void NextShowsTheFrameAfterTheOneShownAlsoAfterAStoppedPlay()
        {
            using (new RunFolder())
            {
                MainForm form = Start(Today.AddHours(10), Today.AddHours(10).AddSeconds(1), Today.AddHours(10).AddSeconds(2));
                try
                {
                    SearchOne one = Get<SearchOne>(form, "one");
                    Get<Pabo.Calendar.MonthCalendar>(form, "monthCalendar1").SelectDate(Today);
                    List<DateTime> times = Times(one);

                    // Stopped within the first second at x1: 10:00:01 was read, not shown.
                    Click(form, "btnPlay_Click");
                    // Stopped before the first tick, so no time has been raised.
                    Click(form, "btnPlay_Click");
                    Assert.Empty(times);

                    // Next moves on from the frame shown (10:00:00), not from the one already
                    // read.
                    Click(form, "btnNext_Click");
                    Assert.Equal(new[] { Today.AddHours(10).AddSeconds(1) }, times);
                    Click(form, "btnNext_Click");
                    Assert.Equal(Today.AddHours(10).AddSeconds(2), one.SeekDT);
                    Assert.Equal(2, times.Count);
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void AviExportHoldsTheFramesPlayedWithAValidHeader()
        {
            using (RunFolder run = new RunFolder())
            {
                DateTime[] frames = Enumerable.Range(0, 5).Select(s => Today.AddHours(10).AddSeconds(s)).ToArray();
                foreach (string skin in new[] { "btnAVI.Image", "btnAVI.Image_2" })
                    using (Bitmap blank = new Bitmap(24, 24))
                        blank.Save(@"C:\ProgramData\\NVR\InstantPlayer\Skins\" + skin + ".png", ImageFormat.Png);
                MainForm form = Start(frames);
                string dir = Directory.CreateDirectory(Path.Combine(run.Path, "avi")).FullName;
                List<string> dialogs = new List<string>();
                // The AVI setup and the done message open while the click handler runs. A Windows
                // Forms timer ticks inside their message loops, so it can fill them in and close
                // them.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
                // The AVI setup gets the folder and 5 frames/s; the done message is closed.
                closer.Tick += (s, e) =>
                {
                    // Copied first, because closing a form changes OpenForms while it is being
                    // walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f is AviSetupForm)
                        {
                            Get<TextBox>(f, "tbSaveDir").Text = dir;
                            ((AviSetupForm)f).FrameRate = 5;
                            Get<Button>(f, "btnOK").PerformClick();
                        }
                        else if (f.Text == "AVI Backup")
                        {
                            dialogs.Add(f.Text);
                            f.Close();
                        }
                    }
                };
                try
                {
                    SearchOne one = Get<SearchOne>(form, "one");
                    Get<Pabo.Calendar.MonthCalendar>(form, "monthCalendar1").SelectDate(Today);
                    List<DateTime> times = Times(one);
                    string done = null;
                    one.Event_AVIBackupDone += (s, e) => done = (string)s;
                    one.PBInterval = 2;
                    closer.Start();

                    // The first AVI click opens the setup and starts exporting playback. The
                    // second stops it, finishes the file and shows "AVI Backup".
                    Click(form, "btnAVI_Click");
                    WaitFor(times, 4);
                    Click(form, "btnAVI_Click");
                    Assert.Equal(new[] { "AVI Backup" }, dialogs);
                    // The file is named after the first exported frame, 10:00:01, not the seek
                    // frame.
                    Assert.Equal(Path.Combine(dir, "CH01_" + frames[1].ToString("yyyyMMdd_HHmmss") + ".avi"), done);

                    byte[] avi = File.ReadAllBytes(done);
                    Func<int, string> tag = at => Encoding.ASCII.GetString(avi, at, 4);
                    Func<int, int> dword = at => BitConverter.ToInt32(avi, at);
                    // Fixed offsets of the header: the RIFF header is 12 bytes, hdrl LIST at 12,
                    // avih at 24, strh at 100, strf at 156, movi LIST at 212, its "movi" tag at
                    // 220.
                    Assert.Equal(new[] { "RIFF", "AVI ", "hdrl", "avih", "strh", "vids", "MJPG", "strf", "movi" },
                        new[] { tag(0), tag(8), tag(20), tag(24), tag(100), tag(108), tag(112), tag(164), tag(220) });
                    // The RIFF size leaves out its own 8-byte tag and size.
                    Assert.Equal(avi.Length - 8, dword(4));
                    // avih: 200000 µs per frame is 1/5 s for 5 frames/s, 4 frames, 320x240. strh:
                    // rate 5 and length 4.
                    Assert.Equal(new[] { 200000, 4, 320, 240, 5, 4 }, new[] { dword(32), dword(48), dword(64), dword(68), dword(132), dword(140) });
                    // idx1 after movi: each entry points at a '00dc' chunk holding the recorded JPEG.
                    int idx1 = 220 + dword(216);
                    Assert.Equal("idx1", tag(idx1));
                    // Four entries of 16 bytes each.
                    Assert.Equal(4 * 16, dword(idx1 + 4));
                    for (int i = 0; i < 4; i++)
                    {
                        // Each entry's offset, at byte 8 of the entry, counts from the "movi" tag,
                        // hence the 220.
                        int chunk = 220 + dword(idx1 + 8 + i * 16 + 8);
                        // Frames 1..4: the frame at the seek point, 10:00:00, is not exported.
                        byte[] jpeg = File.ReadAllBytes(NvrServer.Store.FramePath(1, frames[i + 1]));
                        Assert.Equal("00dc", tag(chunk));
                        Assert.Equal(jpeg, avi.Skip(chunk + 8).Take(dword(chunk + 4)));
                    }
                }
                finally
                {
                    closer.Stop();
                    form.Close();
                    form.Dispose();
                }
            }
        }
    }
}
