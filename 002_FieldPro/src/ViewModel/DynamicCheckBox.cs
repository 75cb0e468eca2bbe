using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;
using System;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Checkbox that writes OnVal or OffVal to the relay when toggled and reflects the relay value
    /// on update.
    /// </summary>
    public class DynamicCheckBox : DynamicControl
    {

        //true if checkbox is checked
        private bool _val;
        // True if rebuild parmaters tab on change
        private readonly bool _causeRebuildOnChange;

        //defines which value will cause the checkbox to become "checked"
        public enum CompareVals
        {
            CompareWithOnVal,
            CompareWithOffVal
        }
        //sets which value will be used to validate, CompareWithOnVal or CompareWithOffVal
        public CompareVals CompareWith { get; set; }

        //what one means in API (1) (on)
        public int OnVal { get; set; }

        //what zero means in API (0) (off)
        public int OffVal { get; set; }

        /// <summary>
        /// When nonzero, this key must be readable for the control to be valid. 0 skips the check.
        /// </summary>
        public int APIValidityKey { get; set; }

        public Func<int, int> RunOnClick { get; set; }

        public DynamicCheckBox() : base("", "", 0)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">Text to be displayed</param>
        /// <param name="helpMsg">Tooltip to be displayed in help button</param>
        /// <param name="APIkey">API key associated with the control</param>
        /// <param name="causeRebuildOnChange">Whether to rebuild the tab when the checkbox is checked or unchecked</param>
        public DynamicCheckBox(string controlName, string helpMsg, int APIkey, bool causeRebuildOnChange = false, IDialogService dialogService = null) : base(controlName, helpMsg, APIkey, false, dialogService)
        {
            _causeRebuildOnChange = causeRebuildOnChange;

            //for release 8, all are on/off isntead of enable/disable, but this provides continuity with R7
            OnVal = 1;
            OffVal = 0;

            // 0 disables the validity key check.
            APIValidityKey = 0;

            CompareWith = CompareVals.CompareWithOnVal;
        }

        /// <summary>
        /// Public checkbox indicator true if checked
        /// </summary>
        public bool Val
        {
            get { return _val; }
            set
            {
                //only writes the value to the relay if _val has changed
                if (Set(() => Val, ref _val, value) && RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
                {
                    // An update only shows the relay's value, so it writes nothing back.
                    if (!_isUpdating)
                        RelayAPI.SetParm((ushort)_APIkey, value ? OnVal : OffVal);

                    // RunOnClick is skipped during updates so reading from the relay is not
                    // treated as a user click.
                    if (!_isUpdating && RunOnClick != null)
                    {
                        RunOnClick(value ? 1 : 0);
                    }

                    //refresh the parms page if the checkbox has CauseRebuildOnChange
                    if (_causeRebuildOnChange && !_isUpdating)
                    {
                        // Rebuild broadcast only for user changes, which prevents update loops.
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
                // If the validity key cannot be read, the control is marked invalid and its value
                // is left untouched.
                if (APIValidityKey != 0 && RelayAPI.GetValue((ushort)APIValidityKey, out int _) != 0)
                {
                    Valid = false;
                    return;
                }
                if (RelayAPI.GetValue((ushort)_APIkey, out int val) == 0)
                {
                    if (CompareWith == CompareVals.CompareWithOnVal)
                    {
                        // Only an exact OnVal counts as checked.
                        Val = val == OnVal;
                    }
                    else
                    {
                        int ctrVal;
                        // Any value other than OffVal counts as checked, including values that are
                        // not OnVal.
                        if (val == OffVal)
                        {
                            ctrVal = 0;
                        }
                        else
                        {
                            ctrVal = 1;
                        }
                        Val = ctrVal != 0;
                    }
                    Valid = true;
                }
                else
                {
                    Valid = false;
                }

            }

        }
        public override bool IsCheckBox
        {
            get
            {
                return true;
            }
        }
    }
}
