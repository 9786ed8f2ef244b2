/*
 * Draws a watermark picture onto a copy of a source bitmap, following settings that turn the
 * watermark on, set its opacity and list where to place it. WatermarkProcess keeps only the path
 * of the watermark file and loads it again on each call, so the file must exist whenever
 * watermarking is enabled. The source bitmap is never drawn on, and the caller owns the returned
 * copy and must dispose it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Watermarker
{
    /// <summary>
    /// Where and how a watermark is drawn
    /// </summary>
    public class CommonSettings
    {
        public enum WatermarkPosition
        {
            BottomCenter,
        }

        public double Opacity { get; set; }

        public List<WatermarkPosition> PositionList { get; set; }
    }

    public class WatermarkSettings
    {
        public bool WatermarkPictureEnable { get; set; }

        public CommonSettings PictureSettings { get; set; }
    }

    /// <summary>
    /// Draws a watermark picture on a copy of a source picture
    /// </summary>
    public class WatermarkProcess
    {
        private readonly string watermarkPicturePath;

        public WatermarkProcess(string watermarkPicturePath)
        {
            this.watermarkPicturePath = watermarkPicturePath;
        }

        public Bitmap MakeImageWatermarkWithSource(Bitmap source, WatermarkSettings settings)
        {
            Bitmap result = new Bitmap(source);
            if (!settings.WatermarkPictureEnable)
            {
                return result;
            }
            using (Image picture = Image.FromFile(watermarkPicturePath))
            using (Graphics graphics = Graphics.FromImage(result))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                // Matrix33 scales the alpha channel, so an opacity of 0.8 blends the picture at
                // 80% over the copy; a new ColorMatrix starts as the identity, so the colours are
                // kept.
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = (float)settings.PictureSettings.Opacity });
                // Each entry draws one more copy, so a position listed twice blends the picture
                // twice at that spot.
                foreach (CommonSettings.WatermarkPosition position in settings.PictureSettings.PositionList)
                {
                    Point point = Point.Empty;
                    switch (position)
                    {
                        case CommonSettings.WatermarkPosition.BottomCenter:
                            // The picture is centred horizontally and sits flush with the bottom
                            // edge: a 20x10 picture on a 100x50 image lands at (40, 40).
                            point = new Point((result.Width - picture.Width) / 2, result.Height - picture.Height);
                            break;
                    }
                    graphics.DrawImage(picture, new Rectangle(point, picture.Size), 0, 0, picture.Width, picture.Height, GraphicsUnit.Pixel, attributes);
                }
            }
            return result;
        }
    }
}
