/*
 * Writes timestamped diagnostic lines to the trace listeners and appends them to one log file per
 * process per day, and at startup deletes log files older than a retention period. Init should run
 * first: it sets the process name used as the file prefix, creates the folders under ProgramData
 * and, only when the debug folder already exists and a positive retention is given, prunes both
 * log folders. Out(string) forwards to the three-argument Out, which finds the calling method's
 * name from the stack and appends under a shared lock. Errors while pruning or writing a file are
 * caught and reported rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;


namespace NVRSearch
{
    public class DebugView
    {
        public static string NVR_LOGPATH = @"C:\ProgramData\" + @"\NVR\log\";
        public static string NVR_DEBUGLOGPATH = @"C:\ProgramData\" + @"\NVR\logD\";

        /// <summary>
        /// Kept negative so DeleteOldLog can pass it straight to DateTime.AddDays to get the
        /// cutoff; Init stores the negated retention, so 7 days becomes -7.
        /// </summary>
        public static double MAX_LOG_DAY = -30;

        private static LOG_TYPE m_nLogType = LOG_TYPE.DEBUG;

        public enum LOG_TYPE
        {
            DEBUG = 0,
            LOGIN = 1,
            CONFIG = 2,
            EDITSERVER = 3,
            OPENCLOSEAPP = 4,
            CONNECT = 5,
            BACKUP = 6,
        };

        private static string processName;

        public static void Init(int nSavedDays)
        {
            Process currentProcess = Process.GetCurrentProcess();
            // Keeps only the text before the first dot, so "App.x" gives "App"; a dot at index 0
            // or no dot keeps the whole name.
            int index = currentProcess.ProcessName.IndexOf(".");
            if (index > 0)
            {
                processName = currentProcess.ProcessName.Substring(0, index);
            }
            else
            {
                processName = currentProcess.ProcessName;
            }

            //OS Version
            OperatingSystem os = System.Environment.OSVersion;
        
            // Only NVR_LOGPATH changes on major version 5; NVR_DEBUGLOGPATH, where Out writes,
            // keeps its value.
            if (os.Version.Major == 5)  //xp
            {
                NVR_LOGPATH = @"c:\ProgramData\NVR\log\";
            }

            if (!Directory.Exists(@"c:\ProgramData\"))
            {
                Directory.CreateDirectory(@"c:\ProgramData\");
            }

            if (!Directory.Exists(@"c:\ProgramData\NVR\"))
            {
                Directory.CreateDirectory(@"c:\ProgramData\NVR\");
            }

            // On a first run the folder is only created and nothing is pruned; nSavedDays of zero
            // or less keeps every file and leaves MAX_LOG_DAY at -30.
            if (!Directory.Exists(NVR_DEBUGLOGPATH))
            {
                Directory.CreateDirectory(NVR_DEBUGLOGPATH);
            }
            else
            {
                if (nSavedDays > 0)
                {
                    MAX_LOG_DAY = nSavedDays * -1;
                    DeleteOldLog(NVR_LOGPATH);
                    DeleteOldLog(NVR_DEBUGLOGPATH);
                }
            }
        }

        /// <summary>
        /// Deletes files in strPath whose names start with processName and were last written before
        /// now plus MAX_LOG_DAY, then recurses into stale subfolders; with -30, a file written 31
        /// days ago goes and one written 29 days ago stays. strPath must end with a separator,
        /// since file paths are built by plain concatenation.
        /// </summary>
        private static void DeleteOldLog(string strPath)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(strPath);

            DateTime oldLogDay = DateTime.Now.AddDays(MAX_LOG_DAY);
            
            try
            {
                FileInfo[] fileInfo = dirInfo.GetFiles(processName + @"*.*");
                DirectoryInfo[] dirsInfo = dirInfo.GetDirectories();
                List<string> deleteFiles = new List<string>();

                foreach (FileInfo item in fileInfo)
                {
                    if (item.LastWriteTime.CompareTo(oldLogDay) < 0)
                    {
                        deleteFiles.Add(item.Name);
                    }
                }

                foreach (string delFile in deleteFiles)
                {
                    Out("Removed Log file : " + delFile);
                    File.Delete(strPath + delFile);
                }

                foreach (DirectoryInfo di in dirsInfo)
                {
                    // Only subfolders whose own last-write time is before the cutoff are visited,
                    // so a recently touched subfolder is kept along with any stale files inside
                    // it.
                    if (di.LastWriteTime.CompareTo(oldLogDay) < 0)
                    {
                        DeleteOldLog(di.FullName + @"\");
                        Out("Delete Directory......." + di.FullName);
                    }
                }

                // A subfolder is removed only if every matched file was deleted and it has no
                // subfolders left; the log folders themselves stay. Any failure goes to the catch
                // below.
                if (fileInfo.Length <= deleteFiles.Count)
                {
                    // The protection for the two log roots is an exact string match, so they must
                    // be passed in the same form as the static fields.
                    if (dirInfo.GetDirectories().Length <= 0 && strPath != NVR_LOGPATH && strPath != NVR_DEBUGLOGPATH)
                        dirInfo.Delete();
                }
            }
            catch (Exception e)
            {
                // A failure ends pruning of this folder only; a recursive call catches its own
                // exception, so the parent folder's loop carries on.
                Out(e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        public static void Out(LOG_TYPE logType, string stringID, string msg)
        {
            m_nLogType = logType;

            DateTime curTime = DateTime.Now;

            StackTrace stackTrace = new StackTrace(false);
            // Frame 1 is the direct caller; when that is the one-argument Out, frame 2 is taken so
            // the log names the method that called Out(string).
            String caller = stackTrace.GetFrame(1).GetMethod().Name;
            if (caller.Equals("Out"))
            {
                caller = stackTrace.GetFrame(2).GetMethod().Name;
            }

            System.Diagnostics.Trace.WriteLine(processName + @" " + caller + @": " + msg);

            StringID = stringID;

            // Year, month and day are zero-padded to four, two and two digits, so every entry from
            // one process on one calendar day lands in the same file.
            string strPath = NVR_DEBUGLOGPATH + string.Format(@"{0}_{1}{2}{3}.log", processName, curTime.Year.ToString("0000"), curTime.Month.ToString("00"), curTime.Day.ToString("00"));

            try
            {
                // One writer at a time: a second open of the same file would fail.
                lock (m_WriteLock)
                using (TextWriter tw = new StreamWriter(strPath, true))
                {
                    // Milliseconds are not padded, so 7 ms prints as ".7" and 70 ms as ".70".
                    tw.Write(curTime.ToLongTimeString() + "." + curTime.Millisecond + " -> " + caller + ":" + msg + Environment.NewLine);
                    tw.Flush();
                    tw.Close();
                }
            }
            catch (Exception e)
            {
                // Write failures go only to trace, not back through Out, which would try the same
                // file again.
                System.Diagnostics.Trace.WriteLine(processName + @" " + caller + @": " + e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        public static void Out(string msg)
        {
            StringID = @"IDS_DEBUG";
            Out(LOG_TYPE.DEBUG, StringID, msg);
        }

        private static string StringID;
        private static readonly object m_WriteLock = new object();
    }
}
