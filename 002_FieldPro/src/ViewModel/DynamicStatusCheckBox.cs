using RelayAPINS;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Read-only checkbox: it shows whether the relay value equals _onVal and never writes back.
    /// </summary>
    public class DynamicStatusCheckBox : DynamicControl
    {
        //true if checkbox is checked
        private bool _val;

        //What 1 is defined as
        private int _onVal;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">Name to be displayed</param>
        /// <param name="helpMsg">Tooltip to be displayed</param>
        /// <param name="APIkey">API key associated with the control</param>
        public DynamicStatusCheckBox(string controlName, string helpMsg, int APIkey, int onVal = 1) : base(controlName, helpMsg, APIkey)
        {
            _onVal = onVal;
        }

        /// <summary>
        /// Public true if checkbox checked
        /// </summary>
        public bool Val
        {
            get { return _val; }
            set { Set(() => Val, ref _val, value); }
        }

        /// <summary>
        /// Nothing changes when the test-mask read is nonzero. A failed key read marks the control
        /// invalid.
        /// </summary>
        public override void Update()
        {
            if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
            {
                if (RelayAPI.GetValue((ushort)_APIkey, out int val) == 0)
                {
                    // Only an exact match to _onVal counts as checked. Any other value reads as
                    // unchecked.
                    Val = val == _onVal;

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
