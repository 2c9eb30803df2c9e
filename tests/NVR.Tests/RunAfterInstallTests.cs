/*
 * Runs the RunAfterInstall installer class the way an install host would, inside a RunFolder, so
 * the Windows paths it uses become plain file names in a temporary current folder. One test checks
 * the install-date file. Two commit tests share CommitStartsWizard, which lays out a wizard script
 * and a redistributable and then runs Install and Commit. The last test checks that Uninstall ends
 * a program named NVRMedia while other processes start and end.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Threading;
using RunAfterInstall;
using Xunit;

namespace NVR.Tests
{
    public class RunAfterInstallTests
    {
        private const string DateFile = @"C:\ProgramData\NVR\InstallDate.txt";

        [Fact]
        public void InstallWritesTheInstallDateOnce()
        {
            using (new RunFolder())
            {
                Installer1 installer = new Installer1();
                installer.Context = new InstallContext();
                installer.Install(new Hashtable());

                long written = long.Parse(File.ReadAllText(DateFile));
                // The date is in Unix seconds and is taken during Install, so it must fall within
                // the five seconds before this check.
                Assert.InRange(written, DateTimeOffset.Now.ToUnixTimeSeconds() - 5, DateTimeOffset.Now.ToUnixTimeSeconds());

                // Putting a known value in the file shows whether the second Install rewrites it;
                // it must keep 1000.
                File.WriteAllText(DateFile, "1000");
                installer.Install(new Hashtable());
                Assert.Equal("1000", File.ReadAllText(DateFile));
            }
        }

        /// <summary>
        /// Installs and commits as the installer's host does, with destDir the run folder. The
        /// wizard is a script that leaves a marker: the code checks the file named
        /// "SetupWizard\SetupWizard.exe", and Mono starts the path with "/" for "\".
        /// </summary>
        private static bool CommitStartsWizard(RunFolder run)
        {
            string wizard = Path.Combine(run.Path, "SetupWizard");
            Directory.CreateDirectory(wizard);
            File.WriteAllText(Path.Combine(wizard, "SetupWizard.exe"), "#!/bin/sh\ntouch \"" + Path.Combine(run.Path, "wizard.ran") + "\"\n");
            File.WriteAllText(Path.Combine(run.Path, @"SetupWizard\SetupWizard.exe"), "");
            Process.Start("chmod", "+x \"" + Path.Combine(wizard, "SetupWizard.exe") + "\"").WaitForExit();
            // With backslashes this is one file name in the run folder, so no directories have to
            // exist; Commit must copy its text into the backup file.
            File.WriteAllText(@"C:\Setup\vcredist_x86\vcredist_x86.exe", "vcredist");

            Installer1 installer = new Installer1();
            installer.Context = new InstallContext();
            installer.Context.Parameters["destDir"] = run.Path + "/";
            installer.Context.Parameters["sourcedir"] = @"C:\Setup\";
            // Install and Commit get the same dictionary, as a host passes saved state from one
            // step to the next.
            IDictionary state = new Hashtable();
            installer.Install(state);
            installer.Commit(state);

            Assert.Equal("vcredist", File.ReadAllText(@"C:\ProgramData\NVR\Backup\vcredist_x86.exe"));
            // The wizard runs on its own, so the marker is polled for up to 30 × 100 ms = 3 s; the
            // relative name resolves in the run folder.
            for (int i = 0; i < 30 && !File.Exists("wizard.ran"); i++)
            {
                Thread.Sleep(100);
            }
            return File.Exists("wizard.ran");
        }

        [Fact]
        public void CommitWithoutDeviceXmlStartsTheWizard()
        {
            using (RunFolder run = new RunFolder())
            {
                Assert.True(CommitStartsWizard(run));
            }
        }

        [Fact]
        public void CommitWithCamerasInDeviceXmlStartsNoWizard()
        {
            using (RunFolder run = new RunFolder())
            {
                File.WriteAllText(@"C:\ProgramData\NVR\Web\xml\device.xml",
                    "<devices><device><ChNo>1</ChNo><CamName>Door</CamName><CamAddr>127.0.0.1</CamAddr><CamMacAddress>00:11:22:33:44:55</CamMacAddress>" +
                    "<CamPort>80</CamPort><CamModel>m</CamModel><CamProtocol>p</CamProtocol><UserID>admin</UserID><UserPW>pw</UserPW></device></devices>");
                // A camera in device.xml means no wizard, so this test always waits the full 3 s
                // before it gets the false result.
                Assert.False(CommitStartsWizard(run));
            }
        }

        [Fact]
        public void UninstallKillsTheNvrProgramsWhileOtherProcessesComeAndGo()
        {
            using (RunFolder run = new RunFolder())
            {
                string media = Path.Combine(run.Path, "NVRMedia");   // a native program found by its name
                File.Copy("/bin/sleep", media);
                Process.Start("chmod", "+x \"" + media + "\"").WaitForExit();
                // Sleeping 60 s, the process outlives the test unless something kills it.
                Process nvr = Process.Start(media, "60");
                using (new TestKit.Churn())
                {
                    Installer1 installer = new Installer1 { Context = new InstallContext() };
                    for (int i = 0; i < 3; i++)
                        installer.Uninstall(new Hashtable());
                }
                // The 5 s wait is far shorter than the 60 s sleep, so only a kill ends the process
                // in time.
                Assert.True(nvr.WaitForExit(5000));
            }
        }
    }
}
