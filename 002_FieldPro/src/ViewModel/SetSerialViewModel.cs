/*
 * The user types a new serial number, which the relay is given before its cycle counter is
 * cleared. In production builds the relay's MAC address and the new serial are then posted to a
 * web service. NewSerial is parsed into newSN and SerialOK on every change, and SetSerial reads
 * newSN. OldSerial is read from the relay when the object is built and again on each
 * UpdateDynamicControlsMessage, on the UI thread.
 */
using WelviRen;
using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using RelayAPINS;
using System;
using System.Net.Http;
using System.Web;

namespace FieldPro.ViewModel
{
    public class SetSerialViewModel : FPViewModelBase
    {
        public RelayCommand ChangeSerialCommand { get; private set; }

        private string _oldSerial;
        public string OldSerial
        {
            get { return _oldSerial; }
            protected set { Set(() => OldSerial, ref _oldSerial, value); }
        }

        private bool _serialOK = false;
        public bool SerialOK
        {
            get { return _serialOK; }
            protected set { Set(() => SerialOK, ref _serialOK, value); }
        }

        /// <summary>
        /// This is the parsed value of NewSerial, and it is 0 whenever the text does not parse.
        /// </summary>
        uint newSN;
        private string _newSerial;
        public string NewSerial { get => _newSerial;
            set {
                if (Set(() => NewSerial, ref _newSerial, value))
                {
                    // For example, "123" gives 123 with SerialOK true. "abc", "", "-5" and
                    // "4294967296" (past uint.MaxValue) all set SerialOK false and newSN 0.
                    if (uint.TryParse(value, out newSN))
                    {
                        SerialOK = true;
                    }
                    else
                    {
                        SerialOK = false;
                        newSN = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Static, so every instance shares one client.
        /// </summary>
        static readonly HttpClient httpClient = new HttpClient();

        public SetSerialViewModel(IDialogService dialogService) : base(dialogService)
        {
            // The action is wrapped for event logging, and whether it can run is decided by
            // CheckRelayCanBeProgrammed.
            ChangeSerialCommand = new RelayCommand(EventLogger.LogAction(SetSerial), CheckRelayCanBeProgrammed, true);
            UpdateForm();

            // The form refresh is marshalled to the UI thread because the message can arrive on
            // another thread.
            Messenger.Default.Register<UpdateDynamicControlsMessage>(this, (message) => DispatcherHelper.CheckBeginInvokeOnUI(UpdateForm),false);
        }

        /// <summary>
        /// async void, so exceptions from the awaited relay operations are not returned to the
        /// command. Each step runs only if the one before it returned 0.
        /// </summary>
        private async void SetSerial()
        {

            int result = await DoRelayOperationAsync(RelayAPI.DO_SETSERIAL, null, rm.GetString("settingSerial"), rm.GetString("setSerial_OK"), rm.GetString("error_setSerial"), (int)newSN, true, false, true);
            if (result != 0)
            {
                return;
            }
            // The cycle counter is cleared only after the serial write has succeeded, and the same
            // newSN is passed to this step.
            result = await DoRelayOperationAsync(RelayAPI.DO_CLEARCYCLES, null, rm.GetString("clearingCounter"), rm.GetString("clearCycles_OK"), rm.GetString("error_clearCycles"), (int)newSN, true, false, true);
            if (result != 0)
            {
                return;
            }
            if (IsProductionBuild)
            {
                // The MAC is reported only when this register reads successfully and its value is
                // 10.
                APIStatus stat = RelayAPI.GetValue(16402, out int response);

                if (stat == 0 && response == 10)
                {
                    stat = RelayAPI.GetValue(16563, out int mac2);
                    if (stat == 0)
                    {
                        // The low 16 bits of mac2 give bytes 4 and 5, and the four bytes of mac1
                        // give bytes 0 to 3.
                        int mb4 = (mac2) & 0xff;
                        int mb5 = (mac2 >> 8) & 0xff;
                        stat = RelayAPI.GetValue(16562, out int mac1);
                        // Nothing is reported when the lower MAC bytes cannot be read.
                        if (stat == 0)
                        {
                            int mb0 = (mac1) & 0xff;
                            int mb1 = (mac1 >> 8) & 0xff;
                            int mb2 = (mac1 >> 16) & 0xff;
                            int mb3 = (mac1 >> 24) & 0xff;

                            // Bytes are printed from high to low: mac2 = 0xAABB and mac1 =
                            // 0x11223344 give "AA:BB:11:22:33:44".
                            string MAC = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", mb5, mb4, mb3, mb2, mb1, mb0);

                            try

                            {
                                // The query values are URL-encoded and the POST has no body.
                                var responseString = await httpClient.PostAsync(@"http://serials.example/api/setserial/?mac=" + HttpUtility.UrlEncode(MAC) + @"&serial=" + HttpUtility.UrlEncode(newSN.ToString()), null);
                                // An error status is reported like a failed request.
                                responseString.EnsureSuccessStatusCode();

                            }
                            catch (Exception ex)
                            {
                                // The failure is both logged and shown to the user, and then
                                // control still reaches the reset of NewSerial.
                                string errStr = string.Format(rm.GetString("err_setSNhttp_info"), MAC, newSN, ex.Message);
                                EventLogger.Write(ex, errStr);
                                _dialogService?.ShowMessageBox(errStr, rm.GetString("error_setSerial"), MessageButtonStyle.OK, MessageType.Error);
                            }
                        }
                    }
                }
            }
            // This is reached after a successful relay write whether or not the MAC report ran or
            // failed. An early return above leaves the typed text in place.
            NewSerial = "";
        }

        private void UpdateForm()
        {
            APIStatus statF = RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int val);
            APIStatus statS = RelayAPI.GetValue(RelayAPI.VAL_SERIAL, out int valS);
            // OldSerial changes only when both reads succeed, and otherwise keeps its previous
            // value.
            if (statF == 0 && statS == 0)
            {
                OldSerial = valS.ToString();
            }
        }
    }
}
