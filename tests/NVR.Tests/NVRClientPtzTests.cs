using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using NAudio.Wave;
using NVRClient;
using RALLEBEX;
using Xunit;
using static NVR.Tests.TestKit;

namespace NVR.Tests
{
    /// <summary>
    /// NVRClient's PTZ page, two-way audio, e-map and event viewer in a run folder, against the NVR
    /// stand-in (stubs/NvrServer, Ptz.cs) started on its own ports; the stand-in's console output
    /// tells what its cameras did.
    /// </summary>
    public class NVRClientPtzTests
    {
        const string Xml = @"C:\ProgramData\NVR\Web\xml\";
        const int Port = 37661;

        /// <summary>
        /// Two cameras on 127.0.0.1: Front (1, web port Port+6, account admin/1234), Back (2, web
        /// port Port+7, no account); the local server's copy of the device list; the PTZ skins of the
        /// client's run preparation (prepare-run.sh).
        /// </summary>
        static void NvrFiles()
        {
            new XElement("system", new XElement("VerInfo", "1.0.0"), new XElement("NVRServer", Port), new XElement("MediaServer", Port + 2)).Save(Xml + "system.xml");
            new XElement("upnp", new XElement("SsdpPort", Port + 3), new XElement("HttpPort", Port + 4)).Save("upnp.xml");
            new XElement("User", new XElement("UserData", new XElement("ID", "root"), new XElement("PW", "admin"))).Save(Xml + "user.xml");
            XElement devices = new XElement("devices",
                new[] { "Front", "Back" }.Select((name, i) => new XElement("device",
                    new XElement("ChNo", i + 1), new XElement("CamName", name), new XElement("CamAddr", "127.0.0.1"), new XElement("CamMacAddress", ""),
                    new XElement("CamPort", Port + 6 + i), new XElement("CamDesc", ""), new XElement("CamManufacture", ""), new XElement("CamModel", ""),
                    new XElement("CamVideoType", ""), new XElement("CamProtocol", ""), new XElement("UserID", i == 0 ? "admin" : ""), new XElement("UserPW", i == 0 ? "1234" : ""))));
            devices.Save(Xml + "device.xml");
            Directory.CreateDirectory(@"C:\ProgramData\\NVR\Remote\127.0.0.1_" + Port + @"\");
            devices.Save(@"C:\ProgramData\\NVR\Remote\127.0.0.1_" + Port + @"\device.xml");
            Process.Start(new ProcessStartInfo("sh", Path.Combine(AppContext.BaseDirectory, "../../../../../NVRClient/prepare-run.sh")) { UseShellExecute = false, WorkingDirectory = Environment.CurrentDirectory }).WaitForExit();
        }

        /// <summary>
        /// Runs body with the client logged in and shown, connected to the NVR stand-in when one is
        /// started (its console lines are collected in the list), else with the cached cameras.
        /// </summary>
        static void WithClient(bool withNvr, Action<NVRClientMain, Process, List<string>> body)
        {
            Process nvr = null;
            NVRClientMain main = null;
            List<string> lines = new List<string>();
            try
            {
                if (withNvr)
                {
                    nvr = StartNvr();
                    nvr.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                    nvr.BeginOutputReadLine();
                    Thread.Sleep(1500);
                }
                main = new NVRClientMain();
                Assert.True(main.Login());
                main.Show();
                NVRClient.Server.Server local = main.serverList.Single();
                if (withNvr)
                    Assert.True(WaitFor(() => local.cameras != null && local.cameras.Count == 2, 10));
                else
                {
                    WaitFor(() => false, 1);
                    main.SetupDeviceTreeUpdate(local);
                }
                body(main, nvr, lines);
            }
            finally
            {
                if (main != null)
                    main.Close();
                if (nvr != null)
                    Stop(nvr);
            }
        }

        /// <summary>
        /// The stand-in's console line that starts with the prefix (after its time), waited for.
        /// </summary>
        static string Line(List<string> lines, string prefix)
        {
            Func<string> find = () => { lock (lines) return lines.LastOrDefault(l => l.Length > 11 && l.Substring(11).StartsWith(prefix)); };
            WaitFor(() => find() != null, 10);
            return find();
        }

        static void Mouse(Control c, bool down)
        {
            typeof(Control).GetMethod(down ? "OnMouseDown" : "OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        static string Cmd(QUADANO_CommandType cmd, bool press)
        {
            return "cmd=" + (int)cmd + "&id=1" + (press ? "&ps=32&ts=32&pr=1" : "");
        }

        [Fact]
        public void EachButtonSendsItsCommandOnPressAndItsStopOnRelease()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(false, (main, nvr, lines) =>
                {
                    PtzControl ptz = main.ptzControl;
                    List<string> sent = new List<string>();
                    ptz.Event_SendPtzCommand += (s, e) => sent.Add(Field<string>(e, "Command"));
                    ptz.SetSelectedCamera(main.GetCameraByServerByNo("LocalServer", 1));
                    // The page loads its pad's backgrounds when first shown; Down, inside the pad's
                    // picture, stands out from it by its designer image.
                    TabPage page = (TabPage)ptz.Parent;
                    ((TabControl)page.Parent).SelectedTab = page;
                    Pump(() => Field<Control>(ptz, "pictureBox1").BackgroundImage != null, 5);
                    Func<string, Color> skin = name => ((Bitmap)Field<Control>(ptz, name).BackgroundImage).GetPixel(0, 0);
                    Color pad = skin("pictureBox1");
                    Assert.NotEqual(pad, skin("btnDown"));

                    foreach (string button in new[] { "btnRight", "btnMenuOn", "btnMenuDown", "btnMenuSet", "btnMenuBack", "btnFocusNear", "btnPresetGo" })
                    {
                        Mouse(Field<Control>(ptz, button), true);
                        Mouse(Field<Control>(ptz, button), false);
                    }
                    // A pressed and released button keeps standing out from the pad; Set and Back leave
                    // the menu's Left and Right as they were.
                    foreach (string button in new[] { "btnRight", "btnMenuDown", "btnFocusNear" })
                        Assert.NotEqual(pad, skin(button));
                    Assert.Null(Field<Control>(ptz, "btnMenuLeft").BackgroundImage);
                    Assert.Null(Field<Control>(ptz, "btnMenuRight").BackgroundImage);
                    Assert.Equal(new[]
                    {
                        Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHT, true), Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHT_STOP, false),
                        Cmd(QUADANO_CommandType.QUADANO_CMD_MENU_ON, true),
                        Cmd(QUADANO_CommandType.QUADANO_CMD_DIRECTION_DOWN_OSD, true), Cmd(QUADANO_CommandType.QUADANO_CMD_DIRECTION_DOWN_OSD_STOP, false),
                        Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU, true), Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU_STOP, false),
                        Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR_MENU, true), Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_FAR_MENU_STOP, false),
                        // the lens buttons send their menu commands while the menu is on
                        Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU, true), Cmd(QUADANO_CommandType.QUADANO_CMD_MOVE_FOCUS_NEAR_MENU_STOP, false),
                        // a preset has no stop
                        Cmd(QUADANO_CommandType.QUADANO_CMD_PRESET_GOTO, true),
                    }, sent);

                    // Without the PTZ right nothing is sent.
                    sent.Clear();
                    main.loginUser.PTZ = false;
                    Mouse(Field<Control>(ptz, "btnRight"), true);
                    Assert.Empty(sent);
                });
            }
        }

        [Fact]
        public void RelayedAndDirectCommandsMoveTheNvrCamera()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(true, (main, nvr, lines) =>
                {
                    PtzControl ptz = main.ptzControl;
                    ptz.SetSelectedCamera(main.GetCameraByServerByNo("LocalServer", 1));
                    Assert.NotNull(Line(lines, "ptz: session 1 selected camera 1"));

                    // Relayed through the server: pan right for a second at 16 degrees a second.
                    Mouse(Field<Control>(ptz, "btnRight"), true);
                    WaitFor(() => false, 1);
                    Mouse(Field<Control>(ptz, "btnRight"), false);
                    string stop = Line(lines, "ptz camera 1: cmd " + (int)QUADANO_CommandType.QUADANO_CMD_MOVE_RIGHT_STOP + " stop -> pan ");
                    Assert.NotNull(stop);
                    double pan = double.Parse(stop.Split(new[] { "-> pan " }, StringSplitOptions.None)[1].Split(' ')[0]);
                    Assert.InRange(pan, 12, 30);

                    // Straight to the camera over HTTP with its account: zoom in on Front.
                    ptz.DirectSend = true;
                    Mouse(Field<Control>(ptz, "btnTele"), true);
                    WaitFor(() => false, 1);
                    Mouse(Field<Control>(ptz, "btnTele"), false);
                    string zoom = Line(lines, "ptz camera 1: cmd " + (int)QUADANO_CommandType.QUADANO_CMD_MOVE_ZOOM_TELE_STOP + " stop");
                    Assert.Contains("pan " + pan.ToString("0.0"), zoom);
                    Assert.DoesNotContain("zoom 1.0", zoom);
                });
            }
        }

        [Fact]
        public void TwoWayAudioOpensSendsAndClosesWithItsStatus()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(true, (main, nvr, lines) =>
                {
                    Camera front = main.GetCameraByServerByNo("LocalServer", 1);
                    LiveOne tile = main.displayLive.Controls.OfType<LiveOne>().Single(l => l.camera == front);
                    Field<ToolStripMenuItem>(tile, "miMic").PerformClick();
                    TwowayForm tw = main.twForm;
                    Assert.NotNull(tw);
                    TextBox status = Field<TextBox>(tw, "tbStatus");
                    Button connect = Field<Button>(tw, "btnConnect");

                    // Mono has no WASAPI: the form finds no microphone. Here it is given one, as
                    // LoadWasapiDevices does when it finds a device.
                    typeof(TwowayForm).GetField("bMicDevice", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tw, true);
                    connect.Enabled = Field<Button>(tw, "btnDisconnect").Enabled = true;
                    tw.SetCamera(front);
                    Assert.True(WaitFor(() => status.Text == "Two-way audio opened for Front", 10));

                    // Capture (WinMM) fails on Mono and is caught; the sender thread runs. 10 blocks of
                    // audio are handed over as capture would, and Disconnect follows at once.
                    connect.PerformClick();
                    typeof(TwowayForm).GetMethod("waveIn_DataAvailable", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(tw, new object[] { null, new WaveInEventArgs(new byte[12800], 12800) });
                    Thread.Sleep(300);
                    Field<Button>(tw, "btnDisconnect").PerformClick();
                    Assert.True(WaitFor(() => status.Text == "Two-way audio closed for Front", 10));
                    Assert.Equal("two-way audio camera 1: closed, 9 packets, 11520 bytes received",
                        Line(lines, "two-way audio camera 1: closed").Substring(11));

                    // Capture's 1600-byte chunks, handed over from its own thread, which refills its
                    // buffer at once, fill the audio buffer up to its end, where the reader wraps.
                    tw.InitBuffer();
                    MethodInfo dataAvailable = typeof(TwowayForm).GetMethod("waveIn_DataAvailable", BindingFlags.Instance | BindingFlags.NonPublic);
                    for (int i = 1; i <= 20; i++)
                    {
                        byte[] chunk = Enumerable.Repeat((byte)i, 1600).ToArray();
                        Thread capture = new Thread(() => dataAvailable.Invoke(tw, new object[] { null, new WaveInEventArgs(chunk, 1600) }));
                        capture.Start();
                        capture.Join();
                        Array.Clear(chunk, 0, chunk.Length);
                    }
                    Assert.True(WaitFor(() => tw.byAudioBuffer[tw.MAX_AUDIO_BUFFER - 1] == 20, 5));

                    // A refused open lets the user try again: Connect sends the open once more (the
                    // NVR, which has it open, answers so).
                    connect.PerformClick();
                    Assert.True(WaitFor(() => status.Text == "Two-way audio opened for Front", 10));
                    tw.SetStatus(1217, 1);
                    Assert.Equal("Could not open two-way audio for : Front", status.Text);
                    Assert.True(connect.Enabled);
                    status.Text = "";
                    connect.PerformClick();
                    Assert.True(WaitFor(() => status.Text == "Could not open two-way audio for : Front", 10));
                    tw.Close();
                });
            }
        }

        [Fact]
        public void EMapAndEventViewerReceiveTheEventsTypedOnTheNvr()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(true, (main, nvr, lines) =>
                {
                    main.ShowEMap(true);
                    EventViewer.ShowEventViewer();
                    nvr.StandardInput.WriteLine("event 2 S 1");
                    string report = main.NVRCLIENT_EMAPPATH + "emap.txt";
                    Assert.True(WaitFor(() => File.ReadAllText(report).Contains("LocalServer\t2\tBack\tmotion 0\tsensor 1\talarm 0\tstatus 1"), 10));
                    Assert.Contains("shown 1", File.ReadAllText(report));
                    ListView list = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Event Viewer").Controls.OfType<ListView>().Single();
                    Assert.Equal(new[] { "LocalServer", "Back", "Sensor" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(3).Select(s => s.Text));
                });
            }
        }
    }
}
