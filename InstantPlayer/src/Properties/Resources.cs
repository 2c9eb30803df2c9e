namespace InstantPlayer.Properties
{
    using System.Drawing;

    /// <summary>
    /// The program's own images. DeleteHS (the event search's cancel button) has no art here,
    /// so it is a blank 16x16 placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap DeleteHS
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
