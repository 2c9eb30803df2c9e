using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using InstantPlay;
using InstantPlayer;
using Xunit;
using static NVR.Tests.TestKit;

namespace NVR.Tests
{
    /// <summary>
    /// InstantPlayer in remote mode against the NVR stand-in, started by each test in its run
    /// folder on free ports and stopped after: the player connects to its media port through the
    /// MediaRS stand-in. The store holds camera 1 (Front) at 10:00:00-10:00:02 and 10:05:00 today,
    /// 10:05:00 recorded twice; the stand-in's own recorder records nothing.
    /// </summary>
    public class InstantPlayerRemoteTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Fixed when the class is first used, so the frames Nvr records and the times the tests
        /// expect fall on the same day.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Builds one device element with its channel number and name; every camera gets the
        /// loopback address, the same one the player is started against.
        /// </summary>
        static string Device(int no, string name) =>
            $"<device><ChNo>{no}</ChNo><CamName>{name}</CamName><CamAddr>127.0.0.1</CamAddr></device>";

        /// <summary>
        /// The NVR stand-in as a child process; Type sends a console line.
        /// </summary>
        sealed class Nvr : IDisposable
        {
            // The player takes the media port as the live port + 2.
            public readonly int LivePort = FreePort();
            public int MediaPort { get { return LivePort + 2; } }
            readonly Process process;
            public readonly List<string> Log = new List<string>();

            public Nvr()
            {
                const string xml = @"C:\ProgramData\NVR\Web\xml\";
                File.WriteAllText(xml + "system.xml", $"<system><VerInfo>1.0.0</VerInfo><NVRServer>{LivePort}</NVRServer><MediaServer>{MediaPort}</MediaServer></system>");
                File.WriteAllText(xml + "device.xml", "<devices>" + Device(1, "Front") + Device(2, "Back") + "</devices>");
                File.WriteAllText(xml + "schedule.xml", "<schedules />");
                // upnp.xml goes in the working directory, with two more ports taken from FreePort
                // like the others.
                File.WriteAllText("upnp.xml", $"<upnp><SsdpPort>{FreePort()}</SsdpPort><HttpPort>{FreePort()}</HttpPort></upnp>");
                // The player's cached device list for this server, kept under a folder named by
                // address and live port.
                File.Copy(xml + "device.xml", $@"C:\ProgramData\\NVR\Remote\127.0.0.1_{LivePort}\device.xml");
                // A blank 24x24 image is saved for each button skin.
                foreach (string skin in new[] { "btnBack", "btnBackPlay", "btnFast", "btnNext", "btnPlay", "btnSlow", "btnStop" })
                    using (Bitmap blank = new Bitmap(24, 24))
                        blank.Save(@"C:\ProgramData\\NVR\InstantPlayer\Skins\" + skin + ".Image.png", ImageFormat.Png);
                // Camera 1 at 10:00:00, 10:00:01, 10:00:02 and 10:00:00 + 300 s = 10:05:00,
                // written through the store.
                foreach (int s in new[] { 0, 1, 2, 300 })
                    Record(Today.AddHours(10).AddSeconds(s), "");
                // A second frame for 10:05:00, drawn as Front-2 and saved beside the first under
                // the same path with -2 before .jpg.
                Record(Today.AddHours(10).AddMinutes(5), "-2");

                string exe = new Uri(typeof(NvrServer.Program).Assembly.CodeBase).LocalPath;
                process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"")
                {
                    WorkingDirectory = Environment.CurrentDirectory,
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                });
                // Data is null when the stream closes, which is why Type skips null entries.
                process.OutputDataReceived += (s, e) => { lock (Log) Log.Add(e.Data); };
                process.BeginOutputReadLine();
                // The constructor returns only once the media port accepts connections, so the
                // player can connect right away.
                Assert.True(Pump(() => Listening(MediaPort), 20), "the NVR stand-in does not listen");
            }

            /// <summary>
            /// An empty suffix stores the camera 1 frame the normal way; any other suffix stores a
            /// second copy whose file name and drawn label both carry that suffix.
            /// </summary>
            static void Record(DateTime time, string second)
            {
                byte[] jpeg = NvrServer.Recorder.DrawFrame(1, "Front" + second, time);
                if (second == "")
                    NvrServer.Store.Write(1, time, jpeg);
                else
                    File.WriteAllBytes(NvrServer.Store.FramePath(1, time).Replace(".jpg", second + ".jpg"), jpeg);
            }

            public void Type(string line, string logged)
            {
                process.StandardInput.WriteLine(line);
                // Passes Pump a limit of 10 and a check for any logged line containing the
                // expected text; the failure message is the typed line.
                Assert.True(Pump(() => { lock (Log) return Log.Any(l => l != null && l.Contains(logged)); }, 10), line);
            }

