using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GraphicControls;
using Xunit;

namespace NVR.Tests
{
    /// <summary>
    /// Raises a control's own input events (OnMouseEnter, OnMouseDown, ...) as Windows Forms does
    /// for real mouse input.
    /// </summary>
    internal static class Input
    {
        public static void Raise(Control control, string method, EventArgs e)
        {
            // The parameter type picks the overload: MouseEventArgs for the mouse button events,
            // EventArgs for enter and leave. If no method matches, GetMethod returns null and
            // Invoke throws.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e is MouseEventArgs ? typeof(MouseEventArgs) : typeof(EventArgs) }, null)
                .Invoke(control, new object[] { e });
        }

        public static MouseEventArgs At(int x, int y)
        {
            // Left button, one click, no wheel delta.
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }
    }

    public class GraphicControlsTests
    {
        private static Image Face()
        {
            // Each call makes a new bitmap, so Assert.Same can tell which of the four faces is
            // shown.
            return new Bitmap(10, 10);
        }

        [Fact]
        public void ButtonStateAndImageFollowMouseAndEnabled()
        {
            Image normal = Face(), over = Face(), pressed = Face(), disabled = Face();
            GraphicButton b = new GraphicButton { NormalImage = normal, OverImage = over, PressedImage = pressed, DisabledImage = disabled, Size = new Size(40, 20) };

            Input.Raise(b, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(eButtonState.Over, b.ButtonState);
            Assert.Same(over, b.Image);
            Input.Raise(b, "OnMouseDown", Input.At(5, 5));
            Assert.Equal(eButtonState.Pressed, b.ButtonState);
            Assert.Same(pressed, b.Image);
            Input.Raise(b, "OnMouseUp", Input.At(5, 5));
            Assert.Equal(eButtonState.Normal, b.ButtonState);
            Assert.Same(normal, b.Image);

            // Disabled overrides the mouse state, and enabling again returns to Normal.
            b.Enabled = false;
            Assert.Equal(eButtonState.Disabled, b.ButtonState);
            Assert.Same(disabled, b.Image);
            b.Enabled = true;
            Assert.Equal(eButtonState.Normal, b.ButtonState);
            Assert.Same(normal, b.Image);
        }

        [Fact]
        public void ToggleRaisesToggledAndShowsItsActiveImage()
        {
            Image pressed = Face();
            GraphicToggleButton t = new GraphicToggleButton { NormalImage = Face(), PressedImage = pressed, Size = new Size(40, 20) };
            int toggled = 0;
            t.Toggled += delegate { toggled++; };

            // A mouse-up alone flips Active and raises Toggled once, with no mouse-down first.
            Input.Raise(t, "OnMouseUp", Input.At(5, 5));
            Assert.True(t.Active);
            Assert.Equal(1, toggled);
            Assert.Equal(eButtonState.Pressed, t.ButtonState);
            Assert.Same(pressed, t.Image);

            Input.Raise(t, "OnMouseUp", Input.At(5, 5));
            Assert.False(t.Active);
            Assert.Equal(2, toggled);
            Assert.Equal(eButtonState.Normal, t.ButtonState);
        }

        [Fact]
        public void PanelButtonMadeActiveClearsTheOthers()
        {
            GraphicMultiButtonPanelButton[] group = new GraphicMultiButtonPanelButton[3];
            for (int i = 0; i < group.Length; i++)
            {
                group[i] = new GraphicMultiButtonPanelButton { NormalImage = Face(), PressedImage = Face() };
            }
            // Every button gets the whole group, itself included, so any one of them can clear the
            // others.
            foreach (GraphicMultiButtonPanelButton b in group)
            {
                b.AddPanelButtons(group);
            }

            group[0].Active = true;
            // Making 2 active must clear 0, which was made active before it.
            group[2].Active = true;

            Assert.False(group[0].Active);
            Assert.False(group[1].Active);
            Assert.True(group[2].Active);
        }

        [Fact]
        public void EchoPairMirrorsStateAndEnabled()
        {
            GraphicButton a = new GraphicButton { NormalImage = Face(), OverImage = Face() };
            GraphicButton b = new GraphicButton { NormalImage = Face(), OverImage = Face() };
            GraphicButtonBase.EnableEchoButtonPair(a, b);

            Input.Raise(a, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(eButtonState.Over, b.ButtonState);
            Input.Raise(a, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(eButtonState.Normal, b.ButtonState);
            a.Enabled = false;
            Assert.False(b.Enabled);

            // Once unpaired, b keeps the disabled state it echoed earlier and no longer follows a.
            GraphicButtonBase.DisableEchoButtonPair(a, b);
            a.Enabled = true;
            Assert.False(b.Enabled);
        }
    }
}
