/*
 * Builds the INCOM settings tab as a list of dynamic controls, each tied to one relay parameter by
 * its API key. The constructor builds the list at once, and RebuildItems can run again to replace
 * it. It sets the tab name and clears the old items, then adds a mode drop-down, two hex address
 * boxes, a status-type drop-down, and checkboxes for auxiliary inputs 2 to 4 and for PF
 * conversion, and then publishes the new collection. ShouldTabShow decides whether the tab is
 * visible from the network-flags query and the relay's INCOM value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FieldPro.Misc;
using RelayAPINS;

namespace FieldPro.ViewModel
{
    public class INCOMTabViewModel : ItemPanelViewModel
    {
        public INCOMTabViewModel()
        {
            RebuildItems();
        }

        public override void RebuildItems()
        {
            TabName = rm.GetString("main_INCOM");

            // clean up current stuff before building new panel contents
            CleanUpItems();

            ObservableCollection<DynamicControl> tabContents = new ObservableCollection<DynamicControl>();

            // Keys are the IncomModes values cast to int, so the drop-down can match the relay's
            // stored number to a label. These labels are fixed English text, while the other
            // labels come from resources.
            Dictionary<int, string> modes = new Dictionary<int, string>
            {
                {(int) IncomModes.IncomOff, "Off"},
                {(int) IncomModes.IncomSlave, "Slave"},
                {(int) IncomModes.IncomMaster, "Master"}
            };
            tabContents.Add(new DynamicDropDownSpecialCases(rm.GetString("incom_mode"), rm.GetString("info_incom_mode"), (int)RelayAPIs.RTU_SUB_INCOM_MODE, modes, true, false));

            // Both address boxes take hex input limited to 0 to 4095, which is three hex digits
            // from 000 to FFF and matches the X3 display format of DynamicTextBox.
            tabContents.Add(new DynamicTextBox(rm.GetString("incom_address"), rm.GetString("info_incom_address"), (int)RelayAPIs.INCOM_ADDR, 0, 4095) {ValIsHex = true});
            tabContents.Add(new DynamicTextBox(rm.GetString("incom_address_idm"), rm.GetString("info_incom_address"), (int)RelayAPIs.INCOM_ADDR_IDM, 0, 4095) {ValIsHex = true});

            // Only two status types are offered, and their labels come from the
            // dnp_three_status_type_array resource entries.
            Dictionary<int, string> enableModes = new Dictionary<int, string>
            {
                {
                    (int) RTU_SUB_INCOM_WP_STATUS_MODES.RTU_SUB_INCOM_WP_NOT_USED,
                    rm.GetString("dnp_three_status_type_array_0")
                },
                {
                    (int) RTU_SUB_INCOM_WP_STATUS_MODES.RTU_SUB_INCOM_WP_SETT_AVAILABLE,
                    rm.GetString("dnp_three_status_type_array_1")
                }
            };
            tabContents.Add(new DynamicDropDown(rm.GetString("dnp_three_nwp_status_type"),
                rm.GetString("info_nwp_status_type"), (int)RelayAPIs.DNP_THREE_NWP_STATUS_TYPE, enableModes));
            // Auxiliary inputs 2, 3 and 4 each get the same three checkboxes (used, alarm, NC).
            // All three inputs share one help text key for each kind of checkbox.
            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux2Used"), rm.GetString("info_incom_AuxUsed"), (int)RelayAPIs.INCOM_AUX2_USED));
            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux2Alarm"), rm.GetString("info_incom_AuxAlarm"), (int)RelayAPIs.INCOM_AUX2_ALARM));
            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux2NC"), rm.GetString("info_incom_AuxNC"), (int)RelayAPIs.INCOM_AUX2_NC));

            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux3Used"), rm.GetString("info_incom_AuxUsed"), (int)RelayAPIs.INCOM_AUX3_USED));
            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux3Alarm"), rm.GetString("info_incom_AuxAlarm"), (int)RelayAPIs.INCOM_AUX3_ALARM));
            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux3NC"), rm.GetString("info_incom_AuxNC"), (int)RelayAPIs.INCOM_AUX3_NC));

            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux4Used"), rm.GetString("info_incom_AuxUsed"), (int)RelayAPIs.INCOM_AUX4_USED));
            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux4Alarm"), rm.GetString("info_incom_AuxAlarm"), (int)RelayAPIs.INCOM_AUX4_ALARM));
            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_Aux4NC"), rm.GetString("info_incom_AuxNC"), (int)RelayAPIs.INCOM_AUX4_NC));

            tabContents.Add(new DynamicCheckBox(rm.GetString("incom_PFConv"), rm.GetString("info_incom_PFConv"), (int)RelayAPIs.INCOM_PF_CONV));

            // The collection is replaced as a whole, and the explicit notification is what makes
            // bindings pick up the new list.
            TabContents = tabContents;
            RaisePropertyChanged("TabContents");
        }

        public override bool ShouldTabShow()
        {
            int ret;
            // When the network-flags query fails, the tab is shown unless IsLanlaDexVersion is set.
            if (RelayAPI.GetValue((int) RelayAPIs.DNP_THREE_QUERY_NETWORK_PROPERTY_FLAGS, out ret) != 0)
            {
                if (GlobalSetup.IsLanlaDexVersion)
                {
                    return false;
                }
                else
                {
                    return true;
                }
           }
            else
            {
                // When the flags query succeeds, the tab shows only if VAL_HAS_INCOM reads
                // successfully and equals exactly 1. A failed read or any other value hides it.
                if (RelayAPI.GetValue(RelayAPI.VAL_HAS_INCOM, out ret) == 0)
                {
                    if (ret == 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
