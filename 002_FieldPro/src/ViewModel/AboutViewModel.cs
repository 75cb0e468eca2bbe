using FieldPro.Misc;
using FieldPro.Services;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WelviRen;

namespace FieldPro.ViewModel
{
    public class AboutViewModel : FPViewModelBase
    {

        #region Constructor

        public AboutViewModel()
            : base(null)
        {
            // The close action is wrapped by EventLogger.LogAction before it is handed to the
            // command.
            CloseWindowCommand = new RelayCommand(EventLogger.LogAction(CloseWindow), true);
        }

        #endregion

        #region Properties

        public static string Copyright
        {
            get { return string.Format(rm.GetString("copyright"), GlobalSetup.AppDate.Year); }
        }

        public static string AppVersion
        {
            get { return GlobalSetup.AppVersion; }
        }

        public static string RelayAPIVersion
        {
            get { return GlobalSetup.RelayAPIVersion; }
        }

        public static string HexUploadAPIVersion
        {
            get { return GlobalSetup.HexUploadAPIVersion; }
        }

        #endregion

        #region Commands

        public RelayCommand CloseWindowCommand { get; private set; }

        #endregion

        #region Methods

        private void CloseWindow()
        {
            // Closing happens in whichever receiver handles this message; the view model holds no
            // window reference.
            Messenger.Default.Send<OpenCloseAboutWindowMessage>(new OpenCloseAboutWindowMessage(false, true));
        }

        #endregion
    }

}
