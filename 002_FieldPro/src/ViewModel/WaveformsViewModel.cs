/*
 * Reads one capture of three voltage channels plus either three current or three differential
 * channels from a relay, and turns them into chart series. ReadWaves opens the port, broadcasts
 * that the relay is busy, awaits ReadWavesAsync, then refreshes the save, JPG and print commands;
 * its finally block closes the port and clears the busy flag. ReadWavesAsync runs on a worker
 * thread. It sizes six integer buffers from the cycle choice, fetches them through a progress
 * callback that can abort on _cancel, and scales them into DataPoint collections. It then
 * publishes them to the inherited series properties before calling RefreshWaveforms. The
 * constructor wires the read command, turns every trace on and builds the cycle choices.
 */
using WelviRen;
using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace FieldPro.ViewModel
{
    public class WaveformsViewModel : WaveformsLogsCommonViewModel
    {
        #region PROPERTIES

        /// <summary>
        /// Holds the progress callback only while GetWaves runs: it is assigned just before the
        /// call and set back to null right after. Being static, it is shared by all instances.
        /// </summary>
        private static RelayAPINS.RelayAPI.fpRelayAPI_ProgressUpdate progUpdateHandle;

        /// <summary>
        /// True requests type 1 (current channels); false requests type 2, whose second triple is
        /// stored as differential voltages scaled by 100.
        /// </summary>
        public bool GetCurrent
        {
            get { return _getCurrent; }
            set { Set(() => GetCurrent, ref _getCurrent, value); }
        }
        /// <summary>
        /// When true, a read always takes one cycle of 166 points and overwrites NumCycles with 1,
        /// whatever cycle count was selected.
        /// </summary>
        public bool GetSingle
        {
            get { return _getSingle; }
            set { Set(() => GetSingle, ref _getSingle, value); }
        }

        /// <summary>
        /// Maps a cycle count to its display text; the constructor fills it with keys 1 through 64.
        /// </summary>
        public Dictionary<int, string> NumCyclesList
        {
            get { return _numCyclesList; }
            protected set { Set(() => NumCyclesList, ref _numCyclesList, value); }
        }

        // The variables to store the properties

        private bool _getCurrent;
        private bool _getSingle;
        private Dictionary<Int32, String> _numCyclesList;

        #endregion
        #region COMMANDS

        /// <summary>
        /// Being async void, it cannot report failures to its caller, so every exception is caught
        /// and shown here.
        /// </summary>
        protected override async void ReadWaves()
        {
            try
            {
                string error;
                // open the port
                _cancel = false;
                if (!RelayAPI.ePort.OpenPort(Properties.Settings.Default.Port, out error))
                {
                    _dialogService.ShowMessageBox(error, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                    CommError(error);
                    return;
                }

                // do the operation
                Messenger.Default.Send<RelayInUseMessage>(new RelayInUseMessage(true));
                // ReadWavesAsync shows its own error dialogs.
                await ReadWavesAsync(rm.GetString("readerror_title"), rm.GetString("readerror"));
                // Raised after the read so these commands re-check whether there is waveform data
                // to save, export or print.
                SaveWavesCommand.RaiseCanExecuteChanged();
                SaveJPGCommand.RaiseCanExecuteChanged();
                PrintCommand.RaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                string error = rm.GetString("readerror") + ": " + ex.Message;
                EventLogger.Write(ex, error);
                _dialogService.ShowMessageBox(error, rm.GetString("readerror_title"), MessageButtonStyle.OK, MessageType.Error);
                CommError(error);
                return;
            }
            finally
            {
                // close the port
                RelayAPI.ClosePort();
                Messenger.Default.Send<RelayInUseMessage>(new RelayInUseMessage(false));
            }
        }

        async private System.Threading.Tasks.Task<int> ReadWavesAsync(string errorTitle, string errorPrefix)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                string error;
                int err;

                // Cleared first so that any failure before the end of the read leaves the view
                // model reporting no data.
                _hasWaveformData = WaveFormType.NoData;
                // read the current waves
                try
                {
                    if (!RelayAPI.IsPortConnected)
                    {
                        error = errorPrefix + ": " + rm.GetString("portclosed");
                        _dialogService.ShowMessageBox(error, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        return RelayAPI.ERR_PORTCLOSED;
                    }
                    StatusMessage = rm.GetString("reading");
                    // Samples per cycle are queried; if the query fails, 120 is
                    // used so the point count below can still be sized.
                    if ((err = RelayAPI.GetValue((int)DefineAddress.DA_LOG_RECORDING_NUMS_SAMPLE_PER_CYCLE, out sampPerCycle)) != 0)
                    {
                        sampPerCycle = 120;	// default to 120 (if some failure)
                    }
                    ushort numCyc;
                    int numPts;
                    // Point count examples: single mode or one cycle gives 166; six cycles at 120
                    // samples per cycle gives 6 × 120 = 720.
                    if (_getSingle)
                    {
                        numCyc = 1;
                        numPts = 166;
                        NumCycles = 1;
                    }
                    else
                    {
                        // NumCycles is narrowed to ushort for the relay call; the list offers at
                        // most 64.
                        numCyc = (ushort)NumCycles;
                        if (numCyc == 1)
                            numPts = 166;
                        else
                            numPts = numCyc * sampPerCycle;
                    }

                    // prepare the arrays
                    int[] localIA = new int[numPts];
                    int[] localIB = new int[numPts];
                    int[] localIC = new int[numPts];
                    int[] localVA = new int[numPts];
                    int[] localVB = new int[numPts];
                    int[] localVC = new int[numPts];
                    // use the progress callback
                    progUpdateHandle = (ushort prog) =>
                        {
                            Progress = prog;
                            return (short)(_cancel ? RelayReturnCode.RTU_USER_CANCEL : RelayReturnCode.RTU_NO_ERROR);
                        };
                    RelayAPI.SetProgressCallback(progUpdateHandle, null);
                    // The timestamp is taken just before the transfer starts.
                    captureTime = DateTimeOffset.Now;
                    // Buffers are passed as voltages first, then the second triple; numCyc is
                    // passed by ref.
                    err = RelayAPI.GetWaves(_getCurrent ? (ushort)1 : (ushort)2, ref numCyc,
                        localVA, localVB, localVC, localIA, localIB, localIC);
                    // The callback is detached whether or not the call succeeded.
                    RelayAPI.SetProgressCallback(null, null);
                    progUpdateHandle = null;
                    if (err != 0)
                    {
                        // A cancelled read returns 0 rather than an error code and does not call
                        // CommError.
                        if (_cancel)
                        {
                            error = rm.GetString("toast_canceled_read");
                            StatusMessage = error;
                            _dialogService.ShowMessageBox(error, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            return 0;
                        }
                        error = errorPrefix + ": " + rm.GetString("unknownerror");
                        _dialogService.ShowMessageBox(error, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        CommError(error);
                        return err;
                    }
                    StatusMessage = rm.GetString("toast_read");
                    // display the waveforms and save them 
                    ObservableCollection<DataPoint> tempVA = new ObservableCollection<DataPoint>();
                    ObservableCollection<DataPoint> tempVB = new ObservableCollection<DataPoint>();
                    ObservableCollection<DataPoint> tempVC = new ObservableCollection<DataPoint>();
                    ObservableCollection<DataPoint> tempIA = new ObservableCollection<DataPoint>();
                    ObservableCollection<DataPoint> tempIB = new ObservableCollection<DataPoint>();
                    ObservableCollection<DataPoint> tempIC = new ObservableCollection<DataPoint>();
                    // All six buffers are numPts long. Voltages are raw tenths: a raw 1234 becomes
                    // 123.4.
                    for (int i = 0; i < localVA.Length; i++)
                    {
                        tempVA.Add(new DataPoint(i, localVA[i] / 10.0));
                        tempVB.Add(new DataPoint(i, localVB[i] / 10.0));
                        tempVC.Add(new DataPoint(i, localVC[i] / 10.0));
                        if (_getCurrent)
                        {
                            // convert the values according to the current gain setting
                            switch (RelayAPI.GetUnits())
                            {
                                case (int)DefineUnits.UNITS_VALUE:  // relay
                                    tempIA.Add(new DataPoint(i, localIA[i] / 10.0));
                                    tempIB.Add(new DataPoint(i, localIB[i] / 10.0));
                                    tempIC.Add(new DataPoint(i, localIC[i] / 10.0));
                                    break;
                                case (int)DefineUnits.UNITS_AMPS:  // NWP
                                    tempIA.Add(new DataPoint(i, localIA[i] / 10000.0));
                                    tempIB.Add(new DataPoint(i, localIB[i] / 10000.0));
                                    tempIC.Add(new DataPoint(i, localIC[i] / 10000.0));
                                    break;
                                case (int)DefineUnits.UNITS_PERCENT:  // %
                                    tempIA.Add(new DataPoint(i, localIA[i] / 1000.0));
                                    tempIB.Add(new DataPoint(i, localIB[i] / 1000.0));
                                    tempIC.Add(new DataPoint(i, localIC[i] / 1000.0));
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Differential values are raw hundredths: a raw 1234 becomes 12.34.
                            tempIA.Add(new DataPoint(i, localIA[i] / 100.0));
                            tempIB.Add(new DataPoint(i, localIB[i] / 100.0));
                            tempIC.Add(new DataPoint(i, localIC[i] / 100.0));
                        }
                    }
                    // The series are assigned only after the loop, so bound charts receive
                    // complete collections.
                    VN1_allData = tempVA;
                    VN2_allData = tempVB;
                    VN3_allData = tempVC;
                    if (_getCurrent)
                    {
                        // An unrecognised unit code leaves the previous axis title unchanged.
                        switch (RelayAPI.GetUnits())
                        {
                            case (int)DefineUnits.UNITS_VALUE:  // relay
                                IAxisTitle = rm.GetString("waves_chart_axis_current_relay");
                                break;
                            case (int)DefineUnits.UNITS_AMPS:  // NWP
                                IAxisTitle = rm.GetString("waves_chart_axis_current_nwp");
                                break;
                            case (int)DefineUnits.UNITS_PERCENT:  // %
                                IAxisTitle = rm.GetString("waves_chart_axis_current_pct");
                                break;
                        }
                        I1_allData = tempIA;
                        I2_allData = tempIB;
                        I3_allData = tempIC;
                        // The differential series are cleared so only one kind of second-triple
                        // data is shown, and GotCurrent and GotDiff tell the view which kind that
                        // is.
                        VD1_allData = VD2_allData = VD3_allData = null;
                        GotCurrent = true;
                        GotDiff = false;
                    }
                    else
                    {
                        VD1_allData = tempIA;
                        VD2_allData = tempIB;
                        VD3_allData = tempIC;
                        I1_allData =I2_allData = I3_allData = null;
                        GotCurrent = false;
                        GotDiff = true;
                    }
                    // Data is marked present only after every series is assigned. The selected
                    // cycle resets to the first before RefreshWaveforms builds the displayed data.
                    _hasWaveformData = WaveFormType.WaveFormData;
                    SelectedCycle = 0;
                    // get the data
                    RefreshWaveforms();

                    return 0;
                }
                catch (Exception e)
                {
                    error = errorPrefix + ": " + e.Message;
                    EventLogger.Write(e, error);
                    _dialogService.ShowMessageBox(error, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                    CommError(error);
                    return RelayAPI.ERR_UNKNOWN;
                }
            });
        }


        #endregion
        #region COMMON

        /// <summary>
        /// Sets the initial state: current mode, single-cycle reads, every trace visible and a
        /// default of 6 cycles.
        /// </summary>
        public WaveformsViewModel(IDialogService dialogService)
        : base(dialogService)
        {
            // Commands
            ReadWavesCommand = new RelayCommand(EventLogger.LogAction(ReadWaves), CheckRelayNotInUse, true);
            GetCurrent = true;
            GetSingle = true;
            ShowVN1 = true;
            ShowVN2 = true;
            ShowVN3 = true;
            ShowVD1 = true;
            ShowVD2 = true;
            ShowVD3 = true;
            ShowI1 = true;
            ShowI2 = true;
            ShowI3 = true;
            // Key 1 gets the singular label; keys 2 to 64 get "{n} Cycles", for example "2
            // Cycles".
            var cyclesList = new Dictionary<int, string>
            {
                 { 1, "1 Cycle" }
            };
            for (int i = 2; i < 65; i++)
            {
                cyclesList.Add(i, string.Format("{0} Cycles", i));
            }
            NumCyclesList = cyclesList;
            // Six cycles is the default for multi-cycle reads, but since GetSingle starts true, a
            // read still takes one cycle until single mode is turned off.
            NumCycles = 6;
        }
        #endregion
    }
}
