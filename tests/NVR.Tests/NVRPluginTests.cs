/*
 * Tests NVRPlugin's MainForm against a separate NvrServer process launched with mono in the test's
 * run folder. Each test writes the network description with Network, starts the server with
 * StartNvr, then builds a MainForm and reads or drives its lvDevice list through State and Click.
 * Rows are keyed by sub-item 4, which is a MAC or the host name, and their state text sits in
 * sub-item 6. The server is stopped in a finally block, so a failed assertion does not leave it
 * running into the next test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using NVRPlugin;
using Xunit;

namespace NVR.Tests
{
    /// <summary>
    /// NVRPlugin against the NVR stand-in (stubs/NvrServer, its UPnP part) started in the run folder.
    /// The stand-in answers for three cameras on the network; the third is already in device.xml.
    /// </summary>
    public class NVRPluginTests
    {
        /// <summary>
        /// Every file name below is appended straight to this path, so the trailing backslash is
        /// required.
        /// </summary>
        const string Xml = @"C:\ProgramData\NVR\Web\xml\";
        const string Cam1 = "00:40:8C:00:00:01", Cam2 = "00:40:8C:00:00:02", Cam3 = "00:40:8C:00:00:03";

        static XElement Cam(string mac, int port, string model)
        {
            return new XElement("device", new XElement("ChNo", mac.Substring(mac.Length - 1)), new XElement("CamName", model), new XElement("CamAddr", "127.0.0.1"),
                new XElement("CamMacAddress", mac), new XElement("CamPort", port), new XElement("CamDesc", ""), new XElement("CamManufacture", "CamMaker"),
                new XElement("CamModel", model), new XElement("CamVideoType", ""), new XElement("CamProtocol", ""), new XElement("UserID", ""), new XElement("UserPW", ""));
        }

        /// <summary>
        /// Writes upnp.xml in the current folder with all three cameras, and device.xml with only
        /// Cam3, which is why Cam3 is expected as Registered and Cam1 and Cam2 as New; both files
        /// are written before StartNvr launches the server in this folder.
        /// </summary>
        static void Network()
        {
            new XElement("upnp", new XElement("SsdpPort", 1900), new XElement("HttpPort", 7580),
                Cam(Cam1, 80, "IPC-100"), Cam(Cam2, 8080, "IPC-200"), Cam(Cam3, 8081, "IPC-300")).Save("upnp.xml");
            new XElement("devices", Cam(Cam3, 8081, "IPC-300")).Save(Xml + "device.xml");
        }

        /// <summary>Starts the stand-in in the current folder and waits until it serves descriptions.</summary>
        static Process StartNvr()
        {
            // The assembly path is quoted so a path with spaces reaches mono as one argument.
            Process nvr = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(NvrServer.Upnp).Assembly.Location + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, WorkingDirectory = Environment.CurrentDirectory });
            // Polls nvr.xml up to 50 times at 200 ms, about 10 seconds; a WebException means the
            // server is not serving yet, and the first successful download returns.
            for (int i = 0; i < 50; i++)
            {
                try { new WebClient().DownloadString("http://127.0.0.1:7580/nvr.xml"); return nvr; }
                catch (WebException) { Thread.Sleep(200); }
            }
            // The process is killed before the timeout is thrown, so it does not outlive the
            // failed test.
            nvr.Kill();
            throw new TimeoutException("NVR stand-in did not start");
        }

        static void Stop(Process nvr)
        {
            nvr.Kill();
            // Waiting for exit ensures the old process is gone before a later StartNvr in the same
            // test starts another one.
            nvr.WaitForExit();
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; a missing name makes the [0] index throw, which fails
            // the test.
            return (T)form.Controls.Find(name, true)[0];
        }

        static string State(Form form, string mac)
        {
            // Returns null when no row has the MAC, which the deny test uses to show a camera was
            // left out.
            ListViewItem item = Find<ListView>(form, "lvDevice").Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[4].Text == mac);
            return item == null ? null : item.SubItems[6].Text;
        }

        static void Click(Form form, string button, string mac = null)
        {
            if (mac != null)
                Find<ListView>(form, "lvDevice").Items.Cast<ListViewItem>().First(i => i.SubItems[4].Text == mac).Selected = true;
            Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void SearchListsNvrAndCamerasMarksRegisteredAndSwitchesBonjour()
        {
            using (new RunFolder())
            {
                Network();
                Process nvr = StartNvr();
                MainForm form = new MainForm(new string[0]);
                try
                {
                    form.Show();
                    Assert.Equal("NVRPlugin", form.Text);
                    // The local NVR's row is keyed by the machine's host name instead of a MAC.
                    Assert.Equal("Local", State(form, Dns.GetHostName()));
                    Assert.Equal("Registered", State(form, Cam3));
                    Assert.Equal("New", State(form, Cam1));
                    Assert.Equal("New", State(form, Cam2));
                    Assert.Contains("127.0.0.1:7500", Find<Label>(form, "lbNvr").Text);

                    // Checking the box must create bonjour.txt holding the address, and unchecking
                    // it must delete the file.
                    Find<CheckBox>(form, "chkBonjour").Checked = true;
                    Assert.Equal("127.0.0.1", File.ReadAllText(Xml + "bonjour.txt"));
                    Find<CheckBox>(form, "chkBonjour").Checked = false;
                    Assert.False(File.Exists(Xml + "bonjour.txt"));
                }
                finally
                {
                    form.Close();
                    Stop(nvr);
                }
            }
        }

        [Fact]
        public void AddWritesOneRequestAtATimeAndTheNvrAddsTheCamera()
        {
            using (new RunFolder())
            {
                Network();
                Process nvr = StartNvr();
                MainForm form = new MainForm(new string[0]);
                try
                {
                    form.Show();
                    // The server is stopped right after the first search, so the add request stays
                    // in adddevice.txt and the second click finds it still pending.
                    Stop(nvr);

                    Click(form, "btnAdd", Cam1);
                    Click(form, "btnAdd", Cam2);
                    // Only Cam1's request is in the file, as address, port, MAC, model and maker
                    // separated by commas; the click for Cam2 wrote nothing while it was pending.
                    Assert.Equal("127.0.0.1,80," + Cam1 + ",IPC-100,CamMaker", File.ReadAllText(Xml + "adddevice.txt"));
                    Assert.Equal("Add requested", State(form, Cam1));
                    Assert.Equal("New", State(form, Cam2));

                    nvr = StartNvr();
                    // After the restart this waits up to 25 × 200 ms, about 5 seconds, for
                    // adddevice.txt to disappear.
                    for (int i = 0; i < 25 && File.Exists(Xml + "adddevice.txt"); i++)
                        Thread.Sleep(200);
                    Click(form, "btnSearch");
                    Assert.Equal("Registered", State(form, Cam1));
                    // device.xml now holds Cam3 and Cam1, two devices.
                    Assert.Equal(2, NvrXmls.GetDeviceCount(Xml + "device.xml"));
                }
                finally
                {
                    form.Close();
                    Stop(nvr);
                }
            }
        }

        [Fact]
        public void DenyAppendsToTheListAndKeepsTheCameraOutOfTheNextSearch()
        {
            using (new RunFolder())
            {
                Network();
                // The deny list already has an unrelated MAC, so the assertion below proves the
                // new entry is appended, not written over it.
                File.WriteAllText(Xml + "denyDevice.txt", "00:40:8C:00:00:09" + Environment.NewLine);
                Process nvr = StartNvr();
                MainForm form = new MainForm(new string[0]);
                try
                {
                    form.Show();
                    Click(form, "btnDeny", Cam2);
                    // The read-back list ends every MAC with a semicolon.
                    Assert.Equal("00:40:8C:00:00:09;" + Cam2 + ";", NvrXmls.ReadDenyDeviceFile());

                    Click(form, "btnSearch");
                    Assert.Null(State(form, Cam2));
                    Assert.Equal("New", State(form, Cam1));
                }
                finally
                {
                    form.Close();
                    Stop(nvr);
                }
            }
        }

        /// <summary>Starts the program as its Main does, three times; each window is closed once shown.</summary>
        [Fact]
        public void StartsWhileOtherProcessesComeAndGo()
        {
            using (new RunFolder())
            using (new TestKit.Churn())
            {
                Network();
                for (int i = 0; i < 3; i++)
                {
                    // This WinForms timer ticks only while a message loop runs, so it closes the
                    // windows from inside the loop started by the entry point; ToArray takes a
                    // copy because closing changes OpenForms.
                    using (System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 100, Enabled = true })
                    {
                        close.Tick += (s, e) => { foreach (Form f in Application.OpenForms.OfType<MainForm>().ToArray()) f.Close(); };
                        // Calls the program's entry point on this thread with no arguments; it
                        // returns once the timer has closed its window.
                        typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                    }
                    Assert.Empty(Application.OpenForms.OfType<MainForm>());
                }
            }
        }

        [Fact]
        public void LoadCamerasFromUrlTakesAddressAndPortFromPresentationUrl()
        {
            using (new RunFolder())
            {
                Network();
                Process nvr = StartNvr();
                try
                {
                    // presentationURL http://127.0.0.1/index.html and http://127.0.0.1:8080/index.html
                    NVRPlugin.Camera path = NvrXmls.LoadCamerasFromUrl("http://127.0.0.1:7580/camera/00408C000001.xml");
                    NVRPlugin.Camera port = NvrXmls.LoadCamerasFromUrl("http://127.0.0.1:7580/camera/00408C000002.xml");
                    Assert.Equal("127.0.0.1", path.Ip);
                    Assert.Equal(80, path.Port);
                    Assert.Equal("127.0.0.1", port.Ip);
                    Assert.Equal(8080, port.Port);
                    Assert.Null(NvrXmls.LoadCamerasFromUrl("http://127.0.0.1:7580/nvr.xml"));
                }
                finally
                {
                    Stop(nvr);
                }
            }
        }
    }
}
