/*
 * Reads harmonic magnitude and angle data for three voltage and three current channels from the
 * relay, charts one channel at a time and saves all six to a CSV file. ReadFFT opens the port,
 * broadcasts a relay-in-use message and awaits ReadFFTAsync, which calls GetFFT on a worker thread
 * with a progress callback that also carries cancellation. Its finally block closes the port and
 * broadcasts that the relay is free again. The handler registered in the constructor receives
 * these broadcasts and re-evaluates the command states on the UI thread. Results land in six
 * lists, and RefreshFFT copies the selected one into FFTData for the chart.
 */
using WelviRen;
using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.Properties;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Microsoft.Win32;
using RelayAPINS;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;


namespace FieldPro.ViewModel
{
    public class FFTViewModel : FPViewModelBase
    {
        //
        // Relay Communication callback handles
        // Must stay in scope until done with the communications
        //
        private static RelayAPI.fpRelayAPI_ProgressUpdate progUpdateHandle;

        /// <summary>
        /// Set only after a read fills the six lists; it gates the save, image and print commands
        /// through CheckHasFFTData.
        /// </summary>
        private bool _hasFFTData = false;

        #region Command Properties

        public RelayCommand ReadFFTCommand { get; protected set; }
        public RelayCommand CancelCommand { get; private set; }
        public RelayCommand SaveFFTCommand { get; private set; }
        public RelayCommand SaveJPGCommand { get; private set; }
        public RelayCommand PrintCommand { get; private set; }

        #endregion

        /// <summary>
        /// Rebuilt as a new collection on every refresh rather than edited in place, so the view is
        /// told through a property change for FFTData.
        /// </summary>
        public ObservableCollection<FFTDataPoint> FFTData { get; protected set; }
        /// <summary>
        /// The six lists are filled together in one loop in ReadFFTAsync, so they always have equal
        /// length; SaveFFT indexes all of them by N1FFTData.Count.
        /// </summary>
        public List<FFTDataPoint> N1FFTData { get; protected set; }
        public List<FFTDataPoint> N2FFTData { get; protected set; }
        public List<FFTDataPoint> N3FFTData { get; protected set; }
        public List<FFTDataPoint> I1FFTData { get; protected set; }
        public List<FFTDataPoint> I2FFTData { get; protected set; }
        public List<FFTDataPoint> I3FFTData { get; protected set; }

        #region Methods

        bool CheckHasFFTData()
        {
            return _hasFFTData;
        }

        #endregion

        // Public properties

        #region Interface Properties

        private int _selectedPhase;
        public int SelectedPhase
        {
            get { return _selectedPhase; }
            set
            {
                // Set returns true only when the value actually changes, so assigning the current
                // phase does not redraw the chart.
                if (Set(() => SelectedPhase, ref _selectedPhase, value)) 
                    RefreshFFT();
            }
        }
        private Dictionary<int, string> _phaseList;
        public Dictionary<int, string> PhaseList
        {
            get { return _phaseList; }
            protected set { Set(() => PhaseList, ref _phaseList, value); }
        }

        #endregion

        /// <summary>
        /// Stamped when a read succeeds and used for both the default file name and the DATE/TIME
        /// header in SaveFFT.
        /// </summary>
        DateTime captureTime = DateTime.Now;

