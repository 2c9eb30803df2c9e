/*
 * Tests the scroll control from the scrollbar namespace: setting values, placing the thumb, clicks
 * on the track and drags of the thumb. Every test uses the horizontal bar built by Make. The thumb
 * is read by reflection from the private panelCursor field, and mouse events are raised straight
 * on the control or its thumb.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace NVR.Tests
{
    public class ScrollbarTests
    {
        // Horizontal, 100 px long and 8 deep: the line runs from x 10 to 90 (80 px).
        private static scrollbar.scroll Make(int min, int max, int value)
        {
            scrollbar.scroll s = new scrollbar.scroll();
            s.setInit(false, 100, 8, 2, 20);
            s.setRange(min, max);
            s.setValue(value);
            return s;
        }

        private static Control Thumb(scrollbar.scroll s)
        {
            return (Control)typeof(scrollbar.scroll).GetField("panelCursor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
        }

        [Fact]
        public void SetValueKeepsTheValueInTheRangeAndPlacesTheThumb()
        {
            scrollbar.scroll s = Make(-10, 10, -5);
            Assert.Equal(-5, s.getValue());
            // From -10 to 10 over 80 px is 4 px a step; -5 is 5 steps past the minimum, at x 30,
            // and the thumb's left edge sits 10 px before that.
            Assert.Equal(10 + 5 * 4 - 10, Thumb(s).Left);

            s.setValue(0);
            Assert.Equal(10 + 10 * 4 - 10, Thumb(s).Left);
            // Both out-of-range values are ignored, so the value stays at 0 from the previous
            // call.
            s.setValue(11);
            s.setValue(-11);
            Assert.Equal(0, s.getValue());
        }

        [Fact]
        public void ClickStepsTowardTheClickAndRaisesScroll()
        {
            scrollbar.scroll s = Make(10, 50, 20);
            int scrolled = 0;
            s.Scroll += delegate { scrolled++; };

            // From 10 to 50 over 80 px is 2 px a step, which puts 20 at x 30; a click at 80 lies
            // to its right and steps up by one, and a click at 12 steps down by one.
            Input.Raise(s, "OnMouseDown", Input.At(80, 4));
            Assert.Equal(21, s.getValue());
            Input.Raise(s, "OnMouseDown", Input.At(12, 4));
            Assert.Equal(20, s.getValue());
            Assert.Equal(2, scrolled);

            s.setValue(50);
            // At the maximum, a click to the right changes nothing and raises no Scroll.
            Input.Raise(s, "OnMouseDown", Input.At(85, 4));
            Assert.Equal(50, s.getValue());
            Assert.Equal(2, scrolled);
        }

        [Fact]
        public void DragKeepsTheValueInTheRange()
        {
            // 0..200 on 80 px: 0.4 px a step, the thumb centre at the line end for 200.
            scrollbar.scroll s = Make(0, 200, 200);
            int scrolled = 0;
            s.Scroll += delegate { scrolled++; };
            Control thumb = Thumb(s);

            Input.Raise(thumb, "OnMouseDown", Input.At(10, 3));
            Input.Raise(thumb, "OnMouseMove", Input.At(10, 3));
            Assert.Equal(200, s.getValue());
            Assert.Equal(0, scrolled);

            // Moving 5 px to the left lowers the value by one step and raises Scroll once.
            Input.Raise(thumb, "OnMouseMove", Input.At(5, 3));
            Assert.Equal(199, s.getValue());
            Assert.Equal(1, scrolled);
            Input.Raise(thumb, "OnMouseUp", Input.At(5, 3));
        }
    }
}
