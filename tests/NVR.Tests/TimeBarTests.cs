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
            Assert.Equal(-1, bar.getCameraEvent(1, 600));
        }

        [Fact]
        public void SetTimeIndexRoundTripsWithinTheDay()
        {
            TimeBar bar = OneChannel();
            bar.setTimeIndex(605);
            Assert.Equal(605u, bar.getTimeIndex());
            bar.setTimeIndex(5000);
            Assert.Equal(1439u, bar.getTimeIndex());
        }

        [Fact]
        public void RangeStaysWithinOneTo24Hours()
        {
            // finalPageNum is 24 / the hours shown.
            TimeBar bar = OneChannel();
            bar.setDispRange(24);
            bar.rangeControl(true);
            Assert.Equal(1, bar.finalPageNum);
            bar.rangeControl(false);
            Assert.Equal(2, bar.finalPageNum);
            bar.setDispRange(1);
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
    }
}
