using System.Runtime.InteropServices;

namespace InstantPlay
{
    /// <summary>
    /// The native sound output (AUDIO.dll): opened with the PCM format, closed at exit.
    /// </summary>
    public static class AUDIO
    {
        [DllImport("AUDIO.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitAudio(int channels, int sampleRate, int bitsPerSample);

        [DllImport("AUDIO.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int FreeAudio();
    }
}
