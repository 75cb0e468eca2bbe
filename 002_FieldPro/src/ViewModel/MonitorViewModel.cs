/*
 * Exposes live relay readings as bindable label objects and gives item panels a tab that can hide
 * itself on request. Each DynamicLabel reads the test-mask key and then its own key through
 * RelayAPI. It formats the raw integer with FormatLabel, appends its units, and stores the text in
 * Val, marking the label Valid or not. ItemPanelViewModel subscribes to
 * UpdateDynamicControlsMessage and recomputes ShowTab on the UI thread. Its Cleanup unsubscribes
 * before cleaning the items in TabContents. MonitorViewModel holds one label per reading as a
 * fixed property.
 */
using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.ObjectModel;

namespace FieldPro.ViewModel
{
    public class MonitorViewModel:ItemPanelViewModel
    {
        /// <summary>
        /// Builds nothing: this panel exposes its readouts as the fixed properties below, not as
        /// TabContents entries.
        /// </summary>
        public override void RebuildItems()
        {
        }

        /// <summary>
        /// The three currents use DynamicLabelCurrent rather than the decimals-and-units
        /// constructor used by the other readouts.
        /// </summary>
        public DynamicLabel I1 { get; } = new DynamicLabelCurrent("", "", RelayAPINS.RelayAPI.VAL_I1);
        public DynamicLabel I2 { get; } = new DynamicLabelCurrent("", "", RelayAPINS.RelayAPI.VAL_I2);
        public DynamicLabel I3 { get; } = new DynamicLabelCurrent("", "", RelayAPINS.RelayAPI.VAL_I3);

