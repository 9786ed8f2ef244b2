/*
 * Creates the download window, fills its three image slots in order from command-line paths,
 * records the first path as its file name, then shows it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ImageColorizer_Win
{
    /// <summary>
    /// Opens the download window with the pictures named on the command line:
    /// original, colorized, filtered.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            DownLoadWindow window = new DownLoadWindow();
            Image[] images = { window.OriginalImage, window.ColorizerImage, window.FilterImage };
            // Stops at whichever runs out first, so extra arguments are ignored and missing ones
            // leave later slots empty.
            for (int i = 0; i < e.Args.Length && i < images.Length; i++)
            {
                // Uri needs an absolute path, so relative arguments are resolved against the
                // current directory first.
                images[i].Source = new BitmapImage(new Uri(Path.GetFullPath(e.Args[i])));
            }
            if (e.Args.Length > 0)
            {
                window.imageFileName = e.Args[0];
            }
            window.Show();
        }
    }
}
