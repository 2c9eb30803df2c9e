/*
 * Drives the client's setup pages end to end. Each test writes recorder XML files into a run
 * folder, starts the NvrServer process with mono, logs the client in and picks a page in its setup
 * tree. It then works that page's controls and private handlers through reflection. Results are
 * read from three places: the page's controls, the XML files the recorder process rewrites, and
 * the lines it prints. The client updates pages on its UI thread, so every wait goes through
 * WaitFor, which pumps the message loop while it polls. The last test starts no process: it feeds
 * reply codes straight to each page's reply handler and compares the dialog texts that result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using NVRClient;
using Xunit;
using static NVR.Tests.TestKit;

namespace NVR.Tests
{
    /// <summary>
    /// NVRClient's setup pages against the NVR stand-in (stubs/NvrServer) started in a run folder on
    /// its own ports: each page used as a user uses it, the result seen on the page and in the
    /// stand-in's files; then the reply codes the pages turn into messages. The ports (the stand-in's
    /// and its cameras') are free ones picked for each test.
    /// </summary>
    public class NVRClientSetupTests
    {
        /// <summary>
        /// Folder that both the client and the recorder process read their XML from; file names are
        /// appended to it directly, so the trailing backslash is needed.
        /// </summary>
        const string Xml = @"C:\ProgramData\NVR\Web\xml\";
        /// <summary>
        /// xunit builds a new instance for each test, so these ports are picked again for every
        /// test. NvrFiles derives Port+2, Port+3 and Port+4 from Port. Only Lobby and Garage are
        /// listed in upnp.xml, while Other is used for a configured camera that the network search
        /// never finds.
        /// </summary>
        readonly int Port = FreePort(), Lobby = FreePort(), Garage = FreePort(), Other = FreePort();
        /// <summary>
        /// Lets the reply test reach the pages' non-public BControlUsed field.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// A schedule row holds one character per hour, 24 in all. The schedule test also shows '2'
        /// for event hours and '0' for an uncoloured hour.
        /// </summary>
        static readonly string None = new string('3', 24), Rec = new string('1', 24);

        /// <summary>Mono looks for the native stand-ins beside NVRClient.exe.</summary>
        static NVRClientSetupTests()
        {
            Assembly client = typeof(NVRClientMain).Assembly;
            foreach (string lib in new[] { "libNetRS.so", "libAUDIO.so" })
            {
                // Location is where the loaded assembly runs and CodeBase is where it was built.
                // Each library is copied from the build folder to the run folder, and only when it
                // is not already there.
                string to = Path.Combine(Path.GetDirectoryName(client.Location), lib);
                if (!File.Exists(to))
                    File.Copy(Path.Combine(Path.GetDirectoryName(new Uri(client.CodeBase).LocalPath), lib), to);
            }
        }

        /// <summary>
        /// Reads one of the recorder's files from the shared XML folder; the tests call this again
        /// on each poll, so they always see the latest save.
        /// </summary>
        static XElement Load(string file) { return XElement.Load(Xml + file); }

        /// <summary>
        /// The recorder's files: system.xml (its 14 settings) with the test's ports, root/admin, the cameras
        /// ("ChNo:name:port" on 127.0.0.1), and two cameras on the network (upnp.xml) with firmware.
        /// </summary>
        void NvrFiles(params string[] cameras)
        {
            // Each space-separated entry becomes one element: "name=value" gives that value, and a
            // bare name such as RelDate gives an empty element. VerInfo is what the System page
            // must show, and NVRServer is the port the client connects to.
            new XElement("system", ("VerInfo=2.1.7 RelDate WebPort=80 DDNSEn=0 DDNSName DDNSID DDNSPW DiskRecycleEn=1 PreEn=0 PreValue=1 PostEn=0 PostValue=5 NVRServer=" + Port + " MediaServer=" + (Port + 2))
                .Split(' ').Select(e => new XElement(e.Split('=')[0], e.Contains("=") ? e.Split('=')[1] : ""))).Save(Xml + "system.xml");
            // Saved in the current run folder, not in the XML folder. Each "name:port:firmware"
            // entry becomes a found camera whose MAC and model end in its index, so Garage, the
            // second entry, gets MAC ending 01 and model IPC-1, as the device test expects.
            new XElement("upnp", new XElement("SsdpPort", Port + 3), new XElement("HttpPort", Port + 4),
                new[] { "Lobby:" + Lobby + ":1.2.3", "Garage:" + Garage + ":2.0.1" }.Select((c, i) => new XElement("device", new XElement("CamName", c.Split(':')[0]),
                    new XElement("CamAddr", "127.0.0.1"), new XElement("CamPort", c.Split(':')[1]), new XElement("CamMacAddress", "00:11:22:33:44:0" + i),
                    new XElement("CamModel", "IPC-" + i), new XElement("CamManufacture", "Sim"), new XElement("Firmware", c.Split(':')[2])))).Save("upnp.xml");
            // The recorder's only user, root, with every right set and a '1' for each of 32
            // cameras.
            new XElement("User", new XElement("UserData", new XElement("ID", "root"), new XElement("PW", "admin"), new XElement("CommonCheck", "1"),
                new XElement("LeftTabCheck", "1111"), new XElement("CameraEnable", new string('1', 32)), new XElement("SetupCheck", "1111111"))).Save(Xml + "user.xml");
            // Each "ChNo:name:port" argument becomes one configured camera with model SIM and
            // empty credentials, in the order given.
            new XElement("devices", cameras.Select(c => c.Split(':')).Select(c => new XElement("device",
                new XElement("ChNo", c[0]), new XElement("CamName", c[1]), new XElement("CamAddr", "127.0.0.1"), new XElement("CamMacAddress", ""),
                new XElement("CamPort", c[2]), new XElement("CamDesc", ""), new XElement("CamManufacture", ""), new XElement("CamModel", "SIM"),
                new XElement("CamVideoType", ""), new XElement("CamProtocol", ""), new XElement("UserID", ""), new XElement("UserPW", "")))).Save(Xml + "device.xml");
        }

        /// <summary>The stand-in, started in the run folder; its console lines are kept.</summary>
        sealed class Nvr : IDisposable
        {
            readonly Process process;
            public readonly List<string> Output = new List<string>();

            public Nvr()
            {
                // Runs the NvrServer assembly under mono in the run folder, so it reads the files
                // written by NvrFiles; standard input and output are redirected so its lines can
                // be watched.
                process = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(NvrServer.RelayServer).Assembly.Location + "\"")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Environment.CurrentDirectory });
                // Lines arrive on a background thread, so Output is locked here and in Lines
                // alike.
                process.OutputDataReceived += (s, e) => { lock (Output) Output.Add(e.Data); };
                process.BeginOutputReadLine();
                // The constructor blocks until the process has printed its relay port line once,
                // and fails the test after 15 seconds.
                Assert.True(WaitFor(() => Lines("relay port") == 1, 15));
            }

            /// <summary>
            /// The null check skips the null Data that is delivered when the output stream closes.
            /// </summary>
            public int Lines(string text) { lock (Output) return Output.Count(l => l != null && l.Contains(text)); }

            public void Dispose()
            {
                if (!process.HasExited)
                    process.Kill();
                // Returns only after the process has ended, whether it was killed or had already
                // exited.
                process.WaitForExit();
            }
        }

        static bool WaitFor(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // An exception from the condition, for example a file being rewritten or a control not
            // yet filled, counts as not done yet instead of failing the test.
            Func<bool> check = () => { try { return done(); } catch (Exception) { return false; } };
            while (!check() && DateTime.Now < end)
            {
                // Pumps the WinForms message loop so that work the client queued for the UI thread
                // runs while the test thread waits; without it the page would never update during
                // the loop.
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // A final check after the deadline, so a condition that became true during the last
            // sleep still passes.
            return check();
        }

        /// <summary>
        /// The client logged in (root, automatically), connected with its cameras listed, showing the
        /// setup page of that name as picked in the setup tree.
        /// </summary>
        static void Use(string page, Action<NVRClientMain> test)
        {
            NVRClientMain main = new NVRClientMain();
            try
            {
                // Login succeeds without a dialog because the client's root user is its auto-login
                // user.
                Assert.True(main.Login());
                main.Show();
                // The setup pages need a connected server whose camera list has arrived; up to 30
                // seconds are allowed.
                Assert.True(WaitFor(() => main.SelectedServer.bConnected && main.SelectedServer.cameras != null, 30));
                Call(main, "btnSetup_Click", null, EventArgs.Empty);
                TreeView tree = Field<TreeView>(main, "treeSetup");
                // Nodes[page] looks the node up by key, so page must equal a node key in
                // treeSetup.
                tree.SelectedNode = tree.Nodes[page];
                test(main);
            }
            finally
            {
                // Closes the form even when an assertion fails inside the test body.
                main.Close();
            }
        }

        [Fact]
        public void SystemPageShowsTheRecorderVersionAndTheCpuWithoutAMessage()
        {
            using (new RunFolder())
            using (MessageBoxes dialogs = new MessageBoxes(DialogResult.Yes))
            {
                NvrFiles();
                using (new Nvr())
                    Use("System", main =>
                    {
                        SetupMain page = Field<SetupMain>(main, "setupMain");
                        // The label is filled only after the recorder's reply, so the test polls
                        // for the VerInfo value written in system.xml.
                        Assert.True(WaitFor(() => Field<Label>(page, "labelVersion").Text == "Version : 2.1.7", 30));
                        // The CPU label must have moved away from its designer text.
                        Assert.NotEqual("label1", Field<Label>(page, "labelCPU").Text);
                        Assert.Empty(dialogs.Messages);
                    });
            }
        }

        [Fact]
        public void DevicePageShowsStatesAndAddsAFoundCameraEditsAndRemoves()
        {
            using (new RunFolder())
            using (MessageBoxes dialogs = new MessageBoxes(DialogResult.Yes))
            {
                // Door uses Lobby's port, which upnp.xml lists with firmware 1.2.3; Yard uses
                // Other, which it does not list, hence "Not to get data." in the grid.
                NvrFiles("1:Door:" + Lobby, "2:Yard:" + Other);
                // Channel 1 records every hour of every day including Hol, and channel 2 never
                // does; these rows give the grid's Rec and Not Rec states.
                new XElement("schedules", new[] { Rec, None }.Select((row, i) => new XElement("schedule", new XElement("ChNo", i + 1), new XElement("CamName", ""),
                    new[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Hol" }.Select(d => new XElement(d, row)),
                    new XElement("PreEn", 1), new XElement("PreValue", 1), new XElement("PostEn", 1), new XElement("PostValue", 5)))).Save(Xml + "schedule.xml");
                using (new Nvr())
                    Use("Device", main =>
                    {
                        SetupDevice page = Field<SetupDevice>(main, "setupDevice");
                        DataGridView grid = Field<DataGridView>(page, "dataGridView1"), found = Field<DataGridView>(page, "dataGridViewSearch");
                        TextBox name = Field<TextBox>(page, "textBoxName");
                        // Each row becomes its first eight cell values joined by commas, and rows
                        // are joined by '|'.
                        Func<string> cells = () => string.Join("|", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Take(8).Select(c => c.Value))));
                        // Firmware of the camera on the network (none for the other) and the record state by the schedule.
                        Assert.True(WaitFor(() => cells() == "1,Door,127.0.0.1," + Lobby + ",,SIM,1.2.3,Rec|2,Yard,127.0.0.1," + Other + ",,SIM,Not to get data.,Not Rec", 30), cells());

                        // Search fills the second grid with the two cameras from upnp.xml.
                        Field<Button>(page, "button_Search").PerformClick();
                        Assert.True(WaitFor(() => found.Rows.Count == 2, 30));
                        // The first found camera clicked, then the arrow key down to the next.
                        Call(page, "dataGridViewSearch_CellMouseDown", found, new DataGridViewCellMouseEventArgs(0, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                        found.Rows[0].Selected = true;
                        // Down from the first found row selects the second, Garage, so its MAC and
                        // model are the ones Add uses below.
                        Call(page, "dataGridViewSearch_KeyDown", found, new KeyEventArgs(Keys.Down));
                        // "Door" is already taken and an empty name is refused, so these two Adds
                        // only produce the two messages checked next.
                        name.Text = "Door";
                        Field<Button>(page, "button_Add").PerformClick();
                        name.Text = "";
                        Field<Button>(page, "button_Add").PerformClick();
                        Assert.Equal(new[] { "This name already exists.", "Enter the name." }, dialogs.Messages);
                        name.Text = "Garage";
                        Field<Button>(page, "button_Add").PerformClick();
                        Assert.True(WaitFor(() => grid.Rows.Count == 3 && main.SelectedServer.cameras.Count == 3, 30));
                        XElement added = Load("device.xml").Elements("device").Last();
                        // The new camera takes the next channel number, 3, the found camera's MAC,
                        // manufacturer and model, and root/admin as its credentials.
                        Assert.Equal("3,Garage,127.0.0.1,00:11:22:33:44:01," + Garage + ",Sim,IPC-1,root,admin",
                            string.Join(",", new[] { "ChNo", "CamName", "CamAddr", "CamMacAddress", "CamPort", "CamManufacture", "CamModel", "UserID", "UserPW" }.Select(e => (string)added.Element(e))));

                        // Row 2 is Garage; clicking it loads it into the edit fields before the
                        // rename.
                        Call(page, "dataGridView1_CellMouseDown", grid, new DataGridViewCellMouseEventArgs(0, 2, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                        grid.Rows[2].Selected = true;
                        name.Text = "Gate";
                        Field<Button>(page, "button_Edit").PerformClick();
                        // The rename also reaches schedule.xml's last schedule entry, so the
                        // recorder's schedule names follow the camera names.
                        Assert.True(WaitFor(() => (string)Load("schedule.xml").Elements("schedule").Last().Element("CamName") == "Gate" && (string)grid.Rows[2].Cells[1].Value == "Gate", 30));

                        grid.ClearSelection();
                        grid.Rows[0].Selected = true;
                        Field<Button>(page, "button_Remove").PerformClick();
                        Assert.True(WaitFor(() => grid.Rows.Count == 2 && main.SelectedServer.cameras.Count == 2, 30));
                        // Removing row 0, channel 1, leaves channels 2 and 3 with their numbers
                        // unchanged.
                        Assert.Equal("2,3", string.Join(",", Load("device.xml").Elements("device").Select(d => (string)d.Element("ChNo"))));
                        // The three questions are the confirmations for Add, Edit and Remove, all
                        // answered with DialogResult.Yes.
                        Assert.Equal(5, dialogs.Messages.Count);    // the two checks and the three questions
                    });
            }
        }

        [Fact]
        public void SchedulePageAppliesTheWeekForOneCameraAndAllAndKeepsHolidays()
        {
            using (new RunFolder())
            using (MessageBoxes dialogs = new MessageBoxes(DialogResult.Yes))
            {
                NvrFiles("1:Door:" + Lobby, "2:Yard:" + Other);
                using (Nvr nvr = new Nvr())
                    Use("Schedule", main =>
                    {
                        SetupSchedules page = Field<SetupSchedules>(main, "setupSchedules");
                        // Two channels in the combo and an enabled selection panel show that the
                        // schedule has been loaded.
                        Assert.True(WaitFor(() => Field<ComboBox>(page, "comboBoxChannel").Items.Count == 2 && Field<Panel>(page, "panelScheduleSelect").Enabled, 30));
                        Assert.EndsWith("," + DateTime.Now.Month + "/" + DateTime.Now.Day, Field<TextBox>(page, "textBoxDate").Text);    // today is in the calendar's range
                        // Reads one day's row, or another element such as PostValue, for a channel
                        // counted from 1.
                        Func<int, string, string> row = (ch, day) => (string)Load("schedule.xml").Elements("schedule").ElementAt(ch - 1).Element(day);
                        Assert.Equal(None, row(1, "Sun"));

                        // Continuous for all of Sunday, event at 9 on Monday; Tuesday's first hour left
                        // uncoloured (as a row holding another mark leaves it) still counts as an hour.
                        Field<RadioButton>(page, "radioButtonRecording").Checked = true;
                        // Column 0 of a row marks the whole day in the chosen mode, so Sunday
                        // becomes Rec.
                        Call(page, "dataGridViewSchedule_CellMouseDown", null, new DataGridViewCellMouseEventArgs(0, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                        Field<RadioButton>(page, "radioButtonEvent").Checked = true;
                        // Columns after the first are the hours 0 to 23, so column 10 of Monday's
                        // row sets only character 9 to '2'.
                        Call(page, "dataGridViewSchedule_CellMouseDown", null, new DataGridViewCellMouseEventArgs(10, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                        // Clearing the colour of Tuesday's first hour cell writes '0' at that
                        // hour, as the expected Tuesday row shows.
                        Field<DataGridView>(page, "dataGridViewSchedule").Rows[2].Cells[1].Style.BackColor = System.Drawing.Color.Empty;
                        Field<ComboBox>(page, "comboBoxPost").SelectedItem = "5";
                        Field<Button>(page, "buttonApply").PerformClick();
                        Assert.True(WaitFor(() => row(1, "Sun") == Rec, 30));
                        // Channel 2 is left as it was, because Apply changes only the chosen
                        // channel.
                        Assert.Equal(new[] { "333333333233333333333333", "0" + None.Substring(1), "6", None },
                            new[] { row(1, "Mon"), row(1, "Tue"), row(1, "PostValue"), row(2, "Sun") });
                        // The settings panel is enabled again once the reply has arrived; the test
                        // waits for that before applying again.
                        Assert.True(WaitFor(() => Field<Panel>(page, "panelScheduleSetting").Enabled, 30));
                        Field<Button>(page, "buttonApplyAll").PerformClick();
                        // Apply All copies channel 1's week to channel 2, and the recorder prints
                        // one "every camera" line.
                        Assert.True(WaitFor(() => row(2, "Sun") == Rec && nvr.Lines("every camera") == 1, 30));

                        // Applied on the second camera, the recorder's file reloads with it still chosen.
                        string copy = @"C:\ProgramData\\NVR\Remote\127.0.0.1_" + Port + @"\schedule.xml";
                        Func<string> copySun2 = () => (string)XElement.Load(copy).Elements("schedule").ElementAt(1).Element("Sun");
                        Assert.True(WaitFor(() => copySun2() == Rec, 30));
                        // Gives the reload caused by the copy one second to run; the false result
                        // is ignored.
                        WaitFor(() => false, 1);    // the reload that follows
                        Field<ComboBox>(page, "comboBoxChannel").SelectedIndex = 1;
                        Field<RadioButton>(page, "radioButtonEvent").Checked = true;
                        // With channel 2 chosen, marking all of Sunday in event mode turns its row
                        // into 24 '2's.
                        Call(page, "dataGridViewSchedule_CellMouseDown", null, new DataGridViewCellMouseEventArgs(0, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                        Field<Button>(page, "buttonApply").PerformClick();
                        Assert.True(WaitFor(() => copySun2() == new string('2', 24), 30));
                        // Reloading directly checks that the channel combo stays on channel 2
                        // instead of going back to the first.
                        page.UpdateScheduleFile(main.SelectedServer, true);
                        Assert.Equal("2", Field<ComboBox>(page, "comboBoxChannel").Text);

                        // A holiday: its key is the picked day's weekday, MMDD and the repeat (1 yearly .. 3 weekly).
                        DateTime day = new DateTime(DateTime.Now.Year, 3, 5);
                        string key = day.DayOfWeek.ToString().Substring(0, 3) + "_0305_";
                        // Lists each child of the `hoilday` element as "key=name", or an empty
                        // string when there are none.
                        Func<string> holidays = () => string.Join(",", Load("schedule.xml").Element("hoilday").Elements().Select(h => h.Name + "=" + h.Value));
                        Field<Pabo.Calendar.MonthCalendar>(page, "monthCalendar1").SelectDate(day);
                        Field<TextBox>(page, "textBoxName").Text = "Spring";
                        // Index 0 gives repeat suffix 1, as the next check shows.
                        Field<ComboBox>(page, "comboBoxSelect").SelectedIndex = 0;
                        Field<Button>(page, "buttonHolidayAdd").PerformClick();
                        Assert.True(WaitFor(() => holidays() == key + "1=Spring" && Field<DataGridView>(page, "dataGridViewHoliday").Rows.Count == 1, 30));
                        Field<Button>(page, "buttonHolidayAdd").PerformClick();
                        // A second Add with the same name is refused with this one message and
                        // leaves the list as it was.
                        Assert.Equal("A holiday with this name already exists.", dialogs.Messages.Single());
                        // Clicking row 0 loads the holiday for editing; index 2 then gives suffix
                        // 3, and Edit replaces the key in place.
                        Call(page, "dataGridViewHoliday_CellClick", null, new DataGridViewCellEventArgs(0, 0));
                        Field<ComboBox>(page, "comboBoxSelect").SelectedIndex = 2;
                        Field<Button>(page, "buttonHolidayEdit").PerformClick();
                        Assert.True(WaitFor(() => holidays() == key + "3=Spring", 30));
                        Field<Button>(page, "buttonHolidayRemove").PerformClick();
                        Assert.True(WaitFor(() => holidays() == "" && Field<DataGridView>(page, "dataGridViewHoliday").Rows.Count == 0, 30));

                        // A yearly holiday on February 29, listed and clicked in a year without it, and its month shown.
                        Field<Pabo.Calendar.MonthCalendar>(page, "monthCalendar1").SelectDate(new DateTime(2028, 2, 29));
                        Field<TextBox>(page, "textBoxName").Text = "Leap";
                        Field<ComboBox>(page, "comboBoxSelect").SelectedIndex = 0;
                        Field<Button>(page, "buttonHolidayAdd").PerformClick();
                        Assert.True(WaitFor(() => holidays() == "Tue_0229_1=Leap" && Field<DataGridView>(page, "dataGridViewHoliday").Rows.Count == 1, 30));
                        Call(page, "dataGridViewHoliday_CellClick", null, new DataGridViewCellEventArgs(0, 0));
                        // Shows a month of a year that lacks that day; the holiday list still
                        // keeps its one row.
                        Field<Pabo.Calendar.MonthCalendar>(page, "monthCalendar1").SelectDate(new DateTime(2027, 2, 1));
                        Assert.Equal(1, Field<DataGridView>(page, "dataGridViewHoliday").Rows.Count);
                    });
            }
        }

        [Fact]
        public void UserPageAddsEditsAndDeletesRecorderUsersAndKeepsRoot()
        {
            using (new RunFolder())
            using (MessageBoxes dialogs = new MessageBoxes(DialogResult.Yes))
            {
                // The channel numbers 2 and 5 are not consecutive, so the camera flags below are
                // placed by channel number, not by list order.
                NvrFiles("2:Door:" + Lobby, "5:Yard:" + Other);
                using (new Nvr())
                    Use("User", main =>
                    {
                        SetupUser page = Field<SetupUser>(main, "setupUser");
                        DataGridView users = Field<DataGridView>(page, "dataGridViewUser");
                        TreeView rights = Field<TreeView>(page, "treeViewUser");
                        // One row holding root and an enabled user list show that the page has
                        // loaded.
                        Assert.True(WaitFor(() => users.Rows.Count == 1 && Field<TextBox>(page, "textBoxUserID").Text == "root" && Field<Panel>(page, "panelUserList").Enabled, 30));
                        Assert.Equal("root", main.SelectedServer.UserData.m_strUserID);
                        // Guest's element values in file order (ID, PW, CommonCheck, LeftTabCheck,
                        // CameraEnable and SetupCheck), or an empty string once guest is gone.
                        Func<string> guest = () => string.Join(",", Load("user.xml").Elements("UserData").Where(u => (string)u.Element("ID") == "guest").Elements().Select(e => e.Value));

                        // The password takes no '&', which would split the command's fields.
                        foreach (string box in new[] { "textBoxUserPW", "textBoxUserPWConfirm" })
                        {
                            KeyPressEventArgs key = new KeyPressEventArgs('&');
                            Call(page, box + "_KeyPress", null, key);
                            // Handled is set, so the character never reaches the box.
                            Assert.True(key.Handled);
                        }

                        // A user without camera 5 and without setup.
                        Field<TextBox>(page, "textBoxUserID").Text = "guest";
                        Field<TextBox>(page, "textBoxUserPW").Text = "1234";
                        Field<TextBox>(page, "textBoxUserPWConfirm").Text = "1234";
                        // The second camera under the camera view node is Yard, channel 5, so
                        // unchecking it puts a '0' at index 4 of CameraEnable.
                        rights.Nodes[1].Nodes[0].Nodes[1].Checked = false;
                        // Unchecking the setup node clears all seven SetupCheck flags, giving
                        // "0000000".
                        rights.Nodes[4].Checked = false;
                        Field<Button>(page, "button_Add").PerformClick();
                        string cameras = "1111" + "0" + new string('1', 27);
                        Assert.True(WaitFor(() => guest() == "guest,1234,1,1110," + cameras + ",0000000" && users.Rows.Count == 2, 30));

                        // Picked in the list: not every camera, so "camera view" is not checked; the device right added.
                        Call(page, "dataGridViewUser_CellClick", null, new DataGridViewCellEventArgs(1, 1));
                        // With one camera unchecked, the parent camera view node is loaded
                        // unchecked.
                        Assert.False(rights.Nodes[1].Nodes[0].Checked);
                        // The setup node's first child is the first SetupCheck flag, so the file
                        // row becomes "1000000" and the client's copy sets m_bDevice.
                        rights.Nodes[4].Nodes[0].Checked = true;
                        Field<TextBox>(page, "textBoxUserPWConfirm").Text = "1234";
                        Field<Button>(page, "button_Edit").PerformClick();
                        // The page stays locked until the reply; the list it then reloads holds the change.
                        Assert.True(WaitFor(() => guest() == "guest,1234,1,1110," + cameras + ",1000000" && main.SelectedServer.userData.Single(u => u.m_strUserID == "guest").setupCheck.m_bDevice, 30));

                        Call(page, "dataGridViewUser_CellClick", null, new DataGridViewCellEventArgs(1, 0));
                        // Selecting root disables Delete, and calling the handler directly still
                        // refuses with a message.
                        Assert.False(Field<Button>(page, "button_Delete").Enabled);
                        Call(page, "button_Delete_Click", null, EventArgs.Empty);
                        Assert.Equal("The root user cannot be deleted.", dialogs.Messages.Single());

                        Call(page, "dataGridViewUser_CellClick", null, new DataGridViewCellEventArgs(1, 1));
                        Field<Button>(page, "button_Delete").PerformClick();
                        Assert.True(WaitFor(() => guest() == "" && users.Rows.Count == 1, 30));
                        // Only root remains in the client's user data for the server.
                        Assert.Single(main.SelectedServer.userData);
                    });
            }
        }

        [Fact]
        public void GeneralPageSendsLogRetentionToEveryServer()
        {
            using (new RunFolder())
            {
                NvrFiles();
                using (Nvr nvr = new Nvr())
                    Use("General", main =>
                    {
                        // A second server entry for the same recorder, so the recorder has two
                        // client connections and each setting reaches it twice.
                        NVRClient.Server.Server second = new NVRClient.Server.Server { Name = "Second", IP = "127.0.0.1", Port = (uint)Port, ServerID = "root", ServerPW = "admin", bAutoConnect = true };
                        main.serverList.Add(second);
                        // The command object gets the updated list before the new entry is
                        // connected.
                        main.netCmd.SetServerList(main.serverList);
                        main.netCmd.Connect(second);
                        Assert.True(WaitFor(() => second.bConnected, 30));
                        ClientGeneral page = Field<ClientGeneral>(main, "clientGeneral");
                        // Picking a value sends it straight away, with no Apply; the recorder logs
                        // it once per connection.
                        Field<ComboBox>(page, "cbSavedDays").SelectedItem = "7";
                        Assert.True(WaitFor(() => nvr.Lines("logs kept 7 days") == 2, 30));
                        Field<CheckBox>(page, "ckLogDelete").Checked = false;
                        // Unchecking log deletion sends "always" to both connections, and the
                        // recorder stores 0 as LogSavedDays.
                        Assert.True(WaitFor(() => nvr.Lines("logs kept always") == 2 && (string)Load("system.xml").Element("LogSavedDays") == "0", 30));
                    });
            }
        }

        [Fact]
        public void ReplyCodesOfTheRecorderShowTheirMessagesWhileAPageWaits()
        {
            using (new RunFolder())
            using (MessageBoxes dialogs = new MessageBoxes(DialogResult.Yes))
            {
                NvrFiles();
                // No recorder process runs here; logging in only builds the pages whose reply
                // handlers are called below.
                using (NVRClientMain main = new NVRClientMain())
                {
                    main.Login();
                    SetupDevice device = Field<SetupDevice>(main, "setupDevice");
                    SetupSchedules schedules = Field<SetupSchedules>(main, "setupSchedules");
                    SetupUser user = Field<SetupUser>(main, "setupUser");
                    // Sets the page's BControlUsed to false, the state in which the handler
                    // reports a reply, then calls the handler with the command number and reply
                    // code.
                    Action<object, string, int, string> reply = (page, method, cmd, code) =>
                    {
                        page.GetType().GetField("BControlUsed", Any).SetValue(page, false);
                        Call(page, method, cmd, code);
                    };
                    // The expected list follows these calls in order; the 1228/-406 reply adds no
                    // message, so nine replies give eight texts.
                    reply(device, "UpdateDeviceMsg", 1222, "-1000");
                    reply(device, "UpdateDeviceMsg", 1222, "-2");
                    reply(device, "UpdateDeviceMsg", 1223, "-2");
                    reply(schedules, "UpdateScheduleMsg", 1228, "-406");
                    reply(schedules, "UpdateScheduleMsg", 1228, "-9");
                    reply(schedules, "UpdateScheduleMsg", 1229, "-1000");
                    reply(user, "UpdateUserMsg", 1236, "-703");
                    reply(user, "UpdateUserMsg", 1237, "-707");
                    reply(user, "UpdateUserMsg", 1236, "-5");
                    // Once a reply has unlocked the page, a late one is silent.
                    Call(user, "UpdateUserMsg", 1236, "-5");
                    Assert.Equal(new[] { "The recorder is busy with another setup. Try again later.", "Could not connect to the camera.", "Failed",
                        "Failed:-9", "The recorder is busy with another setup. Try again later.",
                        "The user could not be changed.", "The user is logged in and cannot be changed.", "Failed:-5" }, dialogs.Messages);
                }
            }
        }
    }
}
