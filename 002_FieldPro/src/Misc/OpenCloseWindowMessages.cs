namespace FieldPro.Misc
{
    /// <summary>
    /// Asks for a window to open (true) or close (false); the view model that ends a dialog sends
    /// it with fromViewModel set.
    /// </summary>
    public abstract class OpenCloseWindowMessage
    {
        public bool OpenWindow { get; }
        public bool FromViewModel { get; }

        protected OpenCloseWindowMessage(bool openWindow, bool fromViewModel)
        {
            OpenWindow = openWindow;
            FromViewModel = fromViewModel;
        }
    }

    public class OpenCloseSplashScreenWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseSplashScreenWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }
}
