using RelayAPINS;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Represents PARCA DEFINITE currents.  Provides built in conversions for CTR, Primary, and % of Current Range
    /// Units and Decimals are set on each Update to the current unit of display.
    /// Automatically manages GUI via RelayAPI configuration.
    /// </summary>
    public class DynamicLabelCurrent : DynamicLabel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ControlName">Name to display</param>
        /// <param name="helpMsg">Tooltip for help bubble, null to omit</param>
        /// <param name="APIkey">RelayAPI key for the control</param>
        public DynamicLabelCurrent(string ControlName, string helpMsg, ushort APIkey) : base(ControlName, helpMsg, APIkey, 0, "")
        {

        }

        /// <summary>
        /// Gets new units based on RelayAPI
        /// </summary>
        public override void Update()
        {
            switch (RelayAPI.GetUnits())
            {
                case CurUnits.UNITS_RELAY:
                    _units = "mA";
                    _decimals = 1;
                    _divider = 1;
                    break;
                case CurUnits.UNITS_NW:
                    _units = "A";
                    _decimals = 1;
                    // A divider of 10 with 1 decimal means the raw value is in tenths of an amp.
                    _divider = 10;
                    break;
                case CurUnits.UNITS_PCT:
                    _units = "%";
                    _decimals = 3;
                    _divider = 1;
                    break;
            }
            base.Update();
        }
    }
}
