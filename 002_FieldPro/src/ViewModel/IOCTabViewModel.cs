/*
 * Builds the list of relay-parameter controls for one settings tab and decides whether that tab is
 * shown. RebuildItems picks the tab title and a control set from GlobalSetup.IsLanlaDexVersion,
 * shares one input-choice dictionary between both sets, and publishes the result through
 * TabContents followed by a change notification. ShouldTabShow probes the relay and looks only at
 * the return codes of RelayAPI.GetValue, never at the values read. The constructor runs
 * RebuildItems once.
 */
using FieldPro.Misc;
using RelayAPINS;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// This view model is responsible for everything on the IOC tab.
    /// </summary>
    internal class IOCTabViewModel : ItemPanelViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IOCTabViewModel()
        {
            // Called here so TabName and TabContents already hold values when construction ends.
            RebuildItems();
        }

        /// <summary>
        /// Builds tab's config viewmodels
        /// </summary>
        public override void RebuildItems()
        {
            // The tab title and its controls follow IsLanlaDexVersion. Both branches below must
            // stay consistent with ShouldTabShow.
            if (GlobalSetup.IsLanlaDexVersion)
            {
                TabName = rm.GetString("main_fasttrip_parameters");
            }
            else
            {
                TabName = rm.GetString("main_ioc_parameters");
            }

            // Runs before any new control is created and before TabContents is replaced, so at
            // this point TabContents still refers to the previous build's collection.
            CleanUpItems();

            // Filled as a local and assigned to TabContents only once every control has been
            // added.
            ObservableCollection<DynamicControl> _dctl = new ObservableCollection<DynamicControl>();

            // Keys are CurEnableInputValues members cast to int and values are localized labels
            // from rm.GetString; the same dictionary instance is handed to a DynamicDropDown in
            // both branches.
            Dictionary<int, string> inDict = new Dictionary<int, string>()
            {
                { (int)CurEnableInputValues.INPUT_NONE, rm.GetString("ioc_enable_input_array_NONE") },
                { (int)CurEnableInputValues.INPUT_AI1, rm.GetString("ioc_enable_input_array_AI1") },
                { (int)CurEnableInputValues.INPUT_AI2, rm.GetString("ioc_enable_input_array_AI2") },
                { (int)CurEnableInputValues.INPUT_AI3, rm.GetString("ioc_enable_input_array_AI3") },
                { (int)CurEnableInputValues.INPUT_AI4, rm.GetString("ioc_enable_input_array_AI4") },
                { (int)CurEnableInputValues.INPUT_AI5, rm.GetString("ioc_enable_input_array_AI5") },
                { (int)CurEnableInputValues.INPUT_AI6, rm.GetString("ioc_enable_input_array_AI6") },
                { (int)CurEnableInputValues.INPUT_AI7, rm.GetString("ioc_enable_input_array_AI7") },
                { (int)CurEnableInputValues.INPUT_AI8, rm.GetString("ioc_enable_input_array_AI8") },
                { (int)CurEnableInputValues.INPUT_AI9, rm.GetString("ioc_enable_input_array_AI9") },
                { (int)CurEnableInputValues.INPUT_AI10, rm.GetString("ioc_enable_input_array_AI10") },
                { (int)CurEnableInputValues.INPUT_AI11, rm.GetString("ioc_enable_input_array_AI11") },
                { (int)CurEnableInputValues.INPUT_AI12, rm.GetString("ioc_enable_input_array_AI12") },
                { (int)CurEnableInputValues.INPUT_DI1, rm.GetString("ioc_enable_input_array_DI1") },
                { (int)CurEnableInputValues.INPUT_DI2, rm.GetString("ioc_enable_input_array_DI2") },
                { (int)CurEnableInputValues.INPUT_DI3, rm.GetString("ioc_enable_input_array_DI3") },
                { (int)CurEnableInputValues.INPUT_DI4, rm.GetString("ioc_enable_input_array_DI4") }
            };

            // Output choices, built the same way. This dictionary is used only in the
            // non-IsLanlaDexVersion branch.
            Dictionary<int, string> outDict = new Dictionary<int, string>()
            {
                { (int)CurEnableOutputValues.OUTPUT_NONE, rm.GetString("ioc_enable_output_array_NONE") },
                { (int)CurEnableOutputValues.OUTPUT_DO1, rm.GetString("ioc_enable_output_array_DO1") },
                { (int)CurEnableOutputValues.OUTPUT_DO2, rm.GetString("ioc_enable_output_array_DO2") },
                { (int)CurEnableOutputValues.OUTPUT_DO3, rm.GetString("ioc_enable_output_array_DO3") }
            };

            if (GlobalSetup.IsLanlaDexVersion)
            {
                _dctl.Add(new DynamicDropDown(rm.GetString("lblCEIOCActiveInput"), rm.GetString("info_fasttrip_enableinput"), (ushort)CurAPIKey.KEY_FASTTRIP_ACTIVE_INPUT, inDict));
                // The unit string "A" sets the dropdown's divisor to 1, and its starting CTR of
                // 1600 gives a factor of 320. The NW-primary bounds are therefore 800 to 2880 in
                // steps of 32, and the percent bounds (factor 20) are 50 to 180 in steps of 2,
                // until Update sees a different CTR.
                _dctl.Add(new DynamicDropDownCurrent(rm.GetString("lblCEIOCAbsSetting"), rm.GetString("info_fasttrip_absolute"), RelayAPI.PARM_CEIOC_ABSTHRESH, 2.5, 9, 0.1, "A", 10000, 2, "A", 100, 0, "%", 1000, 0));
                // The same scaling applies: 0.5 to 4.5 by 0.05 becomes 160 to 1440 by 16 in
                // primary and 10 to 90 by 1 in percent at CTR 1600.
                _dctl.Add(new DynamicDropDownCurrent(rm.GetString("lblCEIOCDiffSetting"), rm.GetString("info_fasttrip_differential"), RelayAPI.PARM_CEIOC_DIFFTHRESH, 0.5, 4.5, 0.05, "A", 10000, 2, "A", 100, 0, "%", 1000, 0));
            }
            else
            {
                // Passing true means that when the user changes this box outside an Update pass,
                // with a zero test-mask read, it sends UpdateDynamicControlsMessage, which re-runs
                // Update on every DynamicControl still registered.
                _dctl.Add(new DynamicCheckBox(rm.GetString("misc_parms_IOC_Enable"), rm.GetString("info_ioc_enable"), RelayAPI.PARM_IOC_ENABLED_GLOBAL, true));
                _dctl.Add(new DynamicDropDown(rm.GetString("misc_parms_IOC_Enable_Input"), rm.GetString("info_ioc_enable_input"), RelayAPI.PARM_IOC_ENABLE_INPUT, inDict));
                _dctl.Add(new DynamicDropDown(rm.GetString("misc_parms_IOC_Enable_Output"), rm.GetString("info_ioc_enable_output"), (ushort)CurAPIKey.KEY_IOC_ENABLE_OUTPUT, outDict));
                // At the initial CTR of 1600, 3.5 to 10 by 0.1 becomes 1120 to 3200 by 32 in
                // primary and 70 to 200 by 2 in percent.
                _dctl.Add(new DynamicDropDownCurrent(rm.GetString("misc_parms_IOC_Setting"), rm.GetString("info_ioc_trip_setting"), RelayAPI.PARM_IOC_THRESH, 3.5, 10, 0.1, "A", 10000, 2, "A", 100, 0, "%", 1000, 0));
            }

            TabContents = _dctl;

            RaisePropertyChanged("TabContents");
        }

        /// <summary>
        /// Determines whether the tab should be shown or not
        /// </summary>
        /// <returns>Whether the tab should show</returns>
        public override bool ShouldTabShow()
        {
            // A nonzero return from the test-mask read shows the tab unconditionally, whichever
            // control set the build chose.
            if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) != 0)
            {
                return true;
            }
            else
            {
                if (GlobalSetup.IsLanlaDexVersion)
                {
                    // Only the return code counts; the value read into test is discarded, so any
                    // successful read of the fast-trip input key shows the tab, whatever that
                    // setting holds.
                    if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_FASTTRIP_ACTIVE_INPUT, out int test) == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Here too visibility depends on whether PARM_IOC_ENABLED_GLOBAL can be read,
                    // not on its value, so unchecking the enable box does not hide the tab.
                    if (RelayAPI.GetValue(RelayAPI.PARM_IOC_ENABLED_GLOBAL, out int test) == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
    }
}
