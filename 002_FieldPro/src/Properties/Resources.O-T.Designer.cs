namespace FieldPro.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string operations_trip {
            get {
                return ResourceManager.GetString("operations_trip", resourceCulture);
            }
        }
        
        public static string operations_unblock {
            get {
                return ResourceManager.GetString("operations_unblock", resourceCulture);
            }
        }
        
        public static string Option1 {
            get {
                return ResourceManager.GetString("Option1", resourceCulture);
            }
        }
        
        public static string optLog {
            get {
                return ResourceManager.GetString("optLog", resourceCulture);
            }
        }
        
        public static string optMultiCycle {
            get {
                return ResourceManager.GetString("optMultiCycle", resourceCulture);
            }
        }
        
        public static string optPhRotRead {
            get {
                return ResourceManager.GetString("optPhRotRead", resourceCulture);
            }
        }
        
        public static string optPhRotSet {
            get {
                return ResourceManager.GetString("optPhRotSet", resourceCulture);
            }
        }
        
        public static string optSingleCycle {
            get {
                return ResourceManager.GetString("optSingleCycle", resourceCulture);
            }
        }
        
        public static string optTripMode {
            get {
                return ResourceManager.GetString("optTripMode", resourceCulture);
            }
        }
        
        public static string optWhich {
            get {
                return ResourceManager.GetString("optWhich", resourceCulture);
            }
        }
        
        public static string overall_progress {
            get {
                return ResourceManager.GetString("overall_progress", resourceCulture);
            }
        }
        
        public static string parameters_circle_close {
            get {
                return ResourceManager.GetString("parameters_circle_close", resourceCulture);
            }
        }
        
        public static string parameters_cross_phase {
            get {
                return ResourceManager.GetString("parameters_cross_phase", resourceCulture);
            }
        }
        
        public static string parameters_ct_ratio {
            get {
                return ResourceManager.GetString("parameters_ct_ratio", resourceCulture);
            }
        }
        
        public static string parameters_extended_delay {
            get {
                return ResourceManager.GetString("parameters_extended_delay", resourceCulture);
            }
        }
        
        public static string parameters_insensitive_trip {
            get {
                return ResourceManager.GetString("parameters_insensitive_trip", resourceCulture);
            }
        }
        
        public static string parameters_instantaneous_current {
            get {
                return ResourceManager.GetString("parameters_instantaneous_current", resourceCulture);
            }
        }
        
        public static string parameters_instantaneous_current_fast {
            get {
                return ResourceManager.GetString("parameters_instantaneous_current_fast", resourceCulture);
            }
        }
        
        public static string parameters_limit_angle {
            get {
                return ResourceManager.GetString("parameters_limit_angle", resourceCulture);
            }
        }
        
        public static string parameters_mode {
            get {
                return ResourceManager.GetString("parameters_mode", resourceCulture);
            }
        }
        
        public static string parameters_mode_array_0 {
            get {
                return ResourceManager.GetString("parameters_mode_array_0", resourceCulture);
            }
        }
        
        public static string parameters_mode_array_1 {
            get {
                return ResourceManager.GetString("parameters_mode_array_1", resourceCulture);
            }
        }
        
        public static string parameters_mode_array_2 {
            get {
                return ResourceManager.GetString("parameters_mode_array_2", resourceCulture);
            }
        }
        
        public static string parameters_mode_array_3 {
            get {
                return ResourceManager.GetString("parameters_mode_array_3", resourceCulture);
            }
        }
        
        public static string parameters_mode_array_4 {
            get {
                return ResourceManager.GetString("parameters_mode_array_4", resourceCulture);
            }
        }
        
        public static string parameters_mode_array_5 {
            get {
                return ResourceManager.GetString("parameters_mode_array_5", resourceCulture);
            }
        }
        
        public static string parameters_mode_array_6 {
            get {
                return ResourceManager.GetString("parameters_mode_array_6", resourceCulture);
            }
        }
        
        public static string parameters_options_menu_0 {
            get {
                return ResourceManager.GetString("parameters_options_menu_0", resourceCulture);
            }
        }
        
        public static string parameters_phase_compensation {
            get {
                return ResourceManager.GetString("parameters_phase_compensation", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_green_delay {
            get {
                return ResourceManager.GetString("parameters_pvtrip_green_delay", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_green_magx {
            get {
                return ResourceManager.GetString("parameters_pvtrip_green_magx", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_green_magx_neg {
            get {
                return ResourceManager.GetString("parameters_pvtrip_green_magx_neg", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_green_magx_pos {
            get {
                return ResourceManager.GetString("parameters_pvtrip_green_magx_pos", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_green_magy {
            get {
                return ResourceManager.GetString("parameters_pvtrip_green_magy", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_green_magy_neg {
            get {
                return ResourceManager.GetString("parameters_pvtrip_green_magy_neg", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_green_magy_pos {
            get {
                return ResourceManager.GetString("parameters_pvtrip_green_magy_pos", resourceCulture);
            }
        }
        
        public static string parameters_pvtrip_ic_real_mag {
            get {
                return ResourceManager.GetString("parameters_pvtrip_ic_real_mag", resourceCulture);
            }
        }
        
        public static string parameters_reclose_angle {
            get {
                return ResourceManager.GetString("parameters_reclose_angle", resourceCulture);
            }
        }
        
        public static string parameters_reclose_volts {
            get {
                return ResourceManager.GetString("parameters_reclose_volts", resourceCulture);
            }
        }
        
        public static string parameters_relay_state {
            get {
                return ResourceManager.GetString("parameters_relay_state", resourceCulture);
            }
        }
        
        public static string parameters_sensitive_trip {
            get {
                return ResourceManager.GetString("parameters_sensitive_trip", resourceCulture);
            }
        }
        
        public static string parameters_special_ct {
            get {
                return ResourceManager.GetString("parameters_special_ct", resourceCulture);
            }
        }
        
        public static string parameters_time_delay {
            get {
                return ResourceManager.GetString("parameters_time_delay", resourceCulture);
            }
        }
        
        public static string parameters_time_delay_fast {
            get {
                return ResourceManager.GetString("parameters_time_delay_fast", resourceCulture);
            }
        }
        
        public static string parameters_watt_var_angle {
            get {
                return ResourceManager.GetString("parameters_watt_var_angle", resourceCulture);
            }
        }
        
        public static string parameters_watt_var_current {
            get {
                return ResourceManager.GetString("parameters_watt_var_current", resourceCulture);
            }
        }
        
        public static string PermCloseTime {
            get {
                return ResourceManager.GetString("PermCloseTime", resourceCulture);
            }
        }
        
        public static string permission_location_rationale {
            get {
                return ResourceManager.GetString("permission_location_rationale", resourceCulture);
            }
        }
        
        public static string please_wait {
            get {
                return ResourceManager.GetString("please_wait", resourceCulture);
            }
        }
        
        public static string please_wait_a_min {
            get {
                return ResourceManager.GetString("please_wait_a_min", resourceCulture);
            }
        }
        
        public static string polling {
            get {
                return ResourceManager.GetString("polling", resourceCulture);
            }
        }
        
        public static string portclosed {
            get {
                return ResourceManager.GetString("portclosed", resourceCulture);
            }
        }
        
        public static string porterror {
            get {
                return ResourceManager.GetString("porterror", resourceCulture);
            }
        }
        
        public static string pressure_units {
            get {
                return ResourceManager.GetString("pressure_units", resourceCulture);
            }
        }
        
        public static string prog_DNP {
            get {
                return ResourceManager.GetString("prog_DNP", resourceCulture);
            }
        }
        
        public static string prog_logo {
            get {
                return ResourceManager.GetString("prog_logo", resourceCulture);
            }
        }
        
        public static string prog_logo_error {
            get {
                return ResourceManager.GetString("prog_logo_error", resourceCulture);
            }
        }
        
        public static string prog_logo_OK {
            get {
                return ResourceManager.GetString("prog_logo_OK", resourceCulture);
            }
        }
        
        public static string progerror {
            get {
                return ResourceManager.GetString("progerror", resourceCulture);
            }
        }
        
        public static string progerror_incompatable {
            get {
                return ResourceManager.GetString("progerror_incompatable", resourceCulture);
            }
        }
        
        public static string progerror_title {
            get {
                return ResourceManager.GetString("progerror_title", resourceCulture);
            }
        }
        
        public static string program {
            get {
                return ResourceManager.GetString("program", resourceCulture);
            }
        }
        
        public static string programming {
            get {
                return ResourceManager.GetString("programming", resourceCulture);
            }
        }
        
        public static string pvhistory_clear {
            get {
                return ResourceManager.GetString("pvhistory_clear", resourceCulture);
            }
        }
        
        public static string pvhistory_clear_msg {
            get {
                return ResourceManager.GetString("pvhistory_clear_msg", resourceCulture);
            }
        }
        
        public static string pvhistory_clear_status {
            get {
                return ResourceManager.GetString("pvhistory_clear_status", resourceCulture);
            }
        }
        
        public static string pvhistory_clear_status_fail {
            get {
                return ResourceManager.GetString("pvhistory_clear_status_fail", resourceCulture);
            }
        }
        
        public static string pvhistory_clear_status_pass {
            get {
                return ResourceManager.GetString("pvhistory_clear_status_pass", resourceCulture);
            }
        }
        
        public static string pvhistory_history {
            get {
                return ResourceManager.GetString("pvhistory_history", resourceCulture);
            }
        }
        
        public static string pvhistory_info_clear {
            get {
                return ResourceManager.GetString("pvhistory_info_clear", resourceCulture);
            }
        }
        
        public static string pvhistory_info_history {
            get {
                return ResourceManager.GetString("pvhistory_info_history", resourceCulture);
            }
        }
        
        public static string pvhistory_info_read {
            get {
                return ResourceManager.GetString("pvhistory_info_read", resourceCulture);
            }
        }
        
        public static string pvhistory_read {
            get {
                return ResourceManager.GetString("pvhistory_read", resourceCulture);
            }
        }
        
        public static string pvhistory_read_msg {
            get {
                return ResourceManager.GetString("pvhistory_read_msg", resourceCulture);
            }
        }
        
        public static string pvhistory_read_status {
            get {
                return ResourceManager.GetString("pvhistory_read_status", resourceCulture);
            }
        }
        
        public static string pvhistory_read_status_fail {
            get {
                return ResourceManager.GetString("pvhistory_read_status_fail", resourceCulture);
            }
        }
        
        public static string pvhistory_read_status_pass {
            get {
                return ResourceManager.GetString("pvhistory_read_status_pass", resourceCulture);
            }
        }
        
        public static string question_ismultibank {
            get {
                return ResourceManager.GetString("question_ismultibank", resourceCulture);
            }
        }
        
        public static string read {
            get {
                return ResourceManager.GetString("read", resourceCulture);
            }
        }
        
        public static string read_DNP {
            get {
                return ResourceManager.GetString("read_DNP", resourceCulture);
            }
        }
        
        public static string read_logo_error {
            get {
                return ResourceManager.GetString("read_logo_error", resourceCulture);
            }
        }
        
        public static string read_logo_OK {
            get {
                return ResourceManager.GetString("read_logo_OK", resourceCulture);
            }
        }
        
        public static string readerror {
            get {
                return ResourceManager.GetString("readerror", resourceCulture);
            }
        }
        
        public static string readerror_commfail {
            get {
                return ResourceManager.GetString("readerror_commfail", resourceCulture);
            }
        }
        
        public static string readerror_newer {
            get {
                return ResourceManager.GetString("readerror_newer", resourceCulture);
            }
        }
        
        public static string readerror_newer_CE {
            get {
                return ResourceManager.GetString("readerror_newer_CE", resourceCulture);
            }
        }
        
        public static string readerror_nofirmware {
            get {
                return ResourceManager.GetString("readerror_nofirmware", resourceCulture);
            }
        }
        
        public static string readerror_title {
            get {
                return ResourceManager.GetString("readerror_title", resourceCulture);
            }
        }
        
        public static string readerror_wrongDNPProfVer {
            get {
                return ResourceManager.GetString("readerror_wrongDNPProfVer", resourceCulture);
            }
        }
        
        public static string readerror_wrongDNPProfVer_CE {
            get {
                return ResourceManager.GetString("readerror_wrongDNPProfVer_CE", resourceCulture);
            }
        }
        
        public static string reading {
            get {
                return ResourceManager.GetString("reading", resourceCulture);
            }
        }
        
        public static string reading_logo {
            get {
                return ResourceManager.GetString("reading_logo", resourceCulture);
            }
        }
        
        public static string readingerror {
            get {
                return ResourceManager.GetString("readingerror", resourceCulture);
            }
        }
        
        public static string reason_auxtrigger {
            get {
                return ResourceManager.GetString("reason_auxtrigger", resourceCulture);
            }
        }
        
        public static string reason_close {
            get {
                return ResourceManager.GetString("reason_close", resourceCulture);
            }
        }
        
        public static string reason_trip {
            get {
                return ResourceManager.GetString("reason_trip", resourceCulture);
            }
        }
        
        public static string Relaxed_AT {
            get {
                return ResourceManager.GetString("Relaxed_AT", resourceCulture);
            }
        }
        
        public static string Relaxed_PO {
            get {
                return ResourceManager.GetString("Relaxed_PO", resourceCulture);
            }
        }
        
        public static string Relaxed_RA {
            get {
                return ResourceManager.GetString("Relaxed_RA", resourceCulture);
            }
        }
        
        public static string Relaxed_RV {
            get {
                return ResourceManager.GetString("Relaxed_RV", resourceCulture);
            }
        }
        
        public static string relay_anti_pump_block {
            get {
                return ResourceManager.GetString("relay_anti_pump_block", resourceCulture);
            }
        }
        
        public static string relay_ap_trip_delay_active {
            get {
                return ResourceManager.GetString("relay_ap_trip_delay_active", resourceCulture);
            }
        }
        
        public static string relay_blocked {
            get {
                return ResourceManager.GetString("relay_blocked", resourceCulture);
            }
        }
        
        public static string relay_close {
            get {
                return ResourceManager.GetString("relay_close", resourceCulture);
            }
        }
        
        public static string relay_comm_board_detected {
            get {
                return ResourceManager.GetString("relay_comm_board_detected", resourceCulture);
            }
        }
        
        public static string relay_culprit_active {
            get {
                return ResourceManager.GetString("relay_culprit_active", resourceCulture);
            }
        }
        
        public static string relay_dead_network_close {
            get {
                return ResourceManager.GetString("relay_dead_network_close", resourceCulture);
            }
        }
        
        public static string relay_diff_volts_too_low {
            get {
                return ResourceManager.GetString("relay_diff_volts_too_low", resourceCulture);
            }
        }
        
        public static string relay_dnp_ctl_inh {
            get {
                return ResourceManager.GetString("relay_dnp_ctl_inh", resourceCulture);
            }
        }
        
        public static string relay_fasttrip_enabled {
            get {
                return ResourceManager.GetString("relay_fasttrip_enabled", resourceCulture);
            }
        }
        
        public static string relay_fasttrip_lockout {
            get {
                return ResourceManager.GetString("relay_fasttrip_lockout", resourceCulture);
            }
        }
        
        public static string relay_float {
            get {
                return ResourceManager.GetString("relay_float", resourceCulture);
            }
        }
        
        public static string relay_ft_enabled {
            get {
                return ResourceManager.GetString("relay_ft_enabled", resourceCulture);
            }
        }
        
        public static string relay_ft_lockout {
            get {
                return ResourceManager.GetString("relay_ft_lockout", resourceCulture);
            }
        }
        
        public static string relay_hard_trip {
            get {
                return ResourceManager.GetString("relay_hard_trip", resourceCulture);
            }
        }
        
        public static string relay_has_diff_firmware {
            get {
                return ResourceManager.GetString("relay_has_diff_firmware", resourceCulture);
            }
        }
        
        public static string relay_ioc_enabled {
            get {
                return ResourceManager.GetString("relay_ioc_enabled", resourceCulture);
            }
        }
        
        public static string relay_ioc_lockout {
            get {
                return ResourceManager.GetString("relay_ioc_lockout", resourceCulture);
            }
        }
        
        public static string relay_motor_cutoff_inhibit {
            get {
                return ResourceManager.GetString("relay_motor_cutoff_inhibit", resourceCulture);
            }
        }
        
        public static string relay_net_volts_too_low {
            get {
                return ResourceManager.GetString("relay_net_volts_too_low", resourceCulture);
            }
        }
        
        public static string relay_NWP_FTC {
            get {
                return ResourceManager.GetString("relay_NWP_FTC", resourceCulture);
            }
        }
        
        public static string relay_NWP_FTO {
            get {
                return ResourceManager.GetString("relay_NWP_FTO", resourceCulture);
            }
        }
        
        public static string relay_NWP_status {
            get {
                return ResourceManager.GetString("relay_NWP_status", resourceCulture);
            }
        }
        
        public static string relay_permissive_close_active {
            get {
                return ResourceManager.GetString("relay_permissive_close_active", resourceCulture);
            }
        }
        
        public static string relay_phase_angle_wrong {
            get {
                return ResourceManager.GetString("relay_phase_angle_wrong", resourceCulture);
            }
        }
        
        public static string relay_phase_rotation_wrong {
            get {
                return ResourceManager.GetString("relay_phase_rotation_wrong", resourceCulture);
            }
        }
        
        public static string relay_prim_phloss_trip {
            get {
                return ResourceManager.GetString("relay_prim_phloss_trip", resourceCulture);
            }
        }
        
        public static string relay_pv_greenbox_active {
            get {
                return ResourceManager.GetString("relay_pv_greenbox_active", resourceCulture);
            }
        }
        
        public static string relay_relaxed_close_active {
            get {
                return ResourceManager.GetString("relay_relaxed_close_active", resourceCulture);
            }
        }
        
        public static string relay_routine_blocked {
            get {
                return ResourceManager.GetString("relay_routine_blocked", resourceCulture);
            }
        }
        
        public static string relay_state_na {
            get {
                return ResourceManager.GetString("relay_state_na", resourceCulture);
            }
        }
        
        public static string relay_trip {
            get {
                return ResourceManager.GetString("relay_trip", resourceCulture);
            }
        }
        
        public static string relay_unblocked {
            get {
                return ResourceManager.GetString("relay_unblocked", resourceCulture);
            }
        }
        
        public static string relay_using_default_dnp_profile {
            get {
                return ResourceManager.GetString("relay_using_default_dnp_profile", resourceCulture);
            }
        }
        
        public static string relay_using_defaults {
            get {
                return ResourceManager.GetString("relay_using_defaults", resourceCulture);
            }
        }
        
        public static string relayAPIDate {
            get {
                return ResourceManager.GetString("relayAPIDate", resourceCulture);
            }
        }
        
        public static string relayAPIVersion {
            get {
                return ResourceManager.GetString("relayAPIVersion", resourceCulture);
            }
        }
        
        public static string relaySettings_saveerror {
            get {
                return ResourceManager.GetString("relaySettings_saveerror", resourceCulture);
            }
        }
        
        public static string relayvoltage {
            get {
                return ResourceManager.GetString("relayvoltage", resourceCulture);
            }
        }
        
        public static string reseterror {
            get {
                return ResourceManager.GetString("reseterror", resourceCulture);
            }
        }
        
        public static string reseterror_resetlogo {
            get {
                return ResourceManager.GetString("reseterror_resetlogo", resourceCulture);
            }
        }
        
        public static string reseterror_title {
            get {
                return ResourceManager.GetString("reseterror_title", resourceCulture);
            }
        }
        
        public static string reseting {
            get {
                return ResourceManager.GetString("reseting", resourceCulture);
            }
        }
        
        public static string reseting_dnp_cnt {
            get {
                return ResourceManager.GetString("reseting_dnp_cnt", resourceCulture);
            }
        }
        
        public static string rms_ana1input {
            get {
                return ResourceManager.GetString("rms_ana1input", resourceCulture);
            }
        }
        
        public static string rms_ana2input {
            get {
                return ResourceManager.GetString("rms_ana2input", resourceCulture);
            }
        }
        
        public static string rms_fastfire_fail {
            get {
                return ResourceManager.GetString("rms_fastfire_fail", resourceCulture);
            }
        }
        
        public static string rms_fastfire_msg {
            get {
                return ResourceManager.GetString("rms_fastfire_msg", resourceCulture);
            }
        }
        
        public static string rms_fastfire_pass {
            get {
                return ResourceManager.GetString("rms_fastfire_pass", resourceCulture);
            }
        }
        
        public static string rms_fastfire_status {
            get {
                return ResourceManager.GetString("rms_fastfire_status", resourceCulture);
            }
        }
        
        public static string rms_fastfireconfig_fail {
            get {
                return ResourceManager.GetString("rms_fastfireconfig_fail", resourceCulture);
            }
        }
        
        public static string rms_fastfireconfig_pass {
            get {
                return ResourceManager.GetString("rms_fastfireconfig_pass", resourceCulture);
            }
        }
        
        public static string rms_fastfireconfig_status {
            get {
                return ResourceManager.GetString("rms_fastfireconfig_status", resourceCulture);
            }
        }
        
        public static string rms_fastmode_off_fail {
            get {
                return ResourceManager.GetString("rms_fastmode_off_fail", resourceCulture);
            }
        }
        
        public static string rms_fastmode_off_msg {
            get {
                return ResourceManager.GetString("rms_fastmode_off_msg", resourceCulture);
            }
        }
        
        public static string rms_fastmode_off_pass {
            get {
                return ResourceManager.GetString("rms_fastmode_off_pass", resourceCulture);
            }
        }
        
        public static string rms_fastmode_off_status {
            get {
                return ResourceManager.GetString("rms_fastmode_off_status", resourceCulture);
            }
        }
        
        public static string rms_fastmode_on_fail {
            get {
                return ResourceManager.GetString("rms_fastmode_on_fail", resourceCulture);
            }
        }
        
        public static string rms_fastmode_on_msg {
            get {
                return ResourceManager.GetString("rms_fastmode_on_msg", resourceCulture);
            }
        }
        
        public static string rms_fastmode_on_pass {
            get {
                return ResourceManager.GetString("rms_fastmode_on_pass", resourceCulture);
            }
        }
        
        public static string rms_fastmode_on_status {
            get {
                return ResourceManager.GetString("rms_fastmode_on_status", resourceCulture);
            }
        }
        
        public static string rms_flag_high {
            get {
                return ResourceManager.GetString("rms_flag_high", resourceCulture);
            }
        }
        
        public static string rms_flag_inputsource {
            get {
                return ResourceManager.GetString("rms_flag_inputsource", resourceCulture);
            }
        }
        
        public static string rms_flag_low {
            get {
                return ResourceManager.GetString("rms_flag_low", resourceCulture);
            }
        }
        
        public static string rms_flag_polarity {
            get {
                return ResourceManager.GetString("rms_flag_polarity", resourceCulture);
            }
        }
        
        public static string rms_flag_type {
            get {
                return ResourceManager.GetString("rms_flag_type", resourceCulture);
            }
        }
        
        public static string rms_flagAinput {
            get {
                return ResourceManager.GetString("rms_flagAinput", resourceCulture);
            }
        }
        
        public static string rms_flagBinput {
            get {
                return ResourceManager.GetString("rms_flagBinput", resourceCulture);
            }
        }
        
        public static string rms_flagCinput {
            get {
                return ResourceManager.GetString("rms_flagCinput", resourceCulture);
            }
        }
        
        public static string rms_flagDinput {
            get {
                return ResourceManager.GetString("rms_flagDinput", resourceCulture);
            }
        }
        
        public static string rms_flagEinput {
            get {
                return ResourceManager.GetString("rms_flagEinput", resourceCulture);
            }
        }
        
        public static string rms_flagFinput {
            get {
                return ResourceManager.GetString("rms_flagFinput", resourceCulture);
            }
        }
        
        public static string rms_flagGinput {
            get {
                return ResourceManager.GetString("rms_flagGinput", resourceCulture);
            }
        }
        
        public static string rms_flagHinput {
            get {
                return ResourceManager.GetString("rms_flagHinput", resourceCulture);
            }
        }
        
        public static string rms_flagtype_digital {
            get {
                return ResourceManager.GetString("rms_flagtype_digital", resourceCulture);
            }
        }
        
        public static string rms_flagtype_over {
            get {
                return ResourceManager.GetString("rms_flagtype_over", resourceCulture);
            }
        }
        
        public static string rms_flagtype_under {
            get {
                return ResourceManager.GetString("rms_flagtype_under", resourceCulture);
            }
        }
        
        public static string rms_flagtype_window_in {
            get {
                return ResourceManager.GetString("rms_flagtype_window_in", resourceCulture);
            }
        }
        
        public static string rms_flagtype_window_out {
            get {
                return ResourceManager.GetString("rms_flagtype_window_out", resourceCulture);
            }
        }
        
        public static string rms_freq_blue {
            get {
                return ResourceManager.GetString("rms_freq_blue", resourceCulture);
            }
        }
        
        public static string rms_freq_green {
            get {
                return ResourceManager.GetString("rms_freq_green", resourceCulture);
            }
        }
        
        public static string rms_freq_red {
            get {
                return ResourceManager.GetString("rms_freq_red", resourceCulture);
            }
        }
        
        public static string rms_freq_yellow {
            get {
                return ResourceManager.GetString("rms_freq_yellow", resourceCulture);
            }
        }
        
        public static string rms_inputsource_autoex {
            get {
                return ResourceManager.GetString("rms_inputsource_autoex", resourceCulture);
            }
        }
        
        public static string rms_inputsource_powerdir {
            get {
                return ResourceManager.GetString("rms_inputsource_powerdir", resourceCulture);
            }
        }
        
        public static string rms_inputsource_relaytrip {
            get {
                return ResourceManager.GetString("rms_inputsource_relaytrip", resourceCulture);
            }
        }
        
        public static string rms_polarity_bipolar {
            get {
                return ResourceManager.GetString("rms_polarity_bipolar", resourceCulture);
            }
        }
        
        public static string rms_polarity_invert {
            get {
                return ResourceManager.GetString("rms_polarity_invert", resourceCulture);
            }
        }
        
        public static string rms_polarity_normal {
            get {
                return ResourceManager.GetString("rms_polarity_normal", resourceCulture);
            }
        }
        
        public static string rms_polarity_unipolar {
            get {
                return ResourceManager.GetString("rms_polarity_unipolar", resourceCulture);
            }
        }
        
        public static string safeClose_largeDiff {
            get {
                return ResourceManager.GetString("safeClose_largeDiff", resourceCulture);
            }
        }
        
        public static string saved_auxioconfig {
            get {
                return ResourceManager.GetString("saved_auxioconfig", resourceCulture);
            }
        }
        
        public static string saved_test_results {
            get {
                return ResourceManager.GetString("saved_test_results", resourceCulture);
            }
        }
        
        public static string sec {
            get {
                return ResourceManager.GetString("sec", resourceCulture);
            }
        }
        
        public static string selected {
            get {
                return ResourceManager.GetString("selected", resourceCulture);
            }
        }
        
        public static string selectedVault {
            get {
                return ResourceManager.GetString("selectedVault", resourceCulture);
            }
        }
        
        public static string sensor_binary_status {
            get {
                return ResourceManager.GetString("sensor_binary_status", resourceCulture);
            }
        }
        
        public static string sensor_HandlePosition {
            get {
                return ResourceManager.GetString("sensor_HandlePosition", resourceCulture);
            }
        }
        
        public static string sensor_HandlePosition_Auto {
            get {
                return ResourceManager.GetString("sensor_HandlePosition_Auto", resourceCulture);
            }
        }
        
        public static string sensor_HandlePosition_NotAuto {
            get {
                return ResourceManager.GetString("sensor_HandlePosition_NotAuto", resourceCulture);
            }
        }
        
        public static string sensor_NPDry {
            get {
                return ResourceManager.GetString("sensor_NPDry", resourceCulture);
            }
        }
        
        public static string sensor_NPFloat {
            get {
                return ResourceManager.GetString("sensor_NPFloat", resourceCulture);
            }
        }
        
        public static string sensor_NPOpticalWater {
            get {
                return ResourceManager.GetString("sensor_NPOpticalWater", resourceCulture);
            }
        }
        
        public static string sensor_NPWet {
            get {
                return ResourceManager.GetString("sensor_NPWet", resourceCulture);
            }
        }
        
        public static string sensor_nwpstat {
            get {
                return ResourceManager.GetString("sensor_nwpstat", resourceCulture);
            }
        }
        
        public static string sensor_oillevel {
            get {
                return ResourceManager.GetString("sensor_oillevel", resourceCulture);
            }
        }
        
        public static string sensor_oillevel_lowOil {
            get {
                return ResourceManager.GetString("sensor_oillevel_lowOil", resourceCulture);
            }
        }
        
        public static string sensor_oillevel_Normal {
            get {
                return ResourceManager.GetString("sensor_oillevel_Normal", resourceCulture);
            }
        }
        
        public static string sensor_oilMinder {
            get {
                return ResourceManager.GetString("sensor_oilMinder", resourceCulture);
            }
        }
        
        public static string sensor_oilMinder_OilPresent {
            get {
                return ResourceManager.GetString("sensor_oilMinder_OilPresent", resourceCulture);
            }
        }
        
        public static string sensor_other {
            get {
                return ResourceManager.GetString("sensor_other", resourceCulture);
            }
        }
        
        public static string sensor_pressure {
            get {
                return ResourceManager.GetString("sensor_pressure", resourceCulture);
            }
        }
        
        public static string sensor_PrimaryFault {
            get {
                return ResourceManager.GetString("sensor_PrimaryFault", resourceCulture);
            }
        }
        
        public static string sensor_PrimaryFault_Fault {
            get {
                return ResourceManager.GetString("sensor_PrimaryFault_Fault", resourceCulture);
            }
        }
        
        public static string sensor_PrimaryFault_Normal {
            get {
                return ResourceManager.GetString("sensor_PrimaryFault_Normal", resourceCulture);
            }
        }
        
        public static string sensor_temp {
            get {
                return ResourceManager.GetString("sensor_temp", resourceCulture);
            }
        }
        
        public static string sensor_VaultDry {
            get {
                return ResourceManager.GetString("sensor_VaultDry", resourceCulture);
            }
        }
        
        public static string sensor_VaultFire {
            get {
                return ResourceManager.GetString("sensor_VaultFire", resourceCulture);
            }
        }
        
        public static string sensor_VaultFire_Fire {
            get {
                return ResourceManager.GetString("sensor_VaultFire_Fire", resourceCulture);
            }
        }
        
        public static string sensor_VaultFire_Normal {
            get {
                return ResourceManager.GetString("sensor_VaultFire_Normal", resourceCulture);
            }
        }
        
        public static string sensor_VaultFloat {
            get {
                return ResourceManager.GetString("sensor_VaultFloat", resourceCulture);
            }
        }
        
        public static string sensor_VaultWet {
            get {
                return ResourceManager.GetString("sensor_VaultWet", resourceCulture);
            }
        }
        
        public static string serial_number {
            get {
                return ResourceManager.GetString("serial_number", resourceCulture);
            }
        }
        
        public static string set_dnp_address_v2v3 {
            get {
                return ResourceManager.GetString("set_dnp_address_v2v3", resourceCulture);
            }
        }
        
        public static string setSerial_OK {
            get {
                return ResourceManager.GetString("setSerial_OK", resourceCulture);
            }
        }
        
        public static string setting_defaults {
            get {
                return ResourceManager.GetString("setting_defaults", resourceCulture);
            }
        }
        
        public static string settingSerial {
            get {
                return ResourceManager.GetString("settingSerial", resourceCulture);
            }
        }
        
        public static string showAvg {
            get {
                return ResourceManager.GetString("showAvg", resourceCulture);
            }
        }
        
        public static string showPhase1 {
            get {
                return ResourceManager.GetString("showPhase1", resourceCulture);
            }
        }
        
        public static string showPhase2 {
            get {
                return ResourceManager.GetString("showPhase2", resourceCulture);
            }
        }
        
        public static string showPhase3 {
            get {
                return ResourceManager.GetString("showPhase3", resourceCulture);
            }
        }
        
        public static string special_ct {
            get {
                return ResourceManager.GetString("special_ct", resourceCulture);
            }
        }
        
        public static string tcp_invalid_ipport {
            get {
                return ResourceManager.GetString("tcp_invalid_ipport", resourceCulture);
            }
        }
        
        public static string tcpport {
            get {
                return ResourceManager.GetString("tcpport", resourceCulture);
            }
        }
        
        public static string temperature_units {
            get {
                return ResourceManager.GetString("temperature_units", resourceCulture);
            }
        }
        
        public static string test_results_saveerror {
            get {
                return ResourceManager.GetString("test_results_saveerror", resourceCulture);
            }
        }
    }
}
