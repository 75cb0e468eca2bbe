/*
 * Holds the waveform state shared by the instantaneous-waveform and log-waveform screens, and lets
 * the user page through capture cycles and save a capture. A derived class implements ReadWaves to
 * fill the *_allData collections, set NumCycles, sampPerCycle, GotCurrent, GotDiff and
 * _hasWaveformData, and then calls RefreshWaveforms. RefreshWaveforms copies one cycle's slice
 * into the displayed VN/VD/I collections and notifies the view. Changing SelectedCycle re-runs
 * that slicing. Saving asks the relay for serial number, type, units and other header values, then
 * writes every sample either as CSV or as a COMTRADE .cfg/.dat pair.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using FieldPro.Misc;
using FieldPro.Interfaces;
using Microsoft.Win32;
using WelviRen;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;

namespace FieldPro.ViewModel
{
	/// <summary>
	/// This view model is used for 2 different views:
	///  
	/// 1. Instantaneous Waveforms.  In this case, waveforms data is acquired using RelayAPI.Get Waveforms.
	/// 
	/// 2. Log Waveforms.  In this case, waveform data is acquired as part of the log data, using RelayAPI.Get Log, which may return
	///    either waveform data, event data, or no data at all.
	/// 
	/// </summary>
	///
	public abstract class WaveformsLogsCommonViewModel : FPViewModelBase
	{
		/// <summary>
		/// Records what the last read produced, and so controls the default file name, the
		/// single-cycle sample count and whether the save, JPG and print commands are enabled.
		/// </summary>
		protected enum WaveFormType
		{
			NoData,
			WaveFormData,
			LogData,
		}

		/// <summary>
		/// Any value other than NoData enables SaveWavesCommand, SaveJPGCommand and PrintCommand
		/// through CheckHasWaveformData.
		/// </summary>
		protected WaveFormType _hasWaveformData = WaveFormType.NoData;      //most recent read operation returned a waveform that needs saving 
		/// <summary>
		/// Used with npStatus only for log captures, to build the "Log" part of the default file
		/// name; a zero npStatus adds no suffix.
		/// </summary>
		protected int logReason;
		protected int npStatus;

		/// <summary>
		/// Stride between cycles in the *_allData collections, and the basis of the COMTRADE sample
		/// rate.
		/// </summary>
		protected int sampPerCycle;
		int _numCycles;
		int _selectedCycle;
		bool _showCycleSelector;
		bool _gotDiff;
		bool _gotCurrent;
		bool _showVN1;
		bool _showVN2;
		bool _showVN3;
		bool _showVD1;
		bool _showVD2;
		bool _showVD3;
		bool _showI1;
		bool _showI2;
		bool _showI3;
		string _iAxisTitle;

		/// <summary>
		/// Time stamps the CSV header and COMTRADE start and trigger lines in its own offset, while
		/// the default file name uses its UTC form.
		/// </summary>
		protected DateTimeOffset captureTime = DateTime.Now;

		//Derived Classes must implement reading to populate *_allData, and then call RefreshWaveforms to show them
		protected abstract void ReadWaves();

		// observable properties

		public RelayCommand ReadWavesCommand { get; protected set; }
		public RelayCommand CancelCommand { get; private set; }
		public RelayCommand SaveWavesCommand { get; private set; }
		public RelayCommand SaveJPGCommand { get; private set; }
		public RelayCommand PrintCommand { get; private set; }

		/// <summary>
		/// The display collections are never mutated in place; RefreshWaveforms swaps in new
		/// instances and raises PropertyChanged by name, because these auto-property setters do not
		/// notify.
		/// </summary>
		public ObservableCollection<DataPoint> VN1 { get; protected set; }
		public ObservableCollection<DataPoint> VN2 { get; protected set; }
		public ObservableCollection<DataPoint> VN3 { get; protected set; }
		public ObservableCollection<DataPoint> VD1 { get; protected set; }
		public ObservableCollection<DataPoint> VD2 { get; protected set; }
		public ObservableCollection<DataPoint> VD3 { get; protected set; }
		public ObservableCollection<DataPoint> I1 { get; protected set; }
		public ObservableCollection<DataPoint> I2 { get; protected set; }
		public ObservableCollection<DataPoint> I3 { get; protected set; }

		// All Data - collected all at once after every Read Waves Command (no matter how many cycles), 
		// only one cycle displayed at a time.

		public ObservableCollection<DataPoint> VN1_allData { get; protected set; } //all samples from all cycles
		public ObservableCollection<DataPoint> VN2_allData { get; protected set; }
		public ObservableCollection<DataPoint> VN3_allData { get; protected set; }
		public ObservableCollection<DataPoint> VD1_allData { get; protected set; }
		public ObservableCollection<DataPoint> VD2_allData { get; protected set; }
		public ObservableCollection<DataPoint> VD3_allData { get; protected set; }
		/// <summary>
		/// RefreshWaveforms and both writers index the current and difference collections only when
		/// GotCurrent or GotDiff is set, so they may stay empty otherwise.
		/// </summary>
		public ObservableCollection<DataPoint> I1_allData { get; protected set; }
		public ObservableCollection<DataPoint> I2_allData { get; protected set; }
		public ObservableCollection<DataPoint> I3_allData { get; protected set; }

		/// <summary>
		/// The selector appears only for more than one cycle, and only when the value actually
		/// changes, since Set returns false for an equal value.
		/// </summary>
		public int NumCycles { get { return _numCycles; } set { if (Set(() => NumCycles, ref _numCycles, value)) { if (value > 1) { ShowCycleSelector = true; } else { ShowCycleSelector = false; } } } }
		/// <summary>
		/// Each change re-slices the display, so the *_allData collections must already be filled
		/// whenever SelectedCycle is set.
		/// </summary>
		public int SelectedCycle { get { return _selectedCycle; } set { if (Set(() => SelectedCycle, ref _selectedCycle, value)) RefreshWaveforms(); } }
		public bool ShowCycleSelector { get { return _showCycleSelector; } set { Set(() => ShowCycleSelector, ref _showCycleSelector, value); } }

		/// <summary>
		/// Gates both the display slicing and the save paths, which read the private fields
		/// _gotDiff and _gotCurrent directly.
		/// </summary>
		public bool GotDiff
		{
			get { return _gotDiff; }
			set { Set(() => GotDiff, ref _gotDiff, value); }
		}
		public bool GotCurrent
		{
			get { return _gotCurrent; }
			set { Set(() => GotCurrent, ref _gotCurrent, value); }
		}

		/// <summary>
		/// All nine flags start true in the constructor; nothing in this class reads them, so they
		/// only drive visibility in the view.
		/// </summary>
		public bool ShowVN1 { get { return _showVN1; } set { Set(() => ShowVN1, ref _showVN1, value); } }
		public bool ShowVN2 { get { return _showVN2; } set { Set(() => ShowVN2, ref _showVN2, value); } }
		public bool ShowVN3 { get { return _showVN3; } set { Set(() => ShowVN3, ref _showVN3, value); } }
		public bool ShowVD1 { get { return _showVD1; } set { Set(() => ShowVD1, ref _showVD1, value); } }
		public bool ShowVD2 { get { return _showVD2; } set { Set(() => ShowVD2, ref _showVD2, value); } }
		public bool ShowVD3 { get { return _showVD3; } set { Set(() => ShowVD3, ref _showVD3, value); } }
		public bool ShowI1 { get { return _showI1; } set { Set(() => ShowI1, ref _showI1, value); } }
		public bool ShowI2 { get { return _showI2; } set { Set(() => ShowI2, ref _showI2, value); } }
		public bool ShowI3 { get { return _showI3; } set { Set(() => ShowI3, ref _showI3, value); } }

		public string IAxisTitle { get { return _iAxisTitle; } set { Set(() => IAxisTitle, ref _iAxisTitle, value); } }
		
		//Shows the selected cycle taken from all the *_allData.
		protected void RefreshWaveforms()
		{
			// Fresh collections are built for every channel, so current or difference channels
			// that are not present end up as empty collections rather than keeping an old cycle.
			var vn1Data = new ObservableCollection<DataPoint>();
			var vn2Data = new ObservableCollection<DataPoint>();
			var vn3Data = new ObservableCollection<DataPoint>();
			var i1Data = new ObservableCollection<DataPoint>();
			var i2Data = new ObservableCollection<DataPoint>();
			var i3Data = new ObservableCollection<DataPoint>();
			var vd1Data = new ObservableCollection<DataPoint>();
			var vd2Data = new ObservableCollection<DataPoint>();
			var vd3Data = new ObservableCollection<DataPoint>();

			// SelectedCycle is 1-based. It is clamped to the last cycle and then to zero, so 0, a
			// negative value or NumCycles of 0 all show the first cycle. For example,
			// SelectedCycle 5 with NumCycles 3 gives index 2.
			int currentCycle = SelectedCycle - 1;
			if (currentCycle > NumCycles - 1) currentCycle = NumCycles - 1;
			//handle occasional bad _status value and/or case where no waveforms were actually read
			if (currentCycle < 0) currentCycle = 0;

			// The display shows sampPerCycle points per cycle, but a single-cycle instantaneous
			// read always shows 166 points, starting at index 0.
			int count = sampPerCycle;
			if (_hasWaveformData == WaveFormType.WaveFormData && NumCycles==1)	// kludge: handle backwards-incompatible case where the recorder really only has one cycle of data
				count = 166;

			for (int i = 0; i < count; i++)
			{
				// With sampPerCycle 32 and SelectedCycle 3, currentCycle is 2, so indexes 64
				// through 95 are copied.
				vn1Data.Add(VN1_allData[i + currentCycle * sampPerCycle]);
				vn2Data.Add(VN2_allData[i + currentCycle * sampPerCycle]);
				vn3Data.Add(VN3_allData[i + currentCycle * sampPerCycle]);
				if (GotCurrent)
				{
					i1Data.Add(I1_allData[i + currentCycle * sampPerCycle]);
					i2Data.Add(I2_allData[i + currentCycle * sampPerCycle]);
					i3Data.Add(I3_allData[i + currentCycle * sampPerCycle]);
				}
				if (GotDiff)
				{
					vd1Data.Add(VD1_allData[i + currentCycle * sampPerCycle]);
					vd2Data.Add(VD2_allData[i + currentCycle * sampPerCycle]);
					vd3Data.Add(VD3_allData[i + currentCycle * sampPerCycle]);
				}
			}

			// Assigning new instances and then raising change notifications lets bound charts
			// rebind once per channel rather than once per point.
			VN1 = vn1Data;
			VN2 = vn2Data;
			VN3 = vn3Data;
			I1 = i1Data;
			I2 = i2Data;
			I3 = i3Data;
			VD1 = vd1Data;
			VD2 = vd2Data;
			VD3 = vd3Data;
			
			RaisePropertyChanged("VN1");
			RaisePropertyChanged("VN2");
			RaisePropertyChanged("VN3");
			RaisePropertyChanged("I1");
			RaisePropertyChanged("I2");
			RaisePropertyChanged("I3");
			RaisePropertyChanged("VD1");
			RaisePropertyChanged("VD2");
			RaisePropertyChanged("VD3");
		}

		/// <summary>
		/// Builds a name like "Waves_WH_1234_" followed by the UTC date as MMddyyyy, the time as
		/// HHmmss and "_UTC", for serial 1234 and relay type 0. SaveWaveforms calls it without an
		/// argument, so a log name there carries -1.
		/// </summary>
		protected string GetDefaultFileName(int lognum=-1)
		{
			int serial;
			RelayAPI.GetValue(RelayAPI.RCMD_SERIAL_NUMBER, out serial);
			int relayType;
			RelayAPI.GetValue(RelayAPI.RCMD_RELAY_TYPE, out relayType);
			// Any relay type other than 0 maps to "GE".
			string typeString = (relayType == 0) ? "WH" : "GE";

			// With NoData the record ID stays empty, so the name starts with an underscore.
			string recordID = "";
			if (_hasWaveformData == WaveFormType.WaveFormData)
			{
				recordID = "Waves";
			}
			else if (_hasWaveformData == WaveFormType.LogData)
			{
				recordID = string.Format("Log{0}_{1}", lognum, EventLogsViewModel.ReasonToLabel(logReason));
				if (npStatus != 0)
					recordID += "_" + EventLogsViewModel.NPStatusToLabel(npStatus);
			}

			// The same UTC instant is passed twice so that one argument can be formatted as the
			// date and the other as the time.
			return string.Format("{0}_{1}_{2}_{3:MMddyyyy}_{4:HHmmss}_UTC",
				recordID, typeString, serial, captureTime.ToUniversalTime(), captureTime.ToUniversalTime());
		}
		
		//write waveform_allData to csv file
		protected void SaveWaveforms()
		{
			// The filter offers CSV first, so the dialog's default filter is CSV unless the user
			// picks COMTRADE.
			SaveFileDialog dlg = new SaveFileDialog()
			{
				FileName = GetDefaultFileName(),
				Filter = "(Comma Separated Value)|*.csv|(COMTRADE)|*.cfg",
			};
			bool? result = dlg.ShowDialog();
			
			if (result == true)
			{
				string ext = Path.GetExtension(dlg.FileName).ToLower();
				// Only a .cfg extension selects COMTRADE, matched case-insensitively; any other
				// extension, or none, writes CSV to exactly the chosen path.
				if (ext != ".cfg")
				{
					SaveWaveformsCSV(dlg.FileName);
				}
				else
				{
					SaveWaveformsCOMTRADE(dlg.FileName);
				}
					
			}
		}

		protected void SaveWaveformsCSV(string fname)
		{
			// check login -- can't save waveforms if this user isn't allowed to read waveforms
			int userLevel;
			// The user level read here is not used. The save stops silently, with no message, when
			// the relay does not answer OK.
			if (RelayAPI.GetValue(RelayAPI.RCMD_GET_USER, out userLevel) != RelayAPI.RESPONSE_OK)
				return;
			
			int serial;
			RelayAPI.GetValue(RelayAPI.RCMD_SERIAL_NUMBER, out serial);
			int relayType;
			RelayAPI.GetValue(RelayAPI.RCMD_RELAY_TYPE, out relayType);
			string typeString = (relayType == 0) ? "WH" : "GE";

			StreamWriter sw = null;
			try
			{
				//write file
				sw = new StreamWriter(File.Open(fname, FileMode.Create));
				// The key=value header uses captureTime in its own offset, unlike the UTC file
				// name. VOLTAGE and CODEDATE lines are written only when the relay returns OK.
				sw.WriteLine("DATE=" + captureTime.ToString("MM/dd/yyyy"));
				sw.WriteLine("TIME=" + captureTime.ToString("HH:mm:ss"));
				sw.WriteLine("RELAYTYPE=" + typeString);
				sw.WriteLine("VERSION=" + RelayAPI.FormatRelayVersion(-1, IncludeHardwareRevision: false));
				sw.WriteLine(string.Format("SERIAL={0}", serial));
				int voltageRating;
				if (RelayAPI.GetValue(RelayAPI.RCMD_READ_VOLTAGE, out voltageRating) == RelayAPI.RESPONSE_OK)
					sw.WriteLine(string.Format("VOLTAGE={0}", voltageRating));
				int codeDate;
				// Prints the top byte, the next byte and the low 16 bits as hex. For example,
				// 0x0A0B1234 becomes "0A/0B/1234".
				if (RelayAPI.GetValue(RelayAPI.RCMD_CODE_DATE, out codeDate) == RelayAPI.RESPONSE_OK)
					sw.WriteLine("CODEDATE=" + ((codeDate & 0xFF000000L) >> 24).ToString("X2") + "/" + ((codeDate & 0xFF0000) >> 16).ToString("X2") + "/" + (codeDate & 0xFFFF).ToString("X4"));
				sw.WriteLine(string.Format("UNITS={0}", RelayAPI.GetUnits()));

				// The column order, voltages then currents then differences, must match the
				// per-row order below. An unrecognised units value adds no current columns to
				// either the header or the rows.
				string header = "VN1 (Volts),VN2 (Volts),VN3 (Volts)";
				if (_gotCurrent)
				{
					switch (RelayAPI.GetUnits())
					{
						case RelayAPI.RCMD_RELAY_MA: header += ",I1 (Relay mA),I2 (Relay mA),I3 (Relay mA)"; break;
						case RelayAPI.RCMD_BUS_AMPS: header += ",I1 (Bus Amps),I2 (Bus Amps),I3 (Bus Amps)"; break;
						case RelayAPI.RCMD_PERCENT_CT: header += ",I1 (%CT),I2 (%CT),I3 (%CT)"; break;
					}
				}
				if (_gotDiff)
					header += ",VD1 (Volts),VD2 (Volts),VD3 (Volts)";
				sw.WriteLine(header);

				// Writes every sample of every cycle, not just the displayed cycle, using the
				// VN1_allData count as the row count for all channels.
				for (int i = 0; i < VN1_allData.Count; i++)
				{
					// Precision depends on the channel: voltages to 0.1, relay mA to 0.1, bus amps
					// to 0.01, percent CT to 0.001 and difference voltages to 0.01.
					string line = string.Format("{0:0.0},{1:0.0},{2:0.0}", Math.Round(VN1_allData[i].Value, 1), Math.Round(VN2_allData[i].Value, 1), Math.Round(VN3_allData[i].Value, 1));
					if (_gotCurrent)
					{
						switch (RelayAPI.GetUnits())
						{
							case RelayAPI.RCMD_RELAY_MA:
								line += string.Format(",{0:0.0},{1:0.0},{2:0.0}", Math.Round(I1_allData[i].Value, 1), Math.Round(I2_allData[i].Value, 1), Math.Round(I3_allData[i].Value, 1));
								break;
							case RelayAPI.RCMD_BUS_AMPS:
								line += string.Format(",{0:0.00},{1:0.00},{2:0.00}", Math.Round(I1_allData[i].Value, 2), Math.Round(I2_allData[i].Value, 2), Math.Round(I3_allData[i].Value, 2));
								break;
							case RelayAPI.RCMD_PERCENT_CT:
								line += string.Format(",{0:0.000},{1:0.000},{2:0.000}", Math.Round(I1_allData[i].Value, 3), Math.Round(I2_allData[i].Value, 3), Math.Round(I3_allData[i].Value, 3));
								break;
						}
					}
					if (_gotDiff)
					{
						line += string.Format(",{0:0.00},{1:0.00},{2:0.00}", Math.Round(VD1_allData[i].Value, 2), Math.Round(VD2_allData[i].Value, 2), Math.Round(VD3_allData[i].Value, 2));
					}
					sw.WriteLine(line);
				}
			}
			catch (Exception ex)
			{
				// An I/O failure is logged and shown to the user. Any rows written before the
				// failure remain in the file.
				EventLogger.Write(ex, rm.GetString("waveforms_SaveError"));
				_dialogService?.ShowMessageBox(ex.Message, rm.GetString("waveforms_SaveError"), MessageButtonStyle.OK, MessageType.Error);
			}
			finally
			{
				// Disposing the writer also closes the FileStream opened for it.
				sw?.Dispose();
			}
		}

		// Like SaveWaveformsCsv above, but produces a COMTRADE file set (.cfg/.dat)
		protected void SaveWaveformsCOMTRADE(string fname)
		{
			// check login -- can't save waveforms if this user isn't allowed to read waveforms
			int userLevel;
			if (RelayAPI.GetValue(RelayAPI.RCMD_GET_USER, out userLevel) != RelayAPI.RESPONSE_OK)
				return;

			// Percent-CT units are refused before any file is created, because the channel
			// definitions below have no percent-CT form.
			if (RelayAPI.GetUnits() == RelayAPI.RCMD_PERCENT_CT)
			{
				_dialogService?.ShowMessageBox(rm.GetString("waveforms_noPCTinCOMTRADE"), rm.GetString("waveforms_SaveError"), MessageButtonStyle.OK, MessageType.Error);
				return;
			}

			StreamWriter swCfg = null;
			StreamWriter swDat = null;
		
			try
			{
				//write file
				swCfg = new StreamWriter(File.Open(Path.ChangeExtension(fname, null) + ".cfg", FileMode.Create)); // keep only one extension
				// ChangeExtension with null strips the chosen extension, so "x.cfg" gives "x.cfg"
				// and "x.dat" instead of doubled extensions.
				swDat = new StreamWriter(File.Open(Path.ChangeExtension(fname, null) + ".dat", FileMode.Create));

				int serial;
				RelayAPI.GetValue(RelayAPI.RCMD_SERIAL_NUMBER, out serial);
				// line 1: station, recorder, rev year
				swCfg.WriteLine(string.Format("ETI MNPR {0},{1},1999", RelayAPI.FormatRelayVersion(-1, IncludeHardwareRevision:false), serial));

				// line 2: number of channels, number of analog, number of digital
				swCfg.WriteLine(_gotCurrent && _gotDiff ? "9,9A,0D" : "6,6A,0D");

				// lines 3-8: analog channels
				swCfg.WriteLine("1,Va,1,,V,0.1,0,0,-300,300,1,1,P");
				// Each voltage channel declares a 0.1 multiplier, which pairs with the ×10 integer
				// scaling in the .dat rows, so a reading of 120.34 V is stored as 1203 and read
				// back as 120.3 V.
				swCfg.WriteLine("2,Vb,2,,V,0.1,0,0,-300,300,1,1,P");
				swCfg.WriteLine("3,Vc,3,,V,0.1,0,0,-300,300,1,1,P");
				// The relay's secondary-amps value is written as a current channel's primary
				// field, with 5 as the secondary.
				int nomCurrent;
				RelayAPI.GetValue(RelayAPI.RCMD_SECONDARY_AMPS, out nomCurrent);
				// Channel numbering depends on the flags. With current present, currents use
				// channels 4-6 and difference voltages use 7-9. Without current, channels 4-6
				// describe the difference voltages instead.
				if (_gotCurrent)
				{
					switch (RelayAPI.GetUnits())
					{
						case RelayAPI.RCMD_RELAY_MA:
							// Relay mA channels use a 0.1 multiplier and S scaling; bus-amp
							// channels use 0.01 and P. Each matches the ×10 or ×100 scaling in the
							// .dat rows.
							swCfg.WriteLine("4,Ia,1,,mA,0.1,0,0,-25,25," + nomCurrent.ToString() + ",5,S");
							swCfg.WriteLine("5,Ib,2,,mA,0.1,0,0,-25,25," + nomCurrent.ToString() + ",5,S");
							swCfg.WriteLine("6,Ic,3,,mA,0.1,0,0,-25,25," + nomCurrent.ToString() + ",5,S");
							break;
						case RelayAPI.RCMD_BUS_AMPS:
							swCfg.WriteLine("4,Ia,1,,A,0.01,0,0,-20000,20000," + nomCurrent.ToString() + ",5,P");
							swCfg.WriteLine("5,Ib,2,,A,0.01,0,0,-20000,20000," + nomCurrent.ToString() + ",5,P");
							swCfg.WriteLine("6,Ic,3,,A,0.01,0,0,-20000,20000," + nomCurrent.ToString() + ",5,P");
							break;
						case RelayAPI.RCMD_PERCENT_CT:
							return;

					}
					if (_gotDiff)
					{
						swCfg.WriteLine("7,VDa,1,,V,0.01,0,0,-30,30,1,1,P");
						swCfg.WriteLine("8,VDb,2,,V,0.01,0,0,-30,30,1,1,P");
						swCfg.WriteLine("9,VDc,3,,V,0.01,0,0,-30,30,1,1,P");
					}
				}
				else
				{
					swCfg.WriteLine("4,VDa,1,,V,0.01,0,0,-30,30,1,1,P");
					swCfg.WriteLine("5,VDb,2,,V,0.01,0,0,-30,30,1,1,P");
					swCfg.WriteLine("6,VDc,3,,V,0.01,0,0,-30,30,1,1,P");
				}
			
				// line 9: freq
				swCfg.WriteLine("60");

				// line 10: sampling periods
				swCfg.WriteLine("1");

				// lines 11, 12: number of individual samples at this rate, last sample number
				if (sampPerCycle > 0)
					swCfg.WriteLine((sampPerCycle*60) + "," + VN1_allData.Count);
				else
					swCfg.WriteLine("7200," + VN1_allData.Count);

				// line 13: start date and time, with microseconds
				swCfg.WriteLine(captureTime.ToString("dd/MM/yyyy,HH:mm:ss.000000"));

				//line 14: trigger date and time, with microseconds
				swCfg.WriteLine(captureTime.ToString("dd/MM/yyyy,HH:mm:ss.000000"));
			
				// line 15: File type - ASCII
				swCfg.WriteLine("ASCII");

				// line 16: multiplexer
				swCfg.WriteLine("1");

				// The header before this loop gives the rate as sampPerCycle×60 (32 gives 1920),
				// or 7200 when sampPerCycle is not positive. Each .dat row is the 1-based sample
				// number, an empty time-stamp field, and then integer channel values in the same
				// order as the .cfg channels.
				for (int i = 0; i < VN1_allData.Count; i++)
				{
					string line = string.Format("{0},,{1:0},{2:0},{3:0}",
						i+1,
						Math.Round(VN1_allData[i].Value * 10), Math.Round(VN2_allData[i].Value * 10), Math.Round(VN3_allData[i].Value * 10));
					if (_gotCurrent)
					{
						switch (RelayAPI.GetUnits())
						{
							case RelayAPI.RCMD_RELAY_MA:
								line += string.Format(",{0:0},{1:0},{2:0}",
									Math.Round(I1_allData[i].Value * 10), Math.Round(I2_allData[i].Value * 10), Math.Round(I3_allData[i].Value * 10));
								break;
							// Bus amps are scaled by 100 to match their 0.01 multiplier, so 12.345
							// A is stored as 1234 or 1235, depending on Math.Round's default
							// rounding to even.
							case RelayAPI.RCMD_BUS_AMPS:
								line += string.Format(",{0:0},{1:0},{2:0}",
									Math.Round(I1_allData[i].Value * 100), Math.Round(I2_allData[i].Value * 100), Math.Round(I3_allData[i].Value * 100));
								break;
							case RelayAPI.RCMD_PERCENT_CT:
								return;
						}
					}
					if (_gotDiff)
					{
						// Difference voltages are scaled by 100 to match their 0.01 multiplier.
						line += string.Format(",{0:0},{1:0},{2:0}",
							Math.Round(VD1_allData[i].Value * 100), Math.Round(VD2_allData[i].Value * 100), Math.Round(VD3_allData[i].Value * 100));
					}
					swDat.WriteLine(line);
				}
			}
			catch (Exception ex)
			{
				EventLogger.Write(ex, rm.GetString("waveforms_SaveError"));
				_dialogService?.ShowMessageBox(ex.Message, rm.GetString("waveforms_SaveError"), MessageButtonStyle.OK, MessageType.Error);
			}
			finally
			{
				// Both writers are disposed even when an exception, or the early percent-CT return
				// inside the try, leaves the files partly written.
				swCfg?.Dispose();
				swDat?.Dispose();
			}
		}


	

		/// <summary>
		/// Used as the can-execute test for save, JPG and print. Those commands only re-evaluate
		/// when their can-execute state is requeried.
		/// </summary>
		protected bool CheckHasWaveformData()
		{
			return _hasWaveformData != WaveFormType.NoData;
		}

		/// <summary>
		/// Commands are built before the message registration, because the message handler raises
		/// CanExecuteChanged on them.
		/// </summary>
		public WaveformsLogsCommonViewModel(IDialogService dialogService)
			: base(dialogService)
		{
			// Read and cancel are mutually exclusive through the relay-in-use checks. The final
			// true keeps the command's delegate targets alive.
			ReadWavesCommand = new RelayCommand(EventLogger.LogAction(ReadWaves), CheckRelayNotInUse, true);
			CancelCommand = new RelayCommand(EventLogger.LogAction(Cancel), CheckRelayInUse, true);
			SaveWavesCommand = new RelayCommand(EventLogger.LogAction(SaveWaveforms), CheckHasWaveformData, true);
			SaveJPGCommand = new RelayCommand(EventLogger.LogAction(NullCommand), CheckHasWaveformData, true);
			PrintCommand = new RelayCommand(EventLogger.LogAction(NullCommand), CheckHasWaveformData, true);

			// Each RelayInUseMessage updates RelayInUse and makes the Read and Cancel buttons
			// re-query their enabled state.
			Messenger.Default.Register<RelayInUseMessage>(this, message => { RelayInUse = message.InUse; ReadWavesCommand.RaiseCanExecuteChanged(); CancelCommand.RaiseCanExecuteChanged(); }, false);

			// enable all waveforms by default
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

		/// <summary>
		/// Only sets the inherited _cancel flag. CancelCommand is enabled only while the relay is
		/// in use.
		/// </summary>
		void Cancel()
		{
			_cancel = true;
		}
	}
}
