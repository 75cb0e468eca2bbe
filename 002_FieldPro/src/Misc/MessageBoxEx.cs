using System.Windows;

namespace FieldPro.Misc
{
    /// <summary>
    /// Message boxes centred on a window or on a point of the screen instead of the screen centre.
    /// </summary>
    public static class MessageBoxEx
    {
        /// <summary>
        /// The system centres a message box on its owner.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(owner, text, caption, button, icon);
        }

        /// <summary>
        /// Shown on the UI thread over an empty owner window placed at the point, so that the box is
        /// centred there.
        /// </summary>
        public static MessageBoxResult Show(Point center, string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                Window owner = new Window
                {
                    Left = center.X,
                    Top = center.Y,
                    Width = 0,
                    Height = 0,
                    WindowStyle = WindowStyle.None,
                    ShowInTaskbar = false,
                    ShowActivated = false
                };
                owner.Show();
                try
                {
                    return MessageBox.Show(owner, text, caption, button, icon);
                }
                finally
                {
                    owner.Close();
                }
            });
        }
    }
}
