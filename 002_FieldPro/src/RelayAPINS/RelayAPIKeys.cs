namespace RelayAPINS
{
    // GetValue/SetParm keys
    public enum CurAPIKey
    {
        KEY_TEST_MASK = RelayAPI.VALMASK,
        KEY_RELAY_SYSTEM_VERSION = RelayAPI.VAL_SWVERSION,
        KEY_IPCONFIG_MAC_LOW = RelayAPI.VAL_NET_MAC_LOW,
        KEY_IPCONFIG_MAC_HIGH = RelayAPI.VAL_NET_MAC_HIGH,
        KEY_IPCONFIG_ACTIVE_IP = RelayAPI.VAL_NET_IP,
        KEY_IPCONFIG_ACTIVE_SUBNET = RelayAPI.VAL_NET_SUBNET,
        KEY_IPCONFIG_ACTIVE_GATEWAY = RelayAPI.VAL_NET_GATEWAY,
        KEY_IPCONFIG_ACTIVE_DNS1 = RelayAPI.VAL_NET_DNS1,
        KEY_IPCONFIG_ACTIVE_DNS2 = RelayAPI.VAL_NET_DNS2,
        KEY_FASTTRIP_ACTIVE_INPUT = RelayAPI.PARM_CEIOC_ENABLE_INPUT,
        KEY_IOC_ENABLE_OUTPUT = RelayAPI.PARM_IOC_OUTPUT,
        KEY_CTR = RelayAPI.PARM_CTRATIO,
    }

    // GetUnits()
    public static class CurUnits
    {
        public const int UNITS_RELAY = RelayAPI.U_RELAY;
        public const int UNITS_NW = RelayAPI.U_PROTECTOR;
        public const int UNITS_PCT = RelayAPI.U_PERCENT;
    }

    // GetValue/SetParm keys
    public enum RelayAPIs
    {
        RTU_SUB_INCOM_MODE = RelayAPI.PARM_INCOM_MODE,
        INCOM_ADDR = RelayAPI.PARM_INCOM_ADDR,
        INCOM_ADDR_IDM = RelayAPI.PARM_INCOM_ADDR_IDM,
        INCOM_AUX2_USED = RelayAPI.PARM_INCOM_DIG_OPTS_AUX2_USED,
        INCOM_AUX2_ALARM = RelayAPI.PARM_INCOM_DIG_OPTS_AUX2_ALARM,
        INCOM_AUX2_NC = RelayAPI.PARM_INCOM_DIG_OPTS_AUX2_NC,
        INCOM_AUX3_USED = RelayAPI.PARM_INCOM_DIG_OPTS_AUX3_USED,
        INCOM_AUX3_ALARM = RelayAPI.PARM_INCOM_DIG_OPTS_AUX3_ALARM,
        INCOM_AUX3_NC = RelayAPI.PARM_INCOM_DIG_OPTS_AUX3_NC,
        INCOM_AUX4_USED = RelayAPI.PARM_INCOM_DIG_OPTS_AUX4_USED,
        INCOM_AUX4_ALARM = RelayAPI.PARM_INCOM_DIG_OPTS_AUX4_ALARM,
        INCOM_AUX4_NC = RelayAPI.PARM_INCOM_DIG_OPTS_AUX4_NC,
        INCOM_PF_CONV = RelayAPI.PARM_INCOM_DIG_OPTS_PF_CONV,
        DNP_THREE_NWP_STATUS_TYPE = RelayAPI.PARM_DNP_NWPSTATUSSENSE,
        DNP_THREE_QUERY_NETWORK_PROPERTY_FLAGS = RelayAPI.VAL_NULL,
    }

    // values of PARM_IOC_ENABLE_INPUT / PARM_CEIOC_ENABLE_INPUT
    public enum CurEnableInputValues
    {
        INPUT_NONE = RelayAPI.STATUS_NONE,
        INPUT_AI1 = RelayAPI.STATUS_ANA1,
        INPUT_AI2 = RelayAPI.STATUS_ANA2,
        INPUT_AI3 = RelayAPI.STATUS_ANA3,
        INPUT_AI4 = RelayAPI.STATUS_ANA4,
        INPUT_AI5 = RelayAPI.STATUS_ANA5,
        INPUT_AI6 = RelayAPI.STATUS_ANA6,
        INPUT_AI7 = RelayAPI.STATUS_ANA7,
        INPUT_AI8 = RelayAPI.STATUS_ANA8,
        INPUT_DI1 = RelayAPI.STATUS_DIG1,
        INPUT_DI2 = RelayAPI.STATUS_DIG2,
        INPUT_DI3 = RelayAPI.STATUS_DIG3,
        INPUT_DI4 = RelayAPI.STATUS_DIG4,
        INPUT_AI9 = RelayAPI.STATUS_ANA9,
        INPUT_AI10 = RelayAPI.STATUS_ANA10,
        INPUT_AI11 = RelayAPI.STATUS_ANA11,
        INPUT_AI12 = RelayAPI.STATUS_ANA12,
    }

    // values of PARM_IOC_OUTPUT
    public enum CurEnableOutputValues
    {
        OUTPUT_NONE = RelayAPI.DO_NONE,
        OUTPUT_DO1 = RelayAPI.DO1,
        OUTPUT_DO2 = RelayAPI.DO2,
        OUTPUT_DO3 = RelayAPI.DO3,
    }

    // values of PARM_INCOM_MODE
    public enum IncomModes
    {
        IncomOff = 0,
        IncomSlave = 1,
        IncomMaster = 2,
    }

    // values of PARM_DNP_NWPSTATUSSENSE
    public enum RTU_SUB_INCOM_WP_STATUS_MODES
    {
        RTU_SUB_INCOM_WP_NOT_USED = 0,
        RTU_SUB_INCOM_WP_SETT_AVAILABLE = 1,
    }
}
