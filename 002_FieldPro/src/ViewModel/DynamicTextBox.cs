/*
 * Binds a text field to one numeric relay parameter. Setting Val checks the text as hex, an IP
 * address, a subnet mask or a decimal number. A rejected value produces a help message on the
 * default messenger. An accepted value is written to the relay with SetParm, and a box built with
 * causeRebuildOnChange may then ask for all dynamic controls to be rebuilt. Update goes the other
 * way: it reads the parameter and formats it into Val, which runs the same setter path.
 */
using System;
using System.Globalization;
using WelviRen;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;

namespace FieldPro.ViewModel
{
 

    public class DynamicTextBox : DynamicControl
    {
        private string _val;
        private readonly bool _causeRebuildOnChange;
        /// <summary>
        /// _min and _max bound both the hex and the decimal checks; IP and subnet values ignore
        /// them. Comparing an int with the uint _max widens both to long, so a negative parse
        /// result does not wrap around.
        /// </summary>
        private readonly int _min;
        private readonly uint _max;
        /// <summary>
        /// The format flags are tested in the order hex, IP, subnet, so if several are set the
        /// first one wins; with none set the text is parsed as decimal.
        /// </summary>
        public bool ValIsHex { get; set; }
        public bool ValIsIP { get; set; }
        public bool ValIsSubnet { get; set; }
        public DynamicTextBox(string controlName, string helpMsg, int APIkey, int min, uint max, bool causeRebuildOnChange = false) : base(controlName, helpMsg, APIkey)
        {
            _min = min;
            _max = max;
            _causeRebuildOnChange = causeRebuildOnChange;
            ValIsHex = false;
            ValIsIP = false;
            ValIsSubnet = false;
        }

        public string Val
        {
            get => _val;
            set
            {
                // Set returns false when the text is unchanged, so nothing is checked or written
                // then. The new text is stored before it is checked, so rejected text stays in Val
                // and only the relay write is skipped.
                if (Set(() => Val, ref _val, value))
                {
                    int ret;
                    bool valid = true;
                    // Nothing is checked or written unless the network-flags query returns 0. The
                    // query's output in ret is overwritten by the parse below, so from here on ret
                    // holds the parsed value.
                    if (RelayAPI.GetValue((int)RelayAPIs.DNP_THREE_QUERY_NETWORK_PROPERTY_FLAGS, out ret) == 0)
                    {
                        if (ValIsHex)
                        {
                            // Example with the range 0 to 4095: "FFF" parses to 4095 and is
                            // accepted, while "1000" parses to 4096 and gets the range message.
                            // Text that is not hex at all gets the same range message.
                            if (Int32.TryParse(value, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out ret))
                            {
                                if (ret < _min || ret > _max)
                                {
                                    string errmsg = ControlName + String.Format(rm.GetString("must_be_between_hex"), _min, _max);
                                    Messenger.Default.Send(new DisplayHelpMessage(errmsg, ControlName));
                                    valid = false;
                                }
                            }
                            else
                            {
                                string errmsg = ControlName + String.Format(rm.GetString("must_be_between_hex"), _min, _max);
                                Messenger.Default.Send(new DisplayHelpMessage(errmsg, ControlName));
                                valid = false;
                            }
                        }
                        else if (ValIsIP)
                        {
                            if (!IPHelpers.IPStringToVal(value, out ret))
                            {
                                string errmsg = ControlName + " " + rm.GetString("must_be_valid_IP");
                                Messenger.Default.Send(new DisplayHelpMessage(errmsg, ControlName));
                                valid = false;
                            }
                        }
                        else if (ValIsSubnet)
                        {
                            // A subnet must first convert as an IP value and then pass
                            // IsValidSubnet on that converted number.
                            if (!IPHelpers.IPStringToVal(value, out ret) || !IPHelpers.IsValidSubnet(ret))
                            {
                                string errmsg = ControlName + " " + rm.GetString("must_be_valid_Subnet");
                                Messenger.Default.Send(new DisplayHelpMessage(errmsg, ControlName));
                                valid = false;
                            }
                        }
                        else if (Int32.TryParse(value, out ret))
                        {
                            if (ret < _min || ret > _max)
                            {
                                string errmsg = ControlName + String.Format(rm.GetString("must_be_between"), _min, _max);
                                Messenger.Default.Send(new DisplayHelpMessage(errmsg, ControlName));
                                valid = false;
                            }
                        }
                        else
                        {
                            string errmsg = ControlName + String.Format(rm.GetString("must_be_between"), _min, _max);
                            Messenger.Default.Send(new DisplayHelpMessage(errmsg, ControlName));
                            valid = false;
                        }

                        if (valid)
                        {
                            // ret holds the number from whichever branch ran: the hex parse, the
                            // decimal parse or the IP conversion.
                            RelayAPI.SetParm((ushort) _APIkey, ret);
                            _ = DEBUGCTRL; // @DEBUG

                            // The rebuild request is held back while _isUpdating is true.
                            if (_causeRebuildOnChange && _isUpdating == false)
                            {
                                _ = DEBUGCTRL; // @DEBUG
                                Messenger.Default.Send(new UpdateDynamicControlsMessage());
                            }
                        }
                    }
                }
            }
        }

        public override void Update()
        {
            int ret;
            // If the network-flags query fails, nothing changes, and that includes Valid.
            if (RelayAPI.GetValue((int) RelayAPIs.DNP_THREE_QUERY_NETWORK_PROPERTY_FLAGS, out int flags) == 0)
            {
                if (RelayAPI.GetValue((ushort)_APIkey, out ret) == 0)
                {
                    _ = DEBUGCTRL; // @DEBUG
                    // Assigning Val goes through its setter, so a changed value is checked again,
                    // written back with SetParm and may request a rebuild.
                    if (ValIsHex)
                    {
                        // X3 pads to at least three uppercase hex digits, for example 255 becomes
                        // "0FF" and 4095 becomes "FFF".
                        Val = ret.ToString("X3");
                    }
                    else if (ValIsIP || ValIsSubnet)
                    {
                        Val = IPHelpers.IPValToString(ret);
                    }
                    else
                    {
                        Val = ret.ToString();
                    }
                    Valid = true;
                }
                else
                {
                    _ = DEBUGCTRL; // @DEBUG
                    // A failed read of this parameter marks the control invalid and leaves Val as
                    // it was.
                    Valid = false;
                }
            }
        }

        public override bool IsTextBox => true;
    }
}
