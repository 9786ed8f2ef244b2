/*
 * Lets the user save one of three displayed images (colorized, filtered or original) to disk. Each
 * button handler converts its image control's WPF source to a System.Drawing bitmap and passes it
 * to ImageAddShuiYin. That method saves the bitmap as it is when status is true, or first overlays
 * the watermark picture. Either way, the result goes back as a WPF bitmap to SaveImage. SaveImage
 * asks for a location, picks a file name that does not yet exist, and encodes the image as JPEG or
 * PNG according to AppHelper.SAVE_IMAGE_FORMAT.
 */
using ImageColorizer_Win.Helper;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Watermarker;
using static Watermarker.CommonSettings;
using static Watermarker.WatermarkSettings;

namespace ImageColorizer_Win
{
    /// <summary>
    /// DownLoadWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DownLoadWindow : Window
    {
        /// <summary>
        /// 存储结果
        /// </summary>
        public bool status { get; set; }

        /// <summary>
        /// 图片文件名
        /// </summary>
        public string imageFileName { get; set; }


        /// <summary>
        /// 构造方法
        /// </summary>
        public DownLoadWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 保存水印图片
        /// </summary>
        /// <param name="bitmapSource"></param>
        private void SaveImage(BitmapSource bitmapSource)
        {
            string filename = "";
            // The dialog does not prompt before overwriting, because the loop below never writes
            // to a name that already exists. The suggested name is the source image's base name
            // plus the configured suffix.
            Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "Image Files (*.bmp, *.png, *.jpg)|*.bmp;*.png;*.jpg" + " | All Files | *.*",
                FileName = Path.GetFileNameWithoutExtension(imageFileName) + AppHelper.SAVE_IMAGE_FORMAT,
                RestoreDirectory = true,
                OverwritePrompt = false
            };

            if (save.ShowDialog() == true)
            {
                filename = save.FileName;
                // Only the folder and base name of the chosen path are kept. Any extension typed
                // or picked in the dialog is replaced by SAVE_IMAGE_FORMAT.
                string root = Path.GetDirectoryName(filename);//文件夹路径
                string fileName = Path.GetFileNameWithoutExtension(filename);//文件名   
                string fileSuffix = AppHelper.SAVE_IMAGE_FORMAT;//文件后缀名    
                int number = 1;
                string savename = string.Format("{0}{1}", fileName, fileSuffix);
                string fullFileName = Path.Combine(root, savename);
                // Adds a number until the name is free. For example, with format .jpg and
                // photo.jpg and photo(1).jpg already present, choosing photo tries photo(1).jpg
                // and stops at photo(2).jpg.
                while (File.Exists(fullFileName))
                {
                    savename = string.Format("{0}({1}){2}", fileName, number, fileSuffix);
                    fullFileName = Path.Combine(root, savename);
                    number++;
                }
                filename = fullFileName;

                // This is an exact match on ".jpg"; any other configured format is encoded as PNG,
                // whatever suffix the file name carries.
                if (AppHelper.SAVE_IMAGE_FORMAT == ".jpg")
                {
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                    using (System.IO.FileStream stream = new System.IO.FileStream(filename, FileMode.Create))
                    {
                        encoder.Save(stream);
                    }
                }
                else
                {
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                    using (System.IO.FileStream stream = new System.IO.FileStream(filename, FileMode.Create))
                    {
                        encoder.Save(stream);
                    }
                }
            }
        }

        /// <summary>
        /// 彩色图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColorizedPhoto_Click(object sender, RoutedEventArgs e)
        {
            // The colorized image has a source only after colorization has run, so an empty source
            // shows a hint instead of saving.
            if (ColorizerImage.Source == null)
            {
                MessageBox.Show("You haven't colorized the B&W picture yet. Go back and click \"Colorize!\" button for colorization.");
                return;
            }
            ImageAddShuiYin(AppHelper.BitmapSourceToBitmap((BitmapSource)ColorizerImage.Source));
        }

        /// <summary>
        /// 滤镜图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FilteredPhoto_Click(object sender, RoutedEventArgs e)
        {
            ImageAddShuiYin(AppHelper.BitmapSourceToBitmap((BitmapSource)FilterImage.Source));
        }

        /// <summary>
        /// 黑白图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OriginalPhoto_Click(object sender, RoutedEventArgs e)
        {
            ImageAddShuiYin(AppHelper.BitmapSourceToBitmap((BitmapSource)OriginalImage.Source));
        }

        /// <summary>
        /// 图片添加水印
        /// </summary>
        /// <param name="bitmap"></param>
        private void ImageAddShuiYin(System.Drawing.Bitmap bitmap)
        {
            // When status is true the bitmap is saved without a watermark. In both branches this
            // method disposes the bitmap it receives, so callers must not use it afterwards.
            if (status)
            {
                using (bitmap)
                {
                    SaveImage(AppHelper.BitmapToBitmapImage(bitmap));
                }
                return;
            }

            // The watermark picture is loaded from a relative path, so it resolves against the
            // process's current directory.
            WatermarkProcess watermark = new WatermarkProcess("Images\\shuiyin.png");
            // One picture watermark is placed at bottom center with 0.8 opacity. The watermarked
            // bitmap and the source are both disposed only after SaveImage has finished with them.
            using (bitmap)
            using (System.Drawing.Bitmap imageWatermarker = watermark.MakeImageWatermarkWithSource(bitmap, new WatermarkSettings
            {
                WatermarkPictureEnable = true,
                PictureSettings = new CommonSettings
                {
                    Opacity = 0.8,
                    PositionList = new System.Collections.Generic.List<WatermarkPosition>
                    {
                        WatermarkPosition.BottomCenter,
                    }
                }
            }))
            {
                SaveImage(AppHelper.BitmapToBitmapImage(imageWatermarker));
            }
        }
    }
}
