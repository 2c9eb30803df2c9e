using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace InstantPlay
{
    /// <summary>
    /// Writes SearchOne's AVI export: a Motion-JPEG AVI file in its plainest form, one video
    /// stream whose frames are the recorded JPEG frames as they are.
    ///   RIFF 'AVI ' { LIST 'hdrl' { avih, LIST 'strl' { strh, strf } }, LIST 'movi' { '00dc'... }, idx1 }
    /// The headers (224 bytes) are written first with no frames and again by Close with the
    /// frame count and sizes; idx1 offsets count from the 'movi' tag.
    /// </summary>
    public class AviWriter
    {
        const int MOVI_TAG = 220;
        const int AVIF_HASINDEX = 0x10;
        const int AVIIF_KEYFRAME = 0x10;

        BinaryWriter bw;
        int frameRate;
        int width;
        int height;
        int maxFrameSize;
        List<int> offsets = new List<int>();
        List<int> sizes = new List<int>();

        public string FileName { get; private set; }
        public int Frames { get { return offsets.Count; } }

        public AviWriter(string fileName, int frameRate, int width, int height)
        {
            FileName = fileName;
            this.frameRate = Math.Max(1, frameRate);
            this.width = width;
            this.height = height;
            bw = new BinaryWriter(File.Create(fileName));
            WriteHeaders(MOVI_TAG + 4);
        }

        public void AddFrame(byte[] jpeg, int len)
        {
            offsets.Add((int)bw.BaseStream.Position - MOVI_TAG);
            sizes.Add(len);
            maxFrameSize = Math.Max(maxFrameSize, len);
            bw.Write(FourCC("00dc"));
            bw.Write(len);
            bw.Write(jpeg, 0, len);
            if (len % 2 == 1)
                bw.Write((byte)0);
        }

        public void Close()
        {
            long moviEnd = bw.BaseStream.Position;
            bw.Write(FourCC("idx1"));
            bw.Write(offsets.Count * 16);
            for (int i = 0; i < offsets.Count; i++)
            {
                bw.Write(FourCC("00dc"));
                bw.Write(AVIIF_KEYFRAME);
                bw.Write(offsets[i]);
                bw.Write(sizes[i]);
            }
            long fileEnd = bw.BaseStream.Position;
            bw.BaseStream.Position = 0;
            bw.Write(FourCC("RIFF"));
            bw.Write((int)(fileEnd - 8));
            bw.BaseStream.Position = 8;
            WriteHeaders(moviEnd);
            bw.Close();
        }

        /// <summary>
        /// The headers up to the 'movi' tag, from byte 8 (byte 0 on the first call).
        /// </summary>
        void WriteHeaders(long moviEnd)
        {
            int frames = offsets.Count;
            if (bw.BaseStream.Position == 0)
            {
                bw.Write(FourCC("RIFF"));
                bw.Write(0);
            }
            bw.Write(FourCC("AVI "));
            bw.Write(FourCC("LIST"));
            bw.Write(192);
            bw.Write(FourCC("hdrl"));

            bw.Write(FourCC("avih"));
            bw.Write(56);
            bw.Write(1000000 / frameRate);          // dwMicroSecPerFrame
            bw.Write(maxFrameSize * frameRate);     // dwMaxBytesPerSec
            bw.Write(0);                            // dwPaddingGranularity
            bw.Write(AVIF_HASINDEX);                // dwFlags
            bw.Write(frames);                       // dwTotalFrames
            bw.Write(0);                            // dwInitialFrames
            bw.Write(1);                            // dwStreams
            bw.Write(maxFrameSize + 8);             // dwSuggestedBufferSize
            bw.Write(width);
            bw.Write(height);
            bw.Write(new byte[16]);                 // dwReserved

            bw.Write(FourCC("LIST"));
            bw.Write(116);
            bw.Write(FourCC("strl"));

            bw.Write(FourCC("strh"));
            bw.Write(56);
            bw.Write(FourCC("vids"));
            bw.Write(FourCC("MJPG"));
            bw.Write(0);                            // dwFlags
            bw.Write((short)0);                     // wPriority
            bw.Write((short)0);                     // wLanguage
            bw.Write(0);                            // dwInitialFrames
            bw.Write(1);                            // dwScale
            bw.Write(frameRate);                    // dwRate
            bw.Write(0);                            // dwStart
            bw.Write(frames);                       // dwLength
            bw.Write(maxFrameSize + 8);             // dwSuggestedBufferSize
            bw.Write(-1);                           // dwQuality
            bw.Write(0);                            // dwSampleSize
            bw.Write((short)0);                     // rcFrame
            bw.Write((short)0);
            bw.Write((short)width);
            bw.Write((short)height);

            bw.Write(FourCC("strf"));
            bw.Write(40);
            bw.Write(40);                           // BITMAPINFOHEADER.biSize
            bw.Write(width);
            bw.Write(height);
            bw.Write((short)1);                     // biPlanes
            bw.Write((short)24);                    // biBitCount
            bw.Write(FourCC("MJPG"));               // biCompression
            bw.Write(width * height * 3);           // biSizeImage
            bw.Write(new byte[16]);

            bw.Write(FourCC("LIST"));
            bw.Write((int)(moviEnd - MOVI_TAG));
            bw.Write(FourCC("movi"));
        }

        static byte[] FourCC(string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }
    }
}
