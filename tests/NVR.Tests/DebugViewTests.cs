using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NVRSearch;
using Xunit;

namespace NVR.Tests
{
    public class DebugViewTests
    {
        [Fact]
        public void InitNamesTheLogAfterTheProcessAndOutWritesIntoTheLogFolder()
        {
            using (var run = new RunFolder())
            {
                DebugView.Init(0);
                DebugView.Out("hello log");

                // The log is looked for as NVR_DEBUGLOGPATH plus the process name up to its first
                // dot, then "_", the date as yyyyMMdd and ".log", taken from the clock after Out.
                string name = Process.GetCurrentProcess().ProcessName.Split('.')[0];
                DateTime now = DateTime.Now;
                string expected = DebugView.NVR_DEBUGLOGPATH + string.Format("{0}_{1:0000}{2:00}{3:00}.log", name, now.Year, now.Month, now.Day);
                Assert.True(File.Exists(expected), "missing " + expected + " in " + string.Join(",", Directory.GetFileSystemEntries(run.Path)));
                Assert.Contains("hello log", File.ReadAllText(expected));
            }
        }
    }
}
