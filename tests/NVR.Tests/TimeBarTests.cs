/*
 * Tests the TimeBar control through its public setters and getters, through private panels and
 * handlers reached by reflection, and through mouse events raised on those panels. OneChannel
 * builds the one-channel layout with one state byte for each minute of the day. Names paints the
 * name panel of a multi-channel bar into a bitmap, so two bars can be compared pixel by pixel. The
 * tests cover stored states, the time index, zoom limits, axis clicks, the scroll window, and name
 * rows when a channel is off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TimeBarUserControl;
using Xunit;

namespace NVR.Tests
{
    public class TimeBarTests
    {
        // One channel, as the player shows it: the axis is 760 - 10 - 10 = 740 px wide.
        private static TimeBar OneChannel()
        {
            TimeBar bar = new TimeBar();
            bar.Size = new Size(760, 120);
            bar.setModeOneChannel();
            // There are 1440 entries, one per minute of the day; minutes 600 and 601 get nonzero
            // states to read back.
            byte[] states = new byte[1440];
            states[600] = 1;
            states[601] = 64;
            bar.initChannel(0, "Camera 1", true, states);
            return bar;
        }

        [Fact]
        public void OneChannelReportsTheStatesItWasGiven()
        {
            TimeBar bar = OneChannel();
            Assert.Equal(1, bar.getCameraEvent(0, 600));
            Assert.Equal(64, bar.getCameraEvent(0, 601));
            Assert.Equal(0, bar.getCameraEvent(0, 602));
            // Channel 1 was never set up in the one-channel layout, and the bar answers -1 for it.
            Assert.Equal(-1, bar.getCameraEvent(1, 600));
        }

        [Fact]
        public void SetTimeIndexRoundTripsWithinTheDay()
        {
            TimeBar bar = OneChannel();
            bar.setTimeIndex(605);
            Assert.Equal(605u, bar.getTimeIndex());
            // Past the last minute of the day, the index is held at 1439.
            bar.setTimeIndex(5000);
            Assert.Equal(1439u, bar.getTimeIndex());
        }

        [Fact]
        public void RangeStaysWithinOneTo24Hours()
        {
            // finalPageNum is 24 / the hours shown.
            TimeBar bar = OneChannel();
            bar.setDispRange(24);
            // At 24 hours, rangeControl(true) cannot widen the view, so it stays one page; false
            // halves the view to 12 hours, which is two pages.
            bar.rangeControl(true);
            Assert.Equal(1, bar.finalPageNum);
            bar.rangeControl(false);
            Assert.Equal(2, bar.finalPageNum);
            bar.setDispRange(1);
            // At 1 hour, false cannot narrow the view further, so 24 pages remain.
            bar.rangeControl(false);
            Assert.Equal(24, bar.finalPageNum);
        }

        [Fact]
        public void AxisClickRaisesTheMinuteUnderTheMouseAlsoAfterAFailingHandler()
        {
            TimeBar bar = OneChannel();
            bar.setDispRange(24);
            Control axis = (Control)typeof(TimeBar).GetField("panelAxis", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar);
            List<uint> minutes = new List<uint>();
            // The first call throws and the test catches nothing, so the bar must contain that
            // failure for the second click to be recorded.
            bar.Event_panelAxisMouseClick += delegate
            {
                minutes.Add(bar.getTimeIndex());
                if (minutes.Count == 1)
                {
                    throw new InvalidOperationException("subscriber fails");
                }
            };

            Input.Raise(axis, "OnMouseClick", Input.At(370, 30));
            Input.Raise(axis, "OnMouseClick", Input.At(185, 30));

            // 24 hours over 740 px: pixel 370 is 12:00 and pixel 185 is 06:00.
            Assert.Equal(new uint[] { 720, 360 }, minutes);
        }

        [Fact]
        public void WindowFollowsTheScrollBarAsItScrolls()
        {
            TimeBar bar = OneChannel();
            Control bottom = TestKit.Field<Control>(bar, "panelBottom");
            using (Bitmap b = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(b))
            {
                // Painting gives the scroll bar its size and range (12 hours: 0..720, steps of 20).
                TestKit.Call(bar, "panelBottom_Paint", bottom, new PaintEventArgs(g, Rectangle.Empty));
            }
            HScrollBar scroller = TestKit.Field<HScrollBar>(bar, "hScroller");
            List<string> seen = new List<string>();
            // Each entry records the scroll type, the event's new value, and the bar's private
            // window start at the moment the handler runs.
            scroller.Scroll += (s, e) => seen.Add(e.Type + " " + e.NewValue + " " + TestKit.Field<uint>(bar, "timeDataDispIndex"));

            Input.Raise(scroller, "OnMouseDown", Input.At(600, 10));   // on the track right of the thumb
            Input.Raise(scroller, "OnMouseUp", Input.At(600, 10));

            // The window's first minute is the event's value already while Scroll is raised (the
            // scroll bar takes it as Value only afterwards).
            Assert.Equal(new[] { "LargeIncrement 20 20", "EndScroll 20 20" }, seen);
        }

        // Multi-channel: paints the name panel into a bitmap.
        private static Bitmap Names(TimeBar bar)
        {
            Bitmap b = new Bitmap(100, 180);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                TestKit.Call(bar, "panelName_Paint", TestKit.Field<Control>(bar, "panelName"), new PaintEventArgs(g, new Rectangle(0, 0, 100, 180)));
            }
            return b;
        }

        [Fact]
        public void NameRowsShowAndTipTheirOwnChannelWhenAnEarlierOneIsOff()
        {
            // Channel 0, off, has a name too long for the row; channel 1 takes the first row.
            TimeBar bar = new TimeBar { Size = new Size(760, 200) };
            // Channel 0's name is too long for its row, so if its text leaked into the first row,
            // the pixel comparison or the tooltip check would fail.
            bar.setCameraName(0, "A camera name far too long for the name column");
            bar.setChannelOnOff(0, false);
            bar.setCameraName(1, "Lobby");
            // The same rows, with "Lobby" as channel 0.
            TimeBar same = new TimeBar { Size = new Size(760, 200) };
            same.setCameraName(0, "Lobby");
            same.setChannelOnOff(1, false);

            Bitmap drawn = Names(bar), expected = Names(same);
            // Every pixel of the two panels must match, so the channel that is off takes no row
            // and channel 1 is drawn in the first row.
            for (int x = 0; x < drawn.Width; x++)
            {
                for (int y = 0; y < drawn.Height; y++)
                {
                    Assert.True(drawn.GetPixel(x, y) == expected.GetPixel(x, y), "name panel differs at " + x + "," + y);
                }
            }

            Control names = TestKit.Field<Control>(bar, "panelName");
            // A point in the first row must give the tooltip of the channel drawn there, not that
            // of channel 0.
            Input.Raise(names, "OnMouseMove", Input.At(10, 25));
            Assert.Equal("Lobby", TestKit.Field<ToolTip>(bar, "toolTip2").GetToolTip(names));
        }
    }
}
