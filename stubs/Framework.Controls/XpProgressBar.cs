// Stand-in for Framework.Controls.XpProgressBar (a published XP-style progress bar control, not
// served here): a bar of steps filled from PositionMin to Position, with a gradient from the
// border colour to the centre colour and the control's Text drawn over it.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Framework.Controls
{
    public class XpProgressBar : Control
    {
        Color colorBackGround = Color.White;
        Color colorBarBorder = Color.FromArgb(170, 240, 170);
        Color colorBarCenter = Color.FromArgb(10, 150, 10);
        Color colorText = Color.Black;
        int position;
        int positionMin;
        int positionMax = 100;
        byte steepDistance = 2;
        byte steepWidth = 6;

        public XpProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color ColorBackGround { get { return colorBackGround; } set { colorBackGround = value; Invalidate(); } }
        public Color ColorBarBorder { get { return colorBarBorder; } set { colorBarBorder = value; Invalidate(); } }
        public Color ColorBarCenter { get { return colorBarCenter; } set { colorBarCenter = value; Invalidate(); } }
        public Color ColorText { get { return colorText; } set { colorText = value; Invalidate(); } }
        public byte SteepDistance { get { return steepDistance; } set { steepDistance = value; Invalidate(); } }
        public byte SteepWidth { get { return steepWidth; } set { steepWidth = Math.Max((byte)1, value); Invalidate(); } }
        public int PositionMin { get { return positionMin; } set { positionMin = value; Invalidate(); } }
        public int PositionMax { get { return positionMax; } set { positionMax = value; Invalidate(); } }

        /// <summary>Clamped to PositionMin..PositionMax.</summary>
        public int Position
        {
            get { return position; }
            set { position = Math.Max(positionMin, Math.Min(positionMax, value)); Invalidate(); }
        }

        public override string Text { get { return base.Text; } set { base.Text = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            using (Brush bg = new SolidBrush(colorBackGround))
                g.FillRectangle(bg, r);
            using (Pen border = new Pen(colorBarBorder))
                g.DrawRectangle(border, r);

            int range = positionMax - positionMin;
            int filled = range <= 0 ? 0 : (int)((long)(Width - 4) * (position - positionMin) / range);
            if (filled > 0 && Height > 4)
            {
                Rectangle bar = new Rectangle(2, 2, filled, Height - 4);
                using (LinearGradientBrush lg = new LinearGradientBrush(bar, colorBarBorder, colorBarCenter, LinearGradientMode.Vertical))
                {
                    ColorBlend blend = new ColorBlend();
                    blend.Colors = new Color[] { colorBarBorder, colorBarCenter, colorBarBorder };
                    blend.Positions = new float[] { 0f, 0.5f, 1f };
                    lg.InterpolationColors = blend;
                    for (int x = 2; x < 2 + filled; x += steepWidth + steepDistance)
                        g.FillRectangle(lg, x, 2, Math.Min(steepWidth, 2 + filled - x), Height - 4);
                }
            }

            TextRenderer.DrawText(g, Text, Font, r, colorText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
