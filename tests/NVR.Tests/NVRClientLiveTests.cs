/*
 * Drives the NVRClient main window end to end inside a RunFolder. Each test writes the server's
 * XML configuration with NvrFiles, then WithClient logs the client in, shows it, and waits until
 * its single server has two cameras. The cameras come either from an NVR process it starts or from
 * the cached device list. Tests then read tile pictures through reflection on LiveOne's private
 * picture and pictureLock fields, click menus and layout buttons, and type event lines into the
 * NVR process's standard input. WithClient closes the window and stops the process in a finally
 * block, so both are cleaned up even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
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
    /// NVRClient's live view in a run folder: pictures, record types, snapshots and events from the
    /// NVR stand-in (stubs/NvrServer, Live.cs) started on its own ports, layouts and saved views.
    /// </summary>
    public class NVRClientLiveTests
    {
        /// <summary>
        /// Ends in a backslash because file names are appended to it directly.
        /// </summary>
        const string Xml = @"C:\ProgramData\NVR\Web\xml\";
        /// <summary>
        /// The NVRServer port; the other ports are offsets from it: media 37643, SSDP 37644, HTTP
        /// 37645.
        /// </summary>
        const int Port = 37641;
        static readonly string CachedDevices = @"C:\ProgramData\\NVR\Remote\127.0.0.1_" + Port + @"\device.xml";

        /// <summary>
        /// Two cameras: Front (1) recorded all day, Back (2) on events. Also the local server's copy
        /// of the device list, so the client has its cameras without the NVR.
        /// </summary>
        static void NvrFiles()
        {
            new XElement("system", new XElement("VerInfo", "1.0.0"), new XElement("NVRServer", Port), new XElement("MediaServer", Port + 2)).Save(Xml + "system.xml");
            // Saved to the current directory, the run folder, rather than under Xml.
            new XElement("upnp", new XElement("SsdpPort", Port + 3), new XElement("HttpPort", Port + 4)).Save("upnp.xml");
            new XElement("User", new XElement("UserData", new XElement("ID", "root"), new XElement("PW", "admin"))).Save(Xml + "user.xml");
            XElement devices = new XElement("devices",
                new[] { "Front", "Back" }.Select((name, i) => new XElement("device",
                    new XElement("ChNo", i + 1), new XElement("CamName", name), new XElement("CamAddr", "127.0.0.1"), new XElement("CamMacAddress", ""),
                    new XElement("CamPort", 80), new XElement("CamDesc", ""), new XElement("CamManufacture", ""), new XElement("CamModel", ""),
                    new XElement("CamVideoType", ""), new XElement("CamProtocol", ""), new XElement("UserID", ""), new XElement("UserPW", ""))));
            devices.Save(Xml + "device.xml");
            // XElement.Save does not create folders, so the cache folder must exist before the
            // second save.
            Directory.CreateDirectory(@"C:\ProgramData\\NVR\Remote\127.0.0.1_" + Port + @"\");
            devices.Save(CachedDevices);
            // Each channel gets eight day elements, each a 24-character string of its mark ('1'
            // for channel 1, '2' for channel 2). FramesRecordTypesAndSnapshotsReachTheirCamera
            // expects RecordType 1 and 2 and, from PostValue 3, a PostEventValue of 4.
            new XElement("schedules", new[] { '1', '2' }.Select((mark, i) => new XElement("schedule",
                new XElement("ChNo", i + 1), new XElement("CamName", ""),
                new[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Hol" }.Select(d => new XElement(d, new string(mark, 24))),
                new XElement("PreEn", 1), new XElement("PreValue", 1), new XElement("PostEn", 1), new XElement("PostValue", 3)))).Save(Xml + "schedule.xml");
        }

        /// <summary>
        /// Runs body with the client logged in and shown, and its cameras: from the NVR stand-in
        /// when one is started (given to body, whose console takes "event" lines), else from the
        /// cached device list. Both are stopped after.
        /// </summary>
        static void WithClient(bool withNvr, Action<NVRClientMain, Process> body)
        {
            // Left null until started, so the finally block only cleans up what actually exists.
            Process nvr = null;
            NVRClientMain main = null;
            try
            {
                if (withNvr)
                {
                    // The cached list is marked old, so the NVR's copy is seen when it lands.
                    File.SetLastWriteTimeUtc(CachedDevices, new DateTime(2000, 1, 1));
                    // The process gets 1.5 seconds before the client is created and logs in.
                    nvr = StartNvr();
                    Thread.Sleep(1500);
                }
                main = new NVRClientMain();
                Assert.True(main.Login());
                main.Show();
                // Single also asserts that exactly one server is configured.
                NVRClient.Server.Server local = main.serverList.Single();
                if (withNvr)
                {
                    // The NVR's list reloads the cameras and their places; a layout picked before that is lost.
                    Assert.True(WaitFor(() => local.cameras != null && local.cameras.Count == 2 && File.GetLastWriteTimeUtc(CachedDevices).Year > 2000, 10));
                    // The condition never holds, so this call just waits out its full timeout as a
                    // pause.
                    WaitFor(() => false, 1);
                }
                else
                {
                    WaitFor(() => false, 1);
                    // Without the NVR, the device tree is built explicitly from the cached
                    // cameras.
                    main.SetupDeviceTreeUpdate(local);
                }
                // body receives a null process when withNvr is false.
                body(main, nvr);
            }
            finally
            {
                if (main != null)
                    main.Close();
                if (nvr != null)
                    Stop(nvr);
            }
        }

        static LiveOne[] Tiles(Control panel)
        {
            // Only direct children of the panel are searched, not nested controls.
            return panel.Controls.OfType<LiveOne>().ToArray();
        }

        static LiveOne TileOf(NVRClientMain main, int camNo)
        {
            // Single throws unless exactly one tile shows that camera, so call this only when the
            // camera appears in exactly one tile.
            return Tiles(main.displayLive).Single(l => l.camera == main.GetCameraByServerByNo("LocalServer", camNo));
        }

        /// <summary>
        /// The background colour of the picture a tile shows (null while it has none).
        /// </summary>
        static Color? TileColor(LiveOne tile)
        {
            // Locks the tile's own private lock object, so the read is serialized with any tile
            // code that locks it while replacing the bitmap.
            lock (typeof(LiveOne).GetField("pictureLock", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tile))
            {
                Bitmap picture = (Bitmap)typeof(LiveOne).GetField("picture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tile);
                // The pixel at (2,2) stands for the whole uniform picture.
                return picture == null ? (Color?)null : picture.GetPixel(2, 2);
            }
        }

        static int PictureWidth(LiveOne tile)
        {
            // Same locking as TileColor, done through TestKit's Field helper.
            lock (Field<object>(tile, "pictureLock"))
            {
                Bitmap picture = Field<Bitmap>(tile, "picture");
                return picture == null ? 0 : picture.Width;
            }
        }

        static bool Near(Color? c, int r, int g, int b)
        {
            // Every channel must differ by less than 24. For example, (40,70,120) matches
            // (30,60,110) because each difference is 10, while a null colour never matches.
            return c.HasValue && Math.Abs(c.Value.R - r) < 24 && Math.Abs(c.Value.G - g) < 24 && Math.Abs(c.Value.B - b) < 24;
        }

        [Fact]
        public void FramesRecordTypesAndSnapshotsReachTheirCamera()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(true, (main, nvr) =>
                {
                    Camera front = main.GetCameraByServerByNo("LocalServer", 1), back = main.GetCameraByServerByNo("LocalServer", 2);

                    // Video comes zero-based: each tile shows its own camera's picture (Recorder's colours).
                    Assert.True(WaitFor(() => TileColor(TileOf(main, 1)) != null && TileColor(TileOf(main, 2)) != null, 15));
                    Assert.True(Near(TileColor(TileOf(main, 1)), 30, 60, 110));
                    Assert.True(Near(TileColor(TileOf(main, 2)), 30, 100, 50));
                    // The original stream size must be reported as 640x480.
                    Assert.Equal(new[] { 640, 480 }, new[] { front.OrgWidth, front.OrgHeight });

                    // 1205 and 1207 are one-based: record types from the schedule, snapshots C<No>.jpg.
                    Assert.Equal(new[] { 1, 2 }, new[] { front.RecordType, back.RecordType });
                    Assert.Equal(4, front.PostEventValue);
                    // The snapshot for camera 2 is named with a two-digit number.
                    string jpg = @"C:\ProgramData\\NVR\Remote\jpg\C02.jpg";
                    Assert.True(WaitFor(() => File.Exists(jpg), 5));
                    using (Bitmap snapshot = new Bitmap(jpg))
                        Assert.True(Near(snapshot.GetPixel(2, 2), 30, 100, 50));
                });
            }
        }

        [Fact]
        public void AStreamSizeChosenInATileKeepsThePicturesComing()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(true, (main, nvr) =>
                {
                    LiveOne front = TileOf(main, 1);
                    Assert.True(WaitFor(() => PictureWidth(front) > 0, 15));

                    // Auto Video Size off, then another size: 640x480 halved once or twice.
                    Field<ToolStripMenuItem>(front, "miAutoSize").PerformClick();
                    // Chooses a menu index different from the current transcoding type, so the
                    // click always changes the size. If the type is 2, index 1 is chosen;
                    // otherwise index 2.
                    int size = front.nTranscodingType == 2 ? 1 : 2;
                    Field<ToolStripMenuItem[]>(front, "miTranscoding")[size].PerformClick();
                    // Index 1 halves the width to 320 and index 2 quarters it to 160. The size
                    // picked in Front's tile is expected on Back's tile as well.
                    Assert.True(WaitFor(() => PictureWidth(front) == 640 >> size && PictureWidth(TileOf(main, 2)) == 640 >> size, 10));
                    // The tile must still be drawing after the change.
                    Assert.False(front.NoDraw);
                });
            }
        }

        [Fact]
        public void APopUpOfACameraOnNoPanelShowsItUntilClosed()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(true, (main, nvr) =>
                {
                    // One tile, Front's; Back shows only in the pop-up.
                    main.Controls.OfType<ToolStrip>().First().Items.Cast<ToolStripItem>().First(i => i.Text == "Layout").PerformClick();
                    // Takes the most recently opened layout dialog; the using block disposes it
                    // after the one-tile layout is chosen.
                    using (Form layouts = Application.OpenForms.OfType<ViewModeForm>().Last())
                        ((Button)layouts.Controls["btnView1"]).PerformClick();
                    List<int> frames = new List<int>();
                    // Records the zero-based CameraNo of every video packet. The list is locked on
                    // every access because the handler and the test both touch it.
                    main.netCmd.Event_RecvVideoData += (s, e) => { lock (frames) frames.Add(((NetVidEventArgs)e).CameraNo); };

                    main.ShowLiveOneForm(main.GetCameraByServerByNo("LocalServer", 2));
                    LiveOne popup = Field<LiveOne>(main.liveOneForm, "liveOne1");
                    Assert.True(WaitFor(() => TileColor(popup) != null, 10));
                    // The pop-up must show Back's colour.
                    Assert.True(Near(TileColor(popup), 30, 100, 50));

                    // Closed, Back is no longer streamed; Front still is (frames number cameras from 0).
                    main.liveOneForm.Close();
                    // Waits two seconds, clears, then waits two more, so only frames received
                    // after closing has settled are counted.
                    WaitFor(() => false, 2);
                    lock (frames) frames.Clear();
                    WaitFor(() => false, 2);
                    lock (frames)
                    {
                        // 0 is Front and 1 is Back.
                        Assert.Contains(0, frames);
                        Assert.DoesNotContain(1, frames);
                    }
                });
            }
        }

        [Fact]
        public void AnEventTypedOnTheNvrMarksItsCamera()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(true, (main, nvr) =>
                {
                    Camera back = main.GetCameraByServerByNo("LocalServer", 2);
                    // The test waits until Back's schedule data and picture have arrived before
                    // sending the event.
                    Assert.True(WaitFor(() => back.PostEventValue > 0 && TileColor(TileOf(main, 2)) != null, 15));

                    // The 1200 header numbers cameras from zero: "event 2 A" is Back's alarm.
                    nvr.StandardInput.WriteLine("event 2 A");
                    // Front's tile is expected to stay unmarked, with EventType 4 on Back.
                    Assert.True(WaitFor(() => TileOf(main, 2).nEvent > 0, 5));
                    Assert.Equal(0, TileOf(main, 1).nEvent);
                    Assert.Equal(4, back.EventType);
                    // Under the first node, Nodes[1] is the second camera.
                    TreeView tree = (TreeView)typeof(NVRClientMain).GetField("treeServer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                    Assert.Equal("2. Back [Alarm]", tree.Nodes[0].Nodes[1].Text);
                });
            }
        }

        [Fact]
        public void ALayoutShowsItsTiles()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(false, (main, nvr) =>
                {
                    main.Controls.OfType<ToolStrip>().First().Items.Cast<ToolStripItem>().First(i => i.Text == "Layout").PerformClick();
                    // Single asserts that exactly one layout dialog is open.
                    Form layouts = Application.OpenForms.OfType<ViewModeForm>().Single();

                    ((Button)layouts.Controls["btnView4"]).PerformClick();
                    // Orders the visible tiles by their integer Tag, their slot index.
                    LiveOne[] shown = Tiles(main.displayLive).Where(l => l.Visible).OrderBy(l => (int)l.Tag).ToArray();
                    Assert.Equal(new[] { 0, 1, 2, 3 }, shown.Select(l => (int)l.Tag));
                    // Cameras fill the slots in order; slots 2 and 3 have no camera.
                    Assert.Equal(new[] { "Front", "Back", null, null }, shown.Select(l => l.camera == null ? null : l.camera.Name));
                    // The tiles form a 2x2 grid: slots 0 and 1 share a row, and slots 0 and 2
                    // share a column.
                    Assert.Equal(shown[0].Top, shown[1].Top);
                    Assert.Equal(shown[0].Left, shown[2].Left);
                    Assert.True(shown[1].Left > shown[0].Left && shown[2].Top > shown[0].Top);

                    ((Button)layouts.Controls["btnView1"]).PerformClick();
                    shown = Tiles(main.displayLive).Where(l => l.Visible).ToArray();
                    Assert.Equal("Front", shown.Single().camera.Name);
                    // The single tile spans the panel's width less one pixel, and the layout
                    // choice is stored in lastScreen.
                    Assert.Equal(main.displayLive.Width - 1, shown.Single().Width);
                    Assert.Equal(1, main.setup.lastScreen.ViewMode);
                });
            }
        }

        [Fact]
        public void ASavedViewComesBackAndShowsOnTheSecondWindow()
        {
            using (new RunFolder())
            {
                NvrFiles();
                WithClient(false, (main, nvr) =>
                {
                    // UserView (modal) opens with the cameras shown: Back alone, named, saved.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
                    // NewView blocks while the modal editor is open, so the editor is driven from
                    // a Forms timer whose ticks are processed during the modal message loop.
                    timer.Tick += delegate
                    {
                        Form editor = Application.OpenForms.OfType<NVRClient.Live.UserView>().FirstOrDefault();
                        // Ticks that fire before the editor exists do nothing.
                        if (editor == null)
                            return;
                        // Stopped first, so the edit-and-save runs only once.
                        timer.Stop();
                        ((ListBox)editor.Controls.Find("lbSelectedCameras", true)[0]).Items.Remove("LocalServer : Front");
                        editor.Controls.Find("tbViewName", true)[0].Text = "Rear";
                        ((Button)editor.Controls.Find("btnSave", true)[0]).PerformClick();
                    };
                    timer.Start();
                    main.NewView();
                    timer.Dispose();
                    main.ApplyView(0);
                    // Front has no slot (-1) and Back fills slot 0.
                    Assert.Equal(new[] { -1, 0 }, main.GetAllCameras().Select(c => c.DisplayPos));
                });
                // Restarted: the view is read back and still shown.
                WithClient(false, (main, nvr) =>
                {
                    // The second WithClient runs in the same RunFolder, so the view saved above is
                    // read back from disk.
                    NVRClient.Live.View view = main.viewList.Single();
                    // Cameras are stored as server:name:number entries.
                    Assert.Equal(new[] { "Rear", "16", "LocalServer:Back:2" }, new[] { view.Name, view.Mode, view.Cameras });
                    Assert.Equal(new[] { "Back" }, Tiles(main.displayLive).Where(l => l.Visible && l.camera != null).Select(l => l.camera.Name));

                    main.ShowViewOnSecondWindow(0);
                    Assert.Equal(0, main.GetCameraByServerByNo("LocalServer", 2).DisplayPos2nd);
                    // Only bit 1 is set in the value 2.
                    Assert.Equal(2u, main.serverList[0].SecondMask);
                    // The second window's panel shows exactly one tile with a camera, and it is
                    // Back.
                    Assert.Equal("Back", Tiles(main.liveMultiForm.Controls.OfType<DisplayLive>().Single()).Single(l => l.camera != null).camera.Name);
                    main.liveMultiForm.Close();
                });
            }
        }

        [Fact]
        public void AViewWithoutCamerasIsSavedAlsoWhereItsFolderIsMissing()
        {
            using (new RunFolder())
            {
                NVRClient.Live.ViewXml views = new NVRClient.Live.ViewXml();
                // The views folder does not exist yet in a fresh run folder.
                views.Init(Path.Combine("views", "views.xml"));
                views.SaveViewList(new List<NVRClient.Live.View> { new NVRClient.Live.View { Name = "Empty", Mode = "4" } });
                NVRClient.Live.View view = views.LoadViewList().Single();
                // A view with no cameras reads back with an empty Cameras string.
                Assert.Equal(new[] { "Empty", "4", "" }, new[] { view.Name, view.Mode, view.Cameras });
            }
        }

        [Fact]
        public void AStillImageIsBuiltOpaqueFromTheGivenPixels()
        {
            // Built with an empty buffer; only GetBitmapImage is exercised.
            NVRClient.Live.StillImage still = new NVRClient.Live.StillImage(new byte[0], 0, 1, 1, null, 0);
            // Six bytes at width 2 and height 1 give three bytes per pixel. Bytes 10,20,30 become
            // the first pixel's R,G,B and 40,50,60 the second's, with alpha forced to 255.
            using (Bitmap bitmap = still.GetBitmapImage(new byte[] { 10, 20, 30, 40, 50, 60 }, 2, 1))
                Assert.Equal(new[] { Color.FromArgb(255, 10, 20, 30), Color.FromArgb(255, 40, 50, 60) }, new[] { bitmap.GetPixel(0, 0), bitmap.GetPixel(1, 0) });
        }
    }
}
