using System.Collections.ObjectModel;
using FieldPro.Misc;

namespace FieldPro.ViewModel
{
    public class StatusTabViewModel : ItemPanelViewModel
    {

        public StatusTabViewModel()
        {
            TabName = rm.GetString("main_status");
            ObservableCollection<DynamicControl> list = new ObservableCollection<DynamicControl>();
            // Each checkbox names a register and a value, and the list order is the display order.
            // Three flags share register 16406 and take their values 7, 3 and 2 from it, while the
            // rest use 1.
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_float"), rm.GetString("info_status_float"), 16406, 7));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_trip"), rm.GetString("info_status_trip"), 16406, 3));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_close"), rm.GetString("info_status_close"), 16406, 2));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_blocked"), rm.GetString("info_status_blocked"), 16449, 1));

            // Only the LanlaDex build shows routine-blocked. This makes the list layout depend on
            // the build variant.
            if (GlobalSetup.IsLanlaDexVersion)
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_routine_blocked"), rm.GetString("info_status_routineblocked"), 16593, 1));
            }
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_hard_trip"), rm.GetString("info_status_hard_trip"), 16430, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_relaxed_close_active"), rm.GetString("info_status_relaxed"), 16470, 1));

            if (GlobalSetup.IsLanlaDexVersion)
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_permissive_close_active"), rm.GetString("info_permissive_close_active"), 16561, 1));
            }
            
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_phase_angle_wrong"), rm.GetString("info_status_phase_angle_wrong"), 16423, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_diff_volts_too_low"), rm.GetString("info_status_diff_low"), 16424, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_net_volts_too_low"), rm.GetString("info_status_net_volts_low"), 16427, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_using_defaults"), rm.GetString("info_status_defaults"), 16425, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_comm_board_detected"), rm.GetString("info_status_comm_relay"), 16428, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_anti_pump_block"), rm.GetString("info_status_anti_pump_block"), 16432, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_motor_cutoff_inhibit"), rm.GetString("info_status_motor_cutoff"), 16447, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_phase_rotation_wrong"), rm.GetString("info_status_phase_rot_wrong"), 16434, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_using_default_dnp_profile"), rm.GetString("info_status_dnp_def"), 16497, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_dead_network_close"), rm.GetString("info_status_dead_net_close"), 16437, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_NWP_status"), rm.GetString("info_status_nwp_stat"), 16503, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_dnp_ctl_inh"), rm.GetString("info_status_dnp_ctrl_inhibit"), 16504, 1));
            // Registers 16505 and 16506 appear in both variants with different labels, fast trip
            // in LanlaDex and IOC otherwise. Only the text changes, not the register.
            if (GlobalSetup.IsLanlaDexVersion)
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_fasttrip_enabled"), rm.GetString("info_status_fasttrip_maint_mode"), 16505, 1));
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_fasttrip_lockout"), rm.GetString("info_status_fasttrip_lockout"), 16506, 1));
            }
            else
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_ioc_enabled"), rm.GetString("info_status_ioc_maint_mode"), 16505, 1));
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_ioc_lockout"), rm.GetString("info_status_ioc_lockout"), 16506, 1));
            }

            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_NWP_FTO"), rm.GetString("info_status_nwp_fto"), 16557, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_NWP_FTC"), rm.GetString("info_status_nwp_ftc"), 16558, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_prim_phloss_trip"), rm.GetString("info_prim_phloss_trip"), 16591, 1));
            // These two flags exist only in LanlaDex, so other builds show a shorter list.
            if (GlobalSetup.IsLanlaDexVersion)
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_ap_trip_delay_active"), rm.GetString("info_ap_trip_delay_active"), 16526, 1));
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_pv_greenbox_active"), rm.GetString("info_pv_greenbox_active"), 16544, 1));
                
            }


            TabContents = list;
        }

        /// <summary>
        /// The list is built once in the constructor, so there is nothing to rebuild here.
        /// </summary>
        public override void RebuildItems()
        {
            
        }
    }
}
