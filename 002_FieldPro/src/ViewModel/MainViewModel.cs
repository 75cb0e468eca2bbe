using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.Properties;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Microsoft.Win32;
using RelayAPINS;
using WelviRen;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// The main window's hub: the port choice, read, program, reset and unblock, the settings tabs
    /// and the simulated relays, and the receivers of the messages that ask for those.
    /// </summary>
    public class MainViewModel : FPViewModelBase
    {
        private readonly ComPortFinder _portFinder;
        private List<ComPort> _ports;

        public RelayCommand ReadCommand { get; private set; }
        public RelayCommand ProgramCommand { get; private set; }
        public RelayCommand ResetCommand { get; private set; }
        public RelayCommand UnblockCommand { get; private set; }
        public RelayCommand CheckCustomerSettingsCommand { get; private set; }
        public RelayCommand<ComPort> SelectPortCommand { get; private set; }
        public RelayCommand OpenAboutCommand { get; private set; }
        public RelayCommand OpenTCPSetupCommand { get; private set; }
        public RelayCommand OpenV2LogoCommand { get; private set; }
        public RelayCommand OpenRMSSetupCommand { get; private set; }
        public RelayCommand OpenSetSerialCommand { get; private set; }
        public RelayCommand OpenSettingsStringCommand { get; private set; }
        public RelayCommand OpenFirmwareUpdateCommand { get; private set; }
        public RelayCommand OpenDNPProfileCommand { get; private set; }
        public RelayCommand OpenARTTestCommand { get; private set; }

        /// <summary>
        /// The settings tabs that the locator does not hold.
        /// </summary>
        public ObservableCollection<ItemPanelViewModel> Tabs { get; }

        public List<RelaySimEntryViewModel> RelaySims { get; }

        /// <summary>
        /// The ports found, the selected one marked by PortSelected.
        /// </summary>
        public List<ComPort> Ports
        {
            get { return _ports; }
            private set { Set(() => Ports, ref _ports, value); }
        }

        public MainViewModel(IDialogService dialogService) : base(dialogService)
        {
            ReadCommand = new RelayCommand(EventLogger.LogAction(Read), CheckRelayCanBeRead, true);
            ProgramCommand = new RelayCommand(EventLogger.LogAction(Program), CheckRelayCanBeProgrammed, true);
            ResetCommand = new RelayCommand(EventLogger.LogAction(Reset), CheckRelayCanOperate, true);
            UnblockCommand = new RelayCommand(EventLogger.LogAction(Unblock), CheckRelayCanOperate, true);
            CheckCustomerSettingsCommand = new RelayCommand(EventLogger.LogAction(CheckCustomerSettings), CheckRelayCanOperate, true);
            SelectPortCommand = new RelayCommand<ComPort>(SelectPort, true);
            OpenAboutCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseAboutWindowMessage(true)));
            OpenTCPSetupCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseTCPSetupWindowMessage(true)));
            OpenV2LogoCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseV2LogoWindowMessage(true)));
            OpenRMSSetupCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseRMSSetupWindowMessage(true)));
            OpenSetSerialCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseSetSerialWindowMessage(true)));
            OpenSettingsStringCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseRetrieveSettingsFromStringWindowMessage(true)));
            OpenFirmwareUpdateCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseFirmwareUpdateWindowMessage(true)));
            OpenDNPProfileCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseDNPProfileWindowMessage(true)));
            OpenARTTestCommand = new RelayCommand(() => Messenger.Default.Send(new OpenCloseARTTestWindowMessage(true)));

            Tabs = new ObservableCollection<ItemPanelViewModel>
            {
                new StatusTabViewModel(), new IOCTabViewModel(), new INCOMTabViewModel(), new IPConfigTabViewModel()
            };

            RelaySims = new List<RelaySimEntryViewModel>();
            for (short i = 0; i < RelayAPI.GetSimRelayCount(); i++)
            {
                RelaySims.Add(new RelaySimEntryViewModel(Marshal.PtrToStringAnsi(RelayAPI.GetSimRelayDesc(i)), i));
            }

            _portFinder = new ComPortFinder();
            _portFinder.PortsChanged += (s, e) => DispatcherHelper.CheckBeginInvokeOnUI(() => ShowPorts(e.portList));
            ShowPorts(_portFinder.GetPortList());

            Messenger.Default.Register<RelayInUseMessage>(this, message => RaiseCanExecuteChanged());
            Messenger.Default.Register<ProgramRelayMessage>(this, message => Program());
            Messenger.Default.Register<SetRelaySimMessage>(this, message => SetRelaySim(message.SimRelayIndex));
            // Settings restored without a read (from a settings string) are shown like read ones, and
            // the relay commands re-check whether they can run on them.
            Messenger.Default.Register<RelayDataWasUpdatedMessage>(this, message =>
            {
                Messenger.Default.Send(new UpdateDynamicControlsMessage());
                RaiseCanExecuteChanged();
            });
            Messenger.Default.Register<DisplayHelpMessage>(this, message =>
                _dialogService?.ShowMessageBox(message.Message, message.Title, MessageButtonStyle.OK, MessageType.Information));
        }

        /// <summary>
        /// The USB adapter is opened by the name "USB", the others by their port name.
        /// </summary>
        private static string PortSetting(ComPort port)
        {
            return port.Label == "USB" ? "USB" : port.Port;
        }

        private void ShowPorts(List<ComPort> ports)
        {
            foreach (ComPort port in ports)
            {
                port.PortSelected = PortSetting(port) == Settings.Default.Port;
            }
            Ports = new List<ComPort>(ports);
        }

        private void SelectPort(ComPort port)
        {
            Settings.Default.Port = PortSetting(port);
            Settings.Default.Save();
            ShowPorts(Ports);
            if (port.Port == "TCP")
            {
                Messenger.Default.Send(new OpenCloseTCPSetupWindowMessage(true));
            }
        }

        private void SetRelaySim(int index)
        {
            if (RelayAPI.SetSimRelay((short)index) == 0)
            {
                RelaySimEntryViewModel.SelectSimEntry(RelaySims, index);
                StatusMessage = RelaySims.FirstOrDefault(s => s.Index == index)?.Label;
            }
        }

        private void RaiseCanExecuteChanged()
        {
            ReadCommand.RaiseCanExecuteChanged();
            ProgramCommand.RaiseCanExecuteChanged();
            ResetCommand.RaiseCanExecuteChanged();
            UnblockCommand.RaiseCanExecuteChanged();
            CheckCustomerSettingsCommand.RaiseCanExecuteChanged();
        }

        private async void Read()
        {
            await WithPortAsync(() => DoReadRelayAsync(rm.GetString("readerror_title"), rm.GetString("readerror")));
        }

        private async void Program()
        {
            if (CheckWVOK(true))
            {
                await WithPortAsync(() => DoProgRelayAsync(rm.GetString("progerror_title"), rm.GetString("progerror")));
            }
        }

        private async void Reset()
        {
            if (_dialogService?.ShowMessageBox(rm.GetString("confirm_reset"), rm.GetString("confirm_operation"), MessageButtonStyle.YesNo, MessageType.Question) == MessageResponse.Affirmative)
            {
                await WithPortAsync(() => DoResetRelayAsync(rm.GetString("reseterror_title"), rm.GetString("reseterror")));
            }
        }

        private async void Unblock()
        {
            await DoRelayOperationAsync((int)RelayAPI.RelayAPICommands.Unblock, rm.GetString("confirm_unblock"), rm.GetString("unblocking"),
                rm.GetString("relay_unblocked"), rm.GetString("toast_unblock_fail"));
        }

        /// <summary>
        /// Resets the relay to the customer's settings file when the relay's settings differ from it.
        /// </summary>
        private async void CheckCustomerSettings()
        {
            OpenFileDialog dlg = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv|All (*.*)|*.*" };
            if (dlg.ShowDialog() == true)
            {
                await WithPortAsync(() => CheckCustomerSettingsAsync(dlg.FileName));
            }
        }
    }
}
