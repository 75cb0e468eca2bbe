/*
 * A view-model button that runs a relay operation when clicked and reports whether it should be
 * shown as valid. The first constructor keeps the operation's register key and its four messages,
 * then builds a command that hands them to DoRelayOperationAsync. That command is disabled while
 * the relay reports data loaded from a file, and it re-checks this each time a RelayInUseMessage
 * arrives. The second constructor takes a ready-made command instead. Update sets Valid from an
 * optional validity register.
 */
using FieldPro.Misc;
using FieldPro.Interfaces;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace FieldPro.ViewModel
{
    public class DynamicButton : DynamicControl
    {
        /// <summary>
        /// Zero means no validity register is used, and Update then marks the button valid whenever
        /// the test mask can be read.
        /// </summary>
        public int APIValidityKey { get; set; }
        /// <summary>
        /// When true, the validity register must read as nonzero for Valid to be set; when false, a
        /// successful read of it is enough.
        /// </summary>
        public bool ValidityKeyChecksValue { get; set; }

        protected int _apiKey;
        protected string _confirmMsg;
        protected string _doMsg;
        protected string _passMsg;
        protected string _failMsg;
        protected bool _skipDialog;
        protected bool _readAfterOperation;
        /// <summary>
        /// The same APIkey goes to the base class and to _apiKey. The validity settings start at 0
        /// and false, so callers must set them after construction to get a validity check.
        /// </summary>
        public DynamicButton(string ControlName, string helpMsg, ushort APIkey, string confirmMsg, string doMsg,
            string passMsg, string failMsg, IDialogService dialogService = null, bool skipDialog = false, bool readAfterOperation = true)
            : base(ControlName, helpMsg, APIkey, false, dialogService)
        {
            _apiKey = APIkey;
            _confirmMsg = confirmMsg;
            _doMsg = doMsg;
            _passMsg = passMsg;
            _failMsg = failMsg;
            _skipDialog = skipDialog;
            _readAfterOperation = readAfterOperation;
            APIValidityKey = 0;
            ValidityKeyChecksValue = false;

            ButtonCommand = new RelayCommand(async () =>
            {
                // The operation runs only while the test-mask register (16384) can be read. Otherwise
                // the click does nothing.
                if (RelayAPINS.RelayAPI.GetValue((ushort)RelayAPINS.CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
                {
                    // The lambda reads the fields at click time, so a change to them after
                    // construction affects later clicks.
                    await DoRelayOperationAsync(_apiKey, _confirmMsg, _doMsg, _passMsg, _failMsg, 0, _skipDialog, _readAfterOperation, true);
                }
            }, () =>
            {
                // The button is disabled only when the info query returns 0 and its result is
                // nonzero. If the query itself fails, the button stays enabled.
                if (RelayAPINS.RelayAPI.GetAPIInfo(RelayAPINS.RelayAPI.INFO_DATAFROMFILE, out int Result) == 0 && Result != 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            });

            // CheckBeginInvokeOnUI runs RaiseCanExecuteChanged on the UI thread whichever thread
            // sends the message, so bound controls re-query the predicate above.
            Messenger.Default.Register<RelayInUseMessage>(this, (message) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ButtonCommand.RaiseCanExecuteChanged();
                });
            });
        }

        /// <summary>
        /// This overload keys the control to the test-mask register (16384) and does not register
        /// for in-use messages, so the supplied command must handle its own enabling.
        /// </summary>
        public DynamicButton(string ControlName, string helpMsg, RelayCommand btnCmd, IDialogService dialogService = null)
           : base(ControlName, helpMsg, (int)RelayAPINS.CurAPIKey.KEY_TEST_MASK, false, dialogService)
        {
            ButtonCommand = btnCmd;
        }

        /// <summary>
        /// Always reads as an empty string and ignores assignments.
        /// </summary>
        public string Val
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        /// <summary>
        /// Update this control from the relay
        /// </summary>
        public override void Update()
        {
            // If the test mask cannot be read, Valid keeps its previous value. For example, with
            // APIValidityKey 5 and ValidityKeyChecksValue true, a read of register 5 that returns
            // 0 with value 0 gives Valid false, while a failed read of register 5 also gives
            // false.
            if (RelayAPINS.RelayAPI.GetValue((ushort)RelayAPINS.CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
            {
                {
                    // first, try the validity key...
                    if (APIValidityKey != 0)
                    {
                        if (RelayAPINS.RelayAPI.GetValue((ushort)APIValidityKey, out int validityInt) == 0)
                        {
                            if (ValidityKeyChecksValue)
                            {
                                if (validityInt != 0)
                                {
                                    Valid = true;
                                }
                                else
                                {
                                    Valid = false;
                                }
                            }
                            else
                            {
                                Valid = true;
                            }
                        }
                        else
                        {
                            Valid = false;
                        }
                    }
                    else
                    {
                        Valid = true;
                    }
                }
            }
        }

        public override bool IsButton => true;

    }
}
