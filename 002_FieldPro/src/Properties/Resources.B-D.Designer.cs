namespace FieldPro.Properties {
    public partial class Resources {
        
        public static string btnEnable {
            get {
                return ResourceManager.GetString("btnEnable", resourceCulture);
            }
        }
        
        public static string btnEnableFastTrip {
            get {
                return ResourceManager.GetString("btnEnableFastTrip", resourceCulture);
            }
        }
        
        public static string btnESC {
            get {
                return ResourceManager.GetString("btnESC", resourceCulture);
            }
        }
        
        public static string btnETI {
            get {
                return ResourceManager.GetString("btnETI", resourceCulture);
            }
        }
        
        public static string btnExit {
            get {
                return ResourceManager.GetString("btnExit", resourceCulture);
            }
        }
        
        public static string btnFastFire {
            get {
                return ResourceManager.GetString("btnFastFire", resourceCulture);
            }
        }
        
        public static string btnFastFireConfig {
            get {
                return ResourceManager.GetString("btnFastFireConfig", resourceCulture);
            }
        }
        
        public static string btnFastModeOff {
            get {
                return ResourceManager.GetString("btnFastModeOff", resourceCulture);
            }
        }
        
        public static string btnFastModeOn {
            get {
                return ResourceManager.GetString("btnFastModeOn", resourceCulture);
            }
        }
        
        public static string btnFFT {
            get {
                return ResourceManager.GetString("btnFFT", resourceCulture);
            }
        }
        
        public static string btngetFFT {
            get {
                return ResourceManager.GetString("btngetFFT", resourceCulture);
            }
        }
        
        public static string btnIO {
            get {
                return ResourceManager.GetString("btnIO", resourceCulture);
            }
        }
        
        public static string btnIOCToggle {
            get {
                return ResourceManager.GetString("btnIOCToggle", resourceCulture);
            }
        }
        
        public static string btnLoadDNPProfile {
            get {
                return ResourceManager.GetString("btnLoadDNPProfile", resourceCulture);
            }
        }
        
        public static string btnLoadSettings {
            get {
                return ResourceManager.GetString("btnLoadSettings", resourceCulture);
            }
        }
        
        public static string btnLog {
            get {
                return ResourceManager.GetString("btnLog", resourceCulture);
            }
        }
        
        public static string btnLogo {
            get {
                return ResourceManager.GetString("btnLogo", resourceCulture);
            }
        }
        
        public static string btnManageDNPProfile {
            get {
                return ResourceManager.GetString("btnManageDNPProfile", resourceCulture);
            }
        }
        
        public static string btnMoreAdvanced {
            get {
                return ResourceManager.GetString("btnMoreAdvanced", resourceCulture);
            }
        }
        
        public static string btnMultiFreqSetup {
            get {
                return ResourceManager.GetString("btnMultiFreqSetup", resourceCulture);
            }
        }
        
        public static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }
        
        public static string btnPermClose {
            get {
                return ResourceManager.GetString("btnPermClose", resourceCulture);
            }
        }
        
        public static string btnPickProf {
            get {
                return ResourceManager.GetString("btnPickProf", resourceCulture);
            }
        }
        
        public static string btnPollRelay {
            get {
                return ResourceManager.GetString("btnPollRelay", resourceCulture);
            }
        }
        
        public static string btnPrint {
            get {
                return ResourceManager.GetString("btnPrint", resourceCulture);
            }
        }
        
        public static string btnProg {
            get {
                return ResourceManager.GetString("btnProg", resourceCulture);
            }
        }
        
        public static string btnProgAddr {
            get {
                return ResourceManager.GetString("btnProgAddr", resourceCulture);
            }
        }
        
        public static string btnProgCust {
            get {
                return ResourceManager.GetString("btnProgCust", resourceCulture);
            }
        }
        
        public static string btnPSCal {
            get {
                return ResourceManager.GetString("btnPSCal", resourceCulture);
            }
        }
        
        public static string btnRead {
            get {
                return ResourceManager.GetString("btnRead", resourceCulture);
            }
        }
        
        public static string btnReadPVHistory {
            get {
                return ResourceManager.GetString("btnReadPVHistory", resourceCulture);
            }
        }
        
        public static string btnRelaxClose {
            get {
                return ResourceManager.GetString("btnRelaxClose", resourceCulture);
            }
        }
        
        public static string btnReset {
            get {
                return ResourceManager.GetString("btnReset", resourceCulture);
            }
        }
        
        public static string btnResetCounters {
            get {
                return ResourceManager.GetString("btnResetCounters", resourceCulture);
            }
        }
        
        public static string btnRetrieve {
            get {
                return ResourceManager.GetString("btnRetrieve", resourceCulture);
            }
        }
        
        public static string btnRetrieveFromString {
            get {
                return ResourceManager.GetString("btnRetrieveFromString", resourceCulture);
            }
        }
        
        public static string btnRMSSetup {
            get {
                return ResourceManager.GetString("btnRMSSetup", resourceCulture);
            }
        }
        
        public static string btnRoutineBlock {
            get {
                return ResourceManager.GetString("btnRoutineBlock", resourceCulture);
            }
        }
        
        public static string btnRoutineUnblock {
            get {
                return ResourceManager.GetString("btnRoutineUnblock", resourceCulture);
            }
        }
        
        public static string btnSave {
            get {
                return ResourceManager.GetString("btnSave", resourceCulture);
            }
        }
        
        public static string btnSaveAll {
            get {
                return ResourceManager.GetString("btnSaveAll", resourceCulture);
            }
        }
        
        public static string btnSaveAsJPG {
            get {
                return ResourceManager.GetString("btnSaveAsJPG", resourceCulture);
            }
        }
        
        public static string btnSaveCOMTRADE {
            get {
                return ResourceManager.GetString("btnSaveCOMTRADE", resourceCulture);
            }
        }
        
        public static string btnSaveCSV {
            get {
                return ResourceManager.GetString("btnSaveCSV", resourceCulture);
            }
        }
        
        public static string btnSaveCurrent {
            get {
                return ResourceManager.GetString("btnSaveCurrent", resourceCulture);
            }
        }
        
        public static string btnSaveDNPProfile {
            get {
                return ResourceManager.GetString("btnSaveDNPProfile", resourceCulture);
            }
        }
        
        public static string btnSaveJPG {
            get {
                return ResourceManager.GetString("btnSaveJPG", resourceCulture);
            }
        }
        
        public static string btnSaveSetup {
            get {
                return ResourceManager.GetString("btnSaveSetup", resourceCulture);
            }
        }
        
        public static string btnSendGE {
            get {
                return ResourceManager.GetString("btnSendGE", resourceCulture);
            }
        }
        
        public static string btnSendWH {
            get {
                return ResourceManager.GetString("btnSendWH", resourceCulture);
            }
        }
        
        public static string btnSerial {
            get {
                return ResourceManager.GetString("btnSerial", resourceCulture);
            }
        }
        
        public static string btnSetBCycles {
            get {
                return ResourceManager.GetString("btnSetBCycles", resourceCulture);
            }
        }
        
        public static string btnStartTest {
            get {
                return ResourceManager.GetString("btnStartTest", resourceCulture);
            }
        }
        
        public static string btnStatus {
            get {
                return ResourceManager.GetString("btnStatus", resourceCulture);
            }
        }
        
        public static string btnStop {
            get {
                return ResourceManager.GetString("btnStop", resourceCulture);
            }
        }
        
        public static string btnStopPoll {
            get {
                return ResourceManager.GetString("btnStopPoll", resourceCulture);
            }
        }
        
        public static string btnTimeSync {
            get {
                return ResourceManager.GetString("btnTimeSync", resourceCulture);
            }
        }
        
        public static string btnToggleDO1 {
            get {
                return ResourceManager.GetString("btnToggleDO1", resourceCulture);
            }
        }
        
        public static string btnToggleDO2 {
            get {
                return ResourceManager.GetString("btnToggleDO2", resourceCulture);
            }
        }
        
        public static string btnToggleDO3 {
            get {
                return ResourceManager.GetString("btnToggleDO3", resourceCulture);
            }
        }
        
        public static string btnTrip {
            get {
                return ResourceManager.GetString("btnTrip", resourceCulture);
            }
        }
        
        public static string btnUnblock {
            get {
                return ResourceManager.GetString("btnUnblock", resourceCulture);
            }
        }
        
        public static string btnUpdate {
            get {
                return ResourceManager.GetString("btnUpdate", resourceCulture);
            }
        }
        
        public static string btnUpdateCounters {
            get {
                return ResourceManager.GetString("btnUpdateCounters", resourceCulture);
            }
        }
        
        public static string btnUpdateRMS {
            get {
                return ResourceManager.GetString("btnUpdateRMS", resourceCulture);
            }
        }
        
        public static string btnWaves {
            get {
                return ResourceManager.GetString("btnWaves", resourceCulture);
            }
        }
        
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        public static string cancelling {
            get {
                return ResourceManager.GetString("cancelling", resourceCulture);
            }
        }
        
        public static string CEEnableAutoEx {
            get {
                return ResourceManager.GetString("CEEnableAutoEx", resourceCulture);
            }
        }
        
        public static string chkAntiPump {
            get {
                return ResourceManager.GetString("chkAntiPump", resourceCulture);
            }
        }
        
        public static string chkAPEnable {
            get {
                return ResourceManager.GetString("chkAPEnable", resourceCulture);
            }
        }
        
        public static string chkAutoExEnable {
            get {
                return ResourceManager.GetString("chkAutoExEnable", resourceCulture);
            }
        }
        
        public static string chkBlocked {
            get {
                return ResourceManager.GetString("chkBlocked", resourceCulture);
            }
        }
        
        public static string chkBlockedClosed {
            get {
                return ResourceManager.GetString("chkBlockedClosed", resourceCulture);
            }
        }
        
        public static string chkCircleClose {
            get {
                return ResourceManager.GetString("chkCircleClose", resourceCulture);
            }
        }
        
        public static string chkClose {
            get {
                return ResourceManager.GetString("chkClose", resourceCulture);
            }
        }
        
        public static string chkCommBoard {
            get {
                return ResourceManager.GetString("chkCommBoard", resourceCulture);
            }
        }
        
        public static string chkCtrlInhibActive {
            get {
                return ResourceManager.GetString("chkCtrlInhibActive", resourceCulture);
            }
        }
        
        public static string chkCutOff {
            get {
                return ResourceManager.GetString("chkCutOff", resourceCulture);
            }
        }
        
        public static string chkDeadNet {
            get {
                return ResourceManager.GetString("chkDeadNet", resourceCulture);
            }
        }
        
        public static string chkDefauts {
            get {
                return ResourceManager.GetString("chkDefauts", resourceCulture);
            }
        }
        
        public static string chkDHCP {
            get {
                return ResourceManager.GetString("chkDHCP", resourceCulture);
            }
        }
        
        public static string chkDigOut {
            get {
                return ResourceManager.GetString("chkDigOut", resourceCulture);
            }
        }
        
        public static string chkDNPAna12Bit {
            get {
                return ResourceManager.GetString("chkDNPAna12Bit", resourceCulture);
            }
        }
        
        public static string chkDNPDefProf {
            get {
                return ResourceManager.GetString("chkDNPDefProf", resourceCulture);
            }
        }
        
        public static string chkDVTL {
            get {
                return ResourceManager.GetString("chkDVTL", resourceCulture);
            }
        }
        
        public static string chkEnableRMS {
            get {
                return ResourceManager.GetString("chkEnableRMS", resourceCulture);
            }
        }
        
        public static string chkEnableUnSol {
            get {
                return ResourceManager.GetString("chkEnableUnSol", resourceCulture);
            }
        }
        
        public static string chkFloat {
            get {
                return ResourceManager.GetString("chkFloat", resourceCulture);
            }
        }
        
        public static string chkFTC {
            get {
                return ResourceManager.GetString("chkFTC", resourceCulture);
            }
        }
        
        public static string chkFTO {
            get {
                return ResourceManager.GetString("chkFTO", resourceCulture);
            }
        }
        
        public static string chkHandleOpen {
            get {
                return ResourceManager.GetString("chkHandleOpen", resourceCulture);
            }
        }
        
        public static string chkHardTrip {
            get {
                return ResourceManager.GetString("chkHardTrip", resourceCulture);
            }
        }
        
        public static string chkHV {
            get {
                return ResourceManager.GetString("chkHV", resourceCulture);
            }
        }
        
        public static string chkINCOMAux2Alarm {
            get {
                return ResourceManager.GetString("chkINCOMAux2Alarm", resourceCulture);
            }
        }
        
        public static string chkINCOMAux2NC {
            get {
                return ResourceManager.GetString("chkINCOMAux2NC", resourceCulture);
            }
        }
        
        public static string chkINCOMAux2Used {
            get {
                return ResourceManager.GetString("chkINCOMAux2Used", resourceCulture);
            }
        }
        
        public static string chkINCOMAux3Alarm {
            get {
                return ResourceManager.GetString("chkINCOMAux3Alarm", resourceCulture);
            }
        }
        
        public static string chkINCOMAux3NC {
            get {
                return ResourceManager.GetString("chkINCOMAux3NC", resourceCulture);
            }
        }
        
        public static string chkINCOMAux3Used {
            get {
                return ResourceManager.GetString("chkINCOMAux3Used", resourceCulture);
            }
        }
        
        public static string chkINCOMAux4Alarm {
            get {
                return ResourceManager.GetString("chkINCOMAux4Alarm", resourceCulture);
            }
        }
        
        public static string chkINCOMAux4NC {
            get {
                return ResourceManager.GetString("chkINCOMAux4NC", resourceCulture);
            }
        }
        
        public static string chkINCOMAux4Used {
            get {
                return ResourceManager.GetString("chkINCOMAux4Used", resourceCulture);
            }
        }
        
        public static string chkINCOMPF {
            get {
                return ResourceManager.GetString("chkINCOMPF", resourceCulture);
            }
        }
        
        public static string chkIOCEnable {
            get {
                return ResourceManager.GetString("chkIOCEnable", resourceCulture);
            }
        }
        
        public static string chkIOCEnabled {
            get {
                return ResourceManager.GetString("chkIOCEnabled", resourceCulture);
            }
        }
        
        public static string chkIOCLockout {
            get {
                return ResourceManager.GetString("chkIOCLockout", resourceCulture);
            }
        }
        
        public static string chkMotorCutoff {
            get {
                return ResourceManager.GetString("chkMotorCutoff", resourceCulture);
            }
        }
        
        public static string chkMultiBank {
            get {
                return ResourceManager.GetString("chkMultiBank", resourceCulture);
            }
        }
        
        public static string chkNCENABLE {
            get {
                return ResourceManager.GetString("chkNCENABLE", resourceCulture);
            }
        }
        
        public static string chkNCTrend {
            get {
                return ResourceManager.GetString("chkNCTrend", resourceCulture);
            }
        }
        
        public static string chkNewestONly {
            get {
                return ResourceManager.GetString("chkNewestONly", resourceCulture);
            }
        }
        
        public static string chkNoScroll {
            get {
                return ResourceManager.GetString("chkNoScroll", resourceCulture);
            }
        }
        
        public static string chkNVTL {
            get {
                return ResourceManager.GetString("chkNVTL", resourceCulture);
            }
        }
        
        public static string chkNWPOpen {
            get {
                return ResourceManager.GetString("chkNWPOpen", resourceCulture);
            }
        }
        
        public static string chkNWPStatClosed {
            get {
                return ResourceManager.GetString("chkNWPStatClosed", resourceCulture);
            }
        }
        
        public static string chkOffAfterPulses {
            get {
                return ResourceManager.GetString("chkOffAfterPulses", resourceCulture);
            }
        }
        
        public static string chkOffsetComp {
            get {
                return ResourceManager.GetString("chkOffsetComp", resourceCulture);
            }
        }
        
        public static string chkPhAng {
            get {
                return ResourceManager.GetString("chkPhAng", resourceCulture);
            }
        }
        
        public static string chkPhRot {
            get {
                return ResourceManager.GetString("chkPhRot", resourceCulture);
            }
        }
        
        public static string chkPhWrong {
            get {
                return ResourceManager.GetString("chkPhWrong", resourceCulture);
            }
        }
        
        public static string chkPoll {
            get {
                return ResourceManager.GetString("chkPoll", resourceCulture);
            }
        }
        
        public static string chkRawValues {
            get {
                return ResourceManager.GetString("chkRawValues", resourceCulture);
            }
        }
        
        public static string chkRelaxedClose {
            get {
                return ResourceManager.GetString("chkRelaxedClose", resourceCulture);
            }
        }
        
        public static string chkTopUp {
            get {
                return ResourceManager.GetString("chkTopUp", resourceCulture);
            }
        }
        
        public static string chkTrip {
            get {
                return ResourceManager.GetString("chkTrip", resourceCulture);
            }
        }
        
        public static string chkTripOnPhRotWrong {
            get {
                return ResourceManager.GetString("chkTripOnPhRotWrong", resourceCulture);
            }
        }
        
        public static string chkWave {
            get {
                return ResourceManager.GetString("chkWave", resourceCulture);
            }
        }
        
        public static string chkZeroGE {
            get {
                return ResourceManager.GetString("chkZeroGE", resourceCulture);
            }
        }
        
        public static string clearCycles_OK {
            get {
                return ResourceManager.GetString("clearCycles_OK", resourceCulture);
            }
        }
        
        public static string clearingCounter {
            get {
                return ResourceManager.GetString("clearingCounter", resourceCulture);
            }
        }
        
        public static string close_NA {
            get {
                return ResourceManager.GetString("close_NA", resourceCulture);
            }
        }
        
        public static string closeChar {
            get {
                return ResourceManager.GetString("closeChar", resourceCulture);
            }
        }
        
        public static string closed {
            get {
                return ResourceManager.GetString("closed", resourceCulture);
            }
        }
        
        public static string closing {
            get {
                return ResourceManager.GetString("closing", resourceCulture);
            }
        }
        
        public static string cmdCancel {
            get {
                return ResourceManager.GetString("cmdCancel", resourceCulture);
            }
        }
        
        public static string cmdOK {
            get {
                return ResourceManager.GetString("cmdOK", resourceCulture);
            }
        }
        
        public static string cmdShowPower {
            get {
                return ResourceManager.GetString("cmdShowPower", resourceCulture);
            }
        }
        
        public static string coned_diff_settings_list {
            get {
                return ResourceManager.GetString("coned_diff_settings_list", resourceCulture);
            }
        }
        
        public static string coned_settings_diff {
            get {
                return ResourceManager.GetString("coned_settings_diff", resourceCulture);
            }
        }
        
        public static string coned_settings_useCurrent {
            get {
                return ResourceManager.GetString("coned_settings_useCurrent", resourceCulture);
            }
        }
        
        public static string coned_settings_useMaster {
            get {
                return ResourceManager.GetString("coned_settings_useMaster", resourceCulture);
            }
        }
        
        public static string confirm_addnewvault {
            get {
                return ResourceManager.GetString("confirm_addnewvault", resourceCulture);
            }
        }
        
        public static string confirm_ART_NPOpen {
            get {
                return ResourceManager.GetString("confirm_ART_NPOpen", resourceCulture);
            }
        }
        
        public static string confirm_ART_Test {
            get {
                return ResourceManager.GetString("confirm_ART_Test", resourceCulture);
            }
        }
        
        public static string confirm_autoexclear {
            get {
                return ResourceManager.GetString("confirm_autoexclear", resourceCulture);
            }
        }
        
        public static string confirm_autoexnow {
            get {
                return ResourceManager.GetString("confirm_autoexnow", resourceCulture);
            }
        }
        
        public static string confirm_block {
            get {
                return ResourceManager.GetString("confirm_block", resourceCulture);
            }
        }
        
        public static string confirm_blockedopen {
            get {
                return ResourceManager.GetString("confirm_blockedopen", resourceCulture);
            }
        }
        
        public static string confirm_disable_FT {
            get {
                return ResourceManager.GetString("confirm_disable_FT", resourceCulture);
            }
        }
        
        public static string confirm_disable_FT_lockout {
            get {
                return ResourceManager.GetString("confirm_disable_FT_lockout", resourceCulture);
            }
        }
        
        public static string confirm_disableClose {
            get {
                return ResourceManager.GetString("confirm_disableClose", resourceCulture);
            }
        }
        
        public static string confirm_dnp_cnt_reset {
            get {
                return ResourceManager.GetString("confirm_dnp_cnt_reset", resourceCulture);
            }
        }
        
        public static string confirm_enable_FT {
            get {
                return ResourceManager.GetString("confirm_enable_FT", resourceCulture);
            }
        }
        
        public static string confirm_fw_newer {
            get {
                return ResourceManager.GetString("confirm_fw_newer", resourceCulture);
            }
        }
        
        public static string confirm_fw_older {
            get {
                return ResourceManager.GetString("confirm_fw_older", resourceCulture);
            }
        }
        
        public static string confirm_fw_same {
            get {
                return ResourceManager.GetString("confirm_fw_same", resourceCulture);
            }
        }
        
        public static string confirm_fwupdate {
            get {
                return ResourceManager.GetString("confirm_fwupdate", resourceCulture);
            }
        }
        
        public static string confirm_operation {
            get {
                return ResourceManager.GetString("confirm_operation", resourceCulture);
            }
        }
        
        public static string confirm_permissive_close {
            get {
                return ResourceManager.GetString("confirm_permissive_close", resourceCulture);
            }
        }
        
        public static string confirm_program {
            get {
                return ResourceManager.GetString("confirm_program", resourceCulture);
            }
        }
        
        public static string confirm_relaxed_close {
            get {
                return ResourceManager.GetString("confirm_relaxed_close", resourceCulture);
            }
        }
        
        public static string confirm_relaytype {
            get {
                return ResourceManager.GetString("confirm_relaytype", resourceCulture);
            }
        }
        
        public static string confirm_reset {
            get {
                return ResourceManager.GetString("confirm_reset", resourceCulture);
            }
        }
        
        public static string confirm_reset_to_cust_settings {
            get {
                return ResourceManager.GetString("confirm_reset_to_cust_settings", resourceCulture);
            }
        }
        
        public static string confirm_routine_block {
            get {
                return ResourceManager.GetString("confirm_routine_block", resourceCulture);
            }
        }
        
        public static string confirm_routine_unblock {
            get {
                return ResourceManager.GetString("confirm_routine_unblock", resourceCulture);
            }
        }
        
        public static string confirm_safe_close {
            get {
                return ResourceManager.GetString("confirm_safe_close", resourceCulture);
            }
        }
        
        public static string confirm_safeClose {
            get {
                return ResourceManager.GetString("confirm_safeClose", resourceCulture);
            }
        }
        
        public static string confirm_settings {
            get {
                return ResourceManager.GetString("confirm_settings", resourceCulture);
            }
        }
        
        public static string confirm_syncrtc {
            get {
                return ResourceManager.GetString("confirm_syncrtc", resourceCulture);
            }
        }
        
        public static string confirm_trip {
            get {
                return ResourceManager.GetString("confirm_trip", resourceCulture);
            }
        }
        
        public static string confirm_unblock {
            get {
                return ResourceManager.GetString("confirm_unblock", resourceCulture);
            }
        }
        
        public static string confirm_WVSettings {
            get {
                return ResourceManager.GetString("confirm_WVSettings", resourceCulture);
            }
        }
        
        public static string confirmProgSettings {
            get {
                return ResourceManager.GetString("confirmProgSettings", resourceCulture);
            }
        }
        
        public static string connectedVia {
            get {
                return ResourceManager.GetString("connectedVia", resourceCulture);
            }
        }
        
        public static string copyright {
            get {
                return ResourceManager.GetString("copyright", resourceCulture);
            }
        }
        
        public static string current {
            get {
                return ResourceManager.GetString("current", resourceCulture);
            }
        }
        
        public static string customerselection {
            get {
                return ResourceManager.GetString("customerselection", resourceCulture);
            }
        }
        
        public static string cycle_delay {
            get {
                return ResourceManager.GetString("cycle_delay", resourceCulture);
            }
        }
        
        public static string cycle_X_of_Y {
            get {
                return ResourceManager.GetString("cycle_X_of_Y", resourceCulture);
            }
        }
        
        public static string cycles {
            get {
                return ResourceManager.GetString("cycles", resourceCulture);
            }
        }
        
        public static string CyclesLbl {
            get {
                return ResourceManager.GetString("CyclesLbl", resourceCulture);
            }
        }
        
        public static string days {
            get {
                return ResourceManager.GetString("days", resourceCulture);
            }
        }
        
        public static string diff_volts {
            get {
                return ResourceManager.GetString("diff_volts", resourceCulture);
            }
        }
        
        public static string disable_FT_fail {
            get {
                return ResourceManager.GetString("disable_FT_fail", resourceCulture);
            }
        }
        
        public static string disable_FT_pass {
            get {
                return ResourceManager.GetString("disable_FT_pass", resourceCulture);
            }
        }
        
        public static string disabling_FT {
            get {
                return ResourceManager.GetString("disabling_FT", resourceCulture);
            }
        }
        
        public static string dnp_cnt_reset_fail {
            get {
                return ResourceManager.GetString("dnp_cnt_reset_fail", resourceCulture);
            }
        }
        
        public static string dnp_cnt_reset_pass {
            get {
                return ResourceManager.GetString("dnp_cnt_reset_pass", resourceCulture);
            }
        }
        
        public static string dnp_point {
            get {
                return ResourceManager.GetString("dnp_point", resourceCulture);
            }
        }
        
        public static string dnp_point_crob_close {
            get {
                return ResourceManager.GetString("dnp_point_crob_close", resourceCulture);
            }
        }
        
        public static string dnp_point_crob_trip {
            get {
                return ResourceManager.GetString("dnp_point_crob_trip", resourceCulture);
            }
        }
        
        public static string dnp_point_name {
            get {
                return ResourceManager.GetString("dnp_point_name", resourceCulture);
            }
        }
        
        public static string dnp_point_value {
            get {
                return ResourceManager.GetString("dnp_point_value", resourceCulture);
            }
        }
        
        public static string dnp_three_CBRev {
            get {
                return ResourceManager.GetString("dnp_three_CBRev", resourceCulture);
            }
        }
        
        public static string dnp_three_ctrl_inhibit {
            get {
                return ResourceManager.GetString("dnp_three_ctrl_inhibit", resourceCulture);
            }
        }
        
        public static string dnp_three_destination_address {
            get {
                return ResourceManager.GetString("dnp_three_destination_address", resourceCulture);
            }
        }
        
        public static string dnp_three_dnp_address {
            get {
                return ResourceManager.GetString("dnp_three_dnp_address", resourceCulture);
            }
        }
        
        public static string dnp_three_nwp_status_input {
            get {
                return ResourceManager.GetString("dnp_three_nwp_status_input", resourceCulture);
            }
        }
        
        public static string dnp_three_nwp_status_type {
            get {
                return ResourceManager.GetString("dnp_three_nwp_status_type", resourceCulture);
            }
        }
        
        public static string dnp_three_prof_baud {
            get {
                return ResourceManager.GetString("dnp_three_prof_baud", resourceCulture);
            }
        }
        
        public static string dnp_three_prof_hash {
            get {
                return ResourceManager.GetString("dnp_three_prof_hash", resourceCulture);
            }
        }
        
        public static string dnp_three_prof_userver {
            get {
                return ResourceManager.GetString("dnp_three_prof_userver", resourceCulture);
            }
        }
        
        public static string dnp_three_pt_ratio {
            get {
                return ResourceManager.GetString("dnp_three_pt_ratio", resourceCulture);
            }
        }
        
        public static string dnp_three_response_timeout {
            get {
                return ResourceManager.GetString("dnp_three_response_timeout", resourceCulture);
            }
        }
        
        public static string dnp_three_rtc {
            get {
                return ResourceManager.GetString("dnp_three_rtc", resourceCulture);
            }
        }
        
        public static string dnp_three_scale_dnp {
            get {
                return ResourceManager.GetString("dnp_three_scale_dnp", resourceCulture);
            }
        }
        
        public static string dnp_three_send_dnp_analogs {
            get {
                return ResourceManager.GetString("dnp_three_send_dnp_analogs", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI1 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI1", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI10 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI10", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI11 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI11", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI12 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI12", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI2 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI2", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI3 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI3", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI4 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI4", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI5 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI5", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI6 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI6", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI7 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI7", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI8 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI8", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_AI9 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_AI9", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_DI1 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_DI1", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_DI2 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_DI2", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_DI3 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_DI3", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_DI4 {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_DI4", resourceCulture);
            }
        }
        
        public static string dnp_three_status_input_array_NONE {
            get {
                return ResourceManager.GetString("dnp_three_status_input_array_NONE", resourceCulture);
            }
        }
        
        public static string dnp_three_status_type_array_0 {
            get {
                return ResourceManager.GetString("dnp_three_status_type_array_0", resourceCulture);
            }
        }
        
        public static string dnp_three_status_type_array_1 {
            get {
                return ResourceManager.GetString("dnp_three_status_type_array_1", resourceCulture);
            }
        }
        
        public static string dnp_three_unsolicited_responses {
            get {
                return ResourceManager.GetString("dnp_three_unsolicited_responses", resourceCulture);
            }
        }
        
        public static string dnp_three_zero_ge_data {
            get {
                return ResourceManager.GetString("dnp_three_zero_ge_data", resourceCulture);
            }
        }
        
        public static string dnpProf_baud {
            get {
                return ResourceManager.GetString("dnpProf_baud", resourceCulture);
            }
        }
        
        public static string dnpProf_hash {
            get {
                return ResourceManager.GetString("dnpProf_hash", resourceCulture);
            }
        }
        
        public static string dnpProf_saveerror {
            get {
                return ResourceManager.GetString("dnpProf_saveerror", resourceCulture);
            }
        }
        
        public static string dnpProf_userVer {
            get {
                return ResourceManager.GetString("dnpProf_userVer", resourceCulture);
            }
        }
        
        public static string do_one_fail {
            get {
                return ResourceManager.GetString("do_one_fail", resourceCulture);
            }
        }
        
        public static string do_one_off {
            get {
                return ResourceManager.GetString("do_one_off", resourceCulture);
            }
        }
        
        public static string do_one_on {
            get {
                return ResourceManager.GetString("do_one_on", resourceCulture);
            }
        }
        
        public static string do_one_pass {
            get {
                return ResourceManager.GetString("do_one_pass", resourceCulture);
            }
        }
        
        public static string do_three_fail {
            get {
                return ResourceManager.GetString("do_three_fail", resourceCulture);
            }
        }
        
        public static string do_three_off {
            get {
                return ResourceManager.GetString("do_three_off", resourceCulture);
            }
        }
    }
}
