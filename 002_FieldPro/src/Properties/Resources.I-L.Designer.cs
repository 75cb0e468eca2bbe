namespace FieldPro.Properties {
    
    
    public partial class Resources {
        
        public static string info_phase_rotation_reading {
            get {
                return ResourceManager.GetString("info_phase_rotation_reading", resourceCulture);
            }
        }
        
        public static string info_phase_rotation_sensitivity {
            get {
                return ResourceManager.GetString("info_phase_rotation_sensitivity", resourceCulture);
            }
        }
        
        public static string info_phase_rotation_setting {
            get {
                return ResourceManager.GetString("info_phase_rotation_setting", resourceCulture);
            }
        }
        
        public static string info_phase_rotation_trip {
            get {
                return ResourceManager.GetString("info_phase_rotation_trip", resourceCulture);
            }
        }
        
        public static string info_phase_select {
            get {
                return ResourceManager.GetString("info_phase_select", resourceCulture);
            }
        }
        
        public static string info_phasing_offset {
            get {
                return ResourceManager.GetString("info_phasing_offset", resourceCulture);
            }
        }
        
        public static string info_prim_phloss_trip {
            get {
                return ResourceManager.GetString("info_prim_phloss_trip", resourceCulture);
            }
        }
        
        public static string info_pump_count {
            get {
                return ResourceManager.GetString("info_pump_count", resourceCulture);
            }
        }
        
        public static string info_pump_delay {
            get {
                return ResourceManager.GetString("info_pump_delay", resourceCulture);
            }
        }
        
        public static string info_pump_time {
            get {
                return ResourceManager.GetString("info_pump_time", resourceCulture);
            }
        }
        
        public static string info_pv_greenbox_active {
            get {
                return ResourceManager.GetString("info_pv_greenbox_active", resourceCulture);
            }
        }
        
        public static string info_pvtrip_green_delay {
            get {
                return ResourceManager.GetString("info_pvtrip_green_delay", resourceCulture);
            }
        }
        
        public static string info_pvtrip_green_magx {
            get {
                return ResourceManager.GetString("info_pvtrip_green_magx", resourceCulture);
            }
        }
        
        public static string info_pvtrip_green_magy {
            get {
                return ResourceManager.GetString("info_pvtrip_green_magy", resourceCulture);
            }
        }
        
        public static string info_pvtrip_ic_real_mag {
            get {
                return ResourceManager.GetString("info_pvtrip_ic_real_mag", resourceCulture);
            }
        }
        
        public static string info_reclose_angle {
            get {
                return ResourceManager.GetString("info_reclose_angle", resourceCulture);
            }
        }
        
        public static string info_reclose_time_delay {
            get {
                return ResourceManager.GetString("info_reclose_time_delay", resourceCulture);
            }
        }
        
        public static string info_reclose_volts {
            get {
                return ResourceManager.GetString("info_reclose_volts", resourceCulture);
            }
        }
        
        public static string info_relaxed_ph_offset {
            get {
                return ResourceManager.GetString("info_relaxed_ph_offset", resourceCulture);
            }
        }
        
        public static string info_relaxed_ra {
            get {
                return ResourceManager.GetString("info_relaxed_ra", resourceCulture);
            }
        }
        
        public static string info_relaxed_rv {
            get {
                return ResourceManager.GetString("info_relaxed_rv", resourceCulture);
            }
        }
        
        public static string info_relay_state {
            get {
                return ResourceManager.GetString("info_relay_state", resourceCulture);
            }
        }
        
        public static string info_response_timeout {
            get {
                return ResourceManager.GetString("info_response_timeout", resourceCulture);
            }
        }
        
        public static string info_RMS_ConfigInterval {
            get {
                return ResourceManager.GetString("info_RMS_ConfigInterval", resourceCulture);
            }
        }
        
        public static string info_RMS_ConfigNum {
            get {
                return ResourceManager.GetString("info_RMS_ConfigNum", resourceCulture);
            }
        }
        
        public static string info_RMS_ConfigTime {
            get {
                return ResourceManager.GetString("info_RMS_ConfigTime", resourceCulture);
            }
        }
        
        public static string info_RMS_CTMult {
            get {
                return ResourceManager.GetString("info_RMS_CTMult", resourceCulture);
            }
        }
        
        public static string info_RMS_Freq {
            get {
                return ResourceManager.GetString("info_RMS_Freq", resourceCulture);
            }
        }
        
        public static string info_RMS_ID {
            get {
                return ResourceManager.GetString("info_RMS_ID", resourceCulture);
            }
        }
        
        public static string info_RMS_MDelay {
            get {
                return ResourceManager.GetString("info_RMS_MDelay", resourceCulture);
            }
        }
        
        public static string info_RMS_PLCLink {
            get {
                return ResourceManager.GetString("info_RMS_PLCLink", resourceCulture);
            }
        }
        
        public static string info_sensitive_trip {
            get {
                return ResourceManager.GetString("info_sensitive_trip", resourceCulture);
            }
        }
        
        public static string info_sensitive_trip_delay {
            get {
                return ResourceManager.GetString("info_sensitive_trip_delay", resourceCulture);
            }
        }
        
        public static string info_special_ct {
            get {
                return ResourceManager.GetString("info_special_ct", resourceCulture);
            }
        }
        
        public static string info_status_anti_pump_block {
            get {
                return ResourceManager.GetString("info_status_anti_pump_block", resourceCulture);
            }
        }
        
        public static string info_status_blocked {
            get {
                return ResourceManager.GetString("info_status_blocked", resourceCulture);
            }
        }
        
        public static string info_status_close {
            get {
                return ResourceManager.GetString("info_status_close", resourceCulture);
            }
        }
        
        public static string info_status_comm_relay {
            get {
                return ResourceManager.GetString("info_status_comm_relay", resourceCulture);
            }
        }
        
        public static string info_status_dead_net_close {
            get {
                return ResourceManager.GetString("info_status_dead_net_close", resourceCulture);
            }
        }
        
        public static string info_status_defaults {
            get {
                return ResourceManager.GetString("info_status_defaults", resourceCulture);
            }
        }
        
        public static string info_status_diff_low {
            get {
                return ResourceManager.GetString("info_status_diff_low", resourceCulture);
            }
        }
        
        public static string info_status_dnp_ctrl_inhibit {
            get {
                return ResourceManager.GetString("info_status_dnp_ctrl_inhibit", resourceCulture);
            }
        }
        
        public static string info_status_dnp_def {
            get {
                return ResourceManager.GetString("info_status_dnp_def", resourceCulture);
            }
        }
        
        public static string info_status_fasttrip_lockout {
            get {
                return ResourceManager.GetString("info_status_fasttrip_lockout", resourceCulture);
            }
        }
        
        public static string info_status_fasttrip_maint_mode {
            get {
                return ResourceManager.GetString("info_status_fasttrip_maint_mode", resourceCulture);
            }
        }
        
        public static string info_status_float {
            get {
                return ResourceManager.GetString("info_status_float", resourceCulture);
            }
        }
        
        public static string info_status_hard_trip {
            get {
                return ResourceManager.GetString("info_status_hard_trip", resourceCulture);
            }
        }
        
        public static string info_status_ioc_lockout {
            get {
                return ResourceManager.GetString("info_status_ioc_lockout", resourceCulture);
            }
        }
        
        public static string info_status_ioc_maint_mode {
            get {
                return ResourceManager.GetString("info_status_ioc_maint_mode", resourceCulture);
            }
        }
        
        public static string info_status_motor_cutoff {
            get {
                return ResourceManager.GetString("info_status_motor_cutoff", resourceCulture);
            }
        }
        
        public static string info_status_net_volts_low {
            get {
                return ResourceManager.GetString("info_status_net_volts_low", resourceCulture);
            }
        }
        
        public static string info_status_nwp_ftc {
            get {
                return ResourceManager.GetString("info_status_nwp_ftc", resourceCulture);
            }
        }
        
        public static string info_status_nwp_fto {
            get {
                return ResourceManager.GetString("info_status_nwp_fto", resourceCulture);
            }
        }
        
        public static string info_status_nwp_stat {
            get {
                return ResourceManager.GetString("info_status_nwp_stat", resourceCulture);
            }
        }
        
        public static string info_status_phase_angle_wrong {
            get {
                return ResourceManager.GetString("info_status_phase_angle_wrong", resourceCulture);
            }
        }
        
        public static string info_status_phase_rot_wrong {
            get {
                return ResourceManager.GetString("info_status_phase_rot_wrong", resourceCulture);
            }
        }
        
        public static string info_status_relaxed {
            get {
                return ResourceManager.GetString("info_status_relaxed", resourceCulture);
            }
        }
        
        public static string info_status_routineblocked {
            get {
                return ResourceManager.GetString("info_status_routineblocked", resourceCulture);
            }
        }
        
        public static string info_status_trip {
            get {
                return ResourceManager.GetString("info_status_trip", resourceCulture);
            }
        }
        
        public static string info_time_delay {
            get {
                return ResourceManager.GetString("info_time_delay", resourceCulture);
            }
        }
        
        public static string info_time_delay_fast {
            get {
                return ResourceManager.GetString("info_time_delay_fast", resourceCulture);
            }
        }
        
        public static string info_trip_pulses {
            get {
                return ResourceManager.GetString("info_trip_pulses", resourceCulture);
            }
        }
        
        public static string info_trip_tilt_angle {
            get {
                return ResourceManager.GetString("info_trip_tilt_angle", resourceCulture);
            }
        }
        
        public static string info_two_stage_enable {
            get {
                return ResourceManager.GetString("info_two_stage_enable", resourceCulture);
            }
        }
        
        public static string info_two_stage_float_time {
            get {
                return ResourceManager.GetString("info_two_stage_float_time", resourceCulture);
            }
        }
        
        public static string info_watt_var_angle {
            get {
                return ResourceManager.GetString("info_watt_var_angle", resourceCulture);
            }
        }
        
        public static string info_watt_var_current {
            get {
                return ResourceManager.GetString("info_watt_var_current", resourceCulture);
            }
        }
        
        public static string into_autoex_nearbyinput {
            get {
                return ResourceManager.GetString("into_autoex_nearbyinput", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI1 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI1", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI10 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI10", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI11 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI11", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI12 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI12", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI2 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI2", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI3 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI3", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI4 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI4", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI5 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI5", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI6 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI6", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI7 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI7", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI8 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI8", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_AI9 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_AI9", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_DI1 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_DI1", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_DI2 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_DI2", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_DI3 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_DI3", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_DI4 {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_DI4", resourceCulture);
            }
        }
        
        public static string ioc_enable_input_array_NONE {
            get {
                return ResourceManager.GetString("ioc_enable_input_array_NONE", resourceCulture);
            }
        }
        
        public static string ioc_enable_output_array_DO1 {
            get {
                return ResourceManager.GetString("ioc_enable_output_array_DO1", resourceCulture);
            }
        }
        
        public static string ioc_enable_output_array_DO2 {
            get {
                return ResourceManager.GetString("ioc_enable_output_array_DO2", resourceCulture);
            }
        }
        
        public static string ioc_enable_output_array_DO3 {
            get {
                return ResourceManager.GetString("ioc_enable_output_array_DO3", resourceCulture);
            }
        }
        
        public static string ioc_enable_output_array_NONE {
            get {
                return ResourceManager.GetString("ioc_enable_output_array_NONE", resourceCulture);
            }
        }
        
        public static string ioc_lockout_active_msg {
            get {
                return ResourceManager.GetString("ioc_lockout_active_msg", resourceCulture);
            }
        }
        
        public static string ioc_title {
            get {
                return ResourceManager.GetString("ioc_title", resourceCulture);
            }
        }
        
        public static string ipaddr {
            get {
                return ResourceManager.GetString("ipaddr", resourceCulture);
            }
        }
        
        public static string ipconfig_dhcp {
            get {
                return ResourceManager.GetString("ipconfig_dhcp", resourceCulture);
            }
        }
        
        public static string ipconfig_dns1 {
            get {
                return ResourceManager.GetString("ipconfig_dns1", resourceCulture);
            }
        }
        
        public static string ipconfig_dns2 {
            get {
                return ResourceManager.GetString("ipconfig_dns2", resourceCulture);
            }
        }
        
        public static string ipconfig_gateway {
            get {
                return ResourceManager.GetString("ipconfig_gateway", resourceCulture);
            }
        }
        
        public static string ipconfig_ipaddr {
            get {
                return ResourceManager.GetString("ipconfig_ipaddr", resourceCulture);
            }
        }
        
        public static string ipconfig_mac {
            get {
                return ResourceManager.GetString("ipconfig_mac", resourceCulture);
            }
        }
        
        public static string ipconfig_subnet {
            get {
                return ResourceManager.GetString("ipconfig_subnet", resourceCulture);
            }
        }
        
        public static string Label1 {
            get {
                return ResourceManager.GetString("Label1", resourceCulture);
            }
        }
        
        public static string Label2 {
            get {
                return ResourceManager.GetString("Label2", resourceCulture);
            }
        }
        
        public static string Label3 {
            get {
                return ResourceManager.GetString("Label3", resourceCulture);
            }
        }
        
        public static string labelFactoryDefaults {
            get {
                return ResourceManager.GetString("labelFactoryDefaults", resourceCulture);
            }
        }
        
        public static string lbl_ART_enter_final_values {
            get {
                return ResourceManager.GetString("lbl_ART_enter_final_values", resourceCulture);
            }
        }
        
        public static string lbl_choose_profile {
            get {
                return ResourceManager.GetString("lbl_choose_profile", resourceCulture);
            }
        }
        
        public static string lbl_crew_members {
            get {
                return ResourceManager.GetString("lbl_crew_members", resourceCulture);
            }
        }
        
        public static string lbl_dnp_prof_file {
            get {
                return ResourceManager.GetString("lbl_dnp_prof_file", resourceCulture);
            }
        }
        
        public static string lbl_dnp_prof_file_conv {
            get {
                return ResourceManager.GetString("lbl_dnp_prof_file_conv", resourceCulture);
            }
        }
        
        public static string lbl_dnp_prof_relay {
            get {
                return ResourceManager.GetString("lbl_dnp_prof_relay", resourceCulture);
            }
        }
        
        public static string lbl_dnp_rx {
            get {
                return ResourceManager.GetString("lbl_dnp_rx", resourceCulture);
            }
        }
        
        public static string lbl_dnp_tx {
            get {
                return ResourceManager.GetString("lbl_dnp_tx", resourceCulture);
            }
        }
        
        public static string lbl_end_odometer {
            get {
                return ResourceManager.GetString("lbl_end_odometer", resourceCulture);
            }
        }
        
        public static string lbl_ending_odometer {
            get {
                return ResourceManager.GetString("lbl_ending_odometer", resourceCulture);
            }
        }
        
        public static string lbl_measured_currents {
            get {
                return ResourceManager.GetString("lbl_measured_currents", resourceCulture);
            }
        }
        
        public static string lbl_measured_voltages {
            get {
                return ResourceManager.GetString("lbl_measured_voltages", resourceCulture);
            }
        }
        
        public static string lbl_notes {
            get {
                return ResourceManager.GetString("lbl_notes", resourceCulture);
            }
        }
        
        public static string lbl_start_odometer {
            get {
                return ResourceManager.GetString("lbl_start_odometer", resourceCulture);
            }
        }
        
        public static string lblActual {
            get {
                return ResourceManager.GetString("lblActual", resourceCulture);
            }
        }
        
        public static string lblAFlag {
            get {
                return ResourceManager.GetString("lblAFlag", resourceCulture);
            }
        }
        
        public static string lblAI {
            get {
                return ResourceManager.GetString("lblAI", resourceCulture);
            }
        }
        
        public static string lblAna1 {
            get {
                return ResourceManager.GetString("lblAna1", resourceCulture);
            }
        }
        
        public static string lblAna10 {
            get {
                return ResourceManager.GetString("lblAna10", resourceCulture);
            }
        }
        
        public static string lblAna11 {
            get {
                return ResourceManager.GetString("lblAna11", resourceCulture);
            }
        }
        
        public static string lblAna12 {
            get {
                return ResourceManager.GetString("lblAna12", resourceCulture);
            }
        }
        
        public static string lblAna2 {
            get {
                return ResourceManager.GetString("lblAna2", resourceCulture);
            }
        }
        
        public static string lblAna3 {
            get {
                return ResourceManager.GetString("lblAna3", resourceCulture);
            }
        }
        
        public static string lblAna4 {
            get {
                return ResourceManager.GetString("lblAna4", resourceCulture);
            }
        }
        
        public static string lblAna5 {
            get {
                return ResourceManager.GetString("lblAna5", resourceCulture);
            }
        }
        
        public static string lblAna6 {
            get {
                return ResourceManager.GetString("lblAna6", resourceCulture);
            }
        }
        
        public static string lblAna7 {
            get {
                return ResourceManager.GetString("lblAna7", resourceCulture);
            }
        }
        
        public static string lblAna8 {
            get {
                return ResourceManager.GetString("lblAna8", resourceCulture);
            }
        }
        
        public static string lblAna9 {
            get {
                return ResourceManager.GetString("lblAna9", resourceCulture);
            }
        }
        
        public static string lblAnaActual {
            get {
                return ResourceManager.GetString("lblAnaActual", resourceCulture);
            }
        }
        
        public static string lblAnaPol {
            get {
                return ResourceManager.GetString("lblAnaPol", resourceCulture);
            }
        }
        
        public static string lblAnaRAW {
            get {
                return ResourceManager.GetString("lblAnaRAW", resourceCulture);
            }
        }
        
        public static string lblAnaSource {
            get {
                return ResourceManager.GetString("lblAnaSource", resourceCulture);
            }
        }
        
        public static string lblAnaThresh1 {
            get {
                return ResourceManager.GetString("lblAnaThresh1", resourceCulture);
            }
        }
        
        public static string lblAnaThresh2 {
            get {
                return ResourceManager.GetString("lblAnaThresh2", resourceCulture);
            }
        }
        
        public static string lblAnaType {
            get {
                return ResourceManager.GetString("lblAnaType", resourceCulture);
            }
        }
        
        public static string lblAnaVolts {
            get {
                return ResourceManager.GetString("lblAnaVolts", resourceCulture);
            }
        }
        
        public static string lblAntiPump {
            get {
                return ResourceManager.GetString("lblAntiPump", resourceCulture);
            }
        }
        
        public static string lblAPI {
            get {
                return ResourceManager.GetString("lblAPI", resourceCulture);
            }
        }
        
        public static string lblAPIT {
            get {
                return ResourceManager.GetString("lblAPIT", resourceCulture);
            }
        }
        
        public static string lblAPTripDelay {
            get {
                return ResourceManager.GetString("lblAPTripDelay", resourceCulture);
            }
        }
        
        public static string lblAPVThresh {
            get {
                return ResourceManager.GetString("lblAPVThresh", resourceCulture);
            }
        }
        
        public static string lblAutoExDeferCnt {
            get {
                return ResourceManager.GetString("lblAutoExDeferCnt", resourceCulture);
            }
        }
        
        public static string lblAutoExNPFail {
            get {
                return ResourceManager.GetString("lblAutoExNPFail", resourceCulture);
            }
        }
        
        public static string lblAutoExNPTmr {
            get {
                return ResourceManager.GetString("lblAutoExNPTmr", resourceCulture);
            }
        }
        
        public static string lblAutoExRelayFail {
            get {
                return ResourceManager.GetString("lblAutoExRelayFail", resourceCulture);
            }
        }
        
        public static string lblAutoExRelayTmr {
            get {
                return ResourceManager.GetString("lblAutoExRelayTmr", resourceCulture);
            }
        }
        
        public static string lblAutoExStatus {
            get {
                return ResourceManager.GetString("lblAutoExStatus", resourceCulture);
            }
        }
        
        public static string lblBCycles {
            get {
                return ResourceManager.GetString("lblBCycles", resourceCulture);
            }
        }
        
        public static string lblBFlag {
            get {
                return ResourceManager.GetString("lblBFlag", resourceCulture);
            }
        }
        
        public static string lblCalcRate {
            get {
                return ResourceManager.GetString("lblCalcRate", resourceCulture);
            }
        }
        
        public static string lblCEIOCAbsSetting {
            get {
                return ResourceManager.GetString("lblCEIOCAbsSetting", resourceCulture);
            }
        }
        
        public static string lblCEIOCActiveInput {
            get {
                return ResourceManager.GetString("lblCEIOCActiveInput", resourceCulture);
            }
        }
        
        public static string lblCEIOCDiffSetting {
            get {
                return ResourceManager.GetString("lblCEIOCDiffSetting", resourceCulture);
            }
        }
        
        public static string lblCloseAlg {
            get {
                return ResourceManager.GetString("lblCloseAlg", resourceCulture);
            }
        }
        
        public static string lblClosePenalty {
            get {
                return ResourceManager.GetString("lblClosePenalty", resourceCulture);
            }
        }
        
        public static string lblCLSTilt {
            get {
                return ResourceManager.GetString("lblCLSTilt", resourceCulture);
            }
        }
        
        public static string lblCodeDate {
            get {
                return ResourceManager.GetString("lblCodeDate", resourceCulture);
            }
        }
        
        public static string lblCommFail {
            get {
                return ResourceManager.GetString("lblCommFail", resourceCulture);
            }
        }
        
        public static string lblComRev {
            get {
                return ResourceManager.GetString("lblComRev", resourceCulture);
            }
        }
        
        public static string lblConfInterval {
            get {
                return ResourceManager.GetString("lblConfInterval", resourceCulture);
            }
        }
        
        public static string lblConfNum {
            get {
                return ResourceManager.GetString("lblConfNum", resourceCulture);
            }
        }
        
        public static string lblConfTime {
            get {
                return ResourceManager.GetString("lblConfTime", resourceCulture);
            }
        }
        
        public static string lblCopyright {
            get {
                return ResourceManager.GetString("lblCopyright", resourceCulture);
            }
        }
        
        public static string lblCT {
            get {
                return ResourceManager.GetString("lblCT", resourceCulture);
            }
        }
        
        public static string lblCTRatio {
            get {
                return ResourceManager.GetString("lblCTRatio", resourceCulture);
            }
        }
        
        public static string lblCtrlInhInput {
            get {
                return ResourceManager.GetString("lblCtrlInhInput", resourceCulture);
            }
        }
        
        public static string lblCustom {
            get {
                return ResourceManager.GetString("lblCustom", resourceCulture);
            }
        }
        
        public static string lblCycles {
            get {
                return ResourceManager.GetString("lblCycles", resourceCulture);
            }
        }
        
        public static string lblDataFromString {
            get {
                return ResourceManager.GetString("lblDataFromString", resourceCulture);
            }
        }
        
        public static string lblDate {
            get {
                return ResourceManager.GetString("lblDate", resourceCulture);
            }
        }
        
        public static string lblDestAddr {
            get {
                return ResourceManager.GetString("lblDestAddr", resourceCulture);
            }
        }
        
        public static string lblDI {
            get {
                return ResourceManager.GetString("lblDI", resourceCulture);
            }
        }
        
        public static string lblDig1 {
            get {
                return ResourceManager.GetString("lblDig1", resourceCulture);
            }
        }
        
        public static string lblDig2 {
            get {
                return ResourceManager.GetString("lblDig2", resourceCulture);
            }
        }
        
        public static string lblDig3 {
            get {
                return ResourceManager.GetString("lblDig3", resourceCulture);
            }
        }
        
        public static string lblDig4 {
            get {
                return ResourceManager.GetString("lblDig4", resourceCulture);
            }
        }
        
        public static string lblDNPAddr {
            get {
                return ResourceManager.GetString("lblDNPAddr", resourceCulture);
            }
        }
        
        public static string lblDNPUnSol {
            get {
                return ResourceManager.GetString("lblDNPUnSol", resourceCulture);
            }
        }
        
        public static string lblDNS1 {
            get {
                return ResourceManager.GetString("lblDNS1", resourceCulture);
            }
        }
        
        public static string lblDNS2 {
            get {
                return ResourceManager.GetString("lblDNS2", resourceCulture);
            }
        }
        
        public static string lblDO {
            get {
                return ResourceManager.GetString("lblDO", resourceCulture);
            }
        }
        
        public static string lblDO1 {
            get {
                return ResourceManager.GetString("lblDO1", resourceCulture);
            }
        }
        
        public static string lblDO2 {
            get {
                return ResourceManager.GetString("lblDO2", resourceCulture);
            }
        }
        
        public static string lblDO3 {
            get {
                return ResourceManager.GetString("lblDO3", resourceCulture);
            }
        }
        
        public static string lblEnterDataString {
            get {
                return ResourceManager.GetString("lblEnterDataString", resourceCulture);
            }
        }
        
        public static string lblFacDefaults {
            get {
                return ResourceManager.GetString("lblFacDefaults", resourceCulture);
            }
        }
        
        public static string lblFastTrip {
            get {
                return ResourceManager.GetString("lblFastTrip", resourceCulture);
            }
        }
        
        public static string lblFileDate {
            get {
                return ResourceManager.GetString("lblFileDate", resourceCulture);
            }
        }
        
        public static string lblFlagStat {
            get {
                return ResourceManager.GetString("lblFlagStat", resourceCulture);
            }
        }
        
        public static string lblFreq {
            get {
                return ResourceManager.GetString("lblFreq", resourceCulture);
            }
        }
        
        public static string lblFromFile {
            get {
                return ResourceManager.GetString("lblFromFile", resourceCulture);
            }
        }
        
        public static string lblGateway {
            get {
                return ResourceManager.GetString("lblGateway", resourceCulture);
            }
        }
        
        public static string lblGreenDelay {
            get {
                return ResourceManager.GetString("lblGreenDelay", resourceCulture);
            }
        }
        
        public static string lblGreenMagX {
            get {
                return ResourceManager.GetString("lblGreenMagX", resourceCulture);
            }
        }
        
        public static string lblGreenMagY {
            get {
                return ResourceManager.GetString("lblGreenMagY", resourceCulture);
            }
        }
        
        public static string lblHC {
            get {
                return ResourceManager.GetString("lblHC", resourceCulture);
            }
        }
        
        public static string lblICReal {
            get {
                return ResourceManager.GetString("lblICReal", resourceCulture);
            }
        }
        
        public static string lblID {
            get {
                return ResourceManager.GetString("lblID", resourceCulture);
            }
        }
        
        public static string lblINCOMAddr {
            get {
                return ResourceManager.GetString("lblINCOMAddr", resourceCulture);
            }
        }
        
        public static string lblINHOUSE {
            get {
                return ResourceManager.GetString("lblINHOUSE", resourceCulture);
            }
        }
        
        public static string lblIO {
            get {
                return ResourceManager.GetString("lblIO", resourceCulture);
            }
        }
        
        public static string lblIOC {
            get {
                return ResourceManager.GetString("lblIOC", resourceCulture);
            }
        }
        
        public static string lblIOCActiveInput {
            get {
                return ResourceManager.GetString("lblIOCActiveInput", resourceCulture);
            }
        }
        
        public static string lblIOCSetting {
            get {
                return ResourceManager.GetString("lblIOCSetting", resourceCulture);
            }
        }
        
        public static string lblIOName {
            get {
                return ResourceManager.GetString("lblIOName", resourceCulture);
            }
        }
        
        public static string lblIOSensor {
            get {
                return ResourceManager.GetString("lblIOSensor", resourceCulture);
            }
        }
        
        public static string lblIOSensorType {
            get {
                return ResourceManager.GetString("lblIOSensorType", resourceCulture);
            }
        }
        
        public static string lblIOType {
            get {
                return ResourceManager.GetString("lblIOType", resourceCulture);
            }
        }
        
        public static string lblIPAddr {
            get {
                return ResourceManager.GetString("lblIPAddr", resourceCulture);
            }
        }
        
        public static string lblITICWC {
            get {
                return ResourceManager.GetString("lblITICWC", resourceCulture);
            }
        }
        
        public static string lblLabels {
            get {
                return ResourceManager.GetString("lblLabels", resourceCulture);
            }
        }
        
        public static string lblLimAng {
            get {
                return ResourceManager.GetString("lblLimAng", resourceCulture);
            }
        }
        
        public static string lblLowerLimit {
            get {
                return ResourceManager.GetString("lblLowerLimit", resourceCulture);
            }
        }
        
        public static string lblLVTrip {
            get {
                return ResourceManager.GetString("lblLVTrip", resourceCulture);
            }
        }
        
        public static string lblMACAddr {
            get {
                return ResourceManager.GetString("lblMACAddr", resourceCulture);
            }
        }
        
        public static string lblMDelay {
            get {
                return ResourceManager.GetString("lblMDelay", resourceCulture);
            }
        }
        
        public static string lblNCDelta {
            get {
                return ResourceManager.GetString("lblNCDelta", resourceCulture);
            }
        }
        
        public static string lblNCTD {
            get {
                return ResourceManager.GetString("lblNCTD", resourceCulture);
            }
        }
        
        public static string lblNCTP {
            get {
                return ResourceManager.GetString("lblNCTP", resourceCulture);
            }
        }
        
        public static string lblNearbyStatus {
            get {
                return ResourceManager.GetString("lblNearbyStatus", resourceCulture);
            }
        }
        
        public static string lblNewSerial {
            get {
                return ResourceManager.GetString("lblNewSerial", resourceCulture);
            }
        }
        
        public static string lblNormallyClosed {
            get {
                return ResourceManager.GetString("lblNormallyClosed", resourceCulture);
            }
        }
        
        public static string lblNormallyOpen {
            get {
                return ResourceManager.GetString("lblNormallyOpen", resourceCulture);
            }
        }
        
        public static string lblNVTL {
            get {
                return ResourceManager.GetString("lblNVTL", resourceCulture);
            }
        }
        
        public static string lblNWPStatusInput {
            get {
                return ResourceManager.GetString("lblNWPStatusInput", resourceCulture);
            }
        }
        
        public static string lblNWPStatusType {
            get {
                return ResourceManager.GetString("lblNWPStatusType", resourceCulture);
            }
        }
        
        public static string lblOldSerial {
            get {
                return ResourceManager.GetString("lblOldSerial", resourceCulture);
            }
        }
        
        public static string lblPC {
            get {
                return ResourceManager.GetString("lblPC", resourceCulture);
            }
        }
        
        public static string lblPhase1 {
            get {
                return ResourceManager.GetString("lblPhase1", resourceCulture);
            }
        }
        
        public static string lblPhase2 {
            get {
                return ResourceManager.GetString("lblPhase2", resourceCulture);
            }
        }
        
        public static string lblPhase3 {
            get {
                return ResourceManager.GetString("lblPhase3", resourceCulture);
            }
        }
        
        public static string lblPhSel {
            get {
                return ResourceManager.GetString("lblPhSel", resourceCulture);
            }
        }
        
        public static string lblPressure {
            get {
                return ResourceManager.GetString("lblPressure", resourceCulture);
            }
        }
        
        public static string lblPressureUnit {
            get {
                return ResourceManager.GetString("lblPressureUnit", resourceCulture);
            }
        }
    }
}
