using RelayAPINS;

namespace FieldPro.ViewModel
{
    // GetApiInfo(WHAT)
    public enum Info
    {
        Ver = RelayAPI.INFO_APIVER,
    }

    // GetUnits()
    public enum DefineUnits
    {
        UNITS_VALUE = RelayAPI.U_RELAY,
        UNITS_AMPS = RelayAPI.U_PROTECTOR,
        UNITS_PERCENT = RelayAPI.U_PERCENT,
    }

    // GetValue(WHAT)
    public enum DefineAddress
    {
        DA_DEV_DI2_EXIST = RelayAPI.VAL_HASLOGSWITHBOTHDI,
        DA_LOG_RECORDING_NUMS_SAMPLE_PER_CYCLE = RelayAPI.VAL_SAMPPERCYCLE,
    }

    // GetLog reason
    public enum LogReasons
    {
        LOG_REASON_TRIP = RelayAPI.REASON_TRIP,
        LOG_REASON_CLOSE = RelayAPI.REASON_CLOSE,
        LOG_REASON_AUXTRIG = RelayAPI.REASON_AUXTRIGGER,
    }

    // GetLog npStatus
    public enum NPStatus
    {
        NPSTAT_OPENSUCCESS = RelayAPI.LOG_NPSTAT_OPEN_SUCCESS,
        NPSTAT_CLOSESUCCESS = RelayAPI.LOG_NPSTAT_CLOSE_SUCCESS,
        NPSTAT_OPENFAIL = RelayAPI.LOG_NPSTAT_OPEN_FAIL,
        NPSTAT_CLOSEFAIL = RelayAPI.LOG_NPSTAT_CLOSE_FAIL,
    }

    // return codes; RTU_USER_CANCEL is what a progress callback returns to cancel
    public enum RelayReturnCode
    {
        RTU_NO_ERROR = RelayAPI.RESPONSE_OK,
        RLYCOM_SUCCESS = RelayAPI.RESPONSE_OK,
        RLYCOM_PORT_CLOSED = RelayAPI.ERR_PORTCLOSED,
        RTU_USER_CANCEL = 1,
        RTU_LIB_ERROR_SMALL = RelayAPI.ERR_UNKNOWN,
    }

    // FFT phase selection index
    public enum ePhase
    {
        iSP_Na = 0,
        iSP_Nb = 1,
        iSP_Nc = 2,
        iSP_Ia = 3,
        iSP_Ib = 4,
        iSP_Ic = 5,
    }

    /// <summary>
    /// Byte status returned by the RelayAPI calls; compares as an int.
    /// </summary>
    public struct APIStatus
    {
        private readonly byte _status;

        private APIStatus(byte status)
        {
            _status = status;
        }

        public static implicit operator APIStatus(byte status) => new APIStatus(status);

        public static implicit operator int(APIStatus s) => s._status;
    }
}
