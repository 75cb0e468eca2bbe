/*
 * A drop-down for relay parameters that need special handling, chosen by the control's register
 * key. The Val setter intercepts CT ratio choices: picking the sentinel key 9999 sets the static
 * IsSpecialCT flag and stores the choice without passing it to the base setter. Any other CT value
 * is written to the relay at once. Because IsSpecialCT is static, the CT ratio control's choice
 * decides how every instance's Update treats CT ratio and PC. Update reads the relay value and,
 * for some keys, rebuilds the option list before setting Val and Valid. For trip mode, it can also
 * prompt before accepting a switch to two-stage trip.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.View;
using GalaSoft.MvvmLight.Messaging;
using System.Resources;

namespace FieldPro.ViewModel
{
    public class DynamicDropDownSpecialCases: DynamicDropDown
    {
        /// <summary>
        /// Holds the trip mode that was current before the setter's last change. Update restores it
        /// when the user declines the two-stage prompt.
        /// </summary>
        public int oldtripmode = 0;
        /// <summary>
        /// The value accepted at the last Update. Because it is set after any revert, the two-stage
        /// prompt appears only when the relay's trip mode has newly become two-stage.
        /// </summary>
        public int lastupdate = 0;
        /// <summary>
        /// Static, so it is shared by every instance. It is set only through the CT ratio setter,
        /// or directly by other code.
        /// </summary>
        public static bool IsSpecialCT { get; set; }
        override public int Val { get => base.Val; // property getter
            set // property setter 
            {
                // Assigning the current value does nothing, including the oldtripmode capture
                // below.
                if(_val != value)
                {
                    if(_APIkey==RelayAPINS.RelayAPI.PARM_CTRATIO)
                    {
                        // OptionList must not be empty here, since Last() throws on an empty
                        // sequence. Lists without the 9999 key skip the special handling and go
                        // straight to the base setter.
                        if (OptionList.Last().Key == 9999)
                        {
                            if (RelayAPINS.RelayAPI.GetValue((ushort)RelayAPINS.CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
                            {
                                if (value == 9999)
                                {
                                    IsSpecialCT = true;
                                    // Set raises PropertyChanged and returns true only when the
                                    // value changed. A rebuild message is sent only for controls
                                    // flagged to rebuild, and only outside an update. The changed
                                    // message is sent on every change.
                                    if (base.Set(() => Val, ref _val, value))
                                    {
                                        if (DEBUGCTRL) { }
                                        if (_causeRebuildOnChange && !_isUpdating)
                                        {
                                            if (DEBUGCTRL) { }
                                            Messenger.Default.Send(new UpdateDynamicControlsMessage());
                                        }
                                        Messenger.Default.Send(new ChangedDynamicControlsMessage());
                                    }
                                    // Returning here keeps the sentinel away from the base setter,
                                    // so it is never forwarded as a CT ratio.
                                    return;
                                }
                                else
                                {
                                    IsSpecialCT = false;
                                    // A standard CT value is written straight to the relay. A
                                    // user's choice also resets parameter 31 to 0; an update only
                                    // shows the relay's value.
                                    RelayAPINS.RelayAPI.SetParm(RelayAPINS.RelayAPI.PARM_CTRATIO, value);
                                    if (!_isUpdating)
                                        RelayAPINS.RelayAPI.SetParm(RelayAPINS.RelayAPI.PARM_STANDARDPC, 0);
                                }
                            }
                        }
                    }     

                    // Records the outgoing trip mode before the base setter replaces _val, for the
                    // revert in Update.
                    if (_APIkey == RelayAPINS.RelayAPI.PARM_TRIPMODE)
                    {
                        oldtripmode = _val;
                    }

                    base.Val = value;
                }
            }
        }

        /// <summary>
        /// Update this control from the relay
        /// </summary>
        public override void Update()
        {
            // A new ResourceManager is created on every Update. Only the trip-mode branch uses it,
            // to look up the option labels.
            ResourceManager tempManager = new ResourceManager("FieldPro.Properties.Resources", Assembly.GetExecutingAssembly());
            // If the test mask cannot be read, neither Val nor Valid changes.
            if (RelayAPINS.RelayAPI.GetValue((ushort)RelayAPINS.CurAPIKey.KEY_TEST_MASK, out int _curTestMask) == 0)
            {
                {
                    if (RelayAPINS.RelayAPI.GetValue((ushort)_APIkey, out int temp) == 0)
                    {
                        if (DEBUGCTRL) { }
                        switch (_APIkey)
                        {
                            // When the list ends in the sentinel, the control stays valid and
                            // shows either the sentinel (special mode) or the relay's ratio. When
                            // the list has no sentinel, it is valid only in special mode. For
                            // example, with IsSpecialCT true and a last key of 9999, Val becomes
                            // 9999 through the setter, which re-enters the sentinel path.
                            case RelayAPINS.RelayAPI.PARM_CTRATIO:
                                if (OptionList.Last().Key == 9999)
                                {
                                    if (IsSpecialCT)
                                    {
                                        Val = OptionList.Last().Key;
                                        Valid = true;
                                    }
                                    else
                                    {
                                        Val = temp;
                                        Valid = true;
                                    }
                                }
                                else
                                {
                                    if (IsSpecialCT)
                                    {
                                        Val = temp;
                                        Valid = true;
                                    }
                                    else
                                    {
                                        Valid = false;
                                    }
                                }
                                break;
                            case RelayAPINS.RelayAPI.PARM_INCOM_MODE:
                                // The incoming-mode options are rebuilt on every Update with the
                                // same three entries.
                                Dictionary<int, string> newOptions = new Dictionary<int, string>();
                                newOptions.Add((int)RelayAPINS.IncomModes.IncomOff, "Off");
                                newOptions.Add((int)RelayAPINS.IncomModes.IncomSlave, "Slave");
                                newOptions.Add((int)RelayAPINS.IncomModes.IncomMaster, "Master");
                                OptionList = newOptions;

                                Val = temp;
                                lastupdate = Val;
                                SetLongParm(OptionList);
                                Valid = true;
                                break;
                            case RelayAPINS.RelayAPI.PARM_TRIPMODE:
                                // Four modes are always offered. A fifth is added only when the
                                // relay system version reads as at least 9. Two more are added
                                // only under the GlobalSetup flag, and each needs its capability
                                // register to read as nonzero.
                                Dictionary<int, string> newOptions2 = new Dictionary<int, string>();
                                newOptions2.Add(RelayAPINS.RelayAPI.MODE_SENSITIVE, tempManager.GetString("parameters_mode_array_0"));
                                newOptions2.Add(RelayAPINS.RelayAPI.MODE_TIMEDELAY, tempManager.GetString("parameters_mode_array_1"));
                                newOptions2.Add(RelayAPINS.RelayAPI.MODE_INSENSE, tempManager.GetString("parameters_mode_array_2"));
                                newOptions2.Add(RelayAPINS.RelayAPI.MODE_WATTVAR, tempManager.GetString("parameters_mode_array_3"));
                                if (RelayAPINS.RelayAPI.GetValue((ushort)RelayAPINS.CurAPIKey.KEY_RELAY_SYSTEM_VERSION, out int oldSoftWver) == 0 && oldSoftWver >= 9)
                                {
                                    newOptions2.Add(RelayAPINS.RelayAPI.MODE_WATTVARDELAY, tempManager.GetString("parameters_mode_array_4"));
                                }
                                if (GlobalSetup.IsLanlaDexVersion)
                                {
                                    if (RelayAPINS.RelayAPI.GetValue(RelayAPINS.RelayAPI.VAL_HASPVTRIP, out int ectLED) == 0)
                                    {
                                        if (ectLED != 0)
                                        {
                                            newOptions2.Add(RelayAPINS.RelayAPI.MODE_PVTRIP, tempManager.GetString("parameters_mode_array_5"));
                                        }

                                    }
                                    if (RelayAPINS.RelayAPI.GetValue(RelayAPINS.RelayAPI.VAL_HAS_TWOSTAGETRIP, out int ctctLED) == 0)
                                    {
                                        if (ctctLED != 0)
                                        {
                                            newOptions2.Add(RelayAPINS.RelayAPI.MODE_TWOSTAGETRIP, tempManager.GetString("parameters_mode_array_6"));
                                        }

                                    }

                                }

                                OptionList = newOptions2;

                                Val = temp;
                                // The && chain stops early, so CheckRelayCanBeProgrammed runs only
                                // after the first three tests pass. A null dialog service makes
                                // the comparison false, and the value is kept. For example, if
                                // lastupdate was the sensitive mode and the relay now reads
                                // two-stage, Val = temp sets oldtripmode to sensitive; a Negative
                                // answer then sets Val back to sensitive.
                                if(Val==RelayAPINS.RelayAPI.MODE_TWOSTAGETRIP && Val != lastupdate && RelayInUse == false && CheckRelayCanBeProgrammed())
                                {
                                    if(_dialogService?.ShowMessageBox(new EnableTwoStageView()) == MessageResponse.Negative)
                                    {
                                        Val = oldtripmode;
                                    }

                                }
                                lastupdate = Val;
                                SetLongParm(OptionList);
                                Valid = true;
                                break;
                            // Depends on IsSpecialCT having been set by the CT ratio control, so
                            // PC is valid only while the sentinel CT ratio is chosen.
                            case RelayAPINS.RelayAPI.PARM_PC:
                                if (IsSpecialCT)
                                {
                                    Val = temp;
                                    Valid = true;
                                }
                                else
                                {
                                    Valid = false;
                                }
                                break;
                            // Valid only when the capability read succeeds and returns nonzero and
                            // the relay value is not 125. In every other case Val keeps its old
                            // value.
                            case RelayAPINS.RelayAPI.PARM_DNP_VSCALE:
                                if (RelayAPINS.RelayAPI.GetValue(RelayAPINS.RelayAPI.VAL_HASPTRATIO, out int hundredPercentCTsInstalled) == 0)
                                {
                                    if (hundredPercentCTsInstalled != 0)
                                    {
                                        if (temp != 125)
                                        {
                                            Val = temp;
                                            Valid = true;
                                        }
                                        else
                                        {
                                            Valid = false;
                                        }
                                    }
                                    else
                                    {
                                        Valid = false;
                                    }
                                }
                                else
                                {
                                    Valid = false;
                                }
                                break;
                            // For any other key, a successful read changes neither Val nor Valid.
                            default:
                                break;
                        }

                    }
                    else
                    {
                        if (DEBUGCTRL) { }
                        // A failed read of the control's own register marks it invalid for every
                        // key.
                        Valid = false;
                    }
                }
            }
        }

        public DynamicDropDownSpecialCases(string controlName, string helpMsg, int APIkey, bool causeRebuildOnChange = false, bool onlyShowV9orNewer = false, IDialogService dialogService = null)
           : base(controlName, helpMsg, APIkey, causeRebuildOnChange, onlyShowV9orNewer, dialogService)
        {
        }

        /// <summary>
        /// Uses the given dictionary as the option list. No dialog service argument is passed to
        /// the base constructor.
        /// </summary>
        public DynamicDropDownSpecialCases(string controlName, string helpMsg, int APIkey, Dictionary<int, string> parmList, bool causeRebuildOnChange = false,
            bool onlyShowV9orNewer = false) : base(controlName, helpMsg, APIkey, causeRebuildOnChange, onlyShowV9orNewer)
        {
            OptionList = parmList;
            SetLongParm(OptionList);
        }

        /// <summary>
        /// Builds the option list from up to two min/max/increment ranges through PopulateList. No
        /// dialog service argument is passed to the base constructor.
        /// </summary>
        public DynamicDropDownSpecialCases(string controlName, string helpMsg, int APIkey,
                double min, double max, double inc,
                string unit, int mult, int decimals,
                double min2=0, double max2=0, double inc2=0, bool causeRebuildOnChange = false, string dispZeroAsText=null, bool onlyShowV9orNewer = false)
                : base(controlName, helpMsg, APIkey, causeRebuildOnChange, onlyShowV9orNewer)
        {
            OptionList = PopulateList(min, max, inc, min2, max2, inc2, unit, mult, decimals, dispZeroAsText);
            ControlName = controlName;
            SetLongParm(OptionList);
        }
    }
}