        public FFTViewModel(IDialogService dialogService) : base(dialogService)
        {
            ReadFFTCommand = new RelayCommand(EventLogger.LogAction(ReadFFT), CheckRelayNotInUse, true);
            CancelCommand = new RelayCommand(EventLogger.LogAction(Cancel), CheckRelayInUse, true);
            // Saving also needs the relay to be idle, because SaveFFT queries relay values through
            // RelayAPI.
            SaveFFTCommand = new RelayCommand(EventLogger.LogAction(SaveFFT), () => CheckHasFFTData() && CheckRelayNotInUse(), true);
            SaveJPGCommand = new RelayCommand(EventLogger.LogAction(NullCommand), CheckHasFFTData, true);
            PrintCommand = new RelayCommand(EventLogger.LogAction(NullCommand), CheckHasFFTData, true);

            // The lists must exist before any phase change calls RefreshFFT, which copies from
            // them.
            N1FFTData = new List<FFTDataPoint>();
            N2FFTData = new List<FFTDataPoint>();
            N3FFTData = new List<FFTDataPoint>();
            I1FFTData = new List<FFTDataPoint>();
            I2FFTData = new List<FFTDataPoint>();
            I3FFTData = new List<FFTDataPoint>();

            // Phases available for selection
            PhaseList = new Dictionary<int, string>
            {
                { 0, "N1"},
                { 1, "N2"},
                { 2, "N3"},
                { 3, "I1"},
                { 4, "I2"},
                { 5, "I3"},
            };

            // Select N1 by default
            SelectedPhase = 0;

            // Subscribe to relay in use changes (by base).  Will cause button/command states to require re-evaluate
            Messenger.Default.Register<RelayInUseMessage>(this, (message) =>
            {
                // The message may be sent from any thread, so command states are updated through
                // the dispatcher; the Read, Cancel and Save buttons follow RelayInUse.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    RelayInUse = message.InUse;
                    ReadFFTCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                    SaveFFTCommand.RaiseCanExecuteChanged();
                });
            });
        }

        /// <summary>
        /// Runs on the UI thread until the await. A failed open returns from inside the try, so the
        /// finally block still closes the port and sends the not-in-use message.
        /// </summary>
        private async void ReadFFT()
        {
            string message;

            try
            {
                // Clear cancel
                _cancel = false;

                // Attempt to open the port.
                if (!RelayAPI.ePort.OpenPort(Settings.Default.Port, out message))
                {
                    _dialogService.ShowMessageBox(message, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                    CommError(message);
                    return;
                }

                // Update the interface.
                Messenger.Default.Send(new RelayInUseMessage(true));

                // Get the FFT data.
                await ReadFFTAsync(rm.GetString("readerror_title"), rm.GetString("readerror"));

                // Update the interface.
                SaveFFTCommand.RaiseCanExecuteChanged();
                // The image and print commands depend only on _hasFFTData, which ReadFFTAsync may
                // have just set.
                SaveJPGCommand.RaiseCanExecuteChanged();
                PrintCommand.RaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                // Report the exception.
                message = rm.GetString("readerror") + ": " + ex.Message;
                EventLogger.Write(ex, message);
                _dialogService.ShowMessageBox(message, rm.GetString("readerror_title"), MessageButtonStyle.OK, MessageType.Error);
                CommError(message);
            }
            finally
            {
                // Close the port and tell everyone the relay isn't in use anymore.
                RelayAPI.ClosePort();
                // Always sent last, so Read becomes available and Cancel unavailable again
                // whatever the outcome.
                Messenger.Default.Send(new RelayInUseMessage(false));
            }
        }

        /// <summary>
        /// The whole read runs inside Task.Run; each failure is reported here with a dialog, and
        /// the returned code says which path was taken.
        /// </summary>
        private async Task<int> ReadFFTAsync(string errorTitle, string errorPrefix)
        {
            return await Task.Run(() =>
            {
                string message;

                try
                {
                    // Make sure the port is still open.
                    if (!RelayAPI.IsPortConnected)
                    {
                        message = errorPrefix + ": " + rm.GetString("portclosed");
                        _dialogService.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        // The port can drop between opening it in ReadFFT and this check, for
                        // example if the link is lost.
                        return (int)RelayAPI.Error.APP_COMMUNICATION_ERROR;
                    }

                    // Let everyone know.
                    StatusMessage = rm.GetString("reading");

                    // Received arrays
                    // Setup for up to 64 values, but will only get harmonics loaded
                    ushort numHarmonics = 64;
                    // Each channel has a float magnitude array and an int angle array, sized to
                    // the 64-entry maximum passed in numHarmonics.
                    float[] vn1ptgmag = new float[numHarmonics];
                    int[] vn1ptgang = new int[numHarmonics];
                    float[] vn2ptgmag = new float[numHarmonics];
                    int[] vn2ptgang = new int[numHarmonics];
                    float[] vn3ptgmag = new float[numHarmonics];
                    int[] vn3ptgang = new int[numHarmonics];
                    float[] i1ptgmag = new float[numHarmonics];
                    int[] i1ptgang = new int[numHarmonics];
                    float[] i2ptgmag = new float[numHarmonics];
                    int[] i2ptgang = new int[numHarmonics];
                    float[] i3ptgmag = new float[numHarmonics];
                    int[] i3ptgang = new int[numHarmonics];

                    // Progress update callback
                    progUpdateHandle = new RelayAPI.fpRelayAPI_ProgressUpdate((prog) =>
                    {
                        // Update progress (for GUI display by base class)
                        Progress = prog;

                        // Returning the user-cancel code from the callback is how Cancel stops
                        // GetFFT part way through a transfer.
                        return (short)(_cancel ? RelayReturnCode.RTU_USER_CANCEL : RelayReturnCode.RTU_NO_ERROR);
                    });
                    // Registered just before GetFFT and cleared right after it, so the callback
                    // only runs while this read is active.
                    RelayAPI.SetProgressCallback(progUpdateHandle, null);

                    // Retrieve the FFT.
                    int result = RelayAPI.GetFFT(ref numHarmonics, vn1ptgmag, vn1ptgang, vn2ptgmag, vn2ptgang, vn3ptgmag, vn3ptgang,
                                                 i1ptgmag, i1ptgang, i2ptgmag, i2ptgang, i3ptgmag, i3ptgang);

                    // Clear callback
                    RelayAPI.SetProgressCallback(null, null);
                    // GetFFT may lower numHarmonics by reference to the number actually loaded;
                    // the loop below only uses that count.
                    progUpdateHandle = null;

                    if (result != (int)RelayAPI.Error.APP_SUCCESS)
                    {
                        // A cancelled read also ends with a non-success result, and _cancel tells
                        // it apart from a real failure. It returns success so CommError is not
                        // raised for a cancellation.
                        if (_cancel)
                        {
                            message = rm.GetString("toast_canceled_read");
                            StatusMessage = message;
                            _dialogService.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                            return (int)RelayAPI.Error.APP_SUCCESS;
                        }

                        message = errorPrefix + ": " + rm.GetString("unknownerror");
                        _dialogService.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                        CommError(message);
                        return result;
                    }

                    // Show the values.
                    StatusMessage = rm.GetString("toast_read");
                    // Only updated after a good read, so a failed or cancelled read keeps the
                    // previous time and data.
                    captureTime = DateTime.Now;

                    // Load values for the chart
                    N1FFTData.Clear();
                    N2FFTData.Clear();
                    N3FFTData.Clear();
                    I1FFTData.Clear();
                    I2FFTData.Clear();
                    I3FFTData.Clear();

                    // Add the values.
                    for (int i = 0; i < numHarmonics; i++)
                    {
                        // Magnitudes are scaled by 100, so 0.0125 becomes 1.25. If numHarmonics
                        // comes back as 32, each list gets points 0 through 31.
                        N1FFTData.Add(new FFTDataPoint(i, vn1ptgmag[i] * 100, vn1ptgang[i]));
                        N2FFTData.Add(new FFTDataPoint(i, vn2ptgmag[i] * 100, vn2ptgang[i]));
                        N3FFTData.Add(new FFTDataPoint(i, vn3ptgmag[i] * 100, vn3ptgang[i]));
                        I1FFTData.Add(new FFTDataPoint(i, i1ptgmag[i] * 100, i1ptgang[i]));
                        I2FFTData.Add(new FFTDataPoint(i, i2ptgmag[i] * 100, i2ptgang[i]));
                        I3FFTData.Add(new FFTDataPoint(i, i3ptgmag[i] * 100, i3ptgang[i]));
                    }

                    _hasFFTData = true;

                    // Refresh FFT chart
                    SelectedPhase = 0;
                    // Needed because assigning 0 when SelectedPhase is already 0 does not trigger
                    // a refresh; when the phase was different the chart refreshes twice.
                    RefreshFFT();

                }
                catch (Exception ex)
                {
                    message = errorPrefix + ": " + ex.Message;
                    EventLogger.Write(ex, message);
                    _dialogService.ShowMessageBox(message, errorTitle, MessageButtonStyle.OK, MessageType.Error);
                    CommError(message);
                    return (int)RelayAPI.Error.APP_INSTRUMENT_ERROR;
                }

                return (int)RelayAPI.Error.APP_SUCCESS;
            });
        }

        /// <summary>
        /// Chooses the list by comparing SelectedPhase with the ePhase members. If none match,
        /// FFTData keeps its previous collection but a change is still raised.
        /// </summary>
        private void RefreshFFT()
        {
            switch (SelectedPhase)
            {
                case (int)ePhase.iSP_Na:
                    FFTData = new ObservableCollection<FFTDataPoint>(N1FFTData);
                    break;
                case (int)ePhase.iSP_Nb:
                    FFTData = new ObservableCollection<FFTDataPoint>(N2FFTData);
                    break;
                case (int)ePhase.iSP_Nc:
                    FFTData = new ObservableCollection<FFTDataPoint>(N3FFTData);
                    break;
                case (int)ePhase.iSP_Ia:
                    FFTData = new ObservableCollection<FFTDataPoint>(I1FFTData);
                    break;
                case (int)ePhase.iSP_Ib:
                    FFTData = new ObservableCollection<FFTDataPoint>(I2FFTData);
                    break;
                case (int)ePhase.iSP_Ic:
                    FFTData = new ObservableCollection<FFTDataPoint>(I3FFTData);
                    break;
            }

            RaisePropertyChanged("FFTData");
        }

        /// <summary>
        /// Aborts silently if the relay values cannot be read. A zero company value selects one
        /// two-letter code and any other value the other; that code goes into both the file name
        /// and the RELAYTYPE header.
        /// </summary>
        private void SaveFFT()
        {
            int relayID, cmpnyID;
            string cmp;

            // Make sure the relay values can be read.
            if (RelayAPI.GetValue((int)RelayAPI.RelayParm.iRP_USERAREASTART, out int saveVal) != 0)
            {
                // Nothing is shown to the user; the save simply does not happen.
                return;
            }

            // Get serial number and manufacturer.
            RelayAPI.GetValue((int)RelayAPI.RelayParm.iRP_PRODNUM, out relayID);
            RelayAPI.GetValue((int)RelayAPI.RelayParm.iRP_COMPANY, out cmpnyID);
            cmp = cmpnyID == 0 ? "WH" : "GE";

            // Get default save filename.
            string fileName = $"FFT_{cmp}_{relayID}_{captureTime:MMddyyyy}_{captureTime:HHmmss}";
            // Show the save dialog box.
            SaveFileDialog sfd = new SaveFileDialog
            {
                FileName = fileName,
                Filter = "(Comma Separated Value)|*.csv",
            };
            // ShowDialog returns a nullable bool, so the comparison with true also rejects a null
            // result.
            var result = sfd.ShowDialog();
            if (result == true)
            {
                StreamWriter sw = null;
                try
                {
                    // Open the file for saving.
                    sw = new StreamWriter(File.Open(sfd.FileName, FileMode.Create));

                    // File Header------------------------------------------------------------
                    sw.WriteLine($"DATE={captureTime:MM/dd/yyyy}");
                    sw.WriteLine($"TIME={captureTime:HH:mm:ss}");
                    sw.WriteLine("RELAYTYPE=" + cmp);
                    sw.WriteLine("VERSION=" + RelayAPI.FormatRelayVersion(-1, 0));
                    sw.WriteLine($"SERIAL={relayID}");

                    // Voltage
                    if (RelayAPI.GetValue((int)RelayAPI.RelayParm.iRP_SERVICEVOLTS, out int voltVal) == 0)
                        sw.WriteLine($"VOLTAGE={voltVal}");

                    // Codedate (MMDDYYYY)
                    if (RelayAPI.GetValue((int)RelayAPI.RelayParm.iRP_CODEDATE, out int val) == 0)
                    {
                        // Splits the value into its top byte, next byte and low 16 bits as hex, so
                        // 0x0A1B07E0 is written as 0A/1B/07E0.
                        sw.WriteLine($"CODEDATE={((val & 0xff000000) >> 24):X2}/{((val & 0x00ff0000) >> 16):X2}/{(val & 0x0000ffff):X4}");
                    }
                    // Harmonic Data
                    sw.WriteLine("Harmonic,VN1 (mag),VN1 (ang),VN2 (mag),VN2 (ang),VN3 (mag),VN3 (ang),I1 (mag),I1 (ang),I2 (mag),I2 (ang),I3 (mag),I3 (ang)");
                    // One row per harmonic, with magnitudes rounded and shown to four decimals and
                    // angles written as integers.
                    for (int i = 0; i < N1FFTData.Count; i++)
                    {
                        string data = $"{i},{Math.Round(N1FFTData[i].Magnitude, 4):0.0000},{N1FFTData[i].Phase},{Math.Round(N2FFTData[i].Magnitude, 4):0.0000},{N2FFTData[i].Phase},{Math.Round(N3FFTData[i].Magnitude, 4):0.0000},{N3FFTData[i].Phase}," +
                                      $"{Math.Round(I1FFTData[i].Magnitude, 4):0.0000},{I1FFTData[i].Phase},{Math.Round(I2FFTData[i].Magnitude, 4):0.0000},{I2FFTData[i].Phase},{Math.Round(I3FFTData[i].Magnitude, 4):0.0000},{I3FFTData[i].Phase}";
                        sw.WriteLine(data);
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Write(ex, FPViewModelBase.rm.GetString("fft_SaveError"));
                    _dialogService?.ShowMessageBox(ex.Message, FPViewModelBase.rm.GetString("fft_SaveError"), MessageButtonStyle.OK, MessageType.Error);
                }
                finally
                {
                    // Dispose runs even if writing fails partway, so the file handle is released
                    // and any partial file stays on disk.
                    sw?.Dispose();
                }
            }
        }

        /// <summary>
        /// Only sets the flag; the progress callback reads it on its next call and GetFFT stops
        /// there.
        /// </summary>
        private void Cancel()
        {
            // Stop what ever process is running and get back to a known state
            _cancel = true;
        }
    }
}
