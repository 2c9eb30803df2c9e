using System.Drawing;
using System.Windows.Forms;

namespace InstantPlay
{
    /// <summary>
    /// A row of GListBox: its text and the index of its picture in the list's ImageList.
    /// </summary>
    public class GListBoxItem
    {
        public string Text { get; set; }
        public int ImageIndex { get; set; }
        public object Tag { get; set; }

        public GListBoxItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// An owner-drawn list whose rows show a picture from ImageList at the left and the row's
    /// text beside it, one line per ';'-separated part ("1.Front;Motion;12:00:05").
    /// </summary>
    public class GListBox : ListBox
    {
        public ImageList ImageList { get; set; }

        public GListBox()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            Rectangle bounds = e.Bounds;
            GListBoxItem item = Items[e.Index] as GListBoxItem;
            string text = item != null ? item.Text : Items[e.Index].ToString();
            int textLeft = bounds.Left + 2;
            if (item != null && ImageList != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
            {
                Size imageSize = ImageList.ImageSize;
                ImageList.Draw(e.Graphics, bounds.Left + 2, bounds.Top + (bounds.Height - imageSize.Height) / 2, item.ImageIndex);
                textLeft += imageSize.Width + 4;
            }
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(text.Replace(';', '\n'), e.Font, brush, new RectangleF(textLeft, bounds.Top + 2, bounds.Right - textLeft, bounds.Height - 4));
            }
        }
    }
}
