// Stand-in for AdvancedDataGridView.TreeGridColumn (the tree grid column of a published
// TreeGridView control, not served here). The client only creates it and sets the image drawn
// before each node; it is a text column that keeps that image.
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public Image DefaultNodeImage { get; set; }

        public override object Clone()
        {
            TreeGridColumn c = (TreeGridColumn)base.Clone();
            c.DefaultNodeImage = DefaultNodeImage;
            return c;
        }
    }
}