        /// <summary>
        /// One decimal place with a "V" suffix: a raw value of 1234 gives divisor 10, 123.4,
        /// formatted "0.0", so Val becomes "123.4V".
        /// </summary>
        public DynamicLabel VN1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_NV1, 1, "V");
        public DynamicLabel VN2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_NV2, 1, "V");
        public DynamicLabel VN3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_NV3, 1, "V");
        public DynamicLabel VT1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_TV1, 1, "V");
        public DynamicLabel VT2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_TV2, 1, "V");
        public DynamicLabel VT3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_TV3, 1, "V");
        public DynamicLabel VD1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VD1, 1, "V");
        public DynamicLabel VD2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VD2, 1, "V");
        public DynamicLabel VD3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VD3, 1, "V");
        public DynamicLabel VDM1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VDMAG1, 1, "V");
        public DynamicLabel VDM2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VDMAG2, 1, "V");
        public DynamicLabel VDM3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VDMAG3, 1, "V");

        /// <summary>
        /// Zero decimals, so the raw integer is printed as is: 120 becomes "120°".
        /// </summary>
        public DynamicLabel VANG1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VA1, 0, "°");
        public DynamicLabel VANG2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VA2, 0, "°");
        public DynamicLabel VANG3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_VA3, 0, "°");
        public DynamicLabel IANG1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_IA1, 0, "°");
        public DynamicLabel IANG2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_IA2, 0, "°");
        public DynamicLabel IANG3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_IA3, 0, "°");

        /// <summary>
        /// The power readouts show one decimal place and get no unit suffix.
        /// </summary>
        public DynamicLabel KW1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KW1, 1, "");
        public DynamicLabel KW2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KW2, 1, "");
        public DynamicLabel KW3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KW3, 1, "");
        public DynamicLabel KVAR1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KVAR1, 1, "");
        public DynamicLabel KVAR2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KVAR2, 1, "");
        public DynamicLabel KVAR3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KVAR3, 1, "");
        public DynamicLabel KVA1 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KVA1, 1, "");
        public DynamicLabel KVA2 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KVA2, 1, "");
        public DynamicLabel KVA3 { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_KVA3, 1, "");
        public DynamicLabel PCTOFRATING { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_CALC_PCTXFMR, 1, "%");
        public DynamicLabel TEMP { get; } = new DynamicLabel("", "", RelayAPINS.RelayAPI.VAL_TEMP,0, "°C");

        /// <summary>
        /// An editable parameter, unlike the read-only labels above.
        /// </summary>
        public DynamicTextBox XfmrRating { get; } = new DynamicTextBox("", "",RelayAPINS.RelayAPI.PARM_XFMRRATING,100,5000, true);
    }
    public class DynamicLabel : DynamicControl
    {
        /// <summary>
        /// Extra scale factor multiplied into the divisor. It is protected so a subclass can change
        /// it from 1, and it is used only when _decimals is above zero.
        /// </summary>
        protected int _divider = 1;
        private string _val;
        protected int _decimals;
        protected string _units;
        /// <summary>
        /// Formats with DefaultFormatLabel, using the given decimals and units.
        /// </summary>
        public DynamicLabel(string ControlName, string helpMsg, ushort APIkey, int decimals = 0, string units = "") : base(ControlName,helpMsg,APIkey,false)
        {
            _units = units;
            _decimals = decimals;
            FormatLabel = DefaultFormatLabel;
        }
        /// <summary>
        /// Uses the caller's formatter; units are cleared so Val is exactly the formatter's output.
        /// </summary>
        public DynamicLabel(string ControlName, string helpMsg, ushort APIkey, Func<int,string> myFormatLabel) : base(ControlName, helpMsg, APIkey, false)
        {
            FormatLabel = myFormatLabel;
            _decimals = 0;
            _units = "";
        }
        public string Val
        {
            get { return _val; }
            set { Set(() => Val, ref _val, value); }
        }
        /// <summary>
        /// Nothing changes unless the test-mask read returns 0; its status value itself is ignored.
        /// When only the label's own read fails, Valid turns false but Val keeps its last text.
        /// </summary>
        public override void Update()
        {
            int val, status;
            if (RelayAPINS.RelayAPI.GetValue((ushort)RelayAPINS.CurAPIKey.KEY_TEST_MASK,out status)==0)
            {
                if (RelayAPINS.RelayAPI.GetValue(_APIkey, out val) == 0)
                {
                    Val = FormatLabel(val) + _units;
                    Valid = true;
                }
                else
                {
                    Valid = false;
                }
            }
        }

        /// <summary>
        /// Assigned once in a constructor and fixed afterwards; the default is this instance's
        /// DefaultFormatLabel.
        /// </summary>
        public readonly Func<int, string> FormatLabel;

        public string DefaultFormatLabel(int val)
        {
            // Zero or negative decimals skip scaling and print the raw integer.
            if (_decimals > 0)
            {
                // With 2 decimals and divider 1 the divisor is 100, so 12345 becomes 123.45 with
                // format "0.00".
                double divVal = Math.Pow(10, _decimals) * _divider;
                string formatString = "0." + new string('0', _decimals);
                return (val / divVal).ToString(formatString);
            }
            else
            {
                return val.ToString();
            }
        }

        /// <summary>
        /// Lets callers distinguish read-only labels from editable controls.
        /// </summary>
        public override bool IsLabel
        {
            get { return true; }
        }
    }
    public abstract class ItemPanelViewModel : FPViewModelBase
    {

        public abstract void RebuildItems();

        public ObservableCollection<DynamicControl> TabContents { get; set; }
        public string TabName { get; set; }

        /// <summary>
        /// Tabs start visible until ShouldTabShow decides otherwise.
        /// </summary>
        private bool _showTab =true;

        public ItemPanelViewModel(IDialogService dialogService) :base(dialogService)
        {
            // The handler is marshalled through CheckBeginInvokeOnUI, so ShowTab changes on the UI
            // thread whichever thread sends the message.
            Messenger.Default.Register<UpdateDynamicControlsMessage>(this, (message) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ShowTab = ShouldTabShow();
                });
            });
            // Virtual call from a base constructor: an override runs after the subclass's field
            // initializers but before its constructor body.
            ShowTab = ShouldTabShow();
        }
        /// <summary>
        /// Allows subclasses to not have to rely on some weird argument to be passed to the constructor to derive from FPViewModelBase
        /// </summary>
        public ItemPanelViewModel() : base(null)
        {
            // Same subscription and initial check as the other constructor, with a null dialog
            // service passed to the base.
            Messenger.Default.Register<UpdateDynamicControlsMessage>(this, (message) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ShowTab = ShouldTabShow();
                });
            });
            ShowTab = ShouldTabShow();
        }
        public bool ShowTab
        {
            get { return _showTab; }
            // Only this class sets it, through the message handler and the constructors.
            private set
            {
                Set(() => ShowTab, ref _showTab, value);
            }
        }

        /// <summary>
        /// Subclasses override this to hide their tab; each update message re-evaluates it.
        /// </summary>
        public virtual bool ShouldTabShow()
        {
            return true;
        }

        /// <summary>
        /// Unregistering first keeps update messages from touching ShowTab while the items are
        /// being torn down.
        /// </summary>
        public override void Cleanup()
        {
            Messenger.Default.Unregister(this);
            CleanUpItems();
            base.Cleanup();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the subscription exists before TabName is
        /// set.
        /// </summary>
        public ItemPanelViewModel(string tabName) : this()
        {
            TabName = tabName;
        }





        /// <summary>
        /// Clean up all items in the TabContents
        /// </summary>
        public void CleanUpItems()
        {
            // A null collection means there is nothing to clean. The items stay in the collection
            // after their Cleanup.
            if (TabContents != null)
            {
                foreach (var item in TabContents)
                {
                    item.Cleanup();
                }
            }
        }
    }
}
