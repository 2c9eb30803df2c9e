using System;

namespace InstantPlay
{
    /// <summary>
    /// A moment the user marked: which camera (number and name at the time), when, and a comment.
    /// Index numbers the bookmarks in the order they were made.
    /// </summary>
    public class BookMark
    {
        public int Index { get; set; }
        public int CameraNo { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public DateTime tmBookMark { get; set; }

        public BookMark(int index, int cameraNo, string name, DateTime time)
        {
            Index = index;
            CameraNo = cameraNo;
            Name = name;
            tmBookMark = time;
        }
    }
}
