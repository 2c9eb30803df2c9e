/*
 * Event data carrying a camera with a byte buffer and size.
 */
using System;

namespace NVRSearch
{
    internal class FSEventArgs : EventArgs
    {
        public Camera Camera;
        public int Size = 0;
        /// <summary>
        /// Stays null, with Size zero, unless the sender sets them.
        /// </summary>
        public byte[] Buffer = null;
    };
}
