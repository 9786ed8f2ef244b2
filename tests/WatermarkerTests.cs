/*
 * Checks WatermarkProcess by saving a 20x10 white picture to a temporary PNG and stamping it at
 * the bottom centre of a 100x50 black bitmap at opacity 0.8. Pixel reads then find where white was
 * blended in, and confirm that the source bitmap and the disabled case stay black.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Watermarker;
using Xunit;

namespace Tests
{
    public class WatermarkerTests
    {
        private static Bitmap Watermark(bool enable, Bitmap source)
        {
            // The enable flag is part of the file name, so the two cases write separate files.
            string path = Path.Combine(Path.GetTempPath(), "watermark-test-" + enable + ".png");
            using (Bitmap picture = Plain(20, 10, Color.White))
            {
                picture.Save(path);
            }
            return new WatermarkProcess(path).MakeImageWatermarkWithSource(source, new WatermarkSettings
            {
                WatermarkPictureEnable = enable,
                PictureSettings = new CommonSettings
                {
                    Opacity = 0.8,
                    PositionList = new List<CommonSettings.WatermarkPosition> { CommonSettings.WatermarkPosition.BottomCenter }
                }
            });
        }

        private static Bitmap Plain(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(color);
            }
            return bitmap;
        }

        [Fact]
        public void DrawsThePictureAtTheBottomCentreAtTheOpacity()
        {
            Bitmap source = Plain(100, 50, Color.Black);
            Bitmap result = Watermark(true, source);

            // 0.8 white over black
            Assert.InRange(result.GetPixel(40, 40).R, 200, 208);
            // A 20x10 picture centred on a 100x50 image covers x 40 to 59 and y 40 to 49, so this
            // pixel and the one above are opposite corners of the blend: 0.8 of 255 is 204.
            Assert.InRange(result.GetPixel(59, 49).R, 200, 208);
            // Pixels just outside that box, to the left, the right and above, stay black, and so
            // does the source.
            Assert.Equal(0, result.GetPixel(39, 45).R);
            Assert.Equal(0, result.GetPixel(60, 45).R);
            Assert.Equal(0, result.GetPixel(50, 39).R);
            Assert.Equal(0, source.GetPixel(50, 45).R);
        }

        [Fact]
        public void DrawsNothingWhenDisabled()
        {
            Bitmap result = Watermark(false, Plain(100, 50, Color.Black));

            Assert.Equal(0, result.GetPixel(50, 45).R);
        }
    }
}
