/*
 * Builds the status tab's fixed list of status checkboxes. Each entry gets a label resource, an
 * info resource, a RelayAPI value identifier and a fourth integer. The list is built once in the
 * constructor and then assigned to TabContents. GlobalSetup.IsLanlaDexVersion decides which
 * entries are added and which labels two of them use. RebuildItems is empty, so nothing later
 * changes the list.
 */
using System.Collections.ObjectModel;
using FieldPro.Misc;

namespace FieldPro.ViewModel
{
    public class StatusTabViewModel : ItemPanelViewModel
    {

        /// <summary>
        /// The tab title and every label and info text come from the rm resource lookups. Changing
        /// a key here without updating the resources breaks that text.
        /// </summary>
        public StatusTabViewModel()
        {
            TabName = rm.GetString("main_status");
            // The entries are collected in a local collection and assigned to TabContents only
            // once the list is complete. The order of the Add calls is the order of the list.
            ObservableCollection<DynamicControl> list = new ObservableCollection<DynamicControl>();
            // The three relay-state boxes all pass VAL_STATE and differ only in the fourth
            // argument: STATE_FLOAT, STATE_OPEN or STATE_CLOSE.
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_float"), rm.GetString("info_status_float"), RelayAPINS.RelayAPI.VAL_STATE, RelayAPINS.RelayAPI.STATE_FLOAT));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_trip"), rm.GetString("info_status_trip"), RelayAPINS.RelayAPI.VAL_STATE, RelayAPINS.RelayAPI.STATE_OPEN));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_close"), rm.GetString("info_status_close"), RelayAPINS.RelayAPI.VAL_STATE, RelayAPINS.RelayAPI.STATE_CLOSE));
            // From here on, every entry passes 1 as the fourth argument.
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_blocked"), rm.GetString("info_status_blocked"), RelayAPINS.RelayAPI.VAL_BLOCK, 1));

            // Only the LanlaDex build shows routine-blocked. This makes the list layout depend on
            // the build variant.
            if (GlobalSetup.IsLanlaDexVersion)
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_routine_blocked"), rm.GetString("info_status_routineblocked"), RelayAPINS.RelayAPI.VAL_ROUTINEBLOCK_ACTIVE, 1));
            }
            // Counting the Add calls gives 23 entries in other builds and 27 in LanlaDex, which
            // adds routine-blocked, permissive close and the two flags at the end. Inserting an
            // entry shifts the position of everything after it.
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_hard_trip"), rm.GetString("info_status_hard_trip"), RelayAPINS.RelayAPI.VAL_HARDTRIP, 1));
            // In LanlaDex builds the permissive-close entry is added right after this one, so the
            // two relaxed and permissive entries sit together.
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_relaxed_close_active"), rm.GetString("info_status_relaxed"), RelayAPINS.RelayAPI.VAL_RELAXEDACTIVE, 1));

            if (GlobalSetup.IsLanlaDexVersion)
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_permissive_close_active"), rm.GetString("info_permissive_close_active"), RelayAPINS.RelayAPI.VAL_PERMCLOSE_ACTIVE, 1));
            }
            
            // These twelve unconditional entries, down to DNP control inhibit, appear in the same
            // order in every build.
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_phase_angle_wrong"), rm.GetString("info_status_phase_angle_wrong"), RelayAPINS.RelayAPI.VAL_REASONPHANG, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_diff_volts_too_low"), rm.GetString("info_status_diff_low"), RelayAPINS.RelayAPI.VAL_REASONVOLTS, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_net_volts_too_low"), rm.GetString("info_status_net_volts_low"), RelayAPINS.RelayAPI.VAL_NETVOLTSLOW, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_using_defaults"), rm.GetString("info_status_defaults"), RelayAPINS.RelayAPI.VAL_FACDEFAULTS, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_comm_board_detected"), rm.GetString("info_status_comm_relay"), RelayAPINS.RelayAPI.VAL_COMBOARDDETECT, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_anti_pump_block"), rm.GetString("info_status_anti_pump_block"), RelayAPINS.RelayAPI.VAL_REASONANTIPUMP, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_motor_cutoff_inhibit"), rm.GetString("info_status_motor_cutoff"), RelayAPINS.RelayAPI.VAL_REASONCUTOFF, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_phase_rotation_wrong"), rm.GetString("info_status_phase_rot_wrong"), RelayAPINS.RelayAPI.VAL_REASONPHWRONG, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_using_default_dnp_profile"), rm.GetString("info_status_dnp_def"), RelayAPINS.RelayAPI.VAL_DNPPROF_DEFAULTS, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_dead_network_close"), rm.GetString("info_status_dead_net_close"), RelayAPINS.RelayAPI.VAL_DEADNET, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_NWP_status"), rm.GetString("info_status_nwp_stat"), RelayAPINS.RelayAPI.VAL_NWPSTATUS, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_dnp_ctl_inh"), rm.GetString("info_status_dnp_ctrl_inhibit"), RelayAPINS.RelayAPI.VAL_DNP_CTRL_INH_ACTIVE, 1));
            // Registers 16505 and 16506 appear in both variants with different labels, fast trip
            // in LanlaDex and IOC otherwise. Only the text changes, not the register.
            if (GlobalSetup.IsLanlaDexVersion)
            {
                // The identifiers stay VAL_IOC_ENABLED and VAL_IOC_TRIP in both branches, and only
                // the resource keys differ.
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_fasttrip_enabled"), rm.GetString("info_status_fasttrip_maint_mode"), RelayAPINS.RelayAPI.VAL_IOC_ENABLED, 1));
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_fasttrip_lockout"), rm.GetString("info_status_fasttrip_lockout"), RelayAPINS.RelayAPI.VAL_IOC_TRIP, 1));
            }
            else
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_ioc_enabled"), rm.GetString("info_status_ioc_maint_mode"), RelayAPINS.RelayAPI.VAL_IOC_ENABLED, 1));
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_ioc_lockout"), rm.GetString("info_status_ioc_lockout"), RelayAPINS.RelayAPI.VAL_IOC_TRIP, 1));
            }

            // The FTO trip and FTO close entries use separate identifiers, VAL_FTO_TRIP and
            // VAL_FTO_CLOSE, even though both labels use the NWP prefix.
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_NWP_FTO"), rm.GetString("info_status_nwp_fto"), RelayAPINS.RelayAPI.VAL_FTO_TRIP, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_NWP_FTC"), rm.GetString("info_status_nwp_ftc"), RelayAPINS.RelayAPI.VAL_FTO_CLOSE, 1));
            list.Add(new DynamicStatusCheckBox(rm.GetString("relay_prim_phloss_trip"), rm.GetString("info_prim_phloss_trip"), RelayAPINS.RelayAPI.VAL_PRIM_PHLOSS_TRIP, 1));
            // These two flags exist only in LanlaDex, so other builds show a shorter list.
            if (GlobalSetup.IsLanlaDexVersion)
            {
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_ap_trip_delay_active"), rm.GetString("info_ap_trip_delay_active"), RelayAPINS.RelayAPI.VAL_APTRIPDELAY, 1));
                list.Add(new DynamicStatusCheckBox(rm.GetString("relay_pv_greenbox_active"), rm.GetString("info_pv_greenbox_active"), RelayAPINS.RelayAPI.VAL_PV_GREEN_ACTIVE, 1));
                
            }


            // TabContents is assigned exactly once, here, after all build-variant checks have been
            // applied.
            TabContents = list;
        }

        /// <summary>
        /// Left empty, so calling it keeps the list built in the constructor, and a change of build
        /// variant is not reflected until a new instance is created.
        /// </summary>
        public override void RebuildItems()
        {
            
        }
    }
}
