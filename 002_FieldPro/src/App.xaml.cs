using System.Windows;
using GalaSoft.MvvmLight.Threading;
using HexUploadLibNS;
using RelayAPINS;
using WelviRen;

namespace FieldPro
{
    /// <summary>
    /// Starts the program: one port is shared by the relay and upload libraries, then the splash
    /// screen opens the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            DispatcherHelper.Initialize();
            var port = new ETIPort();
            RelayAPI.Init(port);
            HexUploadLib.Init(port);
            base.OnStartup(e);
        }
    }
}
