/*
 * Keeps a private copy of one frame with its size, format, camera and mode, and turns packed
 * three-byte pixel data into a Bitmap.
 */
namespace NVRClient.Live {
    using System.Drawing;

    public class StillImage {
        public byte[] orgBuff;
        public byte[] rgbBuff;
        public byte[] tempBuff;
        private int width;
        private int height;
        private int formatType;
        private Camera camera;
        private int saveMode;
        
        public StillImage(byte[] org, int formatType, int w, int h, Camera cam, int mode) {
            this.formatType = formatType;
            // Cloned so later writes to the caller's array do not change this stored frame.
            this.orgBuff = (byte[])org.Clone();

            this.width = w;
            this.height = h;
            this.camera = cam;
            this.saveMode = mode;

            // Sized at three bytes per pixel, so a 640x480 frame gets 921,600 bytes.
            if(this.rgbBuff == null)
                this.rgbBuff = new byte[width * height * 3];
            
            if (this.tempBuff == null)
                this.tempBuff = new byte[width * height * 3];
        }

        public void DoWork() {
            
        }

        /// <summary>
        /// Reads the buffer row by row, taking each three bytes as red, green, blue; rgb needs at
        /// least width*height*3 bytes, and pixel (2,1) at width 4 starts at index 18.
        /// </summary>
        public Bitmap GetBitmapImage(byte[] rgb, int width, int height) {
            Bitmap bitmap = new Bitmap(width, height);

            int idx = 0;
            for (int h = 0; h < bitmap.Height; h++) {
                for (int w = 0; w < bitmap.Width; w++) {
                    bitmap.SetPixel(w, h, Color.FromArgb(rgb[idx], rgb[idx+1], rgb[idx+2]));
                    idx += 3;
                }
            }

            return bitmap;
        }
    }
}
