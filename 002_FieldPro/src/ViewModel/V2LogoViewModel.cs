/*
 * Reads and writes a relay's logo through RelayAPI over the port named in settings. The logo is
 * either an RTU and HC address pair or a custom text. Each of the three commands starts one of the
 * Do…Async methods on a worker thread. That method opens the port, announces the relay as in use,
 * makes its relay calls and reports through StatusMessage and CommError. Its finally block then
 * closes the port and releases the relay. A read leaves its result in shared fields, which
 * ReadLogo copies into the bound properties after the await, and the two programming commands are
 * enabled in turn by whether both address fields hold valid numbers.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.Properties;
using WelviRen;
using RelayAPINS;

namespace FieldPro.ViewModel
{
    public class V2LogoViewModel : FPViewModelBase
    {
        private bool _addrOK;
        /// <summary>
        /// isCustom, logoMsg, rtuVal and hcVal are written by DoReadLogoAsync on the worker thread
        /// and read by ReadLogo after the await. isCustom tells which of logoMsg or the rtuVal and
        /// hcVal pair holds the last successful read.
        /// </summary>
        private bool isCustom;
        private string logoMsg;
        private string _v2CustomLogo;
        private int rtuVal;
        private string _v2LogoRTU;
        private int hcVal;
        private string _v2LogoHC;

        public RelayCommand ReadLogoCommand { get; set; }

        public RelayCommand ProgCustomLogoCommand { get; set; }

        public RelayCommand ProgAddrLogoCommand { get; set; }

        public RelayCommand CloseWindowCommand { get; set; }


        /// <summary>
        /// Set raises a property change only when the value differs, and the protected setter
        /// limits changes to this class and subclasses.
        /// </summary>
        public bool AddrOK
        {
            get { return _addrOK; }
            protected set
            {
                Set(() => AddrOK, ref _addrOK, value);
            }
        }

        public string V2CustomLogo
        {
            get { return _v2CustomLogo; }
            set
            {
                // Set returns true only when the text actually changed, so the two programming
                // commands re-query CanExecute only then. The commands must already exist when
                // this setter runs; the constructor creates them, which guarantees this for
                // callers.
                if (Set(() => V2CustomLogo, ref _v2CustomLogo, value))
                {
                    ProgAddrLogoCommand.RaiseCanExecuteChanged();
                    ProgCustomLogoCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string V2LogoRTU
        {
            get { return _v2LogoRTU; }
            set
            {
                // A change to either address field can flip IsAddrValid, which enables one
                // programming command and disables the other.
                if (Set(() => V2LogoRTU, ref _v2LogoRTU, value))
                {
                    ProgAddrLogoCommand.RaiseCanExecuteChanged();
                    ProgCustomLogoCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string V2LogoHC
        {
            get { return _v2LogoHC; }
            set
            {
                if (Set(() => V2LogoHC, ref _v2LogoHC, value))
                {
                    ProgAddrLogoCommand.RaiseCanExecuteChanged();
                    ProgCustomLogoCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// only enable the button if the fields are valid addresses
        /// </summary>
        /// <returns></returns>
        private bool IsAddrValid()
        {

            // Both fields must parse as UInt32 no greater than int.MaxValue, which the relay call
            // takes; an empty, negative, too large or non-numeric value disables address
            // programming.
            UInt32 rtu;
            if (!UInt32.TryParse(V2LogoRTU, out rtu) || rtu > int.MaxValue)
                return false;
            if (!UInt32.TryParse(V2LogoHC, out rtu) || rtu > int.MaxValue)
                return false;
            return true;

        }

        /// <summary>
        /// Serves as the CanExecute of custom programming while IsAddrValid serves address
        /// programming, so exactly one of the two is enabled at any time. For example, RTU "12"
        /// with HC "" enables custom programming, while RTU "12" with HC "7" enables address
        /// programming.
        /// </summary>
        private bool IsAddrInvalid()
        {
            return !IsAddrValid();
        }


        /// <summary>
        /// The Do…Async methods check _dialogService for null before showing any message box, so
        /// without a service they still report through StatusMessage and CommError.
        /// </summary>
        public V2LogoViewModel(IDialogService dialogService) : base(dialogService)
        {

            // Create commands

            CloseWindowCommand = new RelayCommand(EventLogger.LogAction(CloseWindow), true);

            // The final true holds the action and CanExecute targets strongly, so the commands
            // keep working after a garbage collection.
            ReadLogoCommand = new RelayCommand(EventLogger.LogAction(ReadLogo), CheckRelayCanBeProgrammed, true);

            // Custom programming is enabled when the two address fields do not both validate, and
            // address programming when they do. Neither of these commands uses the
            // CheckRelayCanBeProgrammed test that gates reading.
            ProgCustomLogoCommand = new RelayCommand(EventLogger.LogAction(ProgCustom), IsAddrInvalid, true);

            ProgAddrLogoCommand = new RelayCommand(EventLogger.LogAction(ProgAddr), IsAddrValid, true);

        }


        private async void ReadLogo()
        {
            // Only a 0 result means this read set the shared fields; on any other result the bound
            // properties keep their previous text.
            if (await this.DoReadLogoAsync() == 0)
            {
                // Clearing the side that was not read keeps the commands consistent. Empty RTU and
                // HC make IsAddrValid false, which enables custom programming, while filled
                // numbers with an empty custom text enable address programming.
                if (isCustom)
                {
                    V2CustomLogo = logoMsg;
                    V2LogoRTU = "";
                    V2LogoHC = "";
                }
                else
                {
                    V2CustomLogo = "";
                    V2LogoRTU = rtuVal.ToString();
                    V2LogoHC = hcVal.ToString();
                }
            }
        }


        /// <summary>
        /// The returned status is not used here; the user sees the outcome through StatusMessage
        /// and, on failure, CommError or a message box.
        /// </summary>
        private async void ProgAddr()
        {
            await this.DoProgLogoAddrAsync();
        }

        private async void ProgCustom()
        {
            await this.DoProgLogoAsync();
        }



        /// <summary>
        /// Returns 0 on success and -1 when the port cannot be opened or an exception is thrown.
        /// Otherwise it returns the non-zero status of the last relay call. The address form is
        /// tried first, and the custom text is fetched with GetLogo only if GetLogoComm fails.
        /// </summary>
        private async Task<int> DoReadLogoAsync()
        {
            return await Task.Run(() =>
            {
                try
                {
                    string errMsg;
                    try
                    {
                        // A port that fails to open returns before RelayInUseMessage(true) is
                        // sent, yet the finally block still runs ClosePort and sends the release
                        // and refresh messages.
                        if (!RelayAPINS.RelayAPI.ePort.OpenPort(Settings.Default.Port, out errMsg))
                        {
                            if (_dialogService != null)
                                _dialogService.ShowMessageBox(errMsg, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                            CommError(errMsg);
                            return -1; // Com failure
                        }

                        Messenger.Default.Send(new RelayInUseMessage(true));

                        StatusMessage = rm.GetString("reading_logo");

                        // rtuVal and hcVal are out arguments, assigned whatever the call returns,
                        // but ReadLogo uses them only after this path returns 0 with isCustom
                        // false.
                        var nStatus = RelayAPINS.RelayAPI.GetLogoComm(out rtuVal, out hcVal);

                        // no RTUaddr and HCaddr, so try the custom logo
                        if (nStatus != 0)
                        {
                            // The buffer has the same RelayAPI.LOGOSIZE length that
                            // DoProgLogoAsync sends to SetLogo, so read and write handle the same
                            // number of bytes.
                            byte[] ba = new byte[RelayAPI.LOGOSIZE];
                            nStatus = RelayAPINS.RelayAPI.GetLogo(ba);
                            if (nStatus == 0)
                            {
                                isCustom = true;
                                // All 40 bytes are decoded; unused trailing zero bytes are dropped.
                                logoMsg = Encoding.UTF8.GetString(ba, 0, ba.Length).TrimEnd('\0');
                                StatusMessage = rm.GetString("read_logo_OK");
                                return 0;
                            }

                        }
                        else
                        {
                            isCustom = false;
                            StatusMessage = rm.GetString("read_logo_OK");
                            return 0;
                        }

                        // This is reached only when both GetLogoComm and GetLogo failed, so
                        // nStatus holds GetLogo's status and ReadLogo leaves the properties
                        // unchanged.
                        StatusMessage = errMsg = rm.GetString("read_logo_error");
                        CommError(errMsg);
                        return nStatus;
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        EventLogger.Write(ex, errMsg);
                        if (_dialogService != null)
                            _dialogService.ShowMessageBox(errMsg, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                        return -1; // Com failure
                    }
                }
                finally
                {
                    // Runs after every return and after the catch block. Whatever the outcome, the
                    // port is closed, listeners learn the relay is free, and dynamic controls are
                    // told to update.
                    RelayAPINS.RelayAPI.ClosePort();
                    Messenger.Default.Send(new RelayInUseMessage(false));
                    Messenger.Default.Send(new UpdateDynamicControlsMessage());
                }

            });
        }


        /// <summary>
        /// Opens the port, handles errors and returns codes as DoReadLogoAsync does, but writes
        /// V2CustomLogo to the relay as a fixed-length buffer.
        /// </summary>
        private async Task<int> DoProgLogoAsync()
        {
            return await Task.Run(() =>
            {
                try
                {
                    string errMsg;
                    try
                    {
                        if (!RelayAPINS.RelayAPI.ePort.OpenPort(Settings.Default.Port, out errMsg))
                        {
                            if (_dialogService != null)
                                _dialogService.ShowMessageBox(errMsg, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                            CommError(errMsg);
                            return -1; // Com failure
                        }

                        Messenger.Default.Send(new RelayInUseMessage(true));

                        StatusMessage = rm.GetString("prog_logo");

                        // No text programs an empty logo. Characters are dropped from the end
                        // until the encoded text fits 40 bytes, so no character is cut in half.
                        string logo = V2CustomLogo ?? "";
                        while (Encoding.UTF8.GetByteCount(logo) > RelayAPI.LOGOSIZE) logo = logo.Substring(0, logo.Length - 1);
                        var ba = Encoding.UTF8.GetBytes(logo);

                        // ba2 starts as all zero bytes, so anything past the text stays zero. For
                        // example, "AB" is sent as 0x41, 0x42 followed by zeros, which the read
                        // path strips with TrimEnd('\0').
                        byte[] ba2 = new byte[RelayAPI.LOGOSIZE];
                        for (int i = 0; i < ba.Length && i < ba2.Length; i++)
                        {
                            ba2[i] = ba[i];
                        }

                        // A non-zero status sets the error text, goes to CommError and is
                        // returned; the finally block still closes the port.
                        int nStatus = RelayAPINS.RelayAPI.SetLogo(ba2);
                        if (nStatus != 0)
                        {
                            StatusMessage = errMsg = rm.GetString("prog_logo_error");
                            CommError(errMsg);
                            return nStatus;
                        }

                        StatusMessage = rm.GetString("prog_logo_OK");

                        return 0;
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        EventLogger.Write(ex, errMsg);
                        if (_dialogService != null)
                            _dialogService.ShowMessageBox(errMsg, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                        return -1; // Com failure
                    }
                }
                finally
                {
                    RelayAPINS.RelayAPI.ClosePort();
                    Messenger.Default.Send(new RelayInUseMessage(false));
                    Messenger.Default.Send(new UpdateDynamicControlsMessage());
                }

            });
        }

        /// <summary>
        /// Validates the address text again on the worker thread because the fields can change
        /// after the command was enabled. Text that does not parse within the int range returns -1
        /// before any relay call, and the finally block still closes the port.
        /// </summary>
        private async Task<int> DoProgLogoAddrAsync()
        {
            return await Task.Run(() =>
            {
                try
                {
                    string errMsg;
                    try
                    {
                        if (!RelayAPINS.RelayAPI.ePort.OpenPort(Settings.Default.Port, out errMsg))
                        {
                            if (_dialogService != null)
                                _dialogService.ShowMessageBox(errMsg, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                            CommError(errMsg);
                            return -1; // Com failure
                        }

                        Messenger.Default.Send(new RelayInUseMessage(true));

                        StatusMessage = rm.GetString("prog_logo");

                        UInt32 rtu;
                        if (!UInt32.TryParse(V2LogoRTU, out rtu) || rtu > int.MaxValue)
                            return -1;

                        UInt32 hc;
                        if (!UInt32.TryParse(V2LogoHC, out hc) || hc > int.MaxValue)
                            return -1;

                        // Both are at most int.MaxValue, so the casts keep their values.
                        int nStatus = RelayAPINS.RelayAPI.SetLogoComm((int)rtu, (int) hc);
                        // Failure is handled the same way as on the custom path: error text, then
                        // CommError, then the relay status is returned to the caller.
                        if (nStatus != 0)
                        {
                            StatusMessage = errMsg = rm.GetString("prog_logo_error");
                            CommError(errMsg);
                            return nStatus;
                        }

                        StatusMessage = rm.GetString("prog_logo_OK");

                        return 0;
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        EventLogger.Write(ex, errMsg);
                        if (_dialogService != null)
                            _dialogService.ShowMessageBox(errMsg, rm.GetString("error"), MessageButtonStyle.OK, MessageType.Error);
                        return -1; // Com failure
                    }
                }
                finally
                {
                    RelayAPINS.RelayAPI.ClosePort();
                    Messenger.Default.Send(new RelayInUseMessage(false));
                    Messenger.Default.Send(new UpdateDynamicControlsMessage());
                }

            });
        }

        /// <summary>
        /// Whoever handles OpenCloseV2LogoWindowMessage closes the window; this class holds no
        /// reference to it.
        /// </summary>
        private void CloseWindow()
        {
            // close our V2 Logo window
            Messenger.Default.Send(new OpenCloseV2LogoWindowMessage(false, true));
        }

    }
}
