/*
 * Downloads up to eight event logs from a relay, turns each log's raw voltage, current and
 * differential-voltage samples into chart points, and lets the user plot or save one log at a
 * time. ReadWaves opens the port, broadcasts that the relay is in use and awaits DoReadWaves.
 * DoReadWaves runs the transfer on a worker task, fills the per-slot collections and the reason,
 * status and time arrays, then sets the label and availability of each of the eight log buttons.
 * SelectLog copies one slot into the inherited chart properties, and the LogSelected_n setters
 * call it so that only one button stays pressed. SaveAllWaveforms passes every downloaded slot
 * through SelectLog and the inherited save routines, and the field logNum is shared by all of
 * these steps.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.ObjectModel;
using System.IO;
using WelviRen;
using FieldPro.Interfaces;
using FieldPro.Misc;
using Microsoft.Win32;
using RelayAPINS;
using System.Threading.Tasks;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Fills the chart, status and save members it inherits from WaveformsLogsCommonViewModel with
    /// data from relay event logs, one log slot at a time.
    /// </summary>
    public class EventLogsViewModel : WaveformsLogsCommonViewModel
    {

        /// <summary>
        /// Holds the progress delegate given to RelayAPI.SetProgressCallback while logs download,
        /// and is set back to null once the download loop ends. Because it is static, every
        /// instance shares it.
        /// </summary>
        static RelayAPI.fpRelayAPI_ProgressUpdate progUpdateHandle = null;

        /// <summary>
        /// Saves every downloaded log to its own file. It can run only when CheckHasWaveformData
        /// allows, and it is re-queried whenever a RelayInUseMessage arrives.
        /// </summary>
        public RelayCommand SaveAllWavesCommand { get; private set; }


        // Waveform readings
        private readonly ObservableCollection<DataPoint>[] _VN1 = new ObservableCollection<DataPoint>[8];
        /// <summary>
        /// Each of these arrays has one slot per log, indexed by log number minus one, so log 3
        /// lives in slot 2. A slot stays null until a download reads that log, and SelectLog hands
        /// the slot's collection to the chart properties.
        /// </summary>
        private readonly ObservableCollection<DataPoint>[] _VN2 = new ObservableCollection<DataPoint>[8];
        private readonly ObservableCollection<DataPoint>[] _VN3 = new ObservableCollection<DataPoint>[8];
        /// <summary>
        /// Differential-voltage traces, stored as raw values divided by 100.
        /// </summary>
        private readonly ObservableCollection<DataPoint>[] _VD1 = new ObservableCollection<DataPoint>[8];
        private readonly ObservableCollection<DataPoint>[] _VD2 = new ObservableCollection<DataPoint>[8];
        private readonly ObservableCollection<DataPoint>[] _VD3 = new ObservableCollection<DataPoint>[8];
        /// <summary>
        /// Current traces, whose divisor depends on the units the relay reports.
        /// </summary>
        private readonly ObservableCollection<DataPoint>[] _VI1 = new ObservableCollection<DataPoint>[8];
        private readonly ObservableCollection<DataPoint>[] _VI2 = new ObservableCollection<DataPoint>[8];
        private readonly ObservableCollection<DataPoint>[] _VI3 = new ObservableCollection<DataPoint>[8];
        /// <summary>
        /// Reason, status and Unix-seconds time of each log slot. GetLog fills them, and
        /// GenLogLabel and SelectLog read them. Slots past the last log read keep their earlier
        /// values.
        /// </summary>
        private readonly ushort[] reasons = new ushort[8];
        private readonly ushort[] npStatuses = new ushort[8];
        private readonly uint[] logTimes = new uint[8];

        /// <summary>
        /// Ties the read command to CheckRelayNotInUse and the save-all command to
        /// CheckHasWaveformData, and wraps both actions with EventLogger.LogAction.
        /// </summary>
        public EventLogsViewModel(IDialogService dialogService) : base(dialogService)
        {
            ReadWavesCommand = new RelayCommand(EventLogger.LogAction(ReadWaves),
                                               CheckRelayNotInUse, true);
            SaveAllWavesCommand = new RelayCommand(EventLogger.LogAction(SaveAllWaveforms), CheckHasWaveformData, true);

            // A RelayInUseMessage is sent at the start and end of every read, and re-querying
            // CanExecute on the UI thread keeps the save-all button in step with the relay state.
            Messenger.Default.Register<RelayInUseMessage>(this, (message) => DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                SaveAllWavesCommand.RaiseCanExecuteChanged();
            }), false);

            // All nine traces start visible.
            ShowVN1 = true;
            ShowVN2 = true;
            ShowVN3 = true;
            ShowVD1 = true;
            ShowVD2 = true;
            ShowVD3 = true;
            ShowI1 = true;
            ShowI2 = true;
            ShowI3 = true;
        }

        //**********  Log selection buttons *************
        // needs access to buttons' toggle property, stored as a boolean in the vm
        // the label of each button will be set from an array of strings in the vm
        // XAML will describe 8 buttons with bindings to 8 string and 8 boolean values

        private string _logLabel_1;
        private string _logLabel_2;
        private string _logLabel_3;
        private string _logLabel_4;
        private string _logLabel_5;
        private string _logLabel_6;
        private string _logLabel_7;
        private string _logLabel_8;
        /// <summary>
        /// Count of logs from the latest download that found at least one log, and zero before any
        /// such download. SelectLog and SaveAllWaveforms use it as the upper bound for log numbers.
        /// </summary>
        private int numLogs = 0;
        /// <summary>
        /// During a download this is the zero-based index of the log being read, which the progress
        /// callback reads. Otherwise it is the one-based number of the log SelectLog last showed.
        /// </summary>
        private int logNum = 0;
        /// <summary>
        /// Set from the relay's second-DI flag during a download. When true, every log shows both
        /// current and differential traces whatever its reason. It keeps its previous value if the
        /// flag cannot be read.
        /// </summary>
        private bool hasBothDI = false;

        /// <summary>
        /// Each label property raises change notification through Set only when the text differs.
        /// </summary>
        public string LogLabel_1
        {
            get
            {
                return _logLabel_1;
            }

            set
            {
                Set(() => LogLabel_1, ref _logLabel_1, value);
            }
        }
        public string LogLabel_2
        {
            get
            {
                return _logLabel_2;
            }

            set
            {
                Set(() => LogLabel_2, ref _logLabel_2, value);
            }
        }
        public string LogLabel_3
        {
            get
            {
                return _logLabel_3;
            }

            set
            {
                Set(() => LogLabel_3, ref _logLabel_3, value);
            }
        }
        public string LogLabel_4
        {
            get
            {
                return _logLabel_4;
            }

            set
            {
                Set(() => LogLabel_4, ref _logLabel_4, value);
            }
        }
        public string LogLabel_5
        {
            get
            {
                return _logLabel_5;
            }

            set
            {
                Set(() => LogLabel_5, ref _logLabel_5, value);
            }
        }
        public string LogLabel_6
        {
            get
            {
                return _logLabel_6;
            }

            set
            {
                Set(() => LogLabel_6, ref _logLabel_6, value);
            }
        }
        public string LogLabel_7
        {
            get
            {
                return _logLabel_7;
            }

            set
            {
                Set(() => LogLabel_7, ref _logLabel_7, value);
            }
        }
        public string LogLabel_8
        {
            get
            {
                return _logLabel_8;
            }

            set
            {
                Set(() => LogLabel_8, ref _logLabel_8, value);
            }
        }
        /// <summary>
        /// Loads one log slot, numbered from 1, into the inherited chart properties and decides
        /// which trace groups apply, ignoring numbers above numLogs. With UpdateUI true it also
        /// presses only that log's button, sets the current-axis title, resets SelectedCycle to 0
        /// and redraws. With UpdateUI false only the data properties and the GotCurrent and GotDiff
        /// flags change. When a LogSelected_n flag goes from false to true, its setter calls back
        /// into SelectLog, so a fresh selection runs this method twice, nested, with the same
        /// result.
        /// </summary>
        private void SelectLog(int log, bool UpdateUI = true)
        {
            if (log > numLogs)
                return;
            if (UpdateUI)
            {
                // Stored first because SaveAllWaveforms reads it to restore the log it started
                // from.
                logNum = log;

                // slect one log at a time only
                switch (log)
                {
                    // Setting the chosen flag to true re-enters SelectLog through its setter only
                    // if the flag was false. Setting the others to false never re-enters, because
                    // the setters act only on true.
                    case 1:
                        LogSelected_1 = true;
                        LogSelected_2 = false;
                        LogSelected_3 = false;
                        LogSelected_4 = false;
                        LogSelected_5 = false;
                        LogSelected_6 = false;
                        LogSelected_7 = false;
                        LogSelected_8 = false;
                        break;
                    case 2:
                        LogSelected_1 = false;
                        LogSelected_2 = true;
                        LogSelected_3 = false;
                        LogSelected_4 = false;
                        LogSelected_5 = false;
                        LogSelected_6 = false;
                        LogSelected_7 = false;
                        LogSelected_8 = false;
                        break;
                    case 3:
                        LogSelected_1 = false;
                        LogSelected_2 = false;
                        LogSelected_3 = true;
                        LogSelected_4 = false;
                        LogSelected_5 = false;
                        LogSelected_6 = false;
                        LogSelected_7 = false;
                        LogSelected_8 = false;
                        break;
                    case 4:
                        LogSelected_1 = false;
                        LogSelected_2 = false;
                        LogSelected_3 = false;
                        LogSelected_4 = true;
                        LogSelected_5 = false;
                        LogSelected_6 = false;
                        LogSelected_7 = false;
                        LogSelected_8 = false;
                        break;
                    case 5:
                        LogSelected_1 = false;
                        LogSelected_2 = false;
                        LogSelected_3 = false;
                        LogSelected_4 = false;
                        LogSelected_5 = true;
                        LogSelected_6 = false;
                        LogSelected_7 = false;
                        LogSelected_8 = false;
                        break;
                    case 6:
                        LogSelected_1 = false;
                        LogSelected_2 = false;
                        LogSelected_3 = false;
                        LogSelected_4 = false;
                        LogSelected_5 = false;
                        LogSelected_6 = true;
                        LogSelected_7 = false;
                        LogSelected_8 = false;
                        break;
                    case 7:
                        LogSelected_1 = false;
                        LogSelected_2 = false;
                        LogSelected_3 = false;
                        LogSelected_4 = false;
                        LogSelected_5 = false;
                        LogSelected_6 = false;
                        LogSelected_7 = true;
                        LogSelected_8 = false;
                        break;
                    case 8:
                        LogSelected_1 = false;
                        LogSelected_2 = false;
                        LogSelected_3 = false;
                        LogSelected_4 = false;
                        LogSelected_5 = false;
                        LogSelected_6 = false;
                        LogSelected_7 = false;
                        LogSelected_8 = true;
                        break;
                }
            }

            // Three cases choose the traces. With both DIs present, any log gets current and
            // differential traces. A trip or auxiliary-trigger reason gets current only, and any
            // other reason gets differential only.
            if (hasBothDI)
            {
                // all features enabled for both DIs
                GotCurrent = true;
                GotDiff = true;
                if (UpdateUI)
                {
                    // The axis title follows the units the relay reports, and any other units
                    // value keeps the previous title.
                    switch (RelayAPI.GetUnits())
                    {
                        case (int)DefineUnits.UNITS_VALUE:
                            IAxisTitle = rm.GetString("waves_chart_axis_current_relay");
                            break;
                        case (int)DefineUnits.UNITS_AMPS:
                            IAxisTitle = rm.GetString("waves_chart_axis_current_nwp");
                            break;
                        case (int)DefineUnits.UNITS_PERCENT:
                            IAxisTitle = rm.GetString("waves_chart_axis_current_pct");
                            break;
                    }
                }
            }
            else if (reasons[log - 1] == (int)LogReasons.LOG_REASON_TRIP ||
                     reasons[log - 1] == (int)LogReasons.LOG_REASON_AUXTRIG)
            {
                // for trip or aux trigger logs, relay is fixed to current only
                GotCurrent = true;
                GotDiff = false;
                if (UpdateUI)
                {
                    switch (RelayAPI.GetUnits())
                    {
                        case (int)DefineUnits.UNITS_VALUE:
                            IAxisTitle = rm.GetString("waves_chart_axis_current_relay");
                            break;
                        case (int)DefineUnits.UNITS_AMPS:
                            IAxisTitle = rm.GetString("waves_chart_axis_current_nwp");
                            break;
                        case (int)DefineUnits.UNITS_PERCENT:
                            IAxisTitle = rm.GetString("waves_chart_axis_current_pct");
                            break;
                    }
                }
            }
            else
            {
                // For recloser close logs, relay is set to only show differential voltage
                GotCurrent = false;
                // IAxisTitle is left as it was because this case plots no current trace.
                GotDiff = true;
            }
            // Log times are stored as Unix seconds, so they are turned back into a DateTimeOffset
            // at UTC for the shared capture time.
            captureTime = DateTimeOffset.FromUnixTimeSeconds(logTimes[log - 1]);
            logReason = reasons[log - 1];
            npStatus = npStatuses[log - 1];

            // Voltage traces are assigned for every kind of log.
            VN1_allData = _VN1[log - 1];
            VN2_allData = _VN2[log - 1];
            VN3_allData = _VN3[log - 1];

            // only process the trace if it is valid for this log event
            if (GotCurrent)
            {
                I1_allData = _VI1[log - 1];
                I2_allData = _VI2[log - 1];
                I3_allData = _VI3[log - 1];
            }
            else
            {
                // Cleared to null so that a trace from a previously shown log does not stay on
                // screen with this one.
                I1_allData = null;
                I2_allData = null;
                I3_allData = null;
            }

            // only process the trace if it is valid for this log event
            if (GotDiff)
            {
                VD1_allData = _VD1[log - 1];
                VD2_allData = _VD2[log - 1];
                VD3_allData = _VD3[log - 1];
            }
            else
            {
                VD1_allData = null;
                VD2_allData = null;
                VD3_allData = null;
            }

            if (UpdateUI)
            { 
                // The cycle selector goes back to the first of the NumCycles cycles before the
                // redraw.
                SelectedCycle = 0;
                RefreshWaveforms();
            }
        }

        private bool _logSelected_1;
        private bool _logSelected_2;
        private bool _logSelected_3;
        private bool _logSelected_4;
        private bool _logSelected_5;
        private bool _logSelected_6;
        private bool _logSelected_7;
        private bool _logSelected_8;

        /// <summary>
        /// Each LogSelected_n setter acts only when Set reports a change and the new value is true.
        /// Unchecking a button therefore does nothing, and SelectLog clearing the other flags does
        /// not recurse.
        /// </summary>
        public bool LogSelected_1
        {
            get
            {
                return _logSelected_1;
            }

            set
            {
                if (Set(() => LogSelected_1, ref _logSelected_1, value))
                {
                    if (value)
                    {
                        SelectLog(1);
                    }
                }
            }
        }
        public bool LogSelected_2
        {
            get
            {
                return _logSelected_2;
            }

            set
            {
                if (Set(() => LogSelected_2, ref _logSelected_2, value))
                {
                    if (value)
                    {
                        SelectLog(2);
                    }
                }
            }
        }
        public bool LogSelected_3
        {
            get
            {
                return _logSelected_3;
            }

            set
            {
                if (Set(() => LogSelected_3, ref _logSelected_3, value))
                {
                    if (value)
                    {
                        SelectLog(3);
                    }
                }
            }
        }
        public bool LogSelected_4
        {
            get
            {
                return _logSelected_4;
            }

            set
            {
                if (Set(() => LogSelected_4, ref _logSelected_4, value))
                {
                    if (value)
                    {
                        SelectLog(4);
                    }
                }
            }
        }
        public bool LogSelected_5
        {
            get
            {
                return _logSelected_5;
            }

            set
            {
                if (Set(() => LogSelected_5, ref _logSelected_5, value))
                {
                    if (value)
                    {
                        SelectLog(5);
                    }
                }
            }
        }
        public bool LogSelected_6
        {
            get
            {
                return _logSelected_6;
            }

            set
            {
                if (Set(() => LogSelected_6, ref _logSelected_6, value))
                {
                    if (value)
                    {
                        SelectLog(6);
                    }
                }
            }
        }
        public bool LogSelected_7
        {
            get
            {
                return _logSelected_7;
            }

            set
            {
                if (Set(() => LogSelected_7, ref _logSelected_7, value))
                {
                    if (value)
                    {
                        SelectLog(7);
                    }
                }
            }
        }
        public bool LogSelected_8
        {
            get
            {
                return _logSelected_8;
            }

            set
            {
                if (Set(() => LogSelected_8, ref _logSelected_8, value))
                {
                    if (value)
                    {
                        SelectLog(8);
                    }
                }
            }

        }

        //**************** end log select buttons ************
        // gray out buttons for logs which don't exist

        private bool _logAvailable_1;
        private bool _logAvailable_2;
        private bool _logAvailable_3;
        private bool _logAvailable_4;
        private bool _logAvailable_5;
        private bool _logAvailable_6;
        private bool _logAvailable_7;
        private bool _logAvailable_8;

        /// <summary>
        /// Set after each download from IsLogAvailable, one flag per button.
        /// </summary>
        public bool LogAvailable_1
        {
            get
            {
                return _logAvailable_1;
            }

            set
            {
                Set(() => LogAvailable_1, ref _logAvailable_1, value);
            }
        }
        public bool LogAvailable_2
        {
            get
            {
                return _logAvailable_2;
            }

            set
            {
                Set(() => LogAvailable_2, ref _logAvailable_2, value);
            }
        }
        public bool LogAvailable_3
        {
            get
            {
                return _logAvailable_3;
            }

            set
            {
                Set(() => LogAvailable_3, ref _logAvailable_3, value);
            }
        }
        public bool LogAvailable_4
        {
            get
            {
                return _logAvailable_4;
            }

            set
            {
                Set(() => LogAvailable_4, ref _logAvailable_4, value);
            }
        }
        public bool LogAvailable_5
        {
            get
            {
                return _logAvailable_5;
            }

            set
            {
                Set(() => LogAvailable_5, ref _logAvailable_5, value);
            }
        }
        public bool LogAvailable_6
        {
            get
            {
                return _logAvailable_6;
            }

            set
            {
                Set(() => LogAvailable_6, ref _logAvailable_6, value);
            }
        }
        public bool LogAvailable_7
        {
            get
            {
                return _logAvailable_7;
            }

            set
            {
                Set(() => LogAvailable_7, ref _logAvailable_7, value);
            }
        }
        public bool LogAvailable_8
        {
            get
            {
                return _logAvailable_8;
            }

            set
            {
                Set(() => LogAvailable_8, ref _logAvailable_8, value);
            }

        }

        /// <summary>
        /// Entry point of the read command. The outer finally closes the port and broadcasts that
        /// the relay is free on every path, including the early return after a failed OpenPort and
        /// any exception caught inside.
        /// </summary>
        protected override async void ReadWaves()
        {
            try
            {
                string strMsg;
                try
                {
                    // Clears any earlier cancel request so the progress callback starts out
                    // reporting no error.
                    _cancel = false;
                    // check comms
                    if(!RelayAPI.ePort.OpenPort(Properties.Settings.Default.Port,out strMsg))
                    {
                        _dialogService.ShowMessageBox(strMsg, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                        CommError(strMsg);
                        return;
                    }

                    // Sent before the download. This class's handler re-queries
                    // SaveAllWavesCommand, and the matching false message goes out in the finally
                    // block.
                    Messenger.Default.Send(new RelayInUseMessage(true));
                    await DoReadWaves(rm.GetString("readerror_title"), rm.GetString("readerror"));
                    // These inherited commands are re-queried after the await because DoReadWaves
                    // reset _hasWaveformData and may have set it again.
                    SaveWavesCommand.RaiseCanExecuteChanged();
                    SaveJPGCommand.RaiseCanExecuteChanged();
                    PrintCommand.RaiseCanExecuteChanged();
                }
                catch (Exception e)
                {
                    // Exceptions from OpenPort or the awaited download are logged, shown and
                    // passed to CommError, and the finally block still runs afterwards.
                    strMsg = rm.GetString("readerror") + ": " + e.Message;
                    EventLogger.Write(e, strMsg);
                    _dialogService.ShowMessageBox(strMsg, rm.GetString("readerror_title"), MessageButtonStyle.OK, MessageType.Error);
                    CommError(strMsg);
                }

            }finally
            {
                // The port is closed even after a failed open, and the false message lets the
                // save-all command re-query.
                RelayAPI.ClosePort();
                Messenger.Default.Send(new RelayInUseMessage(false));
            }
        }

        /// <summary>
        /// Runs the whole download on a thread-pool task and returns a RelayReturnCode value. It
        /// returns RTU_NO_ERROR on success or when the relay has no logs, and the failing call's
        /// code on a relay error. It returns RLYCOM_SUCCESS after a user cancel, RLYCOM_PORT_CLOSED
        /// if the port is not connected, and RTU_LIB_ERROR_SMALL on any exception. Each error path
        /// shows its own message box.
        /// </summary>
        async private Task<int> DoReadWaves(string errorTitle, string errorPrefix)
        {
            return await Task.Run(() =>
            {
                // Reset first. It becomes LogData only at the end of a read in which every
                // requested log arrived.
                _hasWaveformData = WaveFormType.NoData;

                string strMsg = "";
                try
                {
                    int result = 0;
                    // check comms
                    if (!RelayAPI.IsPortConnected)
                    {
                        // Shouldn't happen as we check before calling this function
                        strMsg = errorPrefix + ": " + rm.GetString("portclosed");
                        _dialogService.ShowMessageBox(strMsg, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        return (int)RelayReturnCode.RLYCOM_PORT_CLOSED;
                    }

                    StatusMessage = rm.GetString("reading");

                    // has both If DI?  Not every device can perform both single and two DI methods
                    if (RelayAPI.GetValue((int) DefineAddress.DA_DEV_DI2_EXIST, out int di2Exists) == (int)RelayReturnCode.RTU_NO_ERROR)
                    {
                        // Any nonzero value means a second DI exists. If GetValue fails, hasBothDI
                        // keeps the value from the previous read.
                        hasBothDI = di2Exists != 0;
                    }

                    if (RelayAPI.GetValue((int)DefineAddress.DA_LOG_RECORDING_NUMS_SAMPLE_PER_CYCLE,
                                            out sampPerCycle) != (int)RelayReturnCode.RTU_NO_ERROR)
                    {
                        // To not crash the 3rd Party Software when this value is zero
                        // 120 is the value used historically for this address
                        sampPerCycle = 120;
                    }

                    // Each read fixes the view at 16 cycles and shows the cycle selector.
                    ShowCycleSelector = true;
                    NumCycles = 16;

                    // Set up local buffers to hold the data
                    ushort numWantedSamples = (ushort)(NumCycles * sampPerCycle);

                    // numWantedSamples is NumCycles times sampPerCycle, which is 16 × 120 = 1920
                    // with the fallback value. The cast to ushort means the product must stay
                    // below 65536, so sampPerCycle can be at most 4095. The nine buffers are
                    // allocated once at that size and reused for every log.
                    int[] volts1 = new int[numWantedSamples];
                    int[] volts2 = new int[numWantedSamples];
                    int[] volts3 = new int[numWantedSamples];

                    int[] amps1 = new int[numWantedSamples];
                    int[] amps2 = new int[numWantedSamples];
                    int[] amps3 = new int[numWantedSamples];

                    int[] diffVolts1 = new int[numWantedSamples];
                    int[] diffVolts2 = new int[numWantedSamples];
                    int[] diffVolts3 = new int[numWantedSamples];

                    // captureTime is set to now here, and SelectLog later overwrites it with the
                    // selected log's recorded time.
                    captureTime = DateTime.Now;
                    short numLogs1;
                    // GetLogCnt also writes a time into slot 0, which the first GetLog call then
                    // overwrites.
                    if ((result = RelayAPI.GetLogCnt(out numLogs1, out logTimes[0])) != (int)RelayReturnCode.RTU_NO_ERROR)
                    {
                        strMsg = errorPrefix + ": " + rm.GetString("unknownerror");
                        _dialogService.ShowMessageBox(strMsg, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        CommError(strMsg);
                        return result;
                    }

                    // Shows the count before any log is transferred.
                    StatusMessage = numLogs1.ToString() + " " + rm.GetString("logs_on_relay");

                    if (numLogs1 == 0)
                    {
                        // With no logs the method returns success before numLogs, labels or
                        // availability flags are touched. They keep whatever an earlier read left,
                        // and _hasWaveformData stays NoData.
                        return (int)RelayReturnCode.RTU_NO_ERROR;
                    }

                    // numLogs is updated only here, after a nonzero count. The arrays hold eight
                    // slots, so counts up to eight fit.
                    numLogs = numLogs1;
                    // Example: with 4 logs, reading the third (logNum 2) at prog 60 gives 60/4 +
                    // 25 × 2 = 15 + 50 = 65 percent. Returning RTU_USER_CANCEL once _cancel is set
                    // is how a cancel reaches the transfer. The GetLog result that follows is then
                    // reported as a cancel further down.
                    progUpdateHandle =     (ushort prog) =>
                    {
                        // combine progress of log download with total progress
                        // (numlogs - log#)/numlogs gives a countdown of log number
                        // prog gives the download of one log between 1-100%
                        Progress = (int)Math.Round(prog/numLogs +
                            100d/numLogs  * logNum);
                        return (short)(_cancel ? RelayReturnCode.RTU_USER_CANCEL : RelayReturnCode.RTU_NO_ERROR);
                    };

                    // The loop counter is the logNum field, so the progress callback can see which
                    // log is in progress. The callback is registered before each GetLog call and
                    // cleared after the loop.
                    for (logNum = 0; logNum < numLogs; logNum++)
                    {
                        RelayAPI.SetProgressCallback(progUpdateHandle, null);
                        // The message gets the one-based log number and the total count.
                        StatusMessage = string.Format(rm.GetString("downloading_log_xofy"), logNum + 1, numLogs);

                        // For each log, get the waveform.
                        // The resultant arrays have element [0] corresponding to totalLogs
                        result = RelayAPI.GetLog(ref numWantedSamples, out reasons[logNum],
                           out npStatuses[logNum], out logTimes[logNum],
                           volts1, volts2, volts3,
                           amps1, amps2, amps3,
                           diffVolts1, diffVolts2, diffVolts3);

                        // A log that fails to read ends the download, and its result is reported
                        // below.
                        if (result == (int)RelayReturnCode.RTU_NO_ERROR)
                        {
                            // convert the ints to doubles for display
                            _VN1[logNum] = new ObservableCollection<DataPoint>();
                            // Each slot gets new collections here, so data from an earlier
                            // download is replaced only for logs that read successfully this time.
                            _VN2[logNum] = new ObservableCollection<DataPoint>();
                            _VN3[logNum] = new ObservableCollection<DataPoint>();
                            _VI1[logNum] = new ObservableCollection<DataPoint>();
                            _VI2[logNum] = new ObservableCollection<DataPoint>();
                            _VI3[logNum] = new ObservableCollection<DataPoint>();
                            _VD1[logNum] = new ObservableCollection<DataPoint>();
                            _VD2[logNum] = new ObservableCollection<DataPoint>();
                            _VD3[logNum] = new ObservableCollection<DataPoint>();

                            // The loop covers the full buffer length fixed at allocation, and the
                            // sample index becomes the X value of each point.
                            for (int i = 0; i < volts1.Length; i++)
                            {
                                // Voltage samples are divided by 10, so a raw 1234 plots as 123.4.
                                _VN1[logNum].Add(new DataPoint(i, volts1[i] / 10.0));
                                _VN2[logNum].Add(new DataPoint(i, volts2[i] / 10.0));
                                _VN3[logNum].Add(new DataPoint(i, volts3[i] / 10.0));

                                // GetUnits is queried for every sample. By units the divisor is
                                // 10, 10000 or 1000, so a raw 12345 plots as 1234.5, 1.2345 or
                                // 12.345. Any other units value adds no current points and leaves
                                // these collections empty.
                                switch (RelayAPI.GetUnits())
                                {
                                    case (int)DefineUnits.UNITS_VALUE:
                                        _VI1[logNum].Add(new DataPoint(i, amps1[i] / 10.0));
                                        _VI2[logNum].Add(new DataPoint(i, amps2[i] / 10.0));
                                        _VI3[logNum].Add(new DataPoint(i, amps3[i] / 10.0));
                                        break;
                                    case (int)DefineUnits.UNITS_AMPS:
                                        _VI1[logNum].Add(new DataPoint(i, amps1[i] / 10000.0));
                                        _VI2[logNum].Add(new DataPoint(i, amps2[i] / 10000.0));
                                        _VI3[logNum].Add(new DataPoint(i, amps3[i] / 10000.0));
                                        break;
                                    case (int)DefineUnits.UNITS_PERCENT:
                                        _VI1[logNum].Add(new DataPoint(i, amps1[i] / 1000.0));
                                        _VI2[logNum].Add(new DataPoint(i, amps2[i] / 1000.0));
                                        _VI3[logNum].Add(new DataPoint(i, amps3[i] / 1000.0));
                                        break;
                                }

                                // Differential voltage is divided by 100, so a raw 250 plots as
                                // 2.5.
                                _VD1[logNum].Add(new DataPoint(i, diffVolts1[i] / 100.0));
                                _VD2[logNum].Add(new DataPoint(i, diffVolts2[i] / 100.0));
                                _VD3[logNum].Add(new DataPoint(i, diffVolts3[i] / 100.0));
                            }
                        }
                        else break;
                    }

                    // clear progress updates
                    RelayAPI.SetProgressCallback(null, null);
                    // The delegate is released only after the relay API has been told to drop it.
                    progUpdateHandle = null;

                    // turn off UI for logs that were read from RELAY
                    LogAvailable_1 = IsLogAvailable(1, numLogs);
                    LogLabel_1 = GenLogLabel(reasons[0], npStatuses[0], logTimes[0]);

                    LogAvailable_2 = IsLogAvailable(2, numLogs);
                    LogLabel_2 = GenLogLabel(reasons[1], npStatuses[1], logTimes[1]);

                    LogAvailable_3 = IsLogAvailable(3, numLogs);
                    LogLabel_3 = GenLogLabel(reasons[2], npStatuses[2], logTimes[2]);

                    LogAvailable_4 = IsLogAvailable(4, numLogs);
                    LogLabel_4 = GenLogLabel(reasons[3], npStatuses[3], logTimes[3]);

                    LogAvailable_5 = IsLogAvailable(5, numLogs);
                    LogLabel_5 = GenLogLabel(reasons[4], npStatuses[4], logTimes[4]);


                    LogAvailable_6 = IsLogAvailable(6, numLogs);
                    LogLabel_6 = GenLogLabel(reasons[5], npStatuses[5], logTimes[5]);

                    LogAvailable_7 = IsLogAvailable(7, numLogs);
                    LogLabel_7 = GenLogLabel(reasons[6], npStatuses[6], logTimes[6]);

                    LogAvailable_8 = IsLogAvailable(8, numLogs);
                    LogLabel_8 = GenLogLabel(reasons[7], npStatuses[7], logTimes[7]);


                    // result holds the status of the last GetLog call made. Labels are generated
                    // for all eight slots before it is checked, so slots beyond numLogs show
                    // whatever reason, status and time they held before.
                    if (result != (int)RelayReturnCode.RTU_NO_ERROR)
                    {
                        // A cancel shows its message and returns success. The labels and
                        // availability set above stay, but SelectLog is not called and
                        // _hasWaveformData stays NoData.
                        if (_cancel)
                        {
                            strMsg = rm.GetString("toast_canceled_read");
                            StatusMessage = strMsg;
                            _dialogService.ShowMessageBox(strMsg, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            return (int)RelayReturnCode.RLYCOM_SUCCESS;
                        }
                        else
                        {
                            // Any other failure returns the failing code. Logs read before it stay
                            // in their slots and on their buttons.
                            strMsg = errorPrefix + ": " + rm.GetString("unknownerror");
                            _dialogService.ShowMessageBox(strMsg, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            CommError(strMsg);
                            return result;
                        }
                    }

                    if (numLogs > 0)
                    {
                        StatusMessage = rm.GetString("toast_read");
                        // select log 1 which will initialize the plot canvas
                        // could pick first available log but log 1 is always available if there is a waveform
                        // SelectLog also reloads log 1 when it is already selected from an earlier read.
                        SelectLog(1);
                        // Set after SelectLog(1) so the waveform-data flag turns on only once log
                        // 1 is loaded into the chart properties.
                        _hasWaveformData = WaveFormType.LogData;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the relay calls or the data conversion are reported and
                    // mapped to RTU_LIB_ERROR_SMALL.
                    strMsg = errorPrefix + ": " + e.Message;
                    EventLogger.Write(e, strMsg);
                    _dialogService.ShowMessageBox(strMsg, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                    CommError(strMsg);
                    return (int)RelayReturnCode.RTU_LIB_ERROR_SMALL;
                }
                return (int)RelayReturnCode.RTU_NO_ERROR;
            });
        }

        /// <summary>
        /// A slot is available when its one-based number does not exceed the count. With numLogs 3,
        /// slots 1 to 3 are true and 4 to 8 false, and a count of zero or less disables all of
        /// them.
        /// </summary>
        private bool IsLogAvailable(int logNum, int numLogs)
        {
            return logNum <= numLogs;
        }

        /// <summary>
        /// Builds a button label from the reason text, an optional status suffix, a newline and the
        /// timestamp. A time of 0 shows the not-available string. Otherwise the Unix seconds are
        /// formatted at offset zero as a date and a time on two lines, followed by UTC.
        /// </summary>
        private string GenLogLabel(ushort reason, ushort npStatus, uint logTime)
        {
            string strTimeStamp;
            string strReason;

            if (logTime == 0)
            {
                strTimeStamp = rm.GetString("timestamp_na");
            }
            else
            {
                // Convert epoch data from device to UTC date/time for display
                strTimeStamp = DateTimeOffset.FromUnixTimeSeconds(logTime).ToString("MM/dd/yyyy\nHH:mm:ss") + " UTC";
            }

            // add NPStatus to the reason if not ZERO
            strReason = ReasonToLabel(reason);
            // A zero status adds nothing. An unknown nonzero status still adds the separator,
            // followed by an empty string.
            if (npStatus != 0)
                strReason += " - " + NPStatusToLabel(npStatus);

            return strReason + "\n" + strTimeStamp;
        }

        /// <summary>
        /// Maps a log reason code to its localized text, and unknown codes give an empty string.
        /// Being static, it can be called without an instance.
        /// </summary>
        public static string ReasonToLabel(int reason)
        {

            switch (reason)
            {
                case (int)LogReasons.LOG_REASON_CLOSE:
                    return rm.GetString("reason_close");
                case (int)LogReasons.LOG_REASON_TRIP:
                    return rm.GetString("reason_trip");
                case (int)LogReasons.LOG_REASON_AUXTRIG:
                    return rm.GetString("reason_auxtrigger");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps a status code to its localized text the same way, with unknown codes giving an
        /// empty string.
        /// </summary>
        public static string NPStatusToLabel(int npStatus)
        {

            switch (npStatus)
            {
                case (int)NPStatus.NPSTAT_OPENSUCCESS:
                    return rm.GetString("npstat_open_success");
                case (int)NPStatus.NPSTAT_CLOSESUCCESS:
                    return rm.GetString("npstat_close_success");
                case (int)NPStatus.NPSTAT_OPENFAIL:
                    return rm.GetString("npstat_open_fail");
                case (int)NPStatus.NPSTAT_CLOSEFAIL:
                    return rm.GetString("npstat_close_fail");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Writes one file per downloaded log into the folder the user picks. The chosen file
        /// supplies only the folder and the extension, and each log's file is named by
        /// GetDefaultFileName with its one-based number. Each log is loaded through SelectLog so
        /// the inherited save routines see its data, then the log that was showing is restored.
        /// </summary>
        private void SaveAllWaveforms()
        {
            // Nothing to save until a read has found logs.
            if (numLogs == 0)
                return;

            SaveFileDialog sfd = new SaveFileDialog
            {
                FileName = GetDefaultFileName(-1),
                Filter = @"(Comma Separated Value)|*.csv|(COMTRADE)|*.cfg"
            };

            // ShowDialog returns a nullable bool, so only an explicit true continues, while
            // cancelling or closing gives false.
            var showDialog = sfd.ShowDialog();
            if (showDialog == true)
            {
                string ext = Path.GetExtension(sfd.FileName);
                string dir = Path.GetDirectoryName(sfd.FileName);
                // Remembered so that the displayed log can be restored after each save.
                int origLog = logNum;
                // save each waveform
                for (int i = 1; i <= numLogs; i++)
                {
                    SelectLog(i);
                    // The path is the chosen folder, a backslash, the default name for log i and
                    // the chosen extension.
                    string filename = dir +  "\\" + GetDefaultFileName(i) + ext;
                    // The extension is compared in lower case, and anything other than .cfg is
                    // saved as CSV.
                    switch (ext.ToLower())
                    {
                        case ".csv":
                            SaveWaveformsCSV(filename);
                            break;
                        case ".cfg":
                            SaveWaveformsCOMTRADE(filename);
                            break;
                        default:
                            SaveWaveformsCSV(filename);
                            break;
                    }
                    // Restoring inside the loop also runs RefreshWaveforms and resets
                    // SelectedCycle to 0 each time, so the cycle the user had picked does not
                    // survive a save-all.
                    SelectLog(origLog);
                }
            }

        }
    }
}
