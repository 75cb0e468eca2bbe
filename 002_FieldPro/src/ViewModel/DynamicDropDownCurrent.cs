using FieldPro.Misc;
using FieldPro.Properties;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;
using System.Collections.Generic;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Represents PARCA DEFINITE currents.  Provides built in conversions for CTR, Primary, and % of Current Range
    /// Units should be identifers within Secondary, Primary, or CTR values.  Unit Strings have milliamps (mA),
    /// Amps (A), and percent (%).
    /// Automatically manages which list should be displayed based on the GUI units (NW Secondary, Field Primary, or Field % of
    /// Current Range), and the relays CTR (measurement range).
    /// </summary>
    public class DynamicDropDownCurrent : DynamicDropDown
    {
        //option lists for NWSecondary, Field Primary, and Field %
        private readonly Dictionary<int, string> _optionListRLY;
        private Dictionary<int, string> _optionListNWP;
        private readonly Dictionary<int, string> _optionListPCT;
        private int _lastCTR;
        private int _lastUnits;

        //initial settings
        private readonly double _min;
        private readonly double _max;
        private readonly double _inc;
        private readonly double _max2;
        private readonly double _inc2;
        private readonly double _div;

        //NW current settings
        private readonly int _multNWP;
        private readonly int _decimalsNWP;
        private readonly string _unitNWP;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">Name to display</param>
        /// <param name="helpMsg">Tooltip for help bubble, null to omit</param>
        /// <param name="APIkey">API key value for the control</param>
        /// <param name="min">Minimum value in RelayUnits (1-4500) for as Primary named dial setting</param>
        /// <param name="max">Maximum value in RelayUnits (1-4500) for as Primary named dial setting</param>
        /// <param name="inc">Increment value in RelayUnits (1-4500) for as Primary named dial setting</param>
        /// <param name="unitRLY">Unit string for Secondary (as stored in Relay)</param>
        /// <param name="multRLY">Multiplier for value in RelayUnits to get Secondary units</param>
        /// <param name="decimalsRLY">Number of decimals to display when showing values in Relay Stored Units (Secondary)</param>
        /// <param name="unitNWP">Unit string for NW Primary displayed on dial</param>
        /// <param name="multNWP">Multiplier for value in RelayUnits to get NW Primary units</param>
        /// <param name="decimalsNWP">Number of decimals to display when showing values in NW Primary Units</param>
        /// <param name="unitPCT">Unit string for % Current Range displayed on dial</param>
        /// <param name="multPCT">Multiplier for value in RelayUnits to get % Current Range</param>
        /// <param name="decimalsPCT">Number of decimals to display when showing values in % Current Range</param>
        /// <param name="causeRebuildOnChange">true to send message to rebuild Parms tab when the value changes</param>
        public DynamicDropDownCurrent(string controlName, string helpMsg, int APIkey, double min, double max, double inc,
                                        string unitRLY, int multRLY, int decimalsRLY,
                                        string unitNWP, int multNWP, int decimalsNWP,
                                        string unitPCT, int multPCT, int decimalsPCT,
                                        double max2 = 0, double inc2 = 0,
                                        bool causeRebuildOnChange = false, bool onlyShowV9orNewer = false) :
                                            base(controlName, helpMsg, APIkey, causeRebuildOnChange, onlyShowV9orNewer)
        {
            // Default CTR of 1600 gives a primary factor of 1600 / 5 = 320 until the relay reports
            // another value.
            _lastCTR = 1600;
            double ctrNum = _lastCTR / 5.0;
            _min = min;
            _max = max;
            _inc = inc;
            _max2 = max2;
            _inc2 = inc2;
            _multNWP = multNWP;
            _decimalsNWP = decimalsNWP;
            _unitNWP = unitNWP;



            // For "mA" relay units, every derived list is divided by 1000 so the primary and
            // percent lists are in amps.
            if (unitRLY.Equals("mA"))
            {
                _div = 1000;
            }
            else
            {
                _div = 1;
            }

            _optionListRLY = PopulateList(min, max, inc, 0, max2, inc2, unitRLY, multRLY, decimalsRLY);
            // Primary list: relay value × CTR/5 ÷ _div. Example: min 3.5 with CTR 1600 and "A"
            // gives 3.5 × 320 = 1120.
            _optionListNWP = PopulateList(min * ctrNum / _div, max * ctrNum / _div, inc * ctrNum / _div, 0, max2 * ctrNum / _div, inc2 * ctrNum / _div, unitNWP, multNWP, decimalsNWP);
            // Percent list: relay value × 20 ÷ _div. Example: 3.5 gives 70.
            _optionListPCT = PopulateList(min * 20 / _div, max * 20 / _div, inc * 20 / _div, 0, max2 * 20 / _div, inc2 * 20 / _div, unitPCT, multPCT, decimalsPCT);

            // _isUpdating is set so the first ChangeUnits does not broadcast an update message
            // from inside the constructor.
            _isUpdating = true;

            ChangeUnits(Settings.Default.Units);

            _isUpdating = false;
        }

        /// <summary>
        /// Updates the control.  If the GUI units have changed, ChangeUnits() is called
        /// </summary>
        public override void Update()
        {
            // Units and CTR are checked only when both reads return 0. Otherwise the current list
            // is kept.
            if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
            {
                if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_CTR, out int curCTR) == 0)
                {
                    if (_lastUnits != RelayAPI.GetUnits())
                    {
                        ChangeUnits(RelayAPI.GetUnits());
                    }
                    else if (curCTR != _lastCTR && RelayAPI.GetUnits() == CurUnits.UNITS_NW)
                    {
                        // 0 tells ChangeUnits to rebuild only the primary list for the new CTR
                        // while the units stay NW.
                        ChangeUnits(0);
                    }
                }
            }
            base.Update();
        }

        /// <summary>
        /// Changes the available values to new units
        /// </summary>
        /// <param name="units">New units</param>
        private void ChangeUnits(int units)
        {
            // Units 0 with NW active means the CTR may have changed. The list is rebuilt only if
            // the CTR read succeeds and differs from _lastCTR.
            if (units == 0 && _lastUnits == CurUnits.UNITS_NW)
            {
                //this is a probe special to handle when CTR changes values between built in range steps (e.g. 1600 to 2000) while
                //NWP is selected causing defunct bounds.
                if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
                {
                    if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_CTR, out int curCTR) == 0 && curCTR != _lastCTR)
                    {
                        _lastCTR = curCTR;
                        double ctrNum = _lastCTR / 5.0;
                        _optionListNWP = PopulateList(_min * ctrNum / _div, _max * ctrNum / _div, _inc * ctrNum / _div, 0, _max2 * ctrNum / _div, _inc2 * ctrNum / _div, _unitNWP, _multNWP, _decimalsNWP);

                        OptionList = _optionListNWP;
                        // The stored value is reapplied against the new list so the selection
                        // matches the new bounds.
                        SetLongParm(OptionList);
                        // The refresh broadcast is skipped during an update pass so controls do
                        // not trigger one another in a loop.
                        if (!_isUpdating)
                        {
                            Messenger.Default.Send<UpdateDynamicControlsMessage>(new UpdateDynamicControlsMessage());

                        }
                        Messenger.Default.Send<ChangedDynamicControlsMessage>(new ChangedDynamicControlsMessage());
                        // Return here so the branch for a change of units is not also run.
                        return;
                    }
                }
            }
            else if (units != _lastUnits)
            {

                // _lastUnits is stored before switching, so a repeat call with the same units does
                // nothing.
                _lastUnits = units;
                switch (units)
                {
                    case CurUnits.UNITS_RELAY:
                        OptionList = _optionListRLY;
                        SetLongParm(OptionList);
                        break;
                    case CurUnits.UNITS_NW:
                        //this is a probe special to adapt the option list immediately to changes in the CTR
                        if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
                        {
                            // The NW list is rebuilt only when the CTR read returns 0 and the
                            // value differs. Otherwise the cached list is reused.
                            if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_CTR, out int curCTR) == 0 && curCTR != _lastCTR)
                            {
                                _lastCTR = curCTR;
                                double ctrNum = _lastCTR / 5.0;
                                _optionListNWP = PopulateList(_min * ctrNum / _div, _max * ctrNum / _div, _inc * ctrNum / _div, 0, _max2 * ctrNum / _div, _inc2 * ctrNum / _div, _unitNWP, _multNWP, _decimalsNWP);
                            }
                        }
                        OptionList = _optionListNWP;
                        SetLongParm(OptionList);
                        break;
                    case CurUnits.UNITS_PCT:
                        OptionList = _optionListPCT;
                        SetLongParm(OptionList);
                        break;
                }
                if (!_isUpdating)
                {
                    Messenger.Default.Send<UpdateDynamicControlsMessage>(new UpdateDynamicControlsMessage());

                }
                Messenger.Default.Send<ChangedDynamicControlsMessage>(new ChangedDynamicControlsMessage());
            }
        }
    }
}
