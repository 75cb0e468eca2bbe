using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

using GalaSoft.MvvmLight.Messaging;

using WelviRen;
using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.View;
using HexUploadLibNS;

using RelayAPINS;
using GalaSoft.MvvmLight.Threading;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// This is a class derived from ViewModelBase that is used to provide
    /// common properties and methods for all ViewModels that operate with/on
    /// protection relays
    /// </summary>
    public abstract class FPViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
        // this just serves as a base reference and messenger registration for the satus message
        protected static readonly ResourceManager rm = new ResourceManager("FieldPro.Properties.Resources", Assembly.GetExecutingAssembly());
        /// <summary>
        /// These statics are shared by every screen, so a screen created later starts with the
        /// status text and selections already set.
        /// </summary>
        private static string _statusMessage_static = "";
        private static bool _customerWasSelected = false;
        private static bool _vaultWasSelected = false;

        /// <summary>
        /// The native upload libraries keep only a function pointer, so each callback delegate is
        /// held in a static field for as long as it is registered. Without this reference the
        /// garbage collector could collect the delegate while native code still calls it.
        /// </summary>
        private static RelayAPI.fpRelayAPI_ProgressUpdate progUpdateHandle;
        private static HexUploadLib.fpHexUpload_ProgressUpdate progHexUpdateHandle;
        private static HexUploadLib.fpHexUpload_MessageUpdate messageUpdateHandle;

        protected readonly IDialogService _dialogService;

        /// <summary>
        /// Called from the native hex upload library on its own thread. A nonzero return asks the
        /// upload to stop, so a cancel request reaches the library on the next progress tick.
        /// </summary>
        internal static short SendProgressMessage(ushort prog)
        {
            Messenger.Default.Send(new FirmwareUpdateProgressMessage(prog));
            return _cancel ? (short)1 : (short)0;
        }

        /// <summary>
        /// The text arrives as a BSTR pointer from native code and is copied into a managed string
        /// here. The return value has the same cancel meaning as in SendProgressMessage.
        /// </summary>
        internal static short SendStatusMessage(ushort msgType, IntPtr msgPtr)
        {
            Messenger.Default.Send(new FirmwareUpdateStatusMessage(Marshal.PtrToStringBSTR(msgPtr), msgType));
            return _cancel ? (short)1 : (short)0;
        }

        private bool _relayInUse = false;
        /// <summary>
        /// This is the shared copy of the in-use flag. Each instance keeps its own field for
        /// binding, and the static copy is how a new instance learns the current state.
        /// </summary>
        private static bool _relayInUse_static = false;
        /// <summary>
        /// Only a successful full read sets this to true, and any read failure clears it.
        /// CheckRelayCanBeProgrammed relies on it so that programming cannot follow a failed or
        /// missing read.
        /// </summary>
        protected static bool _relayDataIsGood = false;
        private string _statusMessage = "";
        /// <summary>
        /// Set by a FirmwareUpdateCancelMessage and read by the native callbacks. Each upload
        /// clears it when it starts, so an old cancel does not stop a new upload.
        /// </summary>
        protected static bool _cancel;
        /// <summary>
        /// Shared by all screens. The constructor fills in an empty vault only when none exists, so
        /// a vault chosen on one screen stays in place when another screen opens.
        /// </summary>
        protected static LanlaDexVaultData _selectedVault;
        protected static string _selectedNetwork;
        protected static bool _isDataFromFile = false;
        protected static string _dataFromFileLabel;
        private int _progress = 0;

        public bool IsLanlaDexVersion { get { return GlobalSetup.IsLanlaDexVersion; } }
        public bool IsLanlaDexBuild { get { return GlobalSetup.IsLanlaDexBuild; } }
        public bool UseLanlaDexVaultLocation { get { return GlobalSetup.UseLanlaDexVaultLocation; } }
        public bool IsInHouseVersion { get { return GlobalSetup.IsInHouseVersion; } }
        public bool IsProductionBuild { get { return GlobalSetup.IsProductionBuild; } }
        public bool IsBetaVersion { get { return GlobalSetup.IsBetaVersion; } }


        public enum CheckFirmwareResult
        {
            NoUpdate,
            UpdateOK,
            UpdateFail
        }

        public bool IsDataFromFile
        {
            get
            {
                return _isDataFromFile;
            }
            protected set
            {
                Set(() => IsDataFromFile, ref _isDataFromFile, value);
            }
        }

        public string DataFromFileLabel
        {
            get
            {
                return _dataFromFileLabel;
            }
            protected set
            {
                Set(() => DataFromFileLabel, ref _dataFromFileLabel, value);
            }
        }

        /// <summary>
        /// Each instance listens for in-use and status broadcasts. It then copies the shared static
        /// state, so it shows the same values as the screens that already exist.
        /// </summary>
        public FPViewModelBase(IDialogService dialogService = null) : base()
        {
            _dialogService = dialogService;
            Messenger.Default.Register<RelayInUseMessage>(this, message =>
            {
                RelayInUse = message.InUse;
            });

            Messenger.Default.Register<UpdateStatusMessage>(this, message =>
            {
                StatusMessage = message.Status;
            });
            // This must come after the registrations, because setting the property can broadcast
            // and the broadcast must reach this instance too.
            this.RelayInUse = _relayInUse_static;
            this.StatusMessage = _statusMessage_static;
            if (_selectedVault == null)
            {
                _selectedVault = new LanlaDexVaultData()
                {
                    Feeder = 0,
                    Network = "",
                    VaultName = "",
                    VaultNumber = 0,
                };
            }
        }

        public bool RelayInUse
        {
            get
            {
                return _relayInUse;
            }
            protected set
            {
                // The message goes out only when the shared static value actually changes. Every
                // instance receives it and sets its own property. Because the static already holds
                // the new value by then, those setters do not broadcast again, and the update
                // cannot loop.
                if (Set(() => RelayInUse, ref _relayInUse, value))
                {
                    if (_relayInUse_static != value)
                    {
                        _relayInUse_static = value;
                        // The setter is often called from a Task.Run worker. CheckBeginInvokeOnUI
                        // posts the message to the UI thread, so handlers that touch bound
                        // controls run there.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            Messenger.Default.Send(new RelayInUseMessage(_relayInUse));
                        });
                    }
                }
            }
        }

        public string StatusMessage
        {
            get
            {
                return _statusMessage;
            }
            protected set
            {
                // The same pattern as RelayInUse: only a real change is logged and broadcast, so
                // the event log does not repeat a status once for every screen that echoes it.
                if (Set(() => StatusMessage, ref _statusMessage, value))
                {
                    if (_statusMessage_static != value)
                    {
                        EventLogger.Write("Status Message: " + value);
                        _statusMessage_static = value;
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            Messenger.Default.Send(new UpdateStatusMessage(_statusMessage));
                        });
                    }
                }
            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            protected set
            {
                Set(() => Progress, ref _progress, value);
            }
        }

        /// <summary>
        /// Performs a relay Read and populates the data in the properties of the class. If an error occurs,
        /// then the customer message will use the title and errorprefix.
        /// </summary>
        /// <returns>A value that is either 0 or an error code from the API
        /// </returns>
        protected async Task<int> DoReadRelayAsync(string errorTitle, string errorPrefix)
        {
            return await Task.Run(() => DoReadRelay(errorTitle, errorPrefix));
        }

        /// <summary>
        /// Performs a relay Read and populates the data in the properties of the class. If an error occurs,
        /// then the customer message will use the title and errorprefix.
        /// </summary>
        /// <returns>A value that is either 0 or an error code from the API</returns>
        protected int DoReadRelay(string errorTitle, string errorPrefix)
        {
            string message;

            // if the port isn't connected then tell use and exit
            if (!RelayAPI.IsPortConnected)
            {
                message = errorPrefix + ": " + rm.GetString("portclosed");
                _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                return (int)RelayAPI.ReturnCodes.PortNotConnected;
            }

            StatusMessage = rm.GetString("reading");

            // first we clear the data cache in the API
            RelayAPI.PurgeData();
            // now do the Read call
            int retval = RelayAPI.ReadRelay();
            if (retval != 0)
            {
                switch (retval)
                {
                    case (int)RelayAPI.ReturnCodes.ObsoleteFirmware:
                        message = errorPrefix + ": " + rm.GetString("readerror_nofirmware");
                        _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        break;
                    case (int)RelayAPI.ReturnCodes.CommFailure:
                        message = errorPrefix + ": " + rm.GetString("readerror_commfail");
                        _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        break;
                    case (int)RelayAPI.ReturnCodes.FutureFirmware:
                        message = errorPrefix + ": " + rm.GetString("readerror_newer");
                        _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        break;
                    case (int)RelayAPI.ReturnCodes.IdentMisMatch:
                        message = errorPrefix + ": " + rm.GetString("readerror_wrongDNPProfVer");
                        _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        break;
                    default:
                        message = errorPrefix + ": " + rm.GetString("unknownerror");
                        _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        break;
                }

                // CommError purges again and shows the message in the status line. Clearing
                // _relayDataIsGood then blocks programming until a read succeeds.
                CommError(message);
                _relayDataIsGood = false;
                return retval;
            }

            // send a message out letting any Views know to udpate any dynamic content
            EventLogger.Write("Read requesting Update");
            // Views rebuild their relay-dependent controls when this message arrives, so it is
            // sent only after a successful read.
            Messenger.Default.Send(new UpdateDynamicControlsMessage());

            StatusMessage = rm.GetString("toast_read");
            _relayDataIsGood = true;

            return 0;
        }


        /// <summary>
        /// Performs a relay Read Mon/Stat only and populates the data in the properties of the class. If an error occurs,
        /// then the customer message will use the title and errorprefix.
        /// </summary>
        /// <returns>A value that is either 0, an error code from the API or FileWriteException if an exception occurs
        /// </returns>
        protected async Task<int> DoReadRelayMonStatAsync(string errorTitle, string errorPrefix, int PollCount = 0)
        {
            return await Task.Run(() => DoReadRelayMonStat(errorTitle, errorPrefix, PollCount));
        }

        /// <summary>
        /// Performs a relay Read Mon/Stat and populates the data in the properties of the class. If an error occurs,
        /// then the customer message will use the title and errorprefix.
        /// </summary>
        /// <returns>A value that is either 0, an error code from the API or FileWriteException if an exception occurs</returns>
        protected int DoReadRelayMonStat(string errorTitle, string errorPrefix, int PollCount = 0)
        {
            string message;
            try
            {
                // if the port isn't connected then tell use and exit
                if (!RelayAPI.IsPortConnected)
                {
                    message = errorPrefix + ": " + rm.GetString("portclosed");
                    _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                    return (int)RelayAPI.ReturnCodes.PortNotConnected;
                }

                if (PollCount > 0)
                {
                    StatusMessage = rm.GetString("polling") + ": " + PollCount.ToString();
                }
                else
                {
                    StatusMessage = rm.GetString("reading");
                }

                // now do the Read call
                int retval = RelayAPI.ReadMonStat();
                if (retval != 0)
                {
                    switch (retval)
                    {
                        case (int)RelayAPI.ReturnCodes.ObsoleteFirmware:
                            message = errorPrefix + ": " + rm.GetString("readerror_nofirmware");
                            _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            break;
                        case (int)RelayAPI.ReturnCodes.CommFailure:
                            message = errorPrefix + ": " + rm.GetString("readerror_commfail");
                            _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            break;
                        case (int)RelayAPI.ReturnCodes.FutureFirmware:
                            message = errorPrefix + ": " + rm.GetString("readerror_newer");
                            _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            break;
                        case (int)RelayAPI.ReturnCodes.IdentMisMatch:
                            message = errorPrefix + ": " + rm.GetString("readerror_wrongDNPProfVer");
                            _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            break;
                        default:
                            message = errorPrefix + ": " + rm.GetString("unknownerror");
                            _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            break;
                    }

                    CommError(message);
                    _relayDataIsGood = false;
                    return retval;
                }

                // send a message out letting any Views know to udpate any dynamic content
                EventLogger.Write("Read Mon/Stat requesting Update");
                Messenger.Default.Send(new UpdateDynamicControlsMessage());

                StatusMessage = rm.GetString("toast_read");

            }
            catch (Exception ex)
            {
                message = errorPrefix + ": " + ex.Message;
                EventLogger.Write(ex, message);
                _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                CommError(message);
                _relayDataIsGood = false;
                return (int)RelayAPI.ReturnCodes.FileWriteException;
            }

            // Only a full read (DoReadRelay) marks the relay data good for programming.
            return 0;
        }

        /// <summary>
        /// Programs the relay with the current parameter values. The operator must first  read
        /// the relay before programming it so as not to accidentally overwrite special Siemens
        /// settings, serial number etc. If an error occurs, the customer message will use the title and errorprefix.
        /// </summary>
        protected async Task<int> DoProgRelayAsync(string errorTitle, string errorPrefix)
        {
            return await Task.Run(() => DoProgRelay(errorTitle, errorPrefix));
        }

        /// <summary>
        /// Programs the relay with the current parameter values. The operator must first  read
        /// the relay before programming it so as not to accidentally overwrite special Siemens
        /// settings, serial number etc. If an error occurs, the customer message will use the title and errorprefix.
        /// </summary>
        /// <returns>A value that is either 0, an error code from the API or FileWriteException if an exception occurs</returns>
        protected int DoProgRelay(string errorTitle, string errorPrefix)
        {
            string message;
            try
            {
                // if the port isn't connected then tell use and exit
                if (!RelayAPI.IsPortConnected)
                {
                    message = errorPrefix + ": " + rm.GetString("portclosed");
                    _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                    return (int)RelayAPI.ReturnCodes.PortNotConnected;
                }


                StatusMessage = rm.GetString("programming");

                // check the ranges before anything is written to the relay
                if (RelayAPI.ParmsCheck() != 0)
                {
                    _dialogService?.ShowMessageBox(rm.GetString("toast_range_check_fail"), errorTitle, MessageButtonStyle.OK, MessageType.Error);
                    return (int)RelayAPI.ReturnCodes.ParameterOutOfRange;
                }

                // now do the Program call
                int retval = RelayAPI.ProgRelay();
                if (retval != 0)
                {
                    switch (retval)
                    {
                        // A firmware mismatch uses its own dialog title rather than the caller's
                        // title.
                        case (int)RelayAPI.ReturnCodes.FirmwareMisMatch:
                            message = errorPrefix + ": " + rm.GetString("progerror_incompatable");
                            _dialogService?.ShowMessageBox(message, rm.GetString("progerror_title"), MessageButtonStyle.OK, MessageType.Error);
                            break;
                        default:
                            message = errorPrefix + ": " + rm.GetString("unknownerror");
                            _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            break;
                    }

                    CommError(message);
                    return retval;
                }

                StatusMessage = rm.GetString("toast_prog");
            }
            catch (Exception ex)
            {
                message = errorPrefix + ": " + ex.Message;
                EventLogger.Write(ex, message);
                _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                CommError(message);
                return (int)RelayAPI.ReturnCodes.FileWriteException;
            }

            return 0;
        }

        /// <summary>
        /// Assumes the port is already open. A failed command returns the API code at once. The
        /// failure dialog and the cache purge happen only when showCommandFailDialog is set, so
        /// with it cleared a caller can test a command quietly. On success it can follow up with a
        /// full read, and any error from that read is returned instead of 0.
        /// </summary>
        protected async Task<int> RelayOperationAsync(int APICommand, string doMsg, string successMsg, string failMsg, int doValue = 0, bool readAfterOperation = true, bool showCommandFailDialog = true)
        {
            return await Task.Run(() =>
            {
                int retval;

                StatusMessage = doMsg;

                retval = RelayAPI.DoIt((ushort)APICommand, doValue);

                if (retval != 0)
                {
                    if (showCommandFailDialog)
                    {
                        _dialogService?.ShowMessageBox(failMsg, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                        CommError(failMsg);
                    }

                    return retval;
                }
                else if (readAfterOperation)
                {
                    StatusMessage = rm.GetString("reading");
                    retval = DoReadRelay(rm.GetString("error"), rm.GetString("readerror"));

                    if (retval != 0)
                    {
                        return retval;
                    }
                }

                StatusMessage = successMsg;
                return 0;
            });
        }


        /// <summary>
        /// Performs a relay operation that does not require programming. Before the operation, the port is opened,
        /// the operation is performed, then the port is closed. If successful, the device is Read afterwards.
        /// </summary>
        protected async Task<int> DoRelayOperationAsync(int APICommand, string confirmMsg, string doMsg, string successMsg,
                                                        string failMsg, int doValue = 0, bool skipDialog = false, bool readAfterOperation = true,
                                                        bool showCommandFailDialog = true)
        {
            // If the user declines, or there is no dialog service and skipDialog is false, the
            // method returns 0 without doing anything. So 0 does not prove that the command ran.
            if (skipDialog || _dialogService?.ShowMessageBox(confirmMsg, rm.GetString("confirm_operation"), MessageButtonStyle.YesNo, MessageType.Question) == MessageResponse.Affirmative)
            {
                return await Task.Run(async () =>
                {
                    try
                    {
                        string message;

                        // try to open the port
                        try
                        {
                            if (!RelayAPI.ePort.OpenPort(Properties.Settings.Default.Port, out message))
                            {
                                _dialogService?.ShowMessageBox(message, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                                CommError(message);
                                return -1;
                            }

                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                Messenger.Default.Send(new RelayInUseMessage(true));
                            });

                            // The set-time command ignores the caller's doValue and sends the
                            // current time as whole seconds since 1970 UTC, taken just before the
                            // command goes out.
                            if (APICommand == (int)RelayAPI.RelayAPICommands.ForceSetDateTime)
                            {
                                doValue = (int)DateTimeOffset.Now.ToUnixTimeSeconds();
                            }

                            // RelayOperationAsync already sets the success text. It is set again
                            // here after the awaited call returns, so it is the last status shown.
                            int retval = await RelayOperationAsync(APICommand, doMsg, successMsg, failMsg, doValue, readAfterOperation, showCommandFailDialog);

                            if (retval == 0)
                            {
                                StatusMessage = successMsg;
                            }

                            return retval;
                        }
                        catch (Exception ex)
                        {
                            message = ex.Message;
                            EventLogger.Write(ex, message);
                            _dialogService?.ShowMessageBox(message, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                            return -1;
                        }
                    }
                    finally
                    {
                        // Reached on every path, including a failed open and the early returns, so
                        // the port is never left open after an operation.
                        RelayAPI.ClosePort();
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            Messenger.Default.Send(new RelayInUseMessage(false));
                        });

                        EventLogger.Write("DoRelayOperation requesting Update");
                        Messenger.Default.Send(new UpdateDynamicControlsMessage());
                    }
                });
            }
            return 0;
        }


        /// <summary>
        /// Opens the chosen port around one operation and marks the relay in use meanwhile;
        /// returns -1 when the port does not open.
        /// </summary>
        protected async Task<int> WithPortAsync(Func<Task<int>> operation)
        {
            if (!RelayAPI.ePort.OpenPort(Properties.Settings.Default.Port, out string message))
            {
                _dialogService?.ShowMessageBox(message, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                CommError(message);
                return -1;
            }
            try
            {
                Messenger.Default.Send(new RelayInUseMessage(true));
                return await operation();
            }
            finally
            {
                RelayAPI.ClosePort();
                Messenger.Default.Send(new RelayInUseMessage(false));
            }
        }

        // This will relay operations that are done after the port is already open
        protected async Task<int> DoResetRelayAsync(string errorTitle, string errorPrefix, bool useStashedParms = false)
        {
            return await Task.Run(() => DoResetRelay(errorTitle, errorPrefix, useStashedParms));
        }


        // do the reset in the thread...
        //   set the HW Blocking to unblock
        //   set the defaults:
        //		        GE defaults
        //		        WH defaults
        //		        Utility defaults for both
        //
        protected int DoResetRelay(string errorTitle, string errorPrefix, bool useStashedParms = false)
        {
            string message;
            try
            {
                // do a read test and exit if it fails
                StatusMessage = rm.GetString("reading");
                // This first read confirms that communication works before anything on the relay
                // is changed.
                int retval = DoReadRelay(rm.GetString("readerror_title"), rm.GetString("readerror"));
                if (retval != 0)
                {
                    return retval;
                }


                if (!useStashedParms)
                {
                    StatusMessage = rm.GetString("unblocking");

                    retval = RelayAPI.DoIt((ushort)RelayAPI.RelayAPICommands.Unblock, 0);

                    if (retval != 0)
                    {
                        message = rm.GetString("reseterror") + ": " + rm.GetString("toast_unblock_fail");
                        _dialogService.ShowMessageBox(message, rm.GetString("reseterror_title"), MessageButtonStyle.OK, MessageType.Error);
                        CommError(message);
                        return retval;
                    }
                }


                StatusMessage = rm.GetString("setting_defaults");

                retval = RelayAPI.DoIt((ushort)RelayAPI.RelayAPICommands.Defaults, 0);

                if (retval != 0)
                {
                    message = rm.GetString("reseterror") + ": " + rm.GetString("toast_defaults_fail");
                    _dialogService.ShowMessageBox(message, rm.GetString("reseterror_title"), MessageButtonStyle.OK, MessageType.Error);
                    CommError(message);
                    return retval;
                }


                StatusMessage = rm.GetString("reading");
                // The relay must be read again after the defaults command, because the
                // factory-default flag checked next comes from the cached read data.
                retval = DoReadRelay(rm.GetString("readerror_title"), rm.GetString("readerror"));
                if (retval != 0)
                {
                    return retval;
                }


                int isNotFactoryDefault;
                RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.IsNotFactoryDefault, out isNotFactoryDefault);
                // A nonzero IsNotFactoryDefault means the defaults command did not take effect, so
                // the reset stops before anything is programmed.
                if (isNotFactoryDefault != 0) // if it isn't 0 then it isn't reset
                {
                    message = rm.GetString("reseterror") + ": " + rm.GetString("toast_reset_fail");
                    _dialogService.ShowMessageBox(message, rm.GetString("reseterror_title"), MessageButtonStyle.OK, MessageType.Error);
                    CommError(message);
                    return -1;
                }

                // This loads default values into the local parameter buffer that DoProgRelay
                // writes next. The relay-side defaults command above does not fill that buffer.
                RelayAPI.SetToDefaults();

                // Required defaults not applied by API or not tracked in API
                if (GlobalSetup.IsLanlaDexVersion)
                {
                    RelayAPI.SetParm((int)RelayAPI.RelayAPIParameters.SOTF, 90);
                    RelayAPI.SetParm((int)RelayAPI.RelayAPIParameters.CTI, 11000);
                    RelayAPI.SetParm((int)RelayAPI.RelayAPIParameters.TSRephaseWINDid, 1);
                    RelayAPI.SetParm((int)RelayAPI.RelayAPIParameters.TSRephaseWINDth, 2280);
                }
                else
                {
                    RelayAPI.SetParm((int)RelayAPI.RelayAPIParameters.SEF, 60);
                    RelayAPI.SetParm((int)RelayAPI.RelayAPIParameters.HLAbyTOC, 0);
                }

                // The stashed values are applied last, after all the default values, so they win
                // over defaults for every parameter they cover.
                if (useStashedParms)
                {
                    // this is done to preserve things like 
                    //  1. GE/WH date/time
                    //  2. Autoreclose enable/disable
                    //  3. Tap Number
                    // which should not have been reset
                    RelayAPI.UseStashParms();
                }

                retval = DoProgRelay(rm.GetString("progerror_title"), rm.GetString("progerror"));
                if (retval != 0)
                {
                    return retval;
                }


                if (GlobalSetup.IsProductionBuild)
                {
                    int RelayType;
                    RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.RelayType, out RelayType);


                    // Only these two relay types get their logo cleared, and only in production
                    // builds. The logo is set to a single space followed by a zero terminator. A
                    // failure here shows a dialog but does not fail the reset.
                    if (RelayType == (int)RelayAPI.RelayType.T_RXIW2a || RelayType == (int)RelayAPI.RelayType.T_RXIW3)
                    {
                        if (RelayAPI.SetLogo(new byte[] { (byte)'\u0020', 0 }) != 0)
                        {
                            _dialogService.ShowMessageBox(rm.GetString("reseterror_resetlogo"), rm.GetString("reseterror_title"), MessageButtonStyle.OK, MessageType.Error);
                        }
                    }
                }

                StatusMessage = rm.GetString("reading");
                retval = DoReadRelay(rm.GetString("readerror_title"), rm.GetString("readerror"));
                if (retval != 0)
                {
                    return retval;
                }


                // The final check confirms that programming did not move the relay away from
                // factory-default state.
                RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.IsNotFactoryDefault, out isNotFactoryDefault);
                if (isNotFactoryDefault != 0) // if it isn't 0 then it isn't reset
                {
                    message = rm.GetString("reseterror") + ": " + rm.GetString("toast_reset_fail");
                    _dialogService.ShowMessageBox(message, rm.GetString("reseterror_title"), MessageButtonStyle.OK, MessageType.Error);
                    CommError(message);
                    return -1;
                }


                // send a message out letting any Views know to udpate any dynamic content
                EventLogger.Write("Reset requesting Update");
                Messenger.Default.Send(new UpdateDynamicControlsMessage());
                StatusMessage = rm.GetString("toast_reset_pass");
            }
            catch (Exception ex)
            {
                message = errorPrefix + ": " + ex.Message;
                EventLogger.Write(ex, message);
                _dialogService?.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                CommError(message);
                return (int)RelayAPI.ReturnCodes.FileWriteException;
            }


            return 0;
        }

        /// <summary>
        /// Checks the relay to see if it has the best known setup for TSR and makes sure it can be set up
        /// </summary>
        protected bool CheckWVOK(bool askIfNonStandard)
        {
            string message;

            // check low part of winding voltage
            if (RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.WindingVoltageLoPart, out int LoWV) == 0 && LoWV > 0)
            {
                if (askIfNonStandard)
                {
                    message = rm.GetString("info_nonstd_WVA") + "\n\n" + rm.GetString("confirmProgSettings");
                    if (_dialogService?.ShowMessageBox(message, rm.GetString("confirm_WVSettings"), MessageButtonStyle.YesNo, MessageType.Question) == MessageResponse.Affirmative)
                    {
                        return true;
                    }

                    return false;
                }

                message = rm.GetString("info_nonstd_WVA");
                _dialogService?.ShowMessageBox(message, rm.GetString("confirm_WVSettings"), MessageButtonStyle.OK, MessageType.Error);
                return false;
            }

            // check the Winding Voltage
            byte units = RelayAPI.GetUnits();
            try
            {
                RelayAPI.SetUnits((byte)RelayAPI.ParameterUnits.Secondary, RelayAPI.S_SCALED);
                // A failed GetValue skips this check and the method returns true.
                if (RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.WindingVoltageHiPart, out int HiWV) == 0 && HiWV < 50000)
                {
                    message = rm.GetString("info_nonstd_WVC") + "\n\n" + rm.GetString("confirmProgSettings");
                    if (askIfNonStandard)
                    {
                        if (_dialogService?.ShowMessageBox(message, rm.GetString("confirm_WVSettings"), MessageButtonStyle.YesNo, MessageType.Question) == MessageResponse.Affirmative)
                        {
                            return true;
                        }

                        return false;
                    }

                    message = rm.GetString("info_nonstd_WVC");
                    _dialogService?.ShowMessageBox(message, rm.GetString("confirm_WVSettings"), MessageButtonStyle.OK, MessageType.Error);
                    return false;
                }
            }
            finally
            {
                RelayAPI.SetUnits(units, RelayAPI.S_SCALED);
            }
            return true;
        }


        /// <summary>
        /// Purges the cached relay data so that no screen goes on showing values from a read that
        /// did not finish, then shows the message in the status line.
        /// </summary>
        protected void CommError(string msg)
        {
            // clear out any used data
            RelayAPI.PurgeData();
            StatusMessage = msg;
        }

        /// <summary>
        /// used to determine if any command can be performed. 
        /// </summary>
        protected bool CheckRelayInUse()
        {
            return RelayInUse;
        }

        /// <summary>
        /// used to determine if any command can be performed and will return true if not used. 
        /// </summary>
        protected bool CheckRelayNotInUse()
        {
            return !RelayInUse;
        }

        /// <summary>
        /// Outside production builds this always reads true, so the customer selection is never
        /// required there. The setter sends RelayInUseMessage(false) on any change so that command
        /// states are evaluated again.
        /// </summary>
        public bool CustomerWasSelected
        {
            get
            {
                if (GlobalSetup.IsProductionBuild)
                {
                    return _customerWasSelected;
                }
                else
                {
                    return true;
                }
            }
            protected set
            {
                if (Set(() => CustomerWasSelected, ref _customerWasSelected, value))
                {
                    Messenger.Default.Send(new RelayInUseMessage(false));
                }
            }
        }

        /// <summary>
        /// The vault selection is required only when the vault location is used. In all other cases
        /// this reads true.
        /// </summary>
        public bool VaultWasSelected
        {
            get
            {
                if (UseLanlaDexVaultLocation)
                {
                    return _vaultWasSelected;
                }
                return true;
            }
            protected set
            {
                if (Set(() => VaultWasSelected, ref _vaultWasSelected, value))
                {
                    Messenger.Default.Send(new RelayInUseMessage(false));
                }
            }
        }

        /// <summary>
        /// used to determine if any command can be performed. This checks if the relay has been activated so the firmware version
        /// is saved in the API, if the customer/IED/relay has been selected for production testing, and if the relay is not currently
        /// in use.
        /// </summary>
        protected bool CheckRelayCanBeRead()
        {
            return VaultWasSelected && CustomerWasSelected && (!RelayInUse);
        }

        /// <summary>
        /// used to determine if most any command can be performed. This checks if the relay has been activated so the firmware version
        /// is saved in the API, if the customer/IED/relay has been selected for production testing, if the relay is not currently
        /// in use, and if the relay can be read. This is not done for the Program command
        /// </summary>
        protected bool CheckRelayCanOperate()
        {
            // The relay must report that it is activated. If the data-source query fails, that
            // counts as a pass. If it succeeds, the data source must be 0.
            if (VaultWasSelected && CustomerWasSelected && CheckRelayNotInUse() &&
               (RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.IsActivated, out int val) == 0) &&
               ((RelayAPI.GetAPIInfo((int)RelayAPI.APIInfo.DataSource, out int ds) != 0) || (ds == 0)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// used to determine if settings can be saved. This checks if the relay has been activated so the firmware version
        /// is saved in the API, if the customer/IED/relay has been selected for production testing, if the relay is not currently
        /// in use, and if the parameters have not yet been changed
        /// </summary>
        protected bool CheckCanSaveSettings()
        {
            // Saving is allowed only when the parameter buffer has no unsaved edits.
            if (CheckRelayCanOperate() && (RelayAPI.isParmsBufferDirty() == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// used to determine if the relay can be programmed. This checks if the relay has been activated so the firmware version
        /// is saved in the API, if the customer/IED/relay has been selected for production testing, if the relay is not currently
        /// in use, and if the DNP3 profile and parameters have been validated to be the correct versions (if needed) and have 
        /// allowable values for the selected relay type. Any form can do a Save Parms or Save DNP3 Event Map and then this function can 
        /// be used to determine if the operator can use that file to download and program the relay.
        /// </summary>
        protected bool CheckRelayCanBeProgrammed()
        {
            // This requires a successful read, through _relayDataIsGood, but skips the data-source
            // test used by CheckRelayCanOperate.
            if (VaultWasSelected && CustomerWasSelected && CheckRelayNotInUse() &&
               (RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.IsActivated, out int val) == 0) &&
               _relayDataIsGood)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// used to determine if the relay in use needs a firmware update to meet the new standard...if so we give the user
        /// an opportunity to fix that. If this function returns true, then the command can continue
        /// </summary>
        public bool NeedsFirmwareUpdate(FirmwareInfo fwInfo, bool firmwareCompareEqual = false)
        {
            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.RelayManufacturer, out int RelayManu);
            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.CodeDateHex, out int hexfvdate);
            RelayAPI.HexDateToDateTime(hexfvdate, out DateTime relayDate);

            if (RelayManu == (int)RelayAPI.RelayManufacturer.GE)
            {
                // check against GE file
                if ((firmwareCompareEqual && (fwInfo.GEFirmwareDate != relayDate)) || (fwInfo.GEFirmwareDate > relayDate))
                {
                    return true;
                }
            }
            else
            {
                // check against WH file
                if ((firmwareCompareEqual && (fwInfo.WHFirmwareDate != relayDate)) || (fwInfo.WHFirmwareDate > relayDate))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// used to determine if the relay in use needs a firmware update to meet the new standard...if so we give the user
        /// an opportunity to fix that. If this function returns true, then the command can continue
        /// </summary>
        public async Task<CheckFirmwareResult> CheckFirmwareAsync(FirmwareInfo fwInfo, bool firmwareUpdatePrompt = true, bool firmwareCompareEqual = false, bool onlyErrorPrompts = false)
        {
            string message;

            if (fwInfo == null) { return CheckFirmwareResult.NoUpdate; }
            if (!fwInfo.FWAvailable)
            { // no known firmware available
                return CheckFirmwareResult.NoUpdate;
            }

            EventLogger.Write("CheckFirmwareAsync");
            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.RelayManufacturer, out int RelayManu);
            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.CodeDateHex, out int hexfvdate);
            RelayAPI.HexDateToDateTime(hexfvdate, out DateTime relayDate);

            // The single & evaluates both sides. NeedsFirmwareUpdate always runs, even when the
            // prompt is turned off.
            if (NeedsFirmwareUpdate(fwInfo, firmwareCompareEqual) & firmwareUpdatePrompt)
            {
                int retval;
                // ok, we either need to update or we don't know how to check for firmware newer than this, so ask user if they want to do the upgrade
                // send any messages to user, ask for permission, and send firmware if permitted by user
                // DateTime.MinValue is the default value for the date before any file is read
                if (firmwareCompareEqual)
                {
                    message = rm.GetString("relay_has_diff_firmware");
                }
                else
                {
                    if (GlobalSetup.IsLanlaDexBuild)
                    {
                        message = rm.GetString("newer_fw_available");
                    }
                    else
                    {
                        message = rm.GetString("newer_fw_available") + "\n\n" + rm.GetString("fwprompt_info");
                    }
                }

                if (RelayManu == (int)RelayAPI.RelayManufacturer.GE)
                {
                    // The message has two placeholders: {0} is the file's firmware info, and {1}
                    // is the relay version followed by its date.
                    if (_dialogService.ShowMessageBox(string.Format(message, fwInfo.GEFirmwareInfo, RelayAPI.FormatRelayVersion(-1, 0) + " " + relayDate.ToString("MM/dd/yyyy")),
                                                                     rm.GetString("confirm_operation"), MessageButtonStyle.YesNo, MessageType.Question) == MessageResponse.Affirmative)
                    {

                        if (_dialogService.ShowMessageBox(new VerifyHandleOpenView()) == MessageResponse.Affirmative)
                        {
                            Messenger.Default.Send(new OpenCloseFirmwareUpdateWindowMessage(true));
                            // Target 2 goes with the GE file and target 1 with the WH file. These
                            // are the same manufacturer codes that GetFirmwareFileData reads from
                            // .frw metadata.
                            retval = await DoSendFirmwareAsync(fwInfo.GEFirmwareFileName, HexUploadLib.TARGET_MNPR9_GE);
                        }
                        else
                        {
                            return CheckFirmwareResult.NoUpdate;
                        }
                    }
                    else
                    {
                        return CheckFirmwareResult.NoUpdate;
                    }
                }
                else
                {
                    if (_dialogService.ShowMessageBox(string.Format(message, fwInfo.WHFirmwareInfo, RelayAPI.FormatRelayVersion(-1, 0) + " " + relayDate.ToString("MM/dd/yyyy")),
                                                                     rm.GetString("confirm_operation"), MessageButtonStyle.YesNo, MessageType.Question) == MessageResponse.Affirmative)
                    {
                        if (_dialogService.ShowMessageBox(new VerifyHandleOpenView()) == MessageResponse.Affirmative)
                        {
                            Messenger.Default.Send(new OpenCloseFirmwareUpdateWindowMessage(true));
                            retval = await DoSendFirmwareAsync(fwInfo.WHFirmwareFileName, HexUploadLib.TARGET_MNPR9_WH);
                        }
                        else
                        {
                            return CheckFirmwareResult.NoUpdate;
                        }
                    }
                    else
                    {
                        return CheckFirmwareResult.NoUpdate;
                    }
                }

                // if it failed to update the firmware we don't want to try again with this device
                if (retval != 0)
                {
                    EventLogger.Write("firmware sent err: " + retval.ToString());
                    return CheckFirmwareResult.UpdateFail;
                }

                EventLogger.Write("firmware sent OK");
                // we won't allow this device to be programmed until we can check the settings
                retval = await RelayUpdateResetCheckAsync(onlyErrorPrompts);
                if (retval == 0)
                {
                    EventLogger.Write("RelayUpdateResetCheckAsync OK");
                    Messenger.Default.Send(new OpenCloseFirmwareUpdateWindowMessage(false, true));
                    return CheckFirmwareResult.UpdateOK;
                }
                else
                {
                    EventLogger.Write("RelayUpdateResetCheckAsync err: " + retval.ToString());
                    return CheckFirmwareResult.UpdateFail;
                }
            }

            return CheckFirmwareResult.NoUpdate;
        }


        /// <summary>
        /// Opens and closes the port itself, while DoSendFirmwareAsync expects the port to be open
        /// already. Returns -1 when the user declines either prompt or the port fails to open.
        /// Otherwise it returns the upload result.
        /// </summary>
        public async Task<int> SendFirmware(string fname, uint target, bool skipPrompt = false)
        {
            EventLogger.Write("SendFirmware: " + fname);
            if (!skipPrompt && _dialogService?.ShowMessageBox(rm.GetString("confirm_fwupdate"), rm.GetString("confirm_operation"), MessageButtonStyle.YesNo, MessageType.Question) != MessageResponse.Affirmative)
            {
                return -1;
            }

            if (!skipPrompt && _dialogService?.ShowMessageBox(new VerifyHandleOpenView()) != MessageResponse.Affirmative)
            {
                return -1;
            }
            string message;

            try
            {
                _cancel = false;
                // DoSendFirmwareAsync registers for the same message and, in its finally block,
                // unregisters every cancel registration this instance holds, this one included.
                // Cancel requests are therefore heard only while the upload runs.
                Messenger.Default.Register<FirmwareUpdateCancelMessage>(this, msg =>
                {
                    _cancel = true;
                });

                // try to open the port
                if (!RelayAPI.ePort.OpenPort(Properties.Settings.Default.Port, out message))
                {
                    _dialogService.ShowMessageBox(message, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                    return -1;
                }
                Messenger.Default.Send(new RelayInUseMessage(true));

                return await DoSendFirmwareAsync(fname, target);
            }
            catch (Exception ex)
            {
                message = rm.GetString("readerror") + ": " + ex.Message;
                EventLogger.Write(ex, message);
                _dialogService.ShowMessageBox(message, rm.GetString("readerror_title"), MessageButtonStyle.OK, MessageType.Error);
                Messenger.Default.Send(new FirmwareUpdateStatusMessage(message, (uint)HexUploadLib.MessageType.Error));
                return -1;
            }
            finally
            {
                RelayAPI.ClosePort();
                Messenger.Default.Send(new RelayInUseMessage(false));
                Messenger.Default.Unregister<FirmwareUpdateCancelMessage>(this);

            }
        }

        public async Task<int> DoSendFirmwareAsync(string fname, uint target)
        {
            EventLogger.Write("DoSendFirmwareAsync: " + fname);
            try
            {
                _cancel = false;
                Messenger.Default.Register<FirmwareUpdateCancelMessage>(this, message =>
                {
                    _cancel = true;
                });

                // this registers the progress and message callbacks, then sends the firmware file
                int retval = await Task.Run(() =>
                {
                    // Callbacks are registered inside the worker so the library reports progress
                    // while StartHexUpload is blocking that thread. They are cleared straight
                    // after the upload, and cleared again in the finally block in case the upload
                    // throws.
                    progHexUpdateHandle = new HexUploadLib.fpHexUpload_ProgressUpdate(SendProgressMessage);
                    HexUploadLib.HexUploadLib_SetProgressCallback(progHexUpdateHandle);
                    messageUpdateHandle = new HexUploadLib.fpHexUpload_MessageUpdate(SendStatusMessage);
                    HexUploadLib.HexUploadLib_SetMessageCallback(messageUpdateHandle);

                    EventLogger.Write("DoSendFirmwareAsync: StartHexUpload");
                    int res = HexUploadLib.StartHexUpload(fname, target);
                    EventLogger.Write("DoSendFirmwareAsync: Finished HexUpload");

                    HexUploadLib.HexUploadLib_SetProgressCallback(null);
                    HexUploadLib.HexUploadLib_SetMessageCallback(null);
                    progHexUpdateHandle = null;
                    messageUpdateHandle = null;
                    return res;
                });
                // Any nonzero result counts as a failure. The cancel flag only decides which text
                // the user sees.
                if (retval != 0)
                {
                    if (_cancel)
                    {
                        _dialogService?.ShowMessageBox(rm.GetString("hexUpload_UploadCanceled"), rm.GetString("error"),
                                                            MessageButtonStyle.OK, MessageType.Error);
                        Messenger.Default.Send(new FirmwareUpdateStatusMessage(rm.GetString("hexUpload_UploadCanceled"), (uint)HexUploadLib.MessageType.Error));
                    }
                    else
                    {
                        _dialogService?.ShowMessageBox(rm.GetString("hexUpload_UploadFailed"), rm.GetString("error"),
                                                   MessageButtonStyle.OK, MessageType.Error);
                        Messenger.Default.Send(new FirmwareUpdateStatusMessage(rm.GetString("hexUpload_UploadFailed"), (uint)HexUploadLib.MessageType.Error));
                    }
                }
                return retval;
            }
            catch (Exception ex)
            {
                var message = rm.GetString("readerror") + ": " + ex.Message;
                EventLogger.Write(ex, message);
                _dialogService.ShowMessageBox(message, rm.GetString("readerror_title"), MessageButtonStyle.OK, MessageType.Error);
                Messenger.Default.Send(new FirmwareUpdateStatusMessage(message, (uint)HexUploadLib.MessageType.Error));
                return -1;
            }
            finally
            {
                Messenger.Default.Unregister<FirmwareUpdateCancelMessage>(this);
                HexUploadLib.HexUploadLib_SetProgressCallback(null);
                HexUploadLib.HexUploadLib_SetMessageCallback(null);
            }
        }


        /// <summary>
        /// Reads the HEX files in current directory and get basic info on newest Windings
        /// mfds
        /// </summary>
        public bool GetFirmwareFileData(out FirmwareInfo fwInfo)
        {
            string message;
            bool retval = false;
            StreamReader sr = null;

            DateTime minDate = System.DateTime.MinValue;
            DateTime WHFirmDate = minDate;
            DateTime GEFirmDate = minDate;
            string WHFirmFName = "";
            string GEFirmFName = "";
            string WHstrVal = "";
            string GEstrVal = "";

            try
            {
                foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.hex", SearchOption.TopDirectoryOnly))
                {
                    var fname = Path.GetFileNameWithoutExtension(file);

                    HexUploadLib.HexDateToDateTime(fname.Substring(11, 8), out var fdate);
                    if (fname.Substring(0, 2) == "WH")
                    {
                        // A later file for a manufacturer replaces an earlier one only when its
                        // date is strictly newer.
                        if (fdate > WHFirmDate)
                        {
                            WHFirmDate = fdate;
                            WHFirmFName = file;
                            retval = true;
                        }
                    }
                    else if (fname.Substring(0, 2) == "GE")
                    {
                        if (fdate > GEFirmDate)
                        {
                            GEFirmDate = fdate;
                            GEFirmFName = file;
                            retval = true;
                        }
                    }
                }

                // we allow GE firmware to be split into 2 files, so need to handle them after reading "raw hex" files
                foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.frw", SearchOption.TopDirectoryOnly))
                {
                    sr?.Dispose();
                    sr = new StreamReader(System.IO.File.OpenRead(file));
                    // Only the first line is read, and it counts as valid metadata only when the
                    // library returns 3.
                    if ((message = sr.ReadLine()) != null && HexUploadLib.HexUploadLib_SetHexFileMetaData(Encoding.ASCII.GetBytes(message)) == HexUploadLib.FILETYPE_FRWFILE)
                    {
                        HexUploadLib.HexUploadLib_GetHexFileMetaData(out var rMan, out var hVer, out var fVer, out var mfd, out var fwdate);
                        HexUploadLib.HexDateToDateTime(mfd, out var fdate);
                        if (rMan == HexUploadLib.TARGET_MNPR9_WH)
                        {
                            if (fdate >= WHFirmDate)
                            {
                                WHFirmDate = fdate;
                                WHFirmFName = file;
                                // Example: hVer 0x1 and fVer 0x123 give "01.12", which parses as
                                // 1.12. If the hex digits contain a letter, such as "01.2A", the
                                // parse fails and the version stays 0.
                                WHstrVal = hVer.ToString("X2") + "." + fVer.ToString("X3").Substring(0, 2);
                                retval = true;
                            }
                        }
                        else if (rMan == HexUploadLib.TARGET_MNPR9_GE)
                        {
                            if (fdate >= GEFirmDate)
                            {
                                GEFirmDate = fdate;
                                GEFirmFName = file;
                                GEstrVal = hVer.ToString("X2") + "." + fVer.ToString("X3").Substring(0, 2);
                                retval = true;
                            }
                        }
                    }
                }


                fwInfo = new FirmwareInfo()
                {
                    WHFirmwareFileName = WHFirmFName,
                    GEFirmwareFileName = GEFirmFName,
                    WHFirmwareDate = WHFirmDate,
                    GEFirmwareDate = GEFirmDate,
                    WHFirmwareVersion = 0,
                    GEFirmwareVersion = 0,
                    FWAvailable = retval
                };

                if (double.TryParse(WHstrVal, NumberStyles.Float, CultureInfo.InvariantCulture, out var WV))
                {
                    fwInfo.WHFirmwareVersion = WV;
                }
                if (double.TryParse(GEstrVal, NumberStyles.Float, CultureInfo.InvariantCulture, out var GV))
                {
                    fwInfo.GEFirmwareVersion = GV;
                }
            }
            catch (Exception ex)
            {
                message = rm.GetString("file_read_error") + ": " + ex.Message;
                EventLogger.Write(ex, message);
                fwInfo = new FirmwareInfo()
                {
                    ErrorMessage = message,
                };
                return false;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the relay info, stashes parms if settings are good, resets relay if needed,
        /// and restores settings if needed
        /// </summary>
        protected async Task<int> RelayUpdateResetCheckAsync(bool onlyErrorPrompts = false)
        {
            return await Task.Run(() => RelayUpdateResetCheck(onlyErrorPrompts));
        }

        /// <summary>
        /// Reads the relay info, stashes parms if settings are good, resets relay if needed,
        /// and restores settings if needed
        /// </summary>
        public int RelayUpdateResetCheck(bool onlyErrorPrompts = false)
        {
            // now if settings are good, save off the parameter values...we will use those after the reset
            bool GoodSetingsForFirmwareUpgrade = false;
            bool deviceDNPRequiresReset = false;

            EventLogger.Write("RelayUpdateResetCheck: start");

            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.IsNotFactoryDefault, out int origFactDef);
            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.FWUpgResetReqd, out int origFWReqReset);
            if (origFactDef == 0 && RelayAPI.ParmsCheck() == 0)
            {
                RelayAPI.StashParms();
                GoodSetingsForFirmwareUpgrade = true;
                EventLogger.Write("RelayUpdateResetCheck: GoodSetingsForFirmwareUpgrade = true");
            }


            int retval = DoReadRelay(rm.GetString("readerror_title"), rm.GetString("readerror"));
            if (retval == 0)
            {
                EventLogger.Write("RelayUpdateResetCheck: read OK");
                RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.FWUpgResetReqd, out int postFWReqReset);
                // Both values must be nonzero and different. That means the firmware changed which
                // reset it requires, so the event map has to be reloaded.
                if (origFWReqReset != 0 && postFWReqReset != 0 && origFWReqReset != postFWReqReset)
                {
                    deviceDNPRequiresReset = true; // need to reload the DNP3 event map after a reset
                }


                RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.IsNotFactoryDefault, out int postFactDef);
                // No reset is needed when the new firmware keeps factory-default state, the
                // parameters pass the range check, and the event map does not need reloading.
                if (postFactDef != 0 || RelayAPI.ParmsCheck() != 0 || deviceDNPRequiresReset)
                {
                    if (GoodSetingsForFirmwareUpgrade)
                    {
                        EventLogger.Write("RelayUpdateResetCheck: about to call DoResetRelay");
                        retval = DoResetRelay(rm.GetString("reseterror_title"), rm.GetString("reseterror"), GoodSetingsForFirmwareUpgrade);
                        if (retval != 0)
                        {
                            EventLogger.Write("RelayUpdateResetCheck: DoResetRelay err: " + retval.ToString());
                            return retval; // error already handled
                        }

                        // if we can't automatically update the preset parms for the DNP profile, we need to reprogram it manually
                        if (RelayAPI.UpdateDNPProfileAfterFWUpgrade() != 0)
                        {
                            
                            EventLogger.Write("RelayUpdateResetCheck: about to call ProgDNPProf");
                            retval = RelayAPI.ProgDNPProf();
                            if (retval != 0)
                            {
                                EventLogger.Write("RelayUpdateResetCheck: UpdateDNPProfileAfterFWUpgrade err: " + retval.ToString());
                                _dialogService.ShowMessageBox(rm.GetString("err_fwupdate_restore_parms_reprog_DNP"), rm.GetString("reseterror"), MessageButtonStyle.OK, MessageType.Error);
                                return retval;
                            }

                            // we have to read it again to get the updated data off the device
                            retval = DoReadRelay(rm.GetString("readerror_title"), rm.GetString("readerror"));
                            if (retval != 0)
                            {
                                EventLogger.Write("RelayUpdateResetCheck: DoReadRelay err: " + retval.ToString());
                                return retval; // error already handled
                            }
                            if (!onlyErrorPrompts)
                            {
                                _dialogService.ShowMessageBox(rm.GetString("fwupdate_parms_DNP_retained"), rm.GetString("fw_update"), MessageButtonStyle.OK, MessageType.Information);
                            }
                        }
                        else if (!onlyErrorPrompts)
                        {
                            _dialogService.ShowMessageBox(rm.GetString("fwupdate_parms_retained"), rm.GetString("fw_update"), MessageButtonStyle.OK, MessageType.Information);
                        }

                    }
                    else  // we have to reset the unit because the firmware was updated, but the original settings weren't compatible with factory defaults or range checking
                    {
                        if (!onlyErrorPrompts)
                        {
                            _dialogService.ShowMessageBox(rm.GetString("fwupdate_parms_invalid_prior"), rm.GetString("reseterror"), MessageButtonStyle.OK, MessageType.Information);
                        }

                        EventLogger.Write("RelayUpdateResetCheck: about to call DoResetRelay");
                        retval = DoResetRelay(rm.GetString("reseterror_title"), rm.GetString("reseterror"), false);
                        if (retval != 0)
                        {
                            EventLogger.Write("RelayUpdateResetCheck: DoResetRelay err: " + retval.ToString());
                            return retval;
                        }
                        if (!onlyErrorPrompts)
                        {
                            _dialogService.ShowMessageBox(rm.GetString("fwupdate_parms_reset_OK"), rm.GetString("fw_update"), MessageButtonStyle.OK, MessageType.Information);
                        }
                    }
                }
                else if (!onlyErrorPrompts)
                {
                    _dialogService.ShowMessageBox(rm.GetString("fwupdate_parms_OK"), rm.GetString("fw_update"), MessageButtonStyle.OK, MessageType.Information);
                }
                EventLogger.Write("RelayUpdateResetCheck: return 0");
                return 0; // no error
            }

            EventLogger.Write("RelayUpdateResetCheck: DoReadRelay err: " + retval.ToString());
            return retval;
        }

        /// <summary>
        /// Returns 0 when the file cannot be loaded, the values already match, or the user
        /// declines. Otherwise it returns the reset result. The reset runs with stashed parameters,
        /// so the customer values are laid over the defaults.
        /// </summary>
        public async Task<int> CheckCustomerSettingsAsync(string fileName)
        {

            if (LoadCustomerSettings(fileName, out var valid, out var value))
            {
                RelayAPI.SetStashedParms(valid, value);
                if (RelayAPI.CompareStashedParms() != 0)
                {
                    if (_dialogService?.ShowMessageBox(rm.GetString("confirm_reset_to_cust_settings"), rm.GetString("confirm_operation"), MessageButtonStyle.YesNo, MessageType.Question) == MessageResponse.Affirmative)
                    {
                        return await DoResetRelayAsync(rm.GetString("reseterror_title"), rm.GetString("reseterror"), true);
                    }
                }
            }
            return 0;
        }


        /// <summary>
        /// Returns false only when the file does not exist. Lines use the form "id,valid,value",
        /// and lines that start with # or are empty are skipped. Example: "12,1,500" sets
        /// parmsValid[12] to 1 and parmsValue[12] to 500. A line with an unparseable id or value
        /// shows a dialog and is skipped. An id at NumParms or above, or a line with fewer than
        /// three fields, throws. The exception is reported, the read stops there, and the method
        /// still returns true with the values read so far.
        /// </summary>
        public bool LoadCustomerSettings(string fileName, out int[] parmsValid, out int[] parmsValue)
        {
            StreamReader sr = null;

            string line;

            parmsValid = null;
            parmsValue = null;

            try
            {
                if (!File.Exists(fileName))
                {
                    return false;
                }

                parmsValid = new int[(int)RelayAPI.RelayAPIParameters.NumParms];
                parmsValue = new int[(int)RelayAPI.RelayAPIParameters.NumParms];

                sr = new StreamReader(System.IO.File.OpenRead(fileName));
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Length > 0 && !line.StartsWith("#"))
                    {
                        var parts = line.Split(new char[] { ',' });
                        if (ushort.TryParse(parts[0], out var id))
                        {
                            var validAsBool = parts[1] == "1";
                            if (int.TryParse(parts[2], out var num))
                            {
                                parmsValid[id] = validAsBool ? 1 : 0;
                                parmsValue[id] = num;
                            }
                            else
                            {
                                _dialogService?.ShowMessageBox(rm.GetString("error_reading_custsettings") + ": " + fileName + "\n \"" + line + "\"", rm.GetString("error_reading_customerconfig"), MessageButtonStyle.OK, MessageType.Error);
                            }
                        }
                        else
                        {
                            _dialogService?.ShowMessageBox(rm.GetString("error_reading_custsettings") + ": " + fileName + "\n \"" + line + "\"", rm.GetString("error_reading_customerconfig"), MessageButtonStyle.OK, MessageType.Error);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                EventLogger.Write(ex, rm.GetString("error_reading_custsettings"));
                _dialogService?.ShowMessageBox(ex.Message, rm.GetString("error_reading_custsettings"), MessageButtonStyle.OK, MessageType.Error);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// With no file name given, it uses profile.dnp in the application folder. It returns false
        /// when the file is missing, when its header is too large, or when reading throws.
        /// </summary>
        public bool ReadDNPProfileFile(string fileName = null)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = AppDomain.CurrentDomain.BaseDirectory + @"\profile.dnp";
            }
            if (!File.Exists(fileName)) { return false; }

            byte[] profContent = new byte[5000];

            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
                {
                    uint count = 0;

                    try
                    {
                        profContent[count++] = reader.ReadByte();
                        profContent[count++] = reader.ReadByte();
                        // the file maybe blank, which would indicate the user wants to clear the device map (which is the RelayAPI default)
                        if (((profContent[1] << 8) + profContent[0]) > 4)
                        {
                            return false; // DNP3 event map file is too big...there is a limit
                        }

                        while (count < profContent.Length) // we should have left by the limit above (device prob uses less) or by hitting EOF
                        {
                            profContent[count++] = reader.ReadByte();
                        }
                    }
                    catch (EndOfStreamException) // expected to load the profile with extra blanks
                    {
                        RelayAPI.SetDNPProf(profContent, count);
                        count = RelayAPI.DNPProfileLen(1); // we read the length to force the trailing 0000 if needed
                    }
                }
            }
            catch (Exception ex)
            {
                var message = rm.GetString("file_read_error") + ": " + ex.Message;
                EventLogger.Write(ex, message);
                _dialogService?.ShowMessageBox(message, rm.GetString("file_error_title"), MessageButtonStyle.OK, MessageType.Error);
                CommError(message);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns true when the profile should be loaded. With a readable file, that means the
        /// relay holds the default profile or its time stamps differ from the file's. With no file,
        /// it means the relay holds a profile that is not the default. Returns false when no relay
        /// is valid for programming.
        /// </summary>
        public bool CheckDNPProfile(string fileName)
        {
            bool retval = false;
            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.RelayValidForProgramming, out var valid);

            // no relay yet, so don't bother
            if (valid == 0) { return false; }

            RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.ProfileIsDefault, out int isDefault);

            try
            {
                // check the DNP3 file against what is in this relay
                if (System.IO.File.Exists(fileName) && ReadDNPProfileFile(fileName))
                {
                    // get the time stamps from each
                    RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.ProfModDateTime1, out var ft1);
                    RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.ProfModDateTime0, out var ft0);
                    RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.ProfBldDateTime1, out var fd1);
                    RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.ProfBldDateTime0, out var fd0);

                    // Each 64-bit time stamp is built from two 32-bit halves. Example: high 1 and
                    // low 2 give 4294967298.
                    ulong fmTime = ((ulong)ft1 << 32) + (ulong)ft0;
                    ulong fbTime = ((ulong)fd1 << 32) + (ulong)fd0;

                    if (isDefault != 0)
                    {
                        retval = true;
                    }
                    else
                    {
                        RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.DevProfModDateTime1, out var dt1);
                        RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.DevProfModDateTime0, out var dt0);
                        RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.DevProfBldDateTime1, out var dd1);
                        RelayAPI.GetValue((ushort)RelayAPI.RelayAPIValues.DevProfBldDateTime0, out var dd0);

                        ulong dmTime = ((ulong)dt1 << 32) + (ulong)dt0;
                        ulong dbTime = ((ulong)dd1 << 32) + (ulong)dd0;

                        if (fmTime != dmTime || fbTime != dbTime)
                        {
                            retval = true;
                        }
                    }
                }
                else
                {
                    if (isDefault == 0)
                    {
                        retval = true;
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Write(ex, rm.GetString("error_reading_dnpprof"));
                _dialogService?.ShowMessageBox(ex.Message, rm.GetString("error_reading_dnpprof"), MessageButtonStyle.OK, MessageType.Error);
            }
            return retval;
        }


        /// <summary>
        /// Programs the relay with specified DNP profile
        /// </summary>
        public async Task<int> DoLoadProfileAsync()
        {
            return await Task.Run(() =>
             {
                 try
                 {
                     string message;
                     // if the port isn't connected then tell use and exit
                     if (!RelayAPI.IsPortConnected)
                     {
                         message = rm.GetString("loadDNPDefProf_fail") + ": " + rm.GetString("portclosed");
                         _dialogService.ShowMessageBox(message, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                         return (int)RelayAPI.ReturnCodes.PortNotConnected;
                     }

                     StatusMessage = rm.GetString("loadDNPProf_status");
                     // set up a call back for any progress messages
                     progUpdateHandle = new RelayAPI.fpRelayAPI_ProgressUpdate((ushort prog) => { Progress = prog; return 0; });
                     RelayAPI.SetProgressCallback(null, progUpdateHandle);
                     // now do the Program call
                     int retval = RelayAPI.ProgDNPProf();
                     RelayAPI.SetProgressCallback(null, null);
                     progUpdateHandle = null;

                     if (retval != 0)
                     {
                         message = $"{rm.GetString("loadDNPDefProf_fail")}: {rm.GetString("unknownerror")}: {retval}";
                         _dialogService.ShowMessageBox(message, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                         CommError(message);
                         return retval;
                     }

                     StatusMessage = rm.GetString("loadDNPProf_pass");

                     // send a message out letting any Views know to udpate any dynamic content
                     Messenger.Default.Send(new UpdateDynamicControlsMessage());
                 }
                 catch (Exception ex)
                 {
                     var message = rm.GetString("loadDNPDefProf_fail") + ": " + ex.Message;
                     EventLogger.Write(ex, message);
                     _dialogService.ShowMessageBox(message, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                     CommError(message);
                     return (int)RelayAPI.ReturnCodes.FileWriteException;
                 }

                 return 0;
             });
        }

        /// <summary>
        /// Default handler for messages (does nothing)
        /// </summary>
        protected void NullCommand()
        {
            // do nothing
            return;
        }
    }
}
