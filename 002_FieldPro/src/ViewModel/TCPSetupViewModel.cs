/*
 * Edits the IP address and TCP port used by RelayAPI.ePort. The current values are loaded at
 * construction when GetIP reports success. Applying is possible only while both text fields parse,
 * and it stores them and asks for the setup window to close. Closing without applying clears the
 * endpoint to an empty address and port 0.
 */
using WelviRen;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;

namespace FieldPro.ViewModel
{
    public class TCPSetupViewModel : FPViewModelBase
    {
        private string _ipAddr;
        private string _tcpPort;

        public RelayCommand UseNewSettingsCommand { get; private set; }
        public RelayCommand CloseWindowCommand { get; private set; }

        /// <summary>
        /// No dialog service is passed to the base class.
        /// </summary>
        public TCPSetupViewModel() : base(null)
        {
            CloseWindowCommand = new RelayCommand(EventLogger.LogAction(CloseWindow), true);
            UseNewSettingsCommand = new RelayCommand(EventLogger.LogAction(UseNewSettings), CheckSettings, true);

            // When GetIP returns false, both fields stay null, so CheckSettings rejects them until
            // the user types values.
            if (RelayAPI.ePort.GetIP(out string ipAddr, out int tcpPort))
            {
                IPAddr = ipAddr;
                TCPPort = tcpPort.ToString();
            }
        }

        private void CloseWindow()
        {
            // Cancelling does not keep the old endpoint; it clears it before the window closes.
            RelayAPI.ePort.SetIP("", 0);
            Messenger.Default.Send(new OpenCloseTCPSetupWindowMessage(false, true));
        }

        public string IPAddr
        {
            get { return _ipAddr; }
            set
            {
                // The command is refreshed only on a real change, so the Apply button follows each
                // edit.
                if (Set(() => IPAddr, ref _ipAddr, value))
                {
                    UseNewSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }
        public string TCPPort
        {
            get { return _tcpPort; }
            set
            {
                if (Set(() => TCPPort, ref _tcpPort, value))
                {
                    UseNewSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private bool CheckSettings()
        {
            // Only whether the text parses matters here; the parsed values are thrown away.
            if (!IPHelpers.IPStringToVal(_ipAddr, out int _))
            {
                return false;
            }

            if (!IPHelpers.PortStringToVal(_tcpPort, out int _))
            {
                return false;
            }
            return true;
        }



        private void UseNewSettings()
        {
            // Both fields are parsed again. The IP goes to SetIP as the original string, while the
            // port goes in as the parsed number, so for example "0502" is passed as 502.
            if (IPHelpers.IPStringToVal(_ipAddr, out int ip) && IPHelpers.PortStringToVal(_tcpPort, out int port))
            {
                RelayAPI.ePort.SetIP(_ipAddr, port);
                Messenger.Default.Send(new OpenCloseTCPSetupWindowMessage(false, true));
            }
        }
    }
}
