/*
 * Backs the setup screen for the RMS link of a relay. The constructor builds one dynamic control
 * for each relay parameter or status value, ties each to a RelayAPI key, and exposes it as a
 * bindable property. Option lists are built once in the constructor and shared by groups of
 * drop-downs, while status check boxes and labels are bound to values the relay reports. Once
 * every control exists, an UpdateDynamicControlsMessage is broadcast. Two commands carry relay
 * traffic: one only announces through the messenger that the relay should be programmed; the other
 * opens the configured port, marks the relay busy, reads status asynchronously, and then always
 * closes the port and clears the busy flag.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Interfaces;
using FieldPro.Misc;
using WelviRen;
using FieldPro.Properties;
using RelayAPINS;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Holds every control of the screen as a property and relies on members inherited through
    /// FPViewModelBase, such as rm, Set, _dialogService, CommError, DoReadRelayMonStatAsync and
    /// CheckRelayCanBeProgrammed. No control is created lazily: all of them are assigned in the
    /// constructor, so the properties are non-null once construction returns.
    /// </summary>
    public class RMSSetupViewModel : FPViewModelBase
    {

        /// <summary>
        /// Backing fields for the bound controls. Each is filled once by the constructor through
        /// its property setter and otherwise changes only through that setter, so bindings are told
        /// of every replacement.
        /// </summary>
        private DynamicCheckBox _EnablePLCLink;
        private DynamicTextBox _RMSID;
        private DynamicTextBox _CTMult;
        private DynamicDropDown _RMSFreq;
        private DynamicDropDown _ConfigPktTime;
        private DynamicDropDown _ConfigPktInterval;
        private DynamicDropDown _NumConfigPkts;
        private DynamicDropDown _MFlagDelay;
        private DynamicDropDown _FlagAInputSource;
        private DynamicDropDown _FlagBInputSource;
        private DynamicDropDown _FlagCInputSource;
        private DynamicDropDown _FlagDInputSource;
        private DynamicDropDown _FlagEInputSource;
        private DynamicDropDown _FlagFInputSource;
        private DynamicDropDown _FlagGInputSource;
        private DynamicDropDown _FlagHInputSource;
        private DynamicDropDown _ANA1InputSource;
        private DynamicDropDown _ANA2InputSource;
        private DynamicDropDown _FlagAPolarity;
        private DynamicDropDown _FlagBPolarity;
        private DynamicDropDown _FlagCPolarity;
        private DynamicDropDown _FlagDPolarity;
        private DynamicDropDown _FlagEPolarity;
        private DynamicDropDown _FlagFPolarity;
        private DynamicDropDown _FlagGPolarity;
        private DynamicDropDown _FlagHPolarity;
        private DynamicDropDown _ANA1Polarity;
        private DynamicDropDown _ANA2Polarity;
        /// <summary>
        /// Per-flag type, low threshold and high threshold drop-downs come in parallel sets of
        /// eight, for flags A to H. The constructor pairs each low with its high, although here all
        /// lows are declared before all highs.
        /// </summary>
        private DynamicDropDown _FlagAType;
        private DynamicDropDown _FlagBType;
        private DynamicDropDown _FlagCType;
        private DynamicDropDown _FlagDType;
        private DynamicDropDown _FlagEType;
        private DynamicDropDown _FlagFType;
        private DynamicDropDown _FlagGType;
        private DynamicDropDown _FlagHType;
        private DynamicDropDown _FlagALow;
        private DynamicDropDown _FlagBLow;
        private DynamicDropDown _FlagCLow;
        private DynamicDropDown _FlagDLow;
        private DynamicDropDown _FlagELow;
        private DynamicDropDown _FlagFLow;
        private DynamicDropDown _FlagGLow;
        private DynamicDropDown _FlagHLow;
        private DynamicDropDown _FlagAHigh;
        private DynamicDropDown _FlagBHigh;
        private DynamicDropDown _FlagCHigh;
        private DynamicDropDown _FlagDHigh;
        private DynamicDropDown _FlagEHigh;
        private DynamicDropDown _FlagFHigh;
        private DynamicDropDown _FlagGHigh;
        private DynamicDropDown _FlagHHigh;
        /// <summary>
        /// Nine status boxes: flags A to H plus FlagM, which has no type, threshold or source
        /// control on this screen.
        /// </summary>
        private DynamicStatusCheckBox _FlagAStatus;
        private DynamicStatusCheckBox _FlagBStatus;
        private DynamicStatusCheckBox _FlagCStatus;
        private DynamicStatusCheckBox _FlagDStatus;
        private DynamicStatusCheckBox _FlagEStatus;
        private DynamicStatusCheckBox _FlagFStatus;
        private DynamicStatusCheckBox _FlagGStatus;
        private DynamicStatusCheckBox _FlagHStatus;
        private DynamicStatusCheckBox _FlagMStatus;
        /// <summary>
        /// Three labels per analog channel. All three read the same status value and differ only in
        /// how they format it.
        /// </summary>
        private DynamicLabel _Ana1Raw;
        private DynamicLabel _Ana1Volts;
        private DynamicLabel _Ana1Actual;
        private DynamicLabel _Ana2Raw;
        private DynamicLabel _Ana2Volts;
        private DynamicLabel _Ana2Actual;
        /// <summary>
        /// The four action buttons take a RelayAPI action key and dialog texts.
        /// RMSUpdateStatusButton is instead driven by RMSUpdateStatusCommand.
        /// </summary>
        private DynamicButton _RMSFastModeOnButton;
        private DynamicButton _RMSFastModeOffButton;
        private DynamicButton _RMSFastFireButton;
        private DynamicButton _RMSFastFireConfigButton;
        private DynamicButton _RMSUpdateStatusButton;
        /// <summary>
        /// Wraps RMSUpdateStatus through EventLogger.LogAction. It is created before
        /// RMSUpdateStatusButton because that button receives it in its constructor.
        /// </summary>
        public RelayCommand RMSUpdateStatusCommand { get; private set; }
        /// <summary>
        /// Guarded by CheckRelayCanBeProgrammed. When it runs it only sends messages, so the actual
        /// programming happens in whatever handles ProgramRelayMessage.
        /// </summary>
        public RelayCommand ProgramRelayCommand { get; private set; }

        /// <summary>
        /// Every property below follows this pattern. The getter returns the field, and the setter
        /// goes through Set, which receives the property as an expression so the change is
        /// announced under that property's name. The constructor assigns through these setters, so
        /// the first assignments use the same notification path.
        /// </summary>
        public DynamicCheckBox EnablePLCLink
        {
            get
            {
                return _EnablePLCLink;
            }
            set
            {
                Set(() => EnablePLCLink, ref _EnablePLCLink, value);
            }
        }
        /// <summary>
        /// Range limits for this text box are fixed by its constructor arguments, not checked here.
        /// </summary>
        public DynamicTextBox RMSID
        {
            get
            {
                return _RMSID;
            }
            set
            {
                Set(() => RMSID, ref _RMSID, value);
            }
        }
        public DynamicTextBox CTMult
        {
            get
            {
                return _CTMult;
            }
            set
            {
                Set(() => CTMult, ref _CTMult, value);
            }
        }
        /// <summary>
        /// Options are the four frequency entries built in the constructor; the selected key is
        /// what is tied to PARM_RMSTX_FREQ.
        /// </summary>
        public DynamicDropDown RMSFreq
        {
            get
            {
                return _RMSFreq;
            }
            set
            {
                Set(() => RMSFreq, ref _RMSFreq, value);
            }
        }
        public DynamicDropDown ConfigPktTime
        {
            get
            {
                return _ConfigPktTime;
            }
            set
            {
                Set(() => ConfigPktTime, ref _ConfigPktTime, value);
            }
        }
        public DynamicDropDown ConfigPktInterval
        {
            get
            {
                return _ConfigPktInterval;
            }
            set
            {
                Set(() => ConfigPktInterval, ref _ConfigPktInterval, value);
            }
        }
        public DynamicDropDown NumConfigPkts
        {
            get
            {
                return _NumConfigPkts;
            }
            set
            {
                Set(() => NumConfigPkts, ref _NumConfigPkts, value);
            }
        }
        public DynamicDropDown MFlagDelay
        {
            get
            {
                return _MFlagDelay;
            }
            set
            {
                Set(() => MFlagDelay, ref _MFlagDelay, value);
            }
        }
        /// <summary>
        /// Flags A to H share one twenty-entry source list. The analog mappings further down use a
        /// shorter one.
        /// </summary>
        public DynamicDropDown FlagAInputSource
        {
            get
            {
                return _FlagAInputSource;
            }
            set
            {
                Set(() => FlagAInputSource, ref _FlagAInputSource, value);
            }
        }
        public DynamicDropDown FlagBInputSource
        {
            get
            {
                return _FlagBInputSource;
            }
            set
            {
                Set(() => FlagBInputSource, ref _FlagBInputSource, value);
            }
        }
        public DynamicDropDown FlagCInputSource
        {
            get
            {
                return _FlagCInputSource;
            }
            set
            {
                Set(() => FlagCInputSource, ref _FlagCInputSource, value);
            }
        }
        public DynamicDropDown FlagDInputSource
        {
            get
            {
                return _FlagDInputSource;
            }
            set
            {
                Set(() => FlagDInputSource, ref _FlagDInputSource, value);
            }
        }
        public DynamicDropDown FlagEInputSource
        {
            get
            {
                return _FlagEInputSource;
            }
            set
            {
                Set(() => FlagEInputSource, ref _FlagEInputSource, value);
            }
        }
        public DynamicDropDown FlagFInputSource
        {
            get
            {
                return _FlagFInputSource;
            }
            set
            {
                Set(() => FlagFInputSource, ref _FlagFInputSource, value);
            }
        }
        public DynamicDropDown FlagGInputSource
        {
            get
            {
                return _FlagGInputSource;
            }
            set
            {
                Set(() => FlagGInputSource, ref _FlagGInputSource, value);
            }
        }
        public DynamicDropDown FlagHInputSource
        {
            get
            {
                return _FlagHInputSource;
            }
            set
            {
                Set(() => FlagHInputSource, ref _FlagHInputSource, value);
            }
        }
        /// <summary>
        /// Limited to NONE or an analog input, because it is built from ANAInputSource rather than
        /// InputSource.
        /// </summary>
        public DynamicDropDown ANA1InputSource
        {
            get
            {
                return _ANA1InputSource;
            }
            set
            {
                Set(() => ANA1InputSource, ref _ANA1InputSource, value);
            }
        }
        public DynamicDropDown ANA2InputSource
        {
            get
            {
                return _ANA2InputSource;
            }
            set
            {
                Set(() => ANA2InputSource, ref _ANA2InputSource, value);
            }
        }
        /// <summary>
        /// Flag polarity drop-downs hold 0 or 1, normal or inverted, mapped in the constructor.
        /// </summary>
        public DynamicDropDown FlagAPolarity
        {
            get
            {
                return _FlagAPolarity;
            }
            set
            {
                Set(() => FlagAPolarity, ref _FlagAPolarity, value);
            }
        }
        public DynamicDropDown FlagBPolarity
        {
            get
            {
                return _FlagBPolarity;
            }
            set
            {
                Set(() => FlagBPolarity, ref _FlagBPolarity, value);
            }
        }
        public DynamicDropDown FlagCPolarity
        {
            get
            {
                return _FlagCPolarity;
            }
            set
            {
                Set(() => FlagCPolarity, ref _FlagCPolarity, value);
            }
        }
        public DynamicDropDown FlagDPolarity
        {
            get
            {
                return _FlagDPolarity;
            }
            set
            {
                Set(() => FlagDPolarity, ref _FlagDPolarity, value);
            }
        }
        public DynamicDropDown FlagEPolarity
        {
            get
            {
                return _FlagEPolarity;
            }
            set
            {
                Set(() => FlagEPolarity, ref _FlagEPolarity, value);
            }
        }
        public DynamicDropDown FlagFPolarity
        {
            get
            {
                return _FlagFPolarity;
            }
            set
            {
                Set(() => FlagFPolarity, ref _FlagFPolarity, value);
            }
        }
        public DynamicDropDown FlagGPolarity
        {
            get
            {
                return _FlagGPolarity;
            }
            set
            {
                Set(() => FlagGPolarity, ref _FlagGPolarity, value);
            }
        }
        public DynamicDropDown FlagHPolarity
        {
            get
            {
                return _FlagHPolarity;
            }
            set
            {
                Set(() => FlagHPolarity, ref _FlagHPolarity, value);
            }
        }
        /// <summary>
        /// Despite its name, this is bound to PARM_RMSTX_ANA1RANGE and offers the unipolar and
        /// bipolar choices.
        /// </summary>
        public DynamicDropDown ANA1Polarity
        {
            get
            {
                return _ANA1Polarity;
            }
            set
            {
                Set(() => ANA1Polarity, ref _ANA1Polarity, value);
            }
        }
        public DynamicDropDown ANA2Polarity
        {
            get
            {
                return _ANA2Polarity;
            }
            set
            {
                Set(() => ANA2Polarity, ref _ANA2Polarity, value);
            }
        }
        /// <summary>
        /// Type for flag A, chosen from the five ANAFLAG_TYPE entries.
        /// </summary>
        public DynamicDropDown FlagAType
        {
            get
            {
                return _FlagAType;
            }
            set
            {
                Set(() => FlagAType, ref _FlagAType, value);
            }
        }
        public DynamicDropDown FlagBType
        {
            get
            {
                return _FlagBType;
            }
            set
            {
                Set(() => FlagBType, ref _FlagBType, value);
            }
        }
        public DynamicDropDown FlagCType
        {
            get
            {
                return _FlagCType;
            }
            set
            {
                Set(() => FlagCType, ref _FlagCType, value);
            }
        }
        public DynamicDropDown FlagDType
        {
            get
            {
                return _FlagDType;
            }
            set
            {
                Set(() => FlagDType, ref _FlagDType, value);
            }
        }
        public DynamicDropDown FlagEType
        {
            get
            {
                return _FlagEType;
            }
            set
            {
                Set(() => FlagEType, ref _FlagEType, value);
            }
        }
        public DynamicDropDown FlagFType
        {
            get
            {
                return _FlagFType;
            }
            set
            {
                Set(() => FlagFType, ref _FlagFType, value);
            }
        }
        public DynamicDropDown FlagGType
        {
            get
            {
                return _FlagGType;
            }
            set
            {
                Set(() => FlagGType, ref _FlagGType, value);
            }
        }
        public DynamicDropDown FlagHType
        {
            get
            {
                return _FlagHType;
            }
            set
            {
                Set(() => FlagHType, ref _FlagHType, value);
            }
        }
        /// <summary>
        /// Low threshold for flag A. Its high counterpart is FlagAHigh, and this class never
        /// compares the two.
        /// </summary>
        public DynamicDropDown FlagALow
        {
            get
            {
                return _FlagALow;
            }
            set
            {
                Set(() => FlagALow, ref _FlagALow, value);
            }
        }
        public DynamicDropDown FlagBLow
        {
            get
            {
                return _FlagBLow;
            }
            set
            {
                Set(() => FlagBLow, ref _FlagBLow, value);
            }
        }
        public DynamicDropDown FlagCLow
        {
            get
            {
                return _FlagCLow;
            }
            set
            {
                Set(() => FlagCLow, ref _FlagCLow, value);
            }
        }
        public DynamicDropDown FlagDLow
        {
            get
            {
                return _FlagDLow;
            }
            set
            {
                Set(() => FlagDLow, ref _FlagDLow, value);
            }
        }
        public DynamicDropDown FlagELow
        {
            get
            {
                return _FlagELow;
            }
            set
            {
                Set(() => FlagELow, ref _FlagELow, value);
            }
        }
        public DynamicDropDown FlagFLow
        {
            get
            {
                return _FlagFLow;
            }
            set
            {
                Set(() => FlagFLow, ref _FlagFLow, value);
            }
        }
        public DynamicDropDown FlagGLow
        {
            get
            {
                return _FlagGLow;
            }
            set
            {
                Set(() => FlagGLow, ref _FlagGLow, value);
            }
        }
        public DynamicDropDown FlagHLow
        {
            get
            {
                return _FlagHLow;
            }
            set
            {
                Set(() => FlagHLow, ref _FlagHLow, value);
            }
        }
        public DynamicDropDown FlagAHigh
        {
            get
            {
                return _FlagAHigh;
            }
            set
            {
                Set(() => FlagAHigh, ref _FlagAHigh, value);
            }
        }
        public DynamicDropDown FlagBHigh
        {
            get
            {
                return _FlagBHigh;
            }
            set
            {
                Set(() => FlagBHigh, ref _FlagBHigh, value);
            }
        }
        public DynamicDropDown FlagCHigh
        {
            get
            {
                return _FlagCHigh;
            }
            set
            {
                Set(() => FlagCHigh, ref _FlagCHigh, value);
            }
        }
        public DynamicDropDown FlagDHigh
        {
            get
            {
                return _FlagDHigh;
            }
            set
            {
                Set(() => FlagDHigh, ref _FlagDHigh, value);
            }
        }
        public DynamicDropDown FlagEHigh
        {
            get
            {
                return _FlagEHigh;
            }
            set
            {
                Set(() => FlagEHigh, ref _FlagEHigh, value);
            }
        }
        public DynamicDropDown FlagFHigh
        {
            get
            {
                return _FlagFHigh;
            }
            set
            {
                Set(() => FlagFHigh, ref _FlagFHigh, value);
            }
        }
        public DynamicDropDown FlagGHigh
        {
            get
            {
                return _FlagGHigh;
            }
            set
            {
                Set(() => FlagGHigh, ref _FlagGHigh, value);
            }
        }
        public DynamicDropDown FlagHHigh
        {
            get
            {
                return _FlagHHigh;
            }
            set
            {
                Set(() => FlagHHigh, ref _FlagHHigh, value);
            }
        }
        /// <summary>
        /// Bound to the VAL_RMS_FLAGA status value rather than to a setting, so it reflects relay
        /// state instead of configuring it.
        /// </summary>
        public DynamicStatusCheckBox FlagAStatus
        {
            get
            {
                return _FlagAStatus;
            }
            set
            {
                Set(() => FlagAStatus, ref _FlagAStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagBStatus
        {
            get
            {
                return _FlagBStatus;
            }
            set
            {
                Set(() => FlagBStatus, ref _FlagBStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagCStatus
        {
            get
            {
                return _FlagCStatus;
            }
            set
            {
                Set(() => FlagCStatus, ref _FlagCStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagDStatus
        {
            get
            {
                return _FlagDStatus;
            }
            set
            {
                Set(() => FlagDStatus, ref _FlagDStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagEStatus
        {
            get
            {
                return _FlagEStatus;
            }
            set
            {
                Set(() => FlagEStatus, ref _FlagEStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagFStatus
        {
            get
            {
                return _FlagFStatus;
            }
            set
            {
                Set(() => FlagFStatus, ref _FlagFStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagGStatus
        {
            get
            {
                return _FlagGStatus;
            }
            set
            {
                Set(() => FlagGStatus, ref _FlagGStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagHStatus
        {
            get
            {
                return _FlagHStatus;
            }
            set
            {
                Set(() => FlagHStatus, ref _FlagHStatus, value);
            }
        }
        public DynamicStatusCheckBox FlagMStatus
        {
            get
            {
                return _FlagMStatus;
            }
            set
            {
                Set(() => FlagMStatus, ref _FlagMStatus, value);
            }
        }

        /// <summary>
        /// Raw reading of analog channel 1, shown without scaling or unit.
        /// </summary>
        public DynamicLabel Ana1Raw
        {
            get
            {
                return _Ana1Raw;
            }
            set
            {
                Set(() => Ana1Raw, ref _Ana1Raw, value);
            }
        }
        /// <summary>
        /// Channel 1 reading converted by the lambda in the constructor, rounded to two decimal
        /// places.
        /// </summary>
        public DynamicLabel Ana1Volts
        {
            get
            {
                return _Ana1Volts;
            }
            set
            {
                Set(() => Ana1Volts, ref _Ana1Volts, value);
            }
        }
        /// <summary>
        /// Channel 1 reading converted to degrees by the constructor's lambda.
        /// </summary>
        public DynamicLabel Ana1Actual
        {
            get
            {
                return _Ana1Actual;
            }
            set
            {
                Set(() => Ana1Actual, ref _Ana1Actual, value);
            }
        }
        public DynamicLabel Ana2Raw
        {
            get
            {
                return _Ana2Raw;
            }
            set
            {
                Set(() => Ana2Raw, ref _Ana2Raw, value);
            }
        }
        public DynamicLabel Ana2Volts
        {
            get
            {
                return _Ana2Volts;
            }
            set
            {
                Set(() => Ana2Volts, ref _Ana2Volts, value);
            }
        }
        /// <summary>
        /// Channel 2 reading converted to PSIG. Its formula differs from channel 1 by an offset, so
        /// the two Actual labels are not interchangeable.
        /// </summary>
        public DynamicLabel Ana2Actual
        {
            get
            {
                return _Ana2Actual;
            }
            set
            {
                Set(() => Ana2Actual, ref _Ana2Actual, value);
            }
        }
        /// <summary>
        /// The four action buttons all use PARM_RMSTX_RMSLINKON as their validity key with
        /// ValidityKeyChecksValue set, as does RMSUpdateStatusButton.
        /// </summary>
        public DynamicButton RMSFastModeOnButton
        {
            get
            {
                return _RMSFastModeOnButton;
            }
            set
            {
                Set(() => RMSFastModeOnButton, ref _RMSFastModeOnButton, value);
            }
        }
        public DynamicButton RMSFastModeOffButton
        {
            get
            {
                return _RMSFastModeOffButton;
            }
            set
            {
                Set(() => RMSFastModeOffButton, ref _RMSFastModeOffButton, value);
            }
        }
        public DynamicButton RMSFastFireButton
        {
            get
            {
                return _RMSFastFireButton;
            }
            set
            {
                Set(() => RMSFastFireButton, ref _RMSFastFireButton, value);
            }
        }
        public DynamicButton RMSFastFireConfigButton
        {
            get
            {
                return _RMSFastFireConfigButton;
            }
            set
            {
                Set(() => RMSFastFireConfigButton, ref _RMSFastFireConfigButton, value);
            }
        }
        public DynamicButton RMSUpdateStatusButton
        {
            get
            {
                return _RMSUpdateStatusButton;
            }
            set
            {
                Set(() => RMSUpdateStatusButton, ref _RMSUpdateStatusButton, value);
            }
        }

        /// <summary>
        /// dialogService goes to the base class and is also handed to each of the four action
        /// buttons, so they can show their own prompts and results.
        /// </summary>
        public RMSSetupViewModel(IDialogService dialogService)
            : base(dialogService)
        {
            // PARM_RMSTX_RMSLINKON bound here is the same key that all five buttons at the end of
            // the constructor use as APIValidityKey.
            EnablePLCLink = new DynamicCheckBox(rm.GetString("chkEnableRMS"), rm.GetString("info_RMS_PLCLink"), RelayAPI.PARM_RMSTX_RMSLINKON, true);
            // The ID accepts 0 through 1023, as passed to DynamicTextBox.
            RMSID = new DynamicTextBox(rm.GetString("lblID"), rm.GetString("info_RMS_ID"), RelayAPI.PARM_RMSTX_ID, 0, 1023, false);
            // The CT multiplier accepts 1 through 398; zero is outside the range given.
            CTMult = new DynamicTextBox(rm.GetString("lblCT"), rm.GetString("info_RMS_CTMult"), RelayAPI.PARM_RMSTX_CTMULT, 1, 398, false);
            // Maps four RelayAPI frequency constants to localized names. A collection initializer
            // calls Add for each entry, so if two keys in this or any dictionary below shared a
            // value, the constructor would throw ArgumentException.
            Dictionary<int, string> Freq = new Dictionary<int, string> { { RelayAPI.FREQ_RED, rm.GetString("rms_freq_red") }, { RelayAPI.FREQ_BLUE, rm.GetString("rms_freq_blue") }, { RelayAPI.FREQ_GREEN, rm.GetString("rms_freq_green") }, { RelayAPI.FREQ_YELLOW, rm.GetString("rms_freq_yellow") } };
            RMSFreq = new DynamicDropDown(rm.GetString("lblFreq"), rm.GetString("info_RMS_Freq"), RelayAPI.PARM_RMSTX_FREQ, Freq, false, false, null);
            // Config packet time and interval both offer values from 1 to 255 in steps of 1.
            ConfigPktTime = new DynamicDropDown(rm.GetString("lblConfTime"), rm.GetString("info_RMS_ConfigTime"), RelayAPI.PARM_RMSTX_CONFTIME, 1, 255, 1);
            ConfigPktInterval = new DynamicDropDown(rm.GetString("lblConfInterval"), rm.GetString("info_RMS_ConfigInterval"), RelayAPI.PARM_RMSTX_CONFINT, 1, 255, 1);
            // The packet count and the M-flag delay use the narrower range of 1 to 20, step 1.
            NumConfigPkts = new DynamicDropDown(rm.GetString("lblConfNum"), rm.GetString("info_RMS_ConfigNum"), RelayAPI.PARM_RMSTX_CONFNUM, 1, 20, 1);
            MFlagDelay = new DynamicDropDown(rm.GetString("lblMDelay"), rm.GetString("info_RMS_MDelay"), RelayAPI.PARM_RMSTX_MDELAY, 1, 20, 1);
            #region Inputs
            // Twenty entries: NONE, analog inputs 1 to 12, digital inputs 1 to 4, then the
            // POWERDIR, CALLTRIP and AUTOEX sources. The keys are RelayAPI STATUS constants, so
            // the stored mapping is that constant, not the position in this list.
            Dictionary<int, string> InputSource = new Dictionary<int, string> { { RelayAPI.STATUS_NONE, rm.GetString("dnp_three_status_input_array_NONE") }, { RelayAPI.STATUS_ANA1, rm.GetString("dnp_three_status_input_array_AI1") },
                 { RelayAPI.STATUS_ANA2, rm.GetString("dnp_three_status_input_array_AI2") }, { RelayAPI.STATUS_ANA3, rm.GetString("dnp_three_status_input_array_AI3") },
                 { RelayAPI.STATUS_ANA4, rm.GetString("dnp_three_status_input_array_AI4") }, { RelayAPI.STATUS_ANA5, rm.GetString("dnp_three_status_input_array_AI5") },
                 { RelayAPI.STATUS_ANA6, rm.GetString("dnp_three_status_input_array_AI6") }, { RelayAPI.STATUS_ANA7, rm.GetString("dnp_three_status_input_array_AI7") },
                 { RelayAPI.STATUS_ANA8, rm.GetString("dnp_three_status_input_array_AI8") }, { RelayAPI.STATUS_ANA9, rm.GetString("dnp_three_status_input_array_AI9") },
                 { RelayAPI.STATUS_ANA10, rm.GetString("dnp_three_status_input_array_AI10") }, { RelayAPI.STATUS_ANA11, rm.GetString("dnp_three_status_input_array_AI11") },
                 { RelayAPI.STATUS_ANA12, rm.GetString("dnp_three_status_input_array_AI12") }, { RelayAPI.STATUS_DIG1, rm.GetString("dnp_three_status_input_array_DI1") },
                 { RelayAPI.STATUS_DIG2, rm.GetString("dnp_three_status_input_array_DI2") }, { RelayAPI.STATUS_DIG3, rm.GetString("dnp_three_status_input_array_DI3") },
                 { RelayAPI.STATUS_DIG4, rm.GetString("dnp_three_status_input_array_DI4") }, { RelayAPI.STATUS_POWERDIR, rm.GetString("rms_inputsource_powerdir") },
                 { RelayAPI.STATUS_CALLTRIP, rm.GetString("rms_inputsource_relaytrip") }, { RelayAPI.STATUS_AUTOEX, rm.GetString("rms_inputsource_autoex") }
                 };
            // Thirteen entries: InputSource without the four digital inputs and the last three
            // sources, so an analog mapping cannot select them.
            Dictionary<int, string> ANAInputSource = new Dictionary<int, string> { { RelayAPI.STATUS_NONE, rm.GetString("dnp_three_status_input_array_NONE") }, { RelayAPI.STATUS_ANA1, rm.GetString("dnp_three_status_input_array_AI1") },
                 { RelayAPI.STATUS_ANA2, rm.GetString("dnp_three_status_input_array_AI2") }, { RelayAPI.STATUS_ANA3, rm.GetString("dnp_three_status_input_array_AI3") },
                 { RelayAPI.STATUS_ANA4, rm.GetString("dnp_three_status_input_array_AI4") }, { RelayAPI.STATUS_ANA5, rm.GetString("dnp_three_status_input_array_AI5") },
                 { RelayAPI.STATUS_ANA6, rm.GetString("dnp_three_status_input_array_AI6") }, { RelayAPI.STATUS_ANA7, rm.GetString("dnp_three_status_input_array_AI7") },
                 { RelayAPI.STATUS_ANA8, rm.GetString("dnp_three_status_input_array_AI8") }, { RelayAPI.STATUS_ANA9, rm.GetString("dnp_three_status_input_array_AI9") },
                 { RelayAPI.STATUS_ANA10, rm.GetString("dnp_three_status_input_array_AI10") }, { RelayAPI.STATUS_ANA11, rm.GetString("dnp_three_status_input_array_AI11") },
                 { RelayAPI.STATUS_ANA12, rm.GetString("dnp_three_status_input_array_AI12") }
                 };
            // All eight flag source drop-downs receive the same InputSource dictionary instance
            // and pass null for both label and info text.
            FlagAInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGAMAP, InputSource);
            FlagBInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGBMAP, InputSource);
            FlagCInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGCMAP, InputSource);
            FlagDInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGDMAP, InputSource);
            FlagEInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGEMAP, InputSource);
            FlagFInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGFMAP, InputSource);
            FlagGInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGGMAP, InputSource);
            FlagHInputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGHMAP, InputSource);
            // Both analog mappings share ANAInputSource.
            ANA1InputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANA1MAP, ANAInputSource);
            ANA2InputSource = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANA2MAP, ANAInputSource);
            #endregion
            #region Input Polarity
            // Polarity keys are plain 0 and 1 rather than RelayAPI constants: 0 is normal and 1 is
            // inverted.
            Dictionary<int, string> PolaritySource = new Dictionary<int, string> { { 0, rm.GetString("rms_polarity_normal") }, { 1, rm.GetString("rms_polarity_invert") } };
            FlagAPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGAPOL, PolaritySource);
            FlagBPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGBPOL, PolaritySource);
            FlagCPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGCPOL, PolaritySource);
            FlagDPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGDPOL, PolaritySource);
            FlagEPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGEPOL, PolaritySource);
            FlagFPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGFPOL, PolaritySource);
            FlagGPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGGPOL, PolaritySource);
            FlagHPolarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_FLAGHPOL, PolaritySource);
            // Analog ranges also use keys 0 and 1, meaning unipolar and bipolar. They are stored
            // under the ANA1RANGE and ANA2RANGE parameters even though the properties are named
            // Polarity.
            Dictionary<int, string> ANAPolaritySource = new Dictionary<int, string> { { 0, rm.GetString("rms_polarity_unipolar") }, { 1, rm.GetString("rms_polarity_bipolar") } };
            ANA1Polarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANA1RANGE, ANAPolaritySource);
            ANA2Polarity = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANA2RANGE, ANAPolaritySource);
            #endregion
            #region Flag Type
            // Five flag types keyed by RelayAPI ANAFLAG_TYPE constants. All eight type drop-downs
            // share this instance and pass an extra true to DynamicDropDown.
            Dictionary<int, string> RMSFlagDictionary = new Dictionary<int, string> { { RelayAPI.ANAFLAG_TYPE_OVER, rm.GetString("rms_flagtype_over") }, { RelayAPI.ANAFLAG_TYPE_UNDER, rm.GetString("rms_flagtype_under") }, { RelayAPI.ANAFLAG_TYPE_WINDOW_IN, rm.GetString("rms_flagtype_window_in") }, { RelayAPI.ANAFLAG_TYPE_WINDOW_OUT, rm.GetString("rms_flagtype_window_out") }, { RelayAPI.ANAFLAG_TYPE_DIGTHRESH, rm.GetString("rms_flagtype_digital") } };
            FlagAType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_A, RMSFlagDictionary, true);
            FlagBType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_B, RMSFlagDictionary, true);
            FlagCType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_C, RMSFlagDictionary, true);
            FlagDType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_D, RMSFlagDictionary, true);
            FlagEType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_E, RMSFlagDictionary, true);
            FlagFType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_F, RMSFlagDictionary, true);
            FlagGType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_G, RMSFlagDictionary, true);
            FlagHType = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_ANATYPE_H, RMSFlagDictionary, true);
            // Thresholds run from -5 to 5 with a 0.01 step and unit "V"; the 100 and 2 that follow
            // are passed through to DynamicDropDown. Each low and high pair is created together,
            // and all sixteen use identical limits.
            FlagALow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_A, -5, 5, 0.01, "V", 100, 2);
            FlagAHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_A, -5, 5, 0.01, "V", 100, 2);
            FlagBLow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_B, -5, 5, 0.01, "V", 100, 2);
            FlagBHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_B, -5, 5, 0.01, "V", 100, 2);
            FlagCLow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_C, -5, 5, 0.01, "V", 100, 2);
            FlagCHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_C, -5, 5, 0.01, "V", 100, 2);
            FlagDLow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_D, -5, 5, 0.01, "V", 100, 2);
            FlagDHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_D, -5, 5, 0.01, "V", 100, 2);
            FlagELow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_E, -5, 5, 0.01, "V", 100, 2);
            FlagEHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_E, -5, 5, 0.01, "V", 100, 2);
            FlagFLow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_F, -5, 5, 0.01, "V", 100, 2);
            FlagFHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_F, -5, 5, 0.01, "V", 100, 2);
            FlagGLow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_G, -5, 5, 0.01, "V", 100, 2);
            FlagGHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_G, -5, 5, 0.01, "V", 100, 2);
            FlagHLow = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHL_H, -5, 5, 0.01, "V", 100, 2);
            FlagHHigh = new DynamicDropDown(null, null, RelayAPI.PARM_RMSTX_THRESHH_H, -5, 5, 0.01, "V", 100, 2);
            #endregion
            #region Flag Status
            // Each status box is bound to its VAL_RMS_FLAG key with 1 as the final argument. FlagM
            // is set up the same way as A to H.
            FlagAStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGA, 1);
            FlagBStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGB, 1);
            FlagCStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGC, 1);
            FlagDStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGD, 1);
            FlagEStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGE, 1);
            FlagFStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGF, 1);
            FlagGStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGG, 1);
            FlagHStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGH, 1);
            FlagMStatus = new DynamicStatusCheckBox(null, null, RelayAPI.VAL_RMS_FLAGM, 1);
            #endregion
            #region Analog status
            // Raw, Volts and Actual all read VAL_RMS_ANA1. Raw uses the overload taking 0 and an
            // empty unit string, while the other two format through a lambda.
            Ana1Raw = new DynamicLabel(null, null, RelayAPI.VAL_RMS_ANA1, 0, "");
            // Worked example: a raw value of 127 gives 127 × 0.03937 = 4.99999, which rounds to
            // 5.00 and shows as "5" because double.ToString drops trailing zeros. The text uses
            // the current culture's decimal separator.
            Ana1Volts = new DynamicLabel(null, null, RelayAPI.VAL_RMS_ANA1, val => { return (Math.Round(val * 0.03937, 2).ToString()); });
            // Raw 127 gives 127 × 200 / 127 = 200 °C, and raw 64 gives 100.79, rounded to 101. The
            // 200.0 literal forces floating-point division even if val is an integer. Math.Round
            // without a mode rounds exact halves to even.
            Ana1Actual = new DynamicLabel(null, null, RelayAPI.VAL_RMS_ANA1, val => { return (Math.Round((val * 200.0 / 127.0) , 0).ToString()) + " °C"; });
            // Channel 2 labels repeat channel 1's setup, bound to VAL_RMS_ANA2.
            Ana2Raw = new DynamicLabel(null, null, RelayAPI.VAL_RMS_ANA2, 0, "");
            Ana2Volts = new DynamicLabel(null, null, RelayAPI.VAL_RMS_ANA2, val => { return (Math.Round(val * 0.03937, 2).ToString()); });
            // Offset scaling: raw 0 shows -2 PSIG and raw 127 shows 22 − 2 = 20 PSIG. Raw 64 gives
            // 11.09 − 2 = 9.09, rounded to 9.
            Ana2Actual = new DynamicLabel(null, null, RelayAPI.VAL_RMS_ANA2, val => { return (Math.Round((val * 22.0 / 127.0) - 2, 0).ToString()) + " PSIG"; });
            #endregion
            // The trailing true is MVVM Light's keepTargetAlive, which makes the command hold the
            // action delegate strongly instead of by weak reference. The delegate returned by
            // EventLogger.LogAction is referenced nowhere else in this class, so this keeps it
            // from being collected.
            ProgramRelayCommand = new RelayCommand(EventLogger.LogAction(SendProgRelay), CheckRelayCanBeProgrammed, true);
            // Has no canExecute, so the command is always executable. Any limit on using the
            // button comes from the validity key set on it.
            RMSUpdateStatusCommand = new RelayCommand(EventLogger.LogAction(RMSUpdateStatus), true);
            // Uses the command overload of DynamicButton, unlike the four buttons below.
            RMSUpdateStatusButton = new DynamicButton(rm.GetString("btnUpdateRMS"), null, RMSUpdateStatusCommand, null) { APIValidityKey = RelayAPI.PARM_RMSTX_RMSLINKON, ValidityKeyChecksValue = true };
            // Each action button takes texts for the prompt, status, pass and fail cases plus
            // dialogService. The on and off buttons both use DO_RMSFASTMODE and differ here only
            // in their texts.
            RMSFastModeOnButton = new DynamicButton(rm.GetString("btnFastModeOn"), null, RelayAPI.DO_RMSFASTMODE, rm.GetString("rms_fastmode_on_msg"), rm.GetString("rms_fastmode_on_status"), rm.GetString("rms_fastmode_on_pass"), rm.GetString("rms_fastmode_on_fail"), dialogService) { APIValidityKey = RelayAPI.PARM_RMSTX_RMSLINKON, ValidityKeyChecksValue = true };
            RMSFastModeOffButton = new DynamicButton(rm.GetString("btnFastModeOff"), null, RelayAPI.DO_RMSFASTMODE, rm.GetString("rms_fastmode_off_msg"), rm.GetString("rms_fastmode_off_status"), rm.GetString("rms_fastmode_off_pass"), rm.GetString("rms_fastmode_off_fail"), dialogService) { APIValidityKey = RelayAPI.PARM_RMSTX_RMSLINKON, ValidityKeyChecksValue = true };
            RMSFastFireButton = new DynamicButton(rm.GetString("btnFastFire"), null, RelayAPI.DO_RMSFASTFIRE, rm.GetString("rms_fastfire_msg"), rm.GetString("rms_fastfire_status"), rm.GetString("rms_fastfire_pass"), rm.GetString("rms_fastfire_fail"), dialogService) { APIValidityKey = RelayAPI.PARM_RMSTX_RMSLINKON, ValidityKeyChecksValue = true };
            RMSFastFireConfigButton = new DynamicButton(rm.GetString("btnFastFireConfig"), null, RelayAPI.DO_RMSFASTFIRECFG, rm.GetString("rms_fastfireconfig_msg"), rm.GetString("rms_fastfireconfig_status"), rm.GetString("rms_fastfireconfig_pass"), rm.GetString("rms_fastfireconfig_fail"), dialogService) { APIValidityKey = RelayAPI.PARM_RMSTX_RMSLINKON, ValidityKeyChecksValue = true };
            // Sent last, so any recipient that reads this view model's properties finds every
            // control already created.
            Messenger.Default.Send(new UpdateDynamicControlsMessage());
        }

        /// <summary>
        /// Messenger.Default.Send delivers to recipients synchronously, so the window message is
        /// fully handled before ProgramRelayMessage goes out.
        /// </summary>
        private void SendProgRelay()
        {
            Messenger.Default.Send(new OpenCloseRMSSetupWindowMessage(false, true));
            Messenger.Default.Send(new ProgramRelayMessage());
        }

        /// <summary>
        /// This is async void because it is the action of a RelayCommand. There is no Task for a
        /// caller to observe, so the inner catch handles failures here. The outer try/finally wraps
        /// every path, so the port is closed and RelayInUseMessage(false) is sent after a failed
        /// open, a read error or a success.
        /// </summary>
        private async void RMSUpdateStatus()
        {
            try
            {
                // Declared outside the inner try so it can hold OpenPort's out message and also
                // the text built in the catch.
                String commPortErr;
                try
                {
                    // OpenPort signals failure through its return value and the out message. On
                    // false, the message is shown, passed to CommError and the method returns,
                    // which still runs the finally.
                    if (!RelayAPI.ePort.OpenPort(Settings.Default.Port, out commPortErr))
                    {
                        _dialogService.ShowMessageBox(commPortErr, rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                        CommError(commPortErr);
                        return;
                    }
                    else
                    {
                        // The busy flag is raised only after the port opens. After a failed open,
                        // the finally therefore sends false without a matching true.
                        Messenger.Default.Send(new RelayInUseMessage(true));
                        // PurgeData runs after the port opens and before the read starts.
                        RelayAPI.PurgeData();
                        //Read the data and check for communication timeouts
                        await DoReadRelayMonStatAsync(rm.GetString("readerror_title"), rm.GetString("readerror"));
                    }
                }
                catch (Exception ex1)
                {
                    // Catches exceptions from OpenPort and from the awaited read, because await
                    // rethrows the exception of a faulted task. The text has the form "<readerror
                    // text>: <exception message>".
                    commPortErr = rm.GetString("readerror") + ": " + ex1.Message;
                    // The exception is logged before the dialog is shown, so the log entry exists
                    // however the dialog call turns out.
                    EventLogger.Write(ex1, commPortErr);
                    _dialogService.ShowMessageBox(commPortErr, rm.GetString("readerror_title"), MessageButtonStyle.OK, MessageType.Error);
                    CommError(commPortErr);
                }
            }
            finally
            {
                // Runs only after the awaited read finishes, not when the method first yields,
                // because a finally in an async method runs in the continuation. The port
                // therefore stays open for the whole read.
                RelayAPI.ClosePort();
                // Clears the busy state on every exit, matching the true sent before the read when
                // the port opened.
                Messenger.Default.Send(new RelayInUseMessage(false));
            }
        }
    }
}
