using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Drop-down whose option keys are the values the relay stores; selecting an option writes its
    /// key to the relay, and an update selects the option of the relay's value.
    /// </summary>
    public class DynamicDropDown : DynamicControl
    {
        //key of the selected option
        protected int _val;
        // True if rebuild parmaters tab on change
        protected bool _causeRebuildOnChange;

        /// <summary>
        /// Constructor for a list that is filled in later
        /// </summary>
        /// <param name="controlName">Name to display</param>
        /// <param name="helpMsg">Tooltip for help bubble, null to omit</param>
        /// <param name="APIkey">API key associated with the control</param>
        /// <param name="causeRebuildOnChange">Whether to rebuild the tab when the selection changes</param>
        public DynamicDropDown(string controlName, string helpMsg, int APIkey, bool causeRebuildOnChange = false, bool onlyShowV9orNewer = false, IDialogService dialogService = null)
            : base(controlName, helpMsg, APIkey, onlyShowV9orNewer, dialogService)
        {
            _causeRebuildOnChange = causeRebuildOnChange;
        }

        /// <summary>
        /// Constructor for a fixed list of options, keyed by the relay value
        /// </summary>
        public DynamicDropDown(string controlName, string helpMsg, int APIkey, Dictionary<int, string> parmList, bool causeRebuildOnChange = false, bool onlyShowV9orNewer = false, IDialogService dialogService = null)
            : this(controlName, helpMsg, APIkey, causeRebuildOnChange, onlyShowV9orNewer, dialogService)
        {
            OptionList = parmList;
            SetLongParm(OptionList);
        }

        /// <summary>
        /// Constructor for a range of values from min to max in steps of inc, shown in unit
        /// </summary>
        /// <param name="mult">Multiplier from the shown value to the relay value, e.g. 100 for 0.01 V steps stored as integers</param>
        /// <param name="decimals">Number of decimals shown</param>
        public DynamicDropDown(string controlName, string helpMsg, int APIkey, double min, double max, double inc, string unit = "", int mult = 1, int decimals = 0)
            : this(controlName, helpMsg, APIkey)
        {
            OptionList = PopulateList(min, max, inc, 0, 0, 0, unit, mult, decimals);
            SetLongParm(OptionList);
        }

        /// <summary>
        /// Public selected relay value; a change is written to the relay
        /// </summary>
        public virtual int Val
        {
            get { return _val; }
            set
            {
                //only writes the value to the relay if _val has changed
                if (Set(() => Val, ref _val, value) && RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
                {
                    RelayAPI.SetParm((ushort)_APIkey, value);

                    // Rebuild broadcast only for user changes, which prevents update loops.
                    if (_causeRebuildOnChange && !_isUpdating)
                    {
                        Messenger.Default.Send(new UpdateDynamicControlsMessage());
                    }
                    Messenger.Default.Send(new ChangedDynamicControlsMessage());
                }
            }
        }

        public override void Update()
        {
            if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
            {
                if (RelayAPI.GetValue((ushort)_APIkey, out int val) == 0)
                {
                    Val = val;
                    Valid = true;
                }
                else
                {
                    Valid = false;
                }
            }
        }

        /// <summary>
        /// Builds the options from min to max in steps of inc, then, when max2 is above max, on
        /// from min2 (or the next step of inc2 after max) to max2 in steps of inc2. Each key is the
        /// shown value times mult, rounded; a zero value shows dispZeroAsText when given.
        /// </summary>
        protected Dictionary<int, string> PopulateList(double min, double max, double inc, double min2, double max2, double inc2,
            string unit, int mult, int decimals, string dispZeroAsText = null)
        {
            Dictionary<int, string> list = new Dictionary<int, string>();
            AddRange(list, min, max, inc, unit, mult, decimals, dispZeroAsText);
            if (max2 > max && inc2 > 0)
            {
                AddRange(list, min2 > max ? min2 : max + inc2, max2, inc2, unit, mult, decimals, dispZeroAsText);
            }
            return list;
        }

        private static void AddRange(Dictionary<int, string> list, double min, double max, double inc, string unit, int mult, int decimals, string dispZeroAsText)
        {
            // Stepping by index keeps the values free of the rounding that repeated adding gives.
            int steps = inc > 0 ? (int)Math.Round((max - min) / inc) : 0;
            for (int i = 0; i <= steps; i++)
            {
                double v = Math.Round(min + i * inc, decimals);
                string text = (v == 0 && dispZeroAsText != null) ? dispZeroAsText
                    : v.ToString("F" + decimals) + (string.IsNullOrEmpty(unit) ? "" : " " + unit);
                list[(int)Math.Round(v * mult)] = text;
            }
        }

        /// <summary>
        /// Keeps the option with the longest text, which sizes the drop-down.
        /// </summary>
        protected void SetLongParm(Dictionary<int, string> list)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }
            KeyValuePair<int, string> longest = list.Aggregate((a, b) => (b.Value ?? "").Length > (a.Value ?? "").Length ? b : a);
            LongestOption = new Dictionary<int, string> { { longest.Key, longest.Value } };
        }

        public override bool IsDropDown
        {
            get
            {
                return true;
            }
        }
    }
}
