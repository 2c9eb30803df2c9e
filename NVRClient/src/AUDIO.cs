using System.Runtime.InteropServices;

namespace NVRClient
{
    /// <summary>
    /// AUDIO.dll: sound output of the focused camera (PCM 8 kHz, mono, 16 bit). The main window
    /// opens it at start and frees it at the end.
    /// </summary>
    public static unsafe class AUDIO
    {
        [DllImport("AUDIO.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitAudio(int channels, int sampleRate, int bitsPerSample);

        [DllImport("AUDIO.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Play(byte* data, int size);

        [DllImport("AUDIO.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int FreeAudio();
    }
}
