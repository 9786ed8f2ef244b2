/*
 * Converts between WPF BitmapSource images and GDI+ bitmaps by passing them through an in-memory
 * PNG, which keeps the alpha channel in both directions.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace ImageColorizer_Win.Helper
{
    public static class AppHelper
    {
        /// <summary>
        /// Suffix of saved pictures
        /// </summary>
        public const string SAVE_IMAGE_FORMAT = ".jpg";

        public static System.Drawing.Bitmap BitmapSourceToBitmap(BitmapSource bitmapSource)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                encoder.Save(stream);
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream))
                {
                    // A Bitmap built from a stream needs that stream kept open, so a copy is
                    // returned that does not depend on the stream disposed here.
                    return new System.Drawing.Bitmap(bitmap);
                }
            }
        }

        public static BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes the image read all its pixels during EndInit, so it stays usable
                // after the stream is disposed on return.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
        }
    }
}