            public void Dispose()
            {
                // Kill, then a wait of up to 5000 ms, so the process has ended before the next
                // using disposes the run folder.
                process.Kill();
                process.WaitForExit(5000);
                process.Dispose();
            }
        }

        /// <summary>
        /// The player for camera 1 of the stand-in, connected at its first tick: the camera open,
        /// today's map loaded and its first frame shown.
        /// </summary>
        static MainForm Start(Nvr nvr)
        {
            MainForm form = new MainForm(new[] { "Remote", "1", "127.0.0.1", nvr.LivePort.ToString(), "0", "0" });
            form.Show();
            Application.DoEvents();
            // The tick handler is called directly, so its work happens now rather than when the
            // timer next fires.
            Call(form, "timer_1sec_Tick", null, EventArgs.Empty);
            SearchOne one = Field<SearchOne>(form, "one");
            // 10:00:00 is the earliest recording, so SeekDT reaching it means the camera and map
            // are loaded.
            Assert.True(Pump(() => one.SeekDT == Today.AddHours(10), 10), "no first frame: " + one.SeekDT);
            return form;
        }

        static void Close(MainForm form)
        {
            form.Close();
            form.Dispose();
        }

        [Fact]
        public void ConnectsOpensTheCameraAndLoadsTheDaysAndTheMinuteMap()
        {
            using (new RunFolder())
            using (Nvr nvr = new Nvr())
            using (new MessageBoxes(DialogResult.No))
            {
                MainForm form = Start(nvr);
                try
                {
                    Pabo.Calendar.MonthCalendar calendar = Field<Pabo.Calendar.MonthCalendar>(form, "monthCalendar1");
                    TimeBarUserControl.TimeBar bar = Field<TimeBarUserControl.TimeBar>(form, "timeBar1");
                    // Only today has camera 1 frames, so only today is marked.
                    Assert.Single(calendar.GetDateInfo(Today));
                    // The neighbouring day is tomorrow on the 1st and yesterday otherwise, so it
                    // always lies in the month shown.
                    Assert.Empty(calendar.GetDateInfo(Today.AddDays(Today.Day == 1 ? 1 : -1)));
                    // Minute indices count from midnight: 600 is 10:00 with frames, 601 is 10:01
                    // without, and 605 is 10:05.
                    Assert.Equal(1, bar.getCameraEvent(0, 600));
                    Assert.Equal(0, bar.getCameraEvent(0, 601));
                    // The minute stored twice is expected to carry 64 as well as 1.
                    Assert.Equal(64 | 1, bar.getCameraEvent(0, 605));
                    // The cursor stands at the first frame's minute.
                    Assert.Equal(600u, bar.getTimeIndex());
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void NextStepsOneFrameAndASeekAsksWhichRecordingWhereAMinuteWasRecordedTwice()
        {
            using (new RunFolder())
            using (Nvr nvr = new Nvr())
            using (MessageBoxes dialogs = new MessageBoxes(DialogResult.No))   // No: the later recording
            {
                MainForm form = Start(nvr);
                try
                {
                    SearchOne one = Field<SearchOne>(form, "one");
                    // Each Next moves to the following recorded frame: 10:00:01, then 10:00:02,
                    // then across the gap to 10:05:00.
                    foreach (int s in new[] { 1, 2, 300 })
                    {
                        Call(form, "btnNext_Click", null, EventArgs.Empty);
                        Assert.True(Pump(() => one.SeekDT == Today.AddHours(10).AddSeconds(s), 5), "next: " + one.SeekDT);
                    }

                    // Browsing to another month keeps the day the time bar shows.
                    DateTime next = Today.AddMonths(1);
                    // The month change is raised by hand, as if the calendar had moved to next
                    // month.
                    Call(form, "monthCalendar1_MonthChanged", null, new Pabo.Calendar.MonthChangedEventArgs(next.Year, next.Month));
                    Field<TimeBarUserControl.TimeBar>(form, "timeBar1").setTimeIndex(600);
                    Call(form, "timeBar_panelCursorMouseClick", null, EventArgs.Empty);
                    // Seeking to 10:00 asks nothing, because that minute was recorded once.
                    Assert.True(Pump(() => one.SeekDT == Today.AddHours(10), 5));
                    Assert.Empty(dialogs.Messages);
                    Field<TimeBarUserControl.TimeBar>(form, "timeBar1").setTimeIndex(605);
                    Call(form, "timeBar_panelCursorMouseClick", null, EventArgs.Empty);
                    Assert.True(Pump(() => one.SeekDT == Today.AddHours(10).AddMinutes(5), 5));
                    // Seeking to the doubled minute shows MSG7 exactly once, and it is answered
                    // No.
                    Assert.Equal(new[] { form.m_ResourceManager.GetString("MSG7") }, dialogs.Messages);
                    Assert.True(Field<InstantPlayer.NetFS.NetFS>(form, "netFS").OverlapTime);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void PlayForwardAndBackShowsTheRecordedFramesInOrderUntilTheRecordingEnds()
        {
            using (new RunFolder())
            using (Nvr nvr = new Nvr())
            using (new MessageBoxes(DialogResult.No))
            {
                MainForm form = Start(nvr);
                try
                {
                    SearchOne one = Field<SearchOne>(form, "one");
                    List<DateTime> shown = new List<DateTime>();
                    // The sender of Event_ReadDataTime is the time of the frame that was read.
                    one.Event_ReadDataTime += (s, e) => shown.Add((DateTime)s);
                    DateTime at = Today.AddHours(10);

                    Call(form, "btnPlay_Click", null, EventArgs.Empty);
                    // bPlaying drops back to false once playback runs out of frames.
                    Assert.True(Pump(() => !Field<bool>(form, "bPlaying"), 20), "the recording's end does not stop playback");
                    // Playing forward from 10:00:00 does not read the starting frame again, and
                    // the doubled minute yields a single frame.
                    Assert.Equal(new[] { at.AddSeconds(1), at.AddSeconds(2), at.AddMinutes(5) }, shown);

                    shown.Clear();
                    Call(form, "btnBackPlay_Click", null, EventArgs.Empty);
                    Assert.True(Pump(() => !Field<bool>(form, "bPlaying"), 20), "the recording's start does not stop playback");
                    // Playing back from 10:05:00 runs down to the first frame, again without
                    // repeating the frame it starts on.
                    Assert.Equal(new[] { at.AddSeconds(2), at.AddSeconds(1), at }, shown);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void EventSearchListsTheEventsTypedIntoTheStandInWithThumbnails()
        {
            using (new RunFolder())
            using (Nvr nvr = new Nvr())
            using (new MessageBoxes(DialogResult.No))
            {
                MainForm form = Start(nvr);
                try
                {
                    nvr.Type("event 1 M", "event camera 1");
                    nvr.Type("event 2 S", "event camera 2");
                    nvr.Type("event 9 A", "event camera 9");
                    ListBox list = Field<ListBox>(form, "listBoxEvent");
                    ProgressBar progress = Field<ProgressBar>(form, "progressBar1");
                    // Index 2 selects the third tab.
                    Field<TabControl>(form, "tabControl1").SelectedIndex = 2;
                    Field<DateTimePicker>(form, "dtpEvent").Value = DateTime.Now;
                    // The start combo's index is set to the current hour, matching the date picker
                    // set to now.
                    Field<ComboBox>(form, "cbEventStart").SelectedIndex = DateTime.Now.Hour;
                    Call(form, "btnReload_Click", null, EventArgs.Empty);

                    // Camera 9 is not in the list: its row is left out and the list still completes.
                    Assert.True(Pump(() => Field<int>(form, "eventTotal") == 2, 10), "rows: " + list.Items.Count);
                    // The progress bar is hidden once the search completes.
                    Assert.False(progress.Visible);
                    Assert.Equal(2, list.Items.Count);
                    // Rows read number.name;kind;, with the typed M and S shown as Motion and
                    // Sensor.
                    Assert.StartsWith("1.Front;Motion;", list.Items[0].ToString());
                    Assert.StartsWith("2.Back;Sensor;", list.Items[1].ToString());
                    // A thumbnail per row that came, the left-out one's included.
                    Assert.Equal(3, Field<ImageList>(form, "imageList1").Images.Count);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void ARelayedDeviceXmlReloadsTheCameraList()
        {
            using (new RunFolder())
            using (Nvr nvr = new Nvr())
            using (new MessageBoxes(DialogResult.No))
            {
                MainForm form = Start(nvr);
                SearchOne one = Field<SearchOne>(form, "one");
                try
                {
                    File.WriteAllText(@"C:\ProgramData\NVR\Web\xml\device.xml", "<devices>" + Device(1, "Front") + Device(2, "Back") + Device(3, "Side") + "</devices>");
                    ComboBox cameras = Field<ComboBox>(form, "cbCameraList");
                    Assert.True(Pump(() => cameras.Items.Count == 3, 10), "cameras: " + cameras.Items.Count);
                    Assert.Equal(new object[] { "Front", "Back", "Side" }, cameras.Items.Cast<object>().ToArray());
                    Assert.Contains("Side", File.ReadAllText($@"C:\ProgramData\\NVR\Remote\127.0.0.1_{nvr.LivePort}\device.xml"));
                    // The selection stays on the camera that was open.
                    Assert.Equal("Front", cameras.SelectedItem);

                    // The list alone is reloaded: the display set up at the start stays the only one.
                    Pump(() => false, 1);
                    Assert.Same(one, Field<SearchOne>(form, "one"));
                }
                finally
                {
                    Close(form);
                }
            }
        }
    }
}
