using System;
using System.Collections;
using System.Windows.Forms;

namespace InstantPlay
{
    /// <summary>
    /// Orders list rows by one column, "asc" or "desc". Columns whose texts are both dates
    /// (the bookmark time) compare as dates, others as text.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private int col;
        private string order;

        public ListViewItemComparer(int column, string order)
        {
            this.col = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            string a = ((ListViewItem)x).SubItems[col].Text;
            string b = ((ListViewItem)y).SubItems[col].Text;
            int result;
            DateTime da, db;
            if (DateTime.TryParse(a, out da) && DateTime.TryParse(b, out db))
                result = DateTime.Compare(da, db);
            else
                result = String.Compare(a, b, StringComparison.CurrentCulture);
            return order == "desc" ? -result : result;
        }
    }
}
