using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NVRServiceController;
using Xunit;
using static NVR.Tests.TestKit;

namespace NVR.Tests
{
    /// <summary>
    /// The control window (NSCForm) against the NVR stand-in: NVRServerApp.exe from the window's
    /// folder runs NvrServer.exe in the test's run folder, on free ports of its system.xml; the
    /// window talks to it through the NetRS stand-in.
    /// </summary>
    public class NvrServerTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        const string Xml = @"C:\ProgramData\NVR\Web\xml\";
        const string AllHours = "111111111111111111111111", NoHours = "333333333333333333333333";

        static void Click(NSCForm form, string handler, string button) { Call(form, handler, Field<Button>(form, button), EventArgs.Empty); }
        static string Lang(string key) { return new System.Resources.ResourceManager("NVRServiceController.LangRes.Lang", typeof(NSCForm).Assembly).GetString(key); }

        /// <summary>Ports free now, all different.</summary>
        static int[] FreePorts(int count)
        {
            TcpListener[] listeners = Enumerable.Range(0, count).Select(i => new TcpListener(IPAddress.Loopback, 0)).ToArray();
            foreach (TcpListener l in listeners)
                l.Start();
            int[] ports = listeners.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToArray();
            foreach (TcpListener l in listeners)
                l.Stop();
            return ports;
        }

        static int[] Launchers() { return Process.GetProcessesByName("NVRServerApp").Select(p => p.Id).ToArray(); }

        static string Camera(int no, string name) =>
            $"<device><ChNo>{no}</ChNo><CamName>{name}</CamName><CamAddr>127.0.0.1</CamAddr><CamMacAddress>00:00:00:00:00:0{no}</CamMacAddress><CamPort>800{no}</CamPort><CamDesc/><CamManufacture/><CamModel/><CamVideoType/><CamProtocol/><UserID/><UserPW/></device>";

        static string Schedule(int no, string hours) =>
            $"<schedule><ChNo>{no}</ChNo><CamName/><Sun>{hours}</Sun><Mon>{hours}</Mon><Tue>{hours}</Tue><Wed>{hours}</Wed><Thu>{hours}</Thu><Fri>{hours}</Fri><Sat>{hours}</Sat><Hol>{hours}</Hol><PreEn>0</PreEn><PreValue>0</PreValue><PostEn>0</PostEn><PostValue>1</PostValue></schedule>";

        /// <summary>
        /// The NVR's files in the run folder, on free ports (the server makes user.xml with root/admin
        /// itself); returns the relay port and one more free port.
        /// </summary>
        static int[] WriteNvrFiles(string devices = "", string schedules = "")
        {
            int[] ports = FreePorts(5);
            File.WriteAllText(Xml + "system.xml", $"<system><VerInfo>2.5.1</VerInfo><NVRServer>{ports[0]}</NVRServer><MediaServer>{ports[1]}</MediaServer></system>");
            File.WriteAllText(Xml + "device.xml", "<devices>" + devices + "</devices>");
            File.WriteAllText(Xml + "schedule.xml", "<schedules>" + schedules + "</schedules>");
            File.WriteAllText("upnp.xml", $"<upnp><SsdpPort>{ports[2]}</SsdpPort><HttpPort>{ports[3]}</HttpPort></upnp>");
            return new[] { ports[0], ports[4] };
        }

        /// <summary>
        /// The window, logged in as root before it loads (no login dialog), with the watchdog off: on
        /// at load, it starts the server itself when the seconds are a multiple of 10.
        /// </summary>
        static NSCForm Open()
        {
            NSCForm form = new NSCForm { LoginUser = "root", LoginPW = "admin" };
            // The window's folder, as when it runs as a program (here the test host is the executable).
            typeof(NSCForm).GetField("path", Any).SetValue(form, Path.GetDirectoryName(typeof(NSCForm).Assembly.Location) + "/");
            Field<CheckBox>(form, "chkWatchDog").Checked = false;
            form.Show();
            return form;
        }

        /// <summary>Start NVR as the user clicks it; returns the launcher's process id.</summary>
        static int Start(NSCForm form, int port)
        {
            int[] before = Launchers();
            Click(form, "btnStart_Click", "btnStart");
            Assert.True(Pump(() => Listening(port), 20), "the server does not listen");
            return Launchers().Except(before).Single();
        }

        static void Close(NSCForm form, int port)
        {
            if (Listening(port))
                Click(form, "btnStop_Click", "btnStop");
            Pump(() => !Listening(port), 10);
            Field<System.Windows.Forms.Timer>(form, "timer_1sec").Stop();
            form.Close_RelayServer();
            form.Dispose();
        }

        [Fact]
        public void StopSendsTheStopFrameAndKillsAServerThatStaysAfterTenTicks()
        {
            using (new RunFolder())
            {
                int[] ports = WriteNvrFiles(); int port = ports[0];
                NSCForm form = Open();
                Label status = Field<Label>(form, "lbStatus");
                int launcher = Start(form, port);
                Assert.True(Pump(() => status.Text == Lang("STATUS_START"), 5));

                Click(form, "btnStop_Click", "btnStop");
                Assert.True(Pump(() => !Launchers().Contains(launcher), 10), "the stop frame does not end the server");
                Assert.True(Pump(() => status.Text == Lang("STATUS_STOP"), 5));

                // A server that doesn't get the frame (here: the frame goes to another port) is killed
                // on the 10th tick, the server under the launcher with it.
                launcher = Start(form, port);
                form.setup.NVRPort = ports[1];
                Click(form, "btnStop_Click", "btnStop");
                for (int i = 0; i < 9; i++)
                    Call(form, "timer_1sec_Tick", form, EventArgs.Empty);
                Assert.True(Listening(port));
                Call(form, "timer_1sec_Tick", form, EventArgs.Empty);
                Assert.True(Pump(() => !Launchers().Contains(launcher) && !Listening(port), 5));
                Close(form, port);
            }
        }

