using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NVR.Tests
{
    /// <summary>
    /// A temporary run folder made the current directory for one test, as the README's run/ folder
    /// is for the programs: Windows paths such as C:\ProgramData\NVR\... are file names in it.
    /// </summary>
    public sealed class RunFolder : IDisposable
    {
        private readonly string previous;
        public string Path { get; }

        public RunFolder()
        {
            previous = Environment.CurrentDirectory;
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "nvrtest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.CurrentDirectory = Path;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            try { Directory.Delete(Path, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
