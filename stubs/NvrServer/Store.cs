// Part of the NVR stand-in: the recording store, the stand-in for the recorder's disk. The NVR
// stand-in writes it (Recorder.cs); the NvrFS stand-in (stubs/NvrFS/nvrfs.c) reads it for
// InstantPlayer's local mode, and the media server reads it for remote playback.
//
// Layout, plainest form: one JPEG file per camera and recorded second,
//     C:\ProgramData\NVR\Store\<camera>\<yyyyMMdd>\<HHmmss>.jpg
// <camera> is the camera number in two digits ("01"), the day folder and the file name are the
// local time of the frame. A day with recordings is a day folder with at least one frame; a
// recorded minute is a minute with at least one frame. Frames are written whole: a frame is
// written under a temporary name and then renamed, so readers never see part of one.
// On Linux the root is one folder of that literal name in the run folder (see shared notes on
// Windows paths); below it the camera and day are real sub-folders.
using System;
using System.IO;

namespace NvrServer
{
    public static class Store
    {
        public const string Root = @"C:\ProgramData\NVR\Store";

        public static string DayFolder(int camera, DateTime day)
        {
            return Path.Combine(Path.Combine(Root, camera.ToString("00")), day.ToString("yyyyMMdd"));
        }

        public static string FramePath(int camera, DateTime time)
        {
            return Path.Combine(DayFolder(camera, time), time.ToString("HHmmss") + ".jpg");
        }

        /// <summary>
        /// Stores the JPEG frame of a camera at a time (to the second); a frame already stored
        /// for that second is replaced.
        /// </summary>
        public static void Write(int camera, DateTime time, byte[] jpeg)
        {
            Directory.CreateDirectory(DayFolder(camera, time));
            string path = FramePath(camera, time);
            string temp = path + ".tmp";
            File.WriteAllBytes(temp, jpeg);
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
        }
    }
}