        [Fact]
        public void WatchdogRestartsAServerThatDiedButNotOneTheUserStopped()
        {
            using (new RunFolder())
            {
                int port = WriteNvrFiles()[0];
                NSCForm form = Open();
                int launcher = Start(form, port);
                Field<CheckBox>(form, "chkWatchDog").Checked = true;
                Process.GetProcessById(launcher).Kill();
                Assert.True(Pump(() => !Listening(port), 5));
                Assert.True(Pump(() => Listening(port), 25), "the watchdog does not restart the server");

                Click(form, "btnStop_Click", "btnStop");
                Assert.True(Pump(() => !Listening(port), 10));
                Pump(() => false, 11);
                Assert.False(Listening(port));
                Close(form, port);
            }
        }

        [Fact]
        public void TabsShowWhatTheServerAnswersFromItsFiles()
        {
            using (new RunFolder())
            {
                int port = WriteNvrFiles(Camera(1, "Lobby1102") + Camera(2, "Gate"), Schedule(1, AllHours) + Schedule(2, NoHours))[0];
                NSCForm form = Open();
                TabControl tabs = Field<TabControl>(form, "tabControl1");
                Label status = Field<Label>(form, "lbStatus");
                Start(form, port);
                Assert.True(Pump(() => status.Text == Lang("STATUS_START"), 5));
                form.DoConnectProc();
                // On connect the window asks for the version (setup tab).
                Assert.True(Pump(() => Field<Label>(form, "lbVersion").Text == "2.5.1", 10));

                // Camera status: one row per camera, a name holding "1102" kept whole.
                DataGridView grid = Field<DataGridView>(form, "dataGridView1");
                tabs.SelectedIndex = 1;
                Assert.True(Pump(() => grid.Rows.Count == 2, 5));
                Assert.Equal(new object[] { "1", "Recording", "Lobby1102", "127.0.0.1", "8001" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Take(5).Select(c => c.Value));
                Assert.Equal("Not Recording", grid.Rows[1].Cells[1].Value);
                // The list follows device.xml.
                File.WriteAllText(Xml + "device.xml", "<devices>" + Camera(2, "Gate") + "</devices>");
                Assert.True(Pump(() => grid.Rows.Count == 1 && (string)grid.Rows[0].Cells[2].Value == "Gate", 5));

                // Status: recording while a camera of device.xml records by the schedule.
                tabs.SelectedIndex = 0;
                Assert.True(Pump(() => status.Text == "Not Recording", 5));
                File.WriteAllText(Xml + "schedule.xml", "<schedules>" + Schedule(2, AllHours) + "</schedules>");
                tabs.SelectedIndex = 1;
                tabs.SelectedIndex = 0;
                Assert.True(Pump(() => status.Text == "Recording", 5));

                // Connection list: this window's own link.
                ListView clients = Field<ListView>(form, "lvConnectedList");
                tabs.SelectedIndex = 2;
                Assert.True(Pump(() => clients.Items.Count == 1, 5));
                Assert.Equal("127.0.0.1", clients.Items[0].SubItems[1].Text);
                Assert.Equal("root", clients.Items[0].SubItems[2].Text);
                Close(form, port);
            }
        }

        [Fact]
        public void ConnectUsesTheTypedPortAndTheLinkComesBackAfterTheServerRestarts()
        {
            using (new RunFolder())
            {
                int[] ports = WriteNvrFiles(); int port = ports[0];
                // The saved port is another one: the window can't reach the server until the port is typed.
                File.WriteAllText(@"C:\ProgramData\NVR\NVRServiceController\Setup.xml", $"<Setup><LogoutValue>0</LogoutValue><NVRPort>{ports[1]}</NVRPort></Setup>");
                NSCForm form = Open();
                Label version = Field<Label>(form, "lbVersion");
                Start(form, port);
                form.DoConnectProc();
                Assert.False(Pump(() => version.Text == "2.5.1", 1));

                Field<TextBox>(form, "tbNVRPort").Text = port.ToString();
                typeof(NSCForm).GetField("TryConnect", Any).SetValue(form, 0.0);   // 5 s after the last try
                Click(form, "btnConnect_Click", "btnConnect");
                Assert.True(Pump(() => version.Text == "2.5.1", 10));

                // The server stops: the link drops; after a new start the next request connects again.
                Click(form, "btnStop_Click", "btnStop");
                Assert.True(Pump(() => !Listening(port), 10));
                version.Text = "";
                Start(form, port);
                Assert.True(Pump(() => Field<Label>(form, "lbStatus").Text == Lang("STATUS_START"), 5));
                Field<TabControl>(form, "tabControl1").SelectedIndex = 3;
                Assert.True(Pump(() => version.Text == "2.5.1", 10));
                Close(form, port);
            }
        }
    }
}
