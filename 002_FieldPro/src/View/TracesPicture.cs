using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace FieldPro.View
{
    /// <summary>
    /// Saves a tab's traces area as a JPG or prints it. The view models' SaveJPGCommand and
    /// PrintCommand only enable the buttons and log the click; the picture is the view's to make.
    /// </summary>
    public static class TracesPicture
    {
        public static void SaveJPG(FrameworkElement traces)
        {
            SaveFileDialog dlg = new SaveFileDialog { Filter = "JPG (*.jpg)|*.jpg", DefaultExt = ".jpg" };
            if (dlg.ShowDialog() == true)
            {
                RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Math.Ceiling(traces.ActualWidth),
                    (int)Math.Ceiling(traces.ActualHeight), 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(Draw(traces));
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (FileStream stream = File.Create(dlg.FileName))
                {
                    encoder.Save(stream);
                }
            }
        }

        public static void Print(FrameworkElement traces)
        {
            PrintDialog dlg = new PrintDialog();
            if (dlg.ShowDialog() == true)
            {
                dlg.PrintVisual(Draw(traces), "FieldPro");
            }
        }

        /// <summary>
        /// The area on a white ground at the origin: a JPG has no transparency, and the area's own
        /// offset in the tab (its scroll position included) is left out.
        /// </summary>
        private static Visual Draw(FrameworkElement traces)
        {
            Rect area = new Rect(0, 0, traces.ActualWidth, traces.ActualHeight);
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, area);
                dc.DrawRectangle(new VisualBrush(traces), null, area);
            }
            return visual;
        }
    }
}
