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

    public class OpenCloseAboutWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseAboutWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseFirmwareUpdateWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseFirmwareUpdateWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseRMSSetupWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseRMSSetupWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseRetrieveSettingsFromStringWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseRetrieveSettingsFromStringWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseTCPSetupWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseTCPSetupWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseV2LogoWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseV2LogoWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseSetSerialWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseSetSerialWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseDNPProfileWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseDNPProfileWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }

    public class OpenCloseARTTestWindowMessage : OpenCloseWindowMessage
    {
        public OpenCloseARTTestWindowMessage(bool openWindow, bool fromViewModel = false) : base(openWindow, fromViewModel) { }
    }
}
