/*
 * Custom installer actions for the NVR setup, picked up through the RunInstaller attribute.
 * Install records the install time as Unix seconds under ProgramData, but only while no such file
 * exists yet. Commit reads destDir and sourcedir from the installer context. It launches
 * SetupWizard when no cameras are configured, starts include.bat, backs up the VC++
 * redistributable and starts delete.bat, waiting on none of them. Uninstall runs the base step and
 * then kills running product processes by name prefix.
 */
namespace RunAfterInstall
{
    using System;
    using System.Collections;
    using System.Configuration.Install;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Permissions;
    using System.Threading;

    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        /// <summary>
        /// Created by InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Constructors

        public Installer1()
        {
            // required for Designer
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region KillAllProcess
        /// <summary>
        /// 모든 프로세스 종료
        /// </summary>
        public void KillAllProcess()
        {
            // Takes one snapshot of running processes; ones started after this call are not
            // killed.
            Process[] processlist = Process.GetProcesses();

            // The try is the loop body, so a process that exits or denies access is skipped and
            // the loop moves on; other exception types still escape.
            foreach (Process theprocess in processlist)
            try
            {
                // Matches are case-sensitive prefixes, so a process named NVRClientSetup would
                // match NVRClient too.
                if (theprocess.ProcessName.StartsWith("NVRServiceController"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("NVRServerApp"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("NVRMedia"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("NVRClient"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("MintCreamWebServer"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("BackupViewer"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("CryptoMaker"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("InstantPlayer"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("NVRBackup"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("NVRElViewer"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("Restarter"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("SystemInfo"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("WakeUP"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("WarningCapacity"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("NvrUpnpCtlPoint"))
                {
                    theprocess.Kill();
                }
                if (theprocess.ProcessName.StartsWith("NVRPlugin"))
                {
                    theprocess.Kill();
                }
            }
            catch (InvalidOperationException) { } // 목록을 얻은 뒤 종료된 프로세스
            catch (Win32Exception) { } // 접근이 거부된 프로세스
        }
        #endregion

        #region Install

        /// <summary>
        /// Install Override
        /// </summary>
        /// <param name="stateSaver"></param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Install(IDictionary stateSaver)
        {
            // Base Install runs before the date is recorded; if it throws, no date file is
            // written.
            base.Install(stateSaver);

            #region Install Date 저장
            DateTime now = DateTime.Now;
            // CTime takes local 1970-01-01 as origin and subtracts the zone's base offset, so at
            // UTC+9 a local 09:00 on that day gives 0; daylight saving is not counted, and the
            // floored value is cast to uint.
            uint InstallTime = (uint)CTime.ConvertToUnixTimestamp(now);

            string file = @"C:\ProgramData\NVR\InstallDate.txt";
            FileInfo finfo = new FileInfo(file);

            // An existing file is left untouched, so a reinstall keeps the first install time.
            if (finfo.Exists == true)
            {
                return;
            }

            // StreamWriter creates or overwrites the file but not its folder, so
            // C:\ProgramData\NVR must already exist or this throws.
            TextWriter tr = new StreamWriter(file);
            tr.Write(InstallTime.ToString());
            tr.Close();
            #endregion
        }
        #endregion

        #region Commit
        /// <summary>
        /// Commit Override
        /// </summary>
        /// <param name="savedState"></param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            #region SetupWizard 실행
            // Paths below are joined by plain concatenation, so destDir must end with a backslash;
            // only an empty value skips the wizard check.
            string destDir = this.Context.Parameters["destDir"];

            if (destDir != "")
            {
                CameraInfo cameraInfo = new CameraInfo();
                // Zero covers both a missing device.xml and one with no device elements; a
                // malformed entry throws out of Commit.
                int cameraCount = cameraInfo.GetDeviceCount(@"C:\ProgramData\NVR\Web\xml\device.xml");

                if (cameraCount == 0)
                {
                    // For example, destDir C:\NVR\ gives C:\NVR\SetupWizard\SetupWizard.exe.
                    string file = destDir + @"SetupWizard\SetupWizard.exe";
                    FileInfo finfo = new FileInfo(file);

                    if (finfo.Exists == true)
                    {
                        // Started and not awaited: the wizard keeps running after Commit returns.
                        Process.Start(file);
                    }
                }
            }
            #endregion

            #region Install Wizard
            // sourcedir also needs a trailing backslash, as it is concatenated the same way.
            string sourcedir = this.Context.Parameters["sourcedir"];
            string includeDir = sourcedir + @"Include\";
            string includeBat = sourcedir + @"Include\include.bat";
            FileInfo includeBatInfo = new FileInfo(includeBat);

            if (includeBatInfo.Exists == true)
            {
                Process proc = new Process();
                // With the default shell execute, the bare name include.bat is resolved against
                // WorkingDirectory, which is set to the Include folder.
                proc.StartInfo.FileName = "include.bat";
                // The folder is passed quoted so that paths with spaces reach the batch file as
                // one argument.
                proc.StartInfo.Arguments = "\"" + includeDir + "\"";
                proc.StartInfo.WorkingDirectory = includeDir;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                proc.StartInfo.ErrorDialog = true;
                proc.Start();
            }
            #endregion

            #region VCRedist Delete

            string vcredistFile = sourcedir + @"vcredist_x86\vcredist_x86.exe";
            FileInfo vcredistInfo = new FileInfo(vcredistFile);

            if (vcredistInfo.Exists == true)
            {
                // Copies with overwrite allowed, so an older backup is replaced; the Backup folder
                // must already exist.
                vcredistInfo.CopyTo(@"C:\ProgramData\NVR\Backup\vcredist_x86.exe", true);
            }

            // A fixed half-second pause; CopyTo has already returned, so this only delays
            // delete.bat's launch.
            Thread.Sleep(500);

            string deleteBat = sourcedir + @"delete.bat";
            FileInfo deleteBatInfo = new FileInfo(deleteBat);

            if (deleteBatInfo.Exists == true)
            {
                Process proc = new Process();
                proc.StartInfo.FileName = "delete.bat";
                // delete.bat receives sourcedir quoted and runs in it, again without Commit
                // waiting for it to finish.
                proc.StartInfo.Arguments = "\"" + sourcedir + "\"";
                proc.StartInfo.WorkingDirectory = sourcedir;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                proc.StartInfo.ErrorDialog = true;
                proc.Start();
            }

            #endregion
        }

        #endregion

        #region Rollback

        /// <summary>
        /// Rollback Override
        /// </summary>
        /// <param name="savedState"></param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Rollback(System.Collections.IDictionary savedState)
        {
            // Only the base rollback runs; nothing written by Install, such as InstallDate.txt, is
            // removed.
            base.Rollback(savedState);
        }

        #endregion

        #region Uninstall
        /// <summary>
        /// Uninstall Override
        /// </summary>
        /// <param name="savedState"></param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            // Base uninstall runs first, then running product processes are terminated.
            base.Uninstall(savedState);

            //프로세스 종료
            this.KillAllProcess();
        }
        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases the container built by InitializeComponent only on an explicit Dispose, not
            // from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            // 
            // Installer1
            // 
        }
    }
}
