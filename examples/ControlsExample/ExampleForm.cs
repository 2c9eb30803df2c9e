/*
 * Builds a single window that shows a graphic button, a toggle button, two panel buttons, a scroll
 * bar and a one-channel time bar, and prints each control's events on the console. The constructor
 * creates each control, gives it faces drawn by MakeImage and subscribes console handlers, then
 * adds all of them to Controls. The time bar is loaded with one day of per-minute states. Its two
 * click events go through PrintMinute, which reads the bar's current minute back and prints it
 * with that minute's state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GraphicControls;
using TimeBarUserControl;

namespace ControlsExample
{
    /// <summary>
    /// One window with the suite's controls; what each raises is printed on the console.
    /// </summary>
    public class ExampleForm : Form
    {
        /// <summary>
        /// The controls are held in fields so that the event handlers and PrintMinute can read
        /// their state after the constructor has returned.
        /// </summary>
        private GraphicButton graphicButton;
        private GraphicToggleButton toggleButton;
        private GraphicMultiButtonPanelButton panelButton1;
        private GraphicMultiButtonPanelButton panelButton2;
        private scrollbar.scroll scroll;
        private TimeBar timeBar;

        public ExampleForm()
        {
            this.Text = "Controls example";
            this.ClientSize = new Size(800, 360);

            graphicButton = new GraphicButton();
            graphicButton.Location = new Point(20, 20);
            graphicButton.Size = new Size(120, 40);
            // MakeImage draws at the size passed in, so the button's Size is set first and the
            // faces match the button exactly.
            graphicButton.NormalImage = MakeImage(graphicButton.Size, Color.SteelBlue);
            graphicButton.OverImage = MakeImage(graphicButton.Size, Color.LightSkyBlue);
            graphicButton.PressedImage = MakeImage(graphicButton.Size, Color.MidnightBlue);
            graphicButton.Text = "Button";
            graphicButton.ForeColor = Color.White;
            graphicButton.Click += delegate { Console.WriteLine("GraphicButton: Click"); };

            toggleButton = new GraphicToggleButton();
            toggleButton.Location = new Point(160, 20);
            toggleButton.Size = new Size(120, 40);
            toggleButton.NormalImage = MakeImage(toggleButton.Size, Color.DarkGray);
            toggleButton.PressedImage = MakeImage(toggleButton.Size, Color.ForestGreen);
            toggleButton.Text = "Toggle";
            // The handler reads Active when Toggled is raised, so it prints whatever value the
            // button holds at that moment.
            toggleButton.Toggled += delegate { Console.WriteLine("GraphicToggleButton: Toggled, Active = " + toggleButton.Active); };

            panelButton1 = MakePanelButton("Panel 1", new Point(300, 20));
            panelButton2 = MakePanelButton("Panel 2", new Point(440, 20));
            // Each button is handed the other, one call in each direction.
            panelButton1.AddPanelButton(panelButton2);
            panelButton2.AddPanelButton(panelButton1);

            scroll = new scrollbar.scroll();
            scroll.Location = new Point(20, 90);
            scroll.setInit(false, 300, 16, 4, 20);
            scroll.setRange(0, 100);
            // The value 50 is set after the range 0..100, so it falls inside the range that is in
            // force when it is set.
            scroll.setValue(50);
            scroll.Scroll += delegate { Console.WriteLine("scroll: Scroll, value = " + scroll.getValue()); };

            // One channel for one day: the state array holds one flag byte per minute, 1 for
            // recorded and 64 for motion; the rest of the day is empty.
            timeBar = new TimeBar();
            timeBar.Location = new Point(20, 150);
            timeBar.Size = new Size(760, 120);
            timeBar.setModeOneChannel();
            // 1440 is 24 × 60, one entry per minute of the day, and the index is the minute of the
            // day. For example, index 600 is 10:00.
            byte[] states = new byte[1440];
            // This loop covers minutes 360 to 1079, that is 06:00 to 17:59.
            for (int minute = 6 * 60; minute < 18 * 60; minute++)
            {
                states[minute] = 1;
            }
            // Minutes 540 to 569 (09:00–09:29) are overwritten with 64 and not combined with the
            // earlier 1, so each of them holds 64.
            for (int minute = 9 * 60; minute < 9 * 60 + 30; minute++)
            {
                states[minute] = 64;
            }
            // Minutes 840 to 884 (14:00–14:44) get 64 in the same way.
            for (int minute = 14 * 60; minute < 14 * 60 + 45; minute++)
            {
                states[minute] = 64;
            }
            timeBar.initChannel(0, "Camera 1", true, states);
            // Minute 600 is 10:00, which is inside the 1-valued span and outside both 64-valued
            // spans.
            timeBar.setTimeIndex(10 * 60);
            // Both handlers ignore the event arguments and read the bar's current time index
            // instead.
            timeBar.Event_panelCursorMouseClick += delegate { PrintMinute("Event_panelCursorMouseClick"); };
            timeBar.Event_panelAxisMouseClick += delegate { PrintMinute("Event_panelAxisMouseClick"); };

            this.Controls.Add(graphicButton);
            this.Controls.Add(toggleButton);
            this.Controls.Add(panelButton1);
            this.Controls.Add(panelButton2);
            this.Controls.Add(scroll);
            this.Controls.Add(timeBar);
        }

        private void PrintMinute(string name)
        {
            uint minute = timeBar.getTimeIndex();
            // Hours and minutes come from integer division and remainder. For example, minute 615
            // gives 615 / 60 = 10 and 615 % 60 = 15, which "00" formatting prints as 10:15.
            Console.WriteLine("TimeBar: {0}, minute {1} ({2:00}:{3:00}), state {4}", name, minute, minute / 60, minute % 60, timeBar.getCameraEvent(0, (int)minute));
        }

        private GraphicMultiButtonPanelButton MakePanelButton(string text, Point location)
        {
            GraphicMultiButtonPanelButton button = new GraphicMultiButtonPanelButton();
            button.Location = location;
            button.Size = new Size(120, 40);
            button.NormalImage = MakeImage(button.Size, Color.DarkGray);
            button.PressedImage = MakeImage(button.Size, Color.DarkOrange);
            button.Text = text;
            // The lambda captures this call's text and button, so each panel button prints its own
            // label and its own Active value.
            button.Toggled += delegate { Console.WriteLine(text + ": Toggled, Active = " + button.Active); };
            return button;
        }

        /// <summary>
        /// A button face drawn in code: a filled rectangle with a dark border.
        /// </summary>
        private static Image MakeImage(Size size, Color color)
        {
            // The Bitmap is returned undisposed, while the Graphics and the brush are disposed as
            // soon as drawing ends.
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, 0, 0, size.Width, size.Height);
                // The outline is drawn one pixel short in each direction, because DrawRectangle
                // covers x to x + width. For a 120×40 face, the right and bottom edges land on
                // pixels 119 and 39, inside the bitmap.
                g.DrawRectangle(Pens.Black, 0, 0, size.Width - 1, size.Height - 1);
            }
            return bitmap;
        }
    }
}
