using System.Threading.Tasks;
using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using HexUploadLibNS;
using Microsoft.Win32;
using WelviRen;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Sends a chosen .hex/.frw firmware file to the relay, or checks the relay's firmware against
    /// the newest files beside the program; shows the upload's progress and status messages and
    /// can cancel it.
    /// </summary>
    public class FirmwareUpdateViewModel : FPViewModelBase
    {
        private string _fileName;
        private string _firmwareStatus;

        public RelayCommand BrowseCommand { get; private set; }
        public RelayCommand SendCommand { get; private set; }
        public RelayCommand CheckCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public RelayCommand CloseWindowCommand { get; private set; }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (Set(() => FileName, ref _fileName, value))
                {
                    SendCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The last status message of the upload.
        /// </summary>
        public string FirmwareStatus
        {
            get { return _firmwareStatus; }
            private set { Set(() => FirmwareStatus, ref _firmwareStatus, value); }
        }

        public FirmwareUpdateViewModel(IDialogService dialogService) : base(dialogService)
        {
            BrowseCommand = new RelayCommand(EventLogger.LogAction(Browse), true);
            SendCommand = new RelayCommand(EventLogger.LogAction(Send), () => !string.IsNullOrEmpty(FileName) && CheckRelayNotInUse(), true);
            CheckCommand = new RelayCommand(EventLogger.LogAction(Check), CheckRelayCanBeProgrammed, true);
            CancelCommand = new RelayCommand(EventLogger.LogAction(() => Messenger.Default.Send(new FirmwareUpdateCancelMessage())), true);
            CloseWindowCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseFirmwareUpdateWindowMessage(false, true)));

            Messenger.Default.Register<FirmwareUpdateProgressMessage>(this, message => Progress = message.Progress);
            Messenger.Default.Register<FirmwareUpdateStatusMessage>(this, message => FirmwareStatus = message.Status);
            Messenger.Default.Register<RelayInUseMessage>(this, message =>
            {
                SendCommand.RaiseCanExecuteChanged();
                CheckCommand.RaiseCanExecuteChanged();
            });
        }

        private void Browse()
        {
            OpenFileDialog dlg = new OpenFileDialog { Filter = "Firmware (*.hex;*.frw)|*.hex;*.frw" };
            if (dlg.ShowDialog() == true)
            {
                FileName = dlg.FileName;
            }
        }

        /// <summary>
        /// The file's radio type picks the target: 1 for WH firmware, 2 for GE firmware.
        /// </summary>
        private async void Send()
        {
            FirmwareInfo fwInfo = new FirmwareInfo();
            if (!FirmwareInfo.GetFirmwareFileData(FileName, ref fwInfo))
            {
                FirmwareStatus = fwInfo.ErrorMessage;
                return;
            }
            await SendFirmware(FileName, fwInfo.WHFirmwareFileName != null ? HexUploadLib.TARGET_MNPR9_WH : HexUploadLib.TARGET_MNPR9_GE);
        }

        private async void Check()
        {
            GetFirmwareFileData(out FirmwareInfo fwInfo);
            await WithPortAsync(async () => (int)await CheckFirmwareAsync(fwInfo));
        }
    }
}
