/*
 * Tests NVRServiceController's NSCForm by calling its private handlers and reading its controls
 * through reflection, with TestKit's Field and Call. A Dialogs instance answers the modal login
 * dialogs and message boxes that those calls open, from a timer that ticks inside the modal loops.
 * WriteUsers puts root and guest into user.xml before Open shows the window logged in as root, and
 * Exit closes it through the exit handler, which asks for a login again. Expected texts come from
 * the form's own resources through Lang, so the tests follow whatever strings the resources hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NVRServiceController;
using Xunit;
using static NVR.Tests.TestKit;

namespace NVR.Tests
{
    public class NVRServiceControllerTests
    {
        /// <summary>
        /// Covers public and non-public instance members, so private fields and handlers can be
        /// reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// The test without a user list leaves this file unwritten.
        /// </summary>
        const string UserXmlFile = @"C:\ProgramData\NVR\Web\xml\user.xml";

        /// <summary>
        /// xunit runs a shadow copy of the assemblies, and Mono looks for libNetRS.so beside
        /// NVRServiceController.exe: the library is copied there.
        /// </summary>
        static NVRServiceControllerTests()
        {
            // CodeBase still points at the folder the assembly was built in, while Location points
            // at the shadow copy that runs; the library is copied from the first to the second.
            Assembly nsc = typeof(NSCForm).Assembly;
            string from = Path.Combine(Path.GetDirectoryName(new Uri(nsc.CodeBase).LocalPath), "libNetRS.so");
            string to = Path.Combine(Path.GetDirectoryName(nsc.Location), "libNetRS.so");
            // File.Copy throws when the target exists, so the copy is done once per shadow folder.
            if (!File.Exists(to))
                File.Copy(from, to);
        }

        /// <summary>
        /// Looks the field up on the runtime type; a wrong name makes GetField return null and
        /// SetValue throw.
        /// </summary>
        static void SetField(object o, string name, object value) { o.GetType().GetField(name, Any).SetValue(o, value); }
        /// <summary>
        /// Reads the key from the form assembly's Lang resources for the current UI culture.
        /// </summary>
        static string Lang(string key) { return new System.Resources.ResourceManager("NVRServiceController.LangRes.Lang", typeof(NSCForm).Assembly).GetString(key); }

        /// <summary>
        /// Answers the modal dialogs while a test waits in them: fills the login dialog with the
        /// next ID and password (cancels it when none is left) and closes message boxes, keeping
        /// their texts.
        /// </summary>
        sealed class Dialogs : IDisposable
        {
            readonly Queue<string[]> logins = new Queue<string[]>();
            /// <summary>
            /// A WinForms timer, so Tick runs on the UI thread inside whatever modal loop the test
            /// is blocked in.
            /// </summary>
            readonly Timer timer = new Timer { Interval = 100 };
            public readonly List<string> Messages = new List<string>();

            public Dialogs(params string[] idPw)
            {
                // Arguments are taken as ID and password pairs; an odd last element is ignored, so
                // ("root", "1234") queues one login.
                for (int i = 0; i + 1 < idPw.Length; i += 2)
                    logins.Enqueue(new[] { idPw[i], idPw[i + 1] });
                timer.Tick += Tick;
                timer.Start();
            }

            void Tick(object sender, EventArgs e)
            {
                // Copies the open visible forms first, because closing one changes
                // Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
                {
                    if (f.Name == "AuthCheckerForm")
                    {
                        // With no login left the dialog is closed, so the waiting code sees a
                        // cancelled login instead of blocking forever.
                        if (logins.Count == 0) { f.Close(); continue; }
                        string[] login = logins.Dequeue();
                        f.Controls["tbID"].Text = login[0];
                        f.Controls["tbPW"].Text = login[1];
                        ((Button)f.Controls["btnOK"]).PerformClick();
                    }
                    else if (f.GetType().Name == "MessageBoxForm")
                    {
                        // The box's text is read from its private msgbox_text field and kept in
                        // the order the boxes appeared.
                        Messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                        f.Close();
                    }
                }
            }

            /// <summary>
            /// Stops the timer; an undisposed Dialogs would go on answering dialogs in later steps.
            /// </summary>
            public void Dispose() { timer.Dispose(); }
        }

        static void WriteUsers()
        {
            File.WriteAllText(UserXmlFile, "<User><UserData><ID>root</ID><PW>1234</PW></UserData><UserData><ID>guest</ID><PW>guest</PW></UserData></User>");
        }

        /// <summary>Opens the window as Program.Main does, logging in as root; the watchdog is off.</summary>
        static NSCForm Open()
        {
            NSCForm form = new NSCForm();
            // Unchecked before Show, so the watchdog is already off when the window loads.
            Field<CheckBox>(form, "chkWatchDog").Checked = false;
            // Showing opens the login dialog, which is answered with root and 1234 before Show
            // returns.
            using (new Dialogs("root", "1234"))
                form.Show();
            return form;
        }

        static void Exit(NSCForm form)
        {
            using (new Dialogs("root", "1234"))
                Call(form, "btnExit_Click", form, EventArgs.Empty);
            // The window counts as closed whether it was disposed or only hidden.
            Assert.True(form.IsDisposed || !form.Visible);
        }

        [Fact]
        public void StartAsksForLoginAndAcceptsRootOnlyWithItsPassword()
        {
            using (new RunFolder())
            {
                WriteUsers();
                NSCForm form = Open();
                Assert.Equal("root", form.LoginUser);
                Assert.StartsWith("NVRServiceController Ver.", form.Text);
                Assert.Equal(Lang("TABPAGE_4"), Field<TabPage>(form, "tabPage4").Text);
                // The expected status depends on whether any NVRServerApp process runs on this
                // machine.
                bool running = System.Diagnostics.Process.GetProcessesByName("NVRServerApp").Length > 0;
                Assert.Equal(Lang(running ? "STATUS_START" : "STATUS_STOP"), Field<Label>(form, "lbStatus").Text);
                // With a user logged in, the login button logs out.
                Call(form, "btnLogin_Click", form, EventArgs.Empty);   // logout
                Assert.Null(form.LoginUser);

                // One queued login is used per dialog, in order: guest, root with a wrong
                // password, then root with the right one.
                using (var dialogs = new Dialogs("guest", "guest", "root", "wrong", "root", "1234"))
                {
                    // A known user other than root is refused with MSG3, a wrong password by the
                    // login dialog; the next try with the right one gets in.
                    Assert.False((bool)Call(form, "CheckAuth", (int)NSCForm.AuthType.LOGIN));
                    Assert.Equal(new[] { Lang("MSG3") }, dialogs.Messages);
                    Assert.False((bool)Call(form, "CheckAuth", (int)NSCForm.AuthType.LOGIN));
                    Assert.Equal(new[] { Lang("MSG3"), "The ID or password is wrong." }, dialogs.Messages);
                    Assert.Null(form.LoginUser);
                    Assert.True((bool)Call(form, "CheckAuth", (int)NSCForm.AuthType.LOGIN));
                    Assert.Equal("root", form.LoginUser);
                }
                Exit(form);
            }
        }

        [Fact]
        public void WithoutTheUserListNobodyCanLogIn()
        {
            using (new RunFolder())
            using (new Dialogs("root", "1234"))
            {
                NSCForm form = new NSCForm();
                Assert.False((bool)Call(form, "CheckAuth", (int)NSCForm.AuthType.LOGIN));
                form.Dispose();
            }
        }

        [Fact]
        public void AutoLogoutAndPortAreSavedAndComeBackAtTheNextStart()
        {
            using (new RunFolder())
            {
                WriteUsers();
                NSCForm form = Open();
                Field<ComboBox>(form, "cbAutoLogout").SelectedIndex = 3;
                Field<TabControl>(form, "tabControl1").SelectedIndex = 3;
                // The click shows the hidden settings, and the second call below hides them again.
                Call(form, "lbEnableIP_Click", form, EventArgs.Empty);        // the hidden settings
                Assert.True(Field<TextBox>(form, "tbNVRPort").Visible);
                // A non-numeric port must leave the saved 7500 in place.
                Field<TextBox>(form, "tbNVRPort").Text = "x";                  // no number: port stays
                Field<Button>(form, "btnConnect").PerformClick();
                Assert.Equal(7500, form.setup.NVRPort);
                Field<TextBox>(form, "tbNVRPort").Text = "7600";
                Field<Button>(form, "btnConnect").PerformClick();
                Call(form, "lbEnableIP_Click", form, EventArgs.Empty);
                Assert.False(Field<TextBox>(form, "tbNVRPort").Visible);
                Exit(form);

                // A new window must load the auto-logout choice and port saved by the one before.
                form = Open();
                Assert.Equal(3, Field<ComboBox>(form, "cbAutoLogout").SelectedIndex);
                Assert.Equal("7600", Field<TextBox>(form, "tbNVRPort").Text);
                Exit(form);
            }
        }

        [Fact]
        public void IdleTimeCountsDownAndLogsOut()
        {
            using (new RunFolder())
            {
                WriteUsers();
                NSCForm form = Open();
                Field<ComboBox>(form, "cbAutoLogout").SelectedIndex = 1;    // 2 minutes
                // With the last action 118 seconds ago, 2 seconds of the 2-minute limit remain, so
                // the countdown shows within 3 seconds and the logout follows within 5.
                SetField(form, "dtUserAction", DateTime.Now.AddSeconds(-118));
                Label status = Field<Label>(form, "lbLoginStatus");
                // Only the first 10 characters of MSG5 are compared, so any text after them may
                // vary.
                string countdown = Lang("MSG5").Substring(0, 10);
                Pump(() => status.Text.StartsWith(countdown), 3);
                Assert.StartsWith(countdown, status.Text);
                Pump(() => form.LoginUser == null, 5);
                Assert.Null(form.LoginUser);
                Assert.Equal(Lang("BTN_LOGIN"), Field<Button>(form, "btnLogin").Text);
                Exit(form);
            }
        }

        [Fact]
        public void ClosingHidesToTheTrayWhoseMenuOpensTheTabs()
        {
            using (new RunFolder())
            {
                WriteUsers();
                NSCForm form = Open();
                // Closing hides the window to the tray instead of disposing it.
                form.Close();
                Assert.False(form.Visible);
                Assert.False(form.IsDisposed);
                // The tray's info item shows the window on tab 3, and the open item switches to
                // tab 0.
                Field<ToolStripMenuItem>(form, "infoToolStripMenuItem").PerformClick();
                Assert.True(form.Visible);
                Assert.Equal(3, Field<TabControl>(form, "tabControl1").SelectedIndex);
                Field<ToolStripMenuItem>(form, "opentoolStripMenuItem").PerformClick();
                Assert.Equal(0, Field<TabControl>(form, "tabControl1").SelectedIndex);
                using (new Dialogs("root", "1234"))
                    Field<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
                Assert.True(form.IsDisposed || !form.Visible);
            }
        }

        [Fact]
        public void CopyDataSwitchesTheWatchdogAndRestoresIt()
        {
            using (new RunFolder())
            {
                NSCForm form = new NSCForm();
                CheckBox watchDog = Field<CheckBox>(form, "chkWatchDog");
                Action<string> send = text =>
                {
                    // cbData counts one byte beyond the text's length, for its terminator.
                    var data = new NSCForm.Win32API.COPYDATASTRUCT { cbData = text.Length + 1, lpData = text };
                    // The struct is marshalled into unmanaged memory and its address becomes the
                    // message's LParam, which WndProc receives as WM_COPYDATA when called
                    // directly.
                    IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(data));
                    Marshal.StructureToPtr(data, p, false);
                    Message m = Message.Create(form.Handle, NSCForm.Win32API.WM_COPYDATA, IntPtr.Zero, p);
                    Call(form, "WndProc", m);
                    // DestroyStructure frees the memory marshalled for lpData before FreeHGlobal
                    // frees the block itself.
                    Marshal.DestroyStructure(p, typeof(NSCForm.Win32API.COPYDATASTRUCT));
                    Marshal.FreeHGlobal(p);
                };
                // The new form's watchdog starts checked. Each Off or On keeps the box's state
                // from before it, and ReStore puts that state back. So the first ReStore re-checks
                // the box, and after Off then On it unchecks it.
                send("Server WatchDog Off");
                Assert.False(watchDog.Checked);
                send("Server WatchDog ReStore");
                Assert.True(watchDog.Checked);
                send("Server WatchDog Off");
                send("Server WatchDog On");
                Assert.True(watchDog.Checked);
                send("Server WatchDog ReStore");
                Assert.False(watchDog.Checked);
                form.Dispose();
            }
        }
    }
}
