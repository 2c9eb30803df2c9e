using System.Runtime.InteropServices;

namespace InstantPlay
{
    /// <summary>
    /// The native reader of the recorder's store (NvrFS.dll). Cameras are named by their number
    /// as ASCII digits ("01"); the char[] overloads pass them zero-terminated. Open returns 1 when
    /// the store is open; the other calls return 0 on success.
    /// Read_Day fills one byte per day of the month (index 0 = day 1), Read_Hour one per hour,
    /// Read_Minute one per minute of that hour; 1 means recorded. Read3 reads the first frame at
    /// or after a time of that day (ymdhms: year, month, day, hour, minute, second), Read_Next2
    /// the frame after the last one read and Read_Prev2 the one before it (iFrameOnly 1: intra
    /// frames only): the frame bytes go to data (*len holds its size on entry
    /// and the frame's size on return) and its 52-byte header to hdr.
    /// </summary>
    public static class NvrFS
    {
        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Open(int nMode);

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Close();

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CameraOpen(byte[] szCamNo);

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Read_Day(byte[] szCamNo, int year, int month, byte[] days);

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Read_Hour(byte[] szCamNo, int year, int month, int day, byte[] hours);

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Read_Minute(byte[] szCamNo, int year, int month, int day, int hour, int dst, byte[] minutes);

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int Read3(byte[] szCamNo, ushort[] ymdhms, int dst, byte[] data, byte[] hdr, int* len);

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int Read_Next2(byte[] szCamNo, byte[] data, byte[] hdr, int* len, int iFrameOnly);

        [DllImport("NvrFS.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int Read_Prev2(byte[] szCamNo, byte[] data, byte[] hdr, int* len, int iFrameOnly);

        public static int CameraOpen(char[] camNo) { return CameraOpen(ToCString(camNo)); }
        public static int Read_Day(char[] camNo, int year, int month, byte[] days) { return Read_Day(ToCString(camNo), year, month, days); }
        public static int Read_Hour(char[] camNo, int year, int month, int day, byte[] hours) { return Read_Hour(ToCString(camNo), year, month, day, hours); }
        public static int Read_Minute(char[] camNo, int year, int month, int day, int hour, int dst, byte[] minutes) { return Read_Minute(ToCString(camNo), year, month, day, hour, dst, minutes); }
        public static unsafe int Read3(char[] camNo, ushort[] ymdhms, int dst, byte[] data, byte[] hdr, int* len) { return Read3(ToCString(camNo), ymdhms, dst, data, hdr, len); }
        public static unsafe int Read_Next2(char[] camNo, byte[] data, byte[] hdr, int* len, int iFrameOnly) { return Read_Next2(ToCString(camNo), data, hdr, len, iFrameOnly); }
        public static unsafe int Read_Prev2(char[] camNo, byte[] data, byte[] hdr, int* len, int iFrameOnly) { return Read_Prev2(ToCString(camNo), data, hdr, len, iFrameOnly); }

        /// <summary>
        /// The camera number as zero-terminated ASCII.
        /// </summary>
        private static byte[] ToCString(char[] s)
        {
            byte[] b = new byte[s.Length + 1];
            for (int i = 0; i < s.Length; i++)
                b[i] = (byte)s[i];
            return b;
        }
    }
}
