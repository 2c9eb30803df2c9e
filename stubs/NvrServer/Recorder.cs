// Part of the NVR server stand-in: the recording, the stand-in for the recorder's cameras and
// encoder. While the stand-in runs, once a second, every camera of the device list (device.xml)
// whose schedule (schedule.xml) marks the hour for continuous recording ('1') gets one JPEG frame,
// drawn with the camera's name and the time, written into the store (Store.cs). Event recording
// ('2') needs events and records nothing here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace NvrServer
{
    public static class Recorder
    {
        /// <summary>libgdiplus draws text with pango, which is not thread-safe: one frame at a time.</summary>
        static readonly object drawing = new object();

        public static void Start()
        {
            Thread t = new Thread(Run) { IsBackground = true, Name = "Recorder" };
            t.Start();
        }

        static void Run()
        {
            while (true)
            {
                Thread.Sleep(1000 - DateTime.Now.Millisecond);
                try
                {
                    RecordOnce(DateTime.Now);
                }
                catch (Exception ex)
                {
                    Program.Log("Recorder: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes one frame for each camera that records at that time; returns their numbers.
        /// </summary>
        public static List<int> RecordOnce(DateTime time)
        {
            List<int> recorded = new List<int>();
            XElement schedules = XElement.Load(NvrFiles.ScheduleXml);
            foreach (Camera cam in NvrFiles.LoadCameras())
            {
                if (NvrFiles.ScheduleMark(schedules, cam.ChNo, time) == '1')
                {
                    Store.Write(cam.ChNo, time, DrawFrame(cam.ChNo, cam.CamName, time));
                    recorded.Add(cam.ChNo);
                }
            }
            return recorded;
        }

        /// <summary>
        /// A 320x240 picture: the camera's name and the time on a background of the camera's own
        /// colour, with a bar that moves with the seconds.
        /// </summary>
        public static byte[] DrawFrame(int camera, string name, DateTime time)
        {
            Color[] colors = { Color.FromArgb(30, 60, 110), Color.FromArgb(30, 100, 50), Color.FromArgb(110, 40, 40), Color.FromArgb(90, 70, 20) };
            lock (drawing)
            using (Bitmap bmp = new Bitmap(320, 240))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font big = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold))
            using (Font small = new Font(FontFamily.GenericSansSerif, 14F))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(colors[(camera - 1 + colors.Length) % colors.Length]);
                Ptz.Draw(g, camera);
                g.FillRectangle(Brushes.White, 0, 230, 320 * (time.Second + 1) / 60, 10);
                g.DrawString(name, big, Brushes.White, 10, 60);
                g.DrawString(time.ToString("yyyy-MM-dd"), small, Brushes.White, 10, 120);
                g.DrawString(time.ToString("HH:mm:ss"), big, Brushes.White, 10, 145);
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
    }
}
