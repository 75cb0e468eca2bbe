
/*
 * Shows a relay's auxiliary I/O as bindable state: twelve analog inputs, four digital inputs and
 * three digital outputs, each with a user-chosen name and sensor profile. An
 * UpdateDynamicControlsMessage handler runs on the UI thread and rereads the aux type registers.
 * It then lets ChangeAuxType enable the channels that variant has and formats each reading with
 * GenerateSensorValues or UpdateDI. UpdateValues opens the port, marks the relay busy via
 * RelayInUseMessage and starts a status read, and the toggle methods flip one output from its read
 * state. Names and sensor choices persist in a comma-separated file, and GlobalSetup.AuxIOType
 * holds the variant shared with the rest of the program.
 */
using WelviRen;

using FieldPro.Interfaces;
using FieldPro.Misc;
using FieldPro.Properties;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

using RelayAPINS;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;

using static RelayAPINS.RelayAPI;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Keeps per-channel state in parallel numbered members rather than arrays. A change to how one
    /// channel behaves therefore has to be repeated by hand in each numbered copy: in the property
    /// groups, in the refresh handler, in ChangeAuxType, in the default generator, and in both the
    /// save and the read methods.
    /// </summary>
    public class AuxIOTabViewModel : ItemPanelViewModel
    {
        #region relaycommands
        /// <summary>
        /// Runs WindowClosing, which puts the last saved aux type back into the picker and then
        /// asks every reading and flag to be recomputed.
        /// </summary>
        public RelayCommand WindowClosingCommand { get; private set; }
        /// <summary>
        /// The RelayInUseMessage handler in the constructor re-queries this command's CanExecute
        /// after every busy or free announcement, including the two that UpdateValues sends itself.
        /// </summary>
        public RelayCommand UpdateValuesCommand { get; private set; }
        #endregion //relaycommands

        #region objectsbinding
        /// <summary>
        /// Starts from the shared GlobalSetup.AuxIOType, so the constructor's first AuxType
        /// assignment normally finds no change and skips the setter's side effect.
        /// </summary>
        private string _auxType = GlobalSetup.AuxIOType;

        /// <summary>
        /// Aux variant chosen in the picker, such as "H4" or "I9F". Assigning a different value
        /// re-runs ChangeAuxType at once, so the availability flags follow the selection before it
        /// is saved. An equal value does nothing, because Set reports no change.
        /// </summary>
        public string AuxType
        {
            get { return _auxType; }
            set
            {
                if (Set(() => AuxType, ref _auxType, value))
                {
                    ChangeAuxType(_auxType);
                }
            }
        }

        /// <summary>
        /// Choices for the AuxType picker, filled in the constructor. Each entry must make sense to
        /// ChangeAuxType: its second character is read as one hex digit, and a third character,
        /// when present, selects sub-variants.
        /// </summary>
        public ObservableCollection<string> AuxTypes { get; set; }

        /// <summary>
        /// Instance view of the static _SensorTypeList so that bindings can reach it; every
        /// instance hands out the same dictionary.
        /// </summary>
        public Dictionary<SensorType, string> SensorTypeList
        {
            get { return _SensorTypeList; }
        }

        /// <summary>
        /// Live value labels bound to relay value keys. Each analog channel has a Volts label,
        /// created with a "V" unit, and a Raw label with no unit. They are created once with the
        /// object and never replaced, so bindings to them stay valid for its lifetime.
        /// </summary>
        public DynamicLabel ANA1Volts { get; } = new DynamicLabel("", "", VAL_ANALOG1_VOLTS, 2, "V");
        public DynamicLabel ANA1Raw { get; } = new DynamicLabel("", "", VAL_ANALOG1, 0, "");
        public DynamicLabel ANA2Volts { get; } = new DynamicLabel("", "", VAL_ANALOG2_VOLTS, 2, "V");
        public DynamicLabel ANA2Raw { get; } = new DynamicLabel("", "", VAL_ANALOG2, 0, "");
        public DynamicLabel ANA3Volts { get; } = new DynamicLabel("", "", VAL_ANALOG3_VOLTS, 2, "V");
        public DynamicLabel ANA3Raw { get; } = new DynamicLabel("", "", VAL_ANALOG3, 0, "");
        public DynamicLabel ANA4Volts { get; } = new DynamicLabel("", "", VAL_ANALOG4_VOLTS, 2, "V");
        public DynamicLabel ANA4Raw { get; } = new DynamicLabel("", "", VAL_ANALOG4, 0, "");
        public DynamicLabel ANA5Volts { get; } = new DynamicLabel("", "", VAL_ANALOG5_VOLTS, 2, "V");
        public DynamicLabel ANA5Raw { get; } = new DynamicLabel("", "", VAL_ANALOG5, 0, "");
        public DynamicLabel ANA6Volts { get; } = new DynamicLabel("", "", VAL_ANALOG6_VOLTS, 2, "V");
        public DynamicLabel ANA6Raw { get; } = new DynamicLabel("", "", VAL_ANALOG6, 0, "");
        public DynamicLabel ANA7Volts { get; } = new DynamicLabel("", "", VAL_ANALOG7_VOLTS, 2, "V");
        public DynamicLabel ANA7Raw { get; } = new DynamicLabel("", "", VAL_ANALOG7, 0, "");
        public DynamicLabel ANA8Volts { get; } = new DynamicLabel("", "", VAL_ANALOG8_VOLTS, 2, "V");
        public DynamicLabel ANA8Raw { get; } = new DynamicLabel("", "", VAL_ANALOG8, 0, "");
        public DynamicLabel ANA9Volts { get; } = new DynamicLabel("", "", VAL_ANALOG9_VOLTS, 2, "V");
        public DynamicLabel ANA9Raw { get; } = new DynamicLabel("", "", VAL_ANALOG9, 0, "");
        public DynamicLabel ANA10Volts { get; } = new DynamicLabel("", "", VAL_ANALOG10_VOLTS, 2, "V");
        public DynamicLabel ANA10Raw { get; } = new DynamicLabel("", "", VAL_ANALOG10, 0, "");
        public DynamicLabel ANA11Volts { get; } = new DynamicLabel("", "", VAL_ANALOG11_VOLTS, 2, "V");
        public DynamicLabel ANA11Raw { get; } = new DynamicLabel("", "", VAL_ANALOG11, 0, "");
        public DynamicLabel ANA12Volts { get; } = new DynamicLabel("", "", VAL_ANALOG12_VOLTS, 2, "V");
        public DynamicLabel ANA12Raw { get; } = new DynamicLabel("", "", VAL_ANALOG12, 0, "");
        /// <summary>
        /// The GND, P5V, M5V and P33V readings; ChangeAuxType makes these visible only in its
        /// fallback case.
        /// </summary>
        public DynamicLabel ANAGNDVolts { get; } = new DynamicLabel("", "", VAL_ANALOGGND_VOLTS, 2, "V");
        public DynamicLabel ANAP5Volts { get; } = new DynamicLabel("", "", VAL_ANALOGP5V_VOLTS, 2, "V");
        public DynamicLabel ANAM5Volts { get; } = new DynamicLabel("", "", VAL_ANALOGM5V_VOLTS, 2, "V");
        public DynamicLabel ANAP33Volts { get; } = new DynamicLabel("", "", VAL_ANALOGP33V_VOLTS, 2, "V");

        /// <summary>
        /// Status indicators for the four digital inputs, read straight from the DIGIN keys
        /// whatever profile is chosen; UpdateDI separately produces the profile's active or
        /// inactive text for the table.
        /// </summary>
        public DynamicStatusCheckBox DI1 { get; } = new DynamicStatusCheckBox("", "", VAL_DIGIN1, 1);
        public DynamicStatusCheckBox DI2 { get; } = new DynamicStatusCheckBox("", "", VAL_DIGIN2, 1);
        public DynamicStatusCheckBox DI3 { get; } = new DynamicStatusCheckBox("", "", VAL_DIGIN3, 1);
        public DynamicStatusCheckBox DI4 { get; } = new DynamicStatusCheckBox("", "", VAL_DIGIN4, 1);

        /// <summary>
        /// Read back the outputs through the READDIGOUT keys, the same keys that ToggleDO1 to
        /// ToggleDO3 consult before deciding whether to send the on or the off command.
        /// </summary>
        public DynamicStatusCheckBox DO1 { get; } = new DynamicStatusCheckBox("", "", VAL_READDIGOUT1, 1);
        public DynamicStatusCheckBox DO2 { get; } = new DynamicStatusCheckBox("", "", VAL_READDIGOUT2, 1);
        public DynamicStatusCheckBox DO3 { get; } = new DynamicStatusCheckBox("", "", VAL_READDIGOUT3, 1);

        /// <summary>
        /// Catalogue of selectable sensor profiles. Each channel's choice list is filtered from it
        /// by Type, and saved configurations are matched back to its entries by ToString, so an
        /// entry's text acts as its persisted key. Changing an entry's text or the resource string
        /// behind it makes older files fall back to a default sensor. DefaultAnalogSensor and
        /// DefaultDigitalSensor are static, so they already exist when this instance list is built
        /// and appear in it as the same objects.
        /// </summary>
        public List<Sensor> Sensors = new List<Sensor>()
        {
            DefaultAnalogSensor,
            new OilLevelSensor("131-1139-00", 150, 180, 390, true),
            new OilLevelSensor("131-X36X-15", 115, 180, 245, false),
            new OilLevelSensor("131-X36X-30", 114, 161, 247, false),
            new OilLevelSensor("131-X36X-35", 149, 180, 246, false),
            new OilLevelSensor("131-X36X-38", 228, 274, 308, false),
            new OilLevelSensor("131-X36X-46", 135, 180, 248, false),
            new OilLevelSensor("131-X36X-50", 232, 274, 308, false),
            new OilLevelSensor("131-X36X-52", 113, 175, 247, false),
            new OilLevelSensor("131-X36X-61", 203, 244, 337, false),
            new OilLevelSensor("131-X36X-62", 222, 242, 326, false),
            new OilLevelSensor("131-X36X-63", 218, 238, 322, false),
            new OilLevelSensor("131-X36X-64", 149, 180, 246, false),
            new OilLevelSensor("131-X36X-66", 145, 180, 245, false),
            new OilLevelSensor("131-X36X-67", 149, 180, 237, false),
            new OilLevelSensor("131-X36X-68", 222, 242, 326, false),
            new OilLevelSensor("131-X36X-69", 243, 270, 316, false),
            new OilLevelSensor("131-X36X-88", 203, 255, 322, false),
            new OilLevelSensor("131-X36X-89", 140, 175, 225, false),
            new OilLevelSensor("131-X36X-95", 243, 270, 316, false),
            new OilLevelSensor("131-X36X-97", 114, 179, 246, false),
            new OilLevelSensor("131-X36X-05", 164, 180, 235, false),
            new OilLevelSensor("131-X36X-07", 153, 180, 238, false),
            new OilLevelSensor("131-X60X-03", 115, 180, 245, false),
            new OilLevelSensor("183-X515-71", 168, 180, 237, false),
            new OilLevelSensor("183-X515-72", 184, 241, 356, false),
            new OilLevelSensor("183-X515-73", 157, 180, 243, false),
            new OilLevelSensor("183-X517-94", 243, 270, 316, false),
            new OilLevelSensor("183-X520-48", 149, 180, 267, false),
            new OilLevelSensor("183-X520-49", 150, 180, 228, false),
            new OilLevelSensor("183-X546-15", 229, 270, 345, false),
            new PressureSensor("131-1106-XX -2-20 PSI", -2, 20),
            new PressureSensor("131-1213-XX -2-20 PSI", -2, 20),
            new TemperatureSensor("131-1075-XX 0-200°C (Unipolar 0V-5V)", 0, 200, false),
            new TemperatureSensor("131-1075-XX 0-200°C (Bipolar -5V-5V)", 0, 200, true),
            new TemperatureSensor("131-1207-XX 0-100°C (Unipolar 0V-5V)", 0, 100, false),
            new TemperatureSensor("131-1207-XX 0-100°C (Bipolar -5V-5V)", 0, 100, true),
            new TemperatureSensor("131-10XX-XX 0-100°C (Unipolar 0V-5V)", 0, 100, false),
            new TemperatureSensor("131-10XX-XX 0-100°C (Bipolar -5V-5V)", 0, 100, true),
            new TemperatureSensor("131-1212-XX 0-100°C (Unipolar 0V-5V)", 0, 100, false),
            new TemperatureSensor("131-1212-XX 0-100°C (Bipolar -5V-5V)", 0, 100, true),
            DefaultDigitalSensor,
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_other") + " - " + FPViewModelBase.rm.GetString("lblNormallyClosed"),
                FPViewModelBase.rm.GetString("on"), FPViewModelBase.rm.GetString("off")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("lblBFlag"),
                FPViewModelBase.rm.GetString("closed"), FPViewModelBase.rm.GetString("open")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("lblAFlag"),
                FPViewModelBase.rm.GetString("open"), FPViewModelBase.rm.GetString("closed")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_NPOpticalWater") + " 131-1214-XX",
                FPViewModelBase.rm.GetString("sensor_NPWet"), FPViewModelBase.rm.GetString("sensor_NPDry")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_NPFloat") + " 131-1119-XX",
                FPViewModelBase.rm.GetString("sensor_NPWet"), FPViewModelBase.rm.GetString("sensor_NPDry")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_VaultFloat") + " 131-1102-XX",
                FPViewModelBase.rm.GetString("sensor_VaultWet"), FPViewModelBase.rm.GetString("sensor_VaultDry")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_HandlePosition") + " 131-1138-XX",
                FPViewModelBase.rm.GetString("sensor_HandlePosition_NotAuto"), FPViewModelBase.rm.GetString("sensor_HandlePosition_Auto")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_VaultFire") + " 131-1216-XX",
                FPViewModelBase.rm.GetString("sensor_VaultFire_Fire"), FPViewModelBase.rm.GetString("sensor_VaultFire_Normal")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_PrimaryFault") + " 131-1249-XX",
                FPViewModelBase.rm.GetString("sensor_PrimaryFault_Fault"), FPViewModelBase.rm.GetString("sensor_PrimaryFault_Normal")),
            new BinaryStatusSensor("131-1139-00 (Digital)",
                FPViewModelBase.rm.GetString("sensor_oillevel_lowOil"), FPViewModelBase.rm.GetString("sensor_oillevel_Normal")),
            new BinaryStatusSensor("131-0361-07 (Digital)",
                FPViewModelBase.rm.GetString("sensor_oillevel_lowOil"), FPViewModelBase.rm.GetString("sensor_oillevel_Normal")),
            new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_oilMinder"),
                FPViewModelBase.rm.GetString("sensor_oillevel_Normal"), FPViewModelBase.rm.GetString("sensor_oilMinder_OilPresent")),
        };
        /// <summary>
        /// Fallback for analog channels whenever a channel has no sensor or a saved sensor text
        /// matches nothing. It is a Voltage profile, so it also appears in every channel list
        /// filtered to Voltage.
        /// </summary>
        public static Sensor DefaultAnalogSensor = new Sensor(SensorType.Voltage, FPViewModelBase.rm.GetString("sensor_other"), FPViewModelBase.rm.GetString("volts"), 1, 0);
        /// <summary>
        /// Fallback for digital inputs. It is a BinaryStatusSensor, which UpdateDI relies on when
        /// it casts the sensor. The entry in Sensors built from lblNormallyClosed passes the same
        /// on and off texts in swapped order.
        /// </summary>
        public static Sensor DefaultDigitalSensor = new BinaryStatusSensor(FPViewModelBase.rm.GetString("sensor_other") + " - " + FPViewModelBase.rm.GetString("lblNormallyOpen"), FPViewModelBase.rm.GetString("off"), FPViewModelBase.rm.GetString("on"));

        /// <summary>
        /// Display names for the sensor type pickers, keyed by SensorType. The strings come from
        /// the resource manager once, when the class is first initialized, so a later culture
        /// change does not update them.
        /// </summary>
        public static Dictionary<SensorType, string> _SensorTypeList = new Dictionary<SensorType, string>()
        {
            { SensorType.Voltage, FPViewModelBase.rm.GetString("sensor_other") },
            { SensorType.Pressure, FPViewModelBase.rm.GetString("sensor_pressure") },
            { SensorType.Temperature, FPViewModelBase.rm.GetString("sensor_temp") },
            { SensorType.OilLevel, FPViewModelBase.rm.GetString("sensor_oillevel") },
            { SensorType.BinaryStatus, FPViewModelBase.rm.GetString("sensor_binary_status") },
        };

        /// <summary>
        /// Per-channel sensor choices offered to the UI. Each list is rebuilt from Sensors by the
        /// matching SensorType setter, and it stays null until that type is first assigned a value
        /// different from the field's default.
        /// </summary>
        private List<Sensor> _AI1SensorList;
        private List<Sensor> _AI2SensorList;
        private List<Sensor> _AI3SensorList;
        private List<Sensor> _AI4SensorList;
        private List<Sensor> _AI5SensorList;
        private List<Sensor> _AI6SensorList;
        private List<Sensor> _AI7SensorList;
        private List<Sensor> _AI8SensorList;
        private List<Sensor> _AI9SensorList;
        private List<Sensor> _AI10SensorList;
        private List<Sensor> _AI11SensorList;
        private List<Sensor> _AI12SensorList;
        /// <summary>
        /// Type chosen for each analog channel; it decides which Sensors entries the channel's list
        /// offers. GenerateSensorValues does not read it, because the conversion follows the
        /// selected sensor's own Type.
        /// </summary>
        private SensorType _AI1SensorType;
        private SensorType _AI2SensorType;
        private SensorType _AI3SensorType;
        private SensorType _AI4SensorType;
        private SensorType _AI5SensorType;
        private SensorType _AI6SensorType;
        private SensorType _AI7SensorType;
        private SensorType _AI8SensorType;
        private SensorType _AI9SensorType;
        private SensorType _AI10SensorType;
        private SensorType _AI11SensorType;
        private SensorType _AI12SensorType;
        /// <summary>
        /// Selected profile per analog channel. Null is tolerated here and is formatted as
        /// DefaultAnalogSensor when readings are refreshed.
        /// </summary>
        private Sensor _AI1Sensor;
        private Sensor _AI2Sensor;
        private Sensor _AI3Sensor;
        private Sensor _AI4Sensor;
        private Sensor _AI5Sensor;
        private Sensor _AI6Sensor;
        private Sensor _AI7Sensor;
        private Sensor _AI8Sensor;
        private Sensor _AI9Sensor;
        private Sensor _AI10Sensor;
        private Sensor _AI11Sensor;
        private Sensor _AI12Sensor;

        /// <summary>
        /// Only ever replaced as a whole, by the AI1SensorType setter, never edited in place.
        /// Replacing the list is what raises the change notification, because a List raises none of
        /// its own.
        /// </summary>
        public List<Sensor> AI1SensorList
        {
            get { return _AI1SensorList; }
            set { Set(() => AI1SensorList, ref _AI1SensorList, value); }
        }

        public List<Sensor> AI2SensorList
        {
            get { return _AI2SensorList; }
            set { Set(() => AI2SensorList, ref _AI2SensorList, value); }
        }

        public List<Sensor> AI3SensorList
        {
            get { return _AI3SensorList; }
            set { Set(() => AI3SensorList, ref _AI3SensorList, value); }
        }

        public List<Sensor> AI4SensorList
        {
            get { return _AI4SensorList; }
            set { Set(() => AI4SensorList, ref _AI4SensorList, value); }
        }

        public List<Sensor> AI5SensorList
        {
            get { return _AI5SensorList; }
            set { Set(() => AI5SensorList, ref _AI5SensorList, value); }
        }

        public List<Sensor> AI6SensorList
        {
            get { return _AI6SensorList; }
            set { Set(() => AI6SensorList, ref _AI6SensorList, value); }
        }

        public List<Sensor> AI7SensorList
        {
            get { return _AI7SensorList; }
            set { Set(() => AI7SensorList, ref _AI7SensorList, value); }
        }

        public List<Sensor> AI8SensorList
        {
            get { return _AI8SensorList; }
            set { Set(() => AI8SensorList, ref _AI8SensorList, value); }
        }

        public List<Sensor> AI9SensorList
        {
            get { return _AI9SensorList; }
            set { Set(() => AI9SensorList, ref _AI9SensorList, value); }
        }

        public List<Sensor> AI10SensorList
        {
            get { return _AI10SensorList; }
            set { Set(() => AI10SensorList, ref _AI10SensorList, value); }
        }

        public List<Sensor> AI11SensorList
        {
            get { return _AI11SensorList; }
            set { Set(() => AI11SensorList, ref _AI11SensorList, value); }
        }

        public List<Sensor> AI12SensorList
        {
            get { return _AI12SensorList; }
            set { Set(() => AI12SensorList, ref _AI12SensorList, value); }
        }

        /// <summary>
        /// A change rebuilds the channel's choice list but leaves AI1Sensor as it was, so the
        /// selected sensor can briefly be an entry that is missing from the new list.
        /// ReadAuxIOConfig therefore assigns the sensor after the type.
        /// </summary>
        public SensorType AI1SensorType
        {
            get { return _AI1SensorType; }
            set
            {
                if (Set(() => AI1SensorType, ref _AI1SensorType, value))
                {
                    // ToList takes a snapshot, so entries added to Sensors later appear only after
                    // the type changes again.
                    AI1SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        /// <summary>
        /// Same pattern as AI1SensorType, for channel 2; channels 3 to 12 repeat it unchanged.
        /// </summary>
        public SensorType AI2SensorType
        {
            get { return _AI2SensorType; }
            set
            {
                if (Set(() => AI2SensorType, ref _AI2SensorType, value))
                {
                    AI2SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI3SensorType
        {
            get { return _AI3SensorType; }
            set
            {
                if (Set(() => AI3SensorType, ref _AI3SensorType, value))
                {
                    AI3SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI4SensorType
        {
            get { return _AI4SensorType; }
            set
            {
                if (Set(() => AI4SensorType, ref _AI4SensorType, value))
                {
                    AI4SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI5SensorType
        {
            get { return _AI5SensorType; }
            set
            {
                if (Set(() => AI5SensorType, ref _AI5SensorType, value))
                {
                    AI5SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI6SensorType
        {
            get { return _AI6SensorType; }
            set
            {
                if (Set(() => AI6SensorType, ref _AI6SensorType, value))
                {
                    AI6SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI7SensorType
        {
            get { return _AI7SensorType; }
            set
            {
                if (Set(() => AI7SensorType, ref _AI7SensorType, value))
                {
                    AI7SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI8SensorType
        {
            get { return _AI8SensorType; }
            set
            {
                if (Set(() => AI8SensorType, ref _AI8SensorType, value))
                {
                    AI8SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI9SensorType
        {
            get { return _AI9SensorType; }
            set
            {
                if (Set(() => AI9SensorType, ref _AI9SensorType, value))
                {
                    AI9SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI10SensorType
        {
            get { return _AI10SensorType; }
            set
            {
                if (Set(() => AI10SensorType, ref _AI10SensorType, value))
                {
                    AI10SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI11SensorType
        {
            get { return _AI11SensorType; }
            set
            {
                if (Set(() => AI11SensorType, ref _AI11SensorType, value))
                {
                    AI11SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType AI12SensorType
        {
            get { return _AI12SensorType; }
            set
            {
                if (Set(() => AI12SensorType, ref _AI12SensorType, value))
                {
                    AI12SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }

        /// <summary>
        /// The profile GenerateSensorValues uses for channel 1, and the one SaveAuxIOConfig writes,
        /// through ToString, as the fourth field of the AI1 line.
        /// </summary>
        public Sensor AI1Sensor
        {
            get { return _AI1Sensor; }
            set { Set(() => AI1Sensor, ref _AI1Sensor, value); }
        }
        public Sensor AI2Sensor
        {
            get { return _AI2Sensor; }
            set { Set(() => AI2Sensor, ref _AI2Sensor, value); }
        }
        public Sensor AI3Sensor
        {
            get { return _AI3Sensor; }
            set { Set(() => AI3Sensor, ref _AI3Sensor, value); }
        }
        public Sensor AI4Sensor
        {
            get { return _AI4Sensor; }
            set { Set(() => AI4Sensor, ref _AI4Sensor, value); }
        }
        public Sensor AI5Sensor
        {
            get { return _AI5Sensor; }
            set { Set(() => AI5Sensor, ref _AI5Sensor, value); }
        }
        public Sensor AI6Sensor
        {
            get { return _AI6Sensor; }
            set { Set(() => AI6Sensor, ref _AI6Sensor, value); }
        }
        public Sensor AI7Sensor
        {
            get { return _AI7Sensor; }
            set { Set(() => AI7Sensor, ref _AI7Sensor, value); }
        }
        public Sensor AI8Sensor
        {
            get { return _AI8Sensor; }
            set { Set(() => AI8Sensor, ref _AI8Sensor, value); }
        }
        public Sensor AI9Sensor
        {
            get { return _AI9Sensor; }
            set { Set(() => AI9Sensor, ref _AI9Sensor, value); }
        }
        public Sensor AI10Sensor
        {
            get { return _AI10Sensor; }
            set { Set(() => AI10Sensor, ref _AI10Sensor, value); }
        }
        public Sensor AI11Sensor
        {
            get { return _AI11Sensor; }
            set { Set(() => AI11Sensor, ref _AI11Sensor, value); }
        }
        public Sensor AI12Sensor
        {
            get { return _AI12Sensor; }
            set { Set(() => AI12Sensor, ref _AI12Sensor, value); }
        }

        /// <summary>
        /// Free-text channel names, saved as the second field of each line. Reading splits lines on
        /// commas, so a comma inside a name is read back as an extra field and shifts the type and
        /// sensor fields behind it.
        /// </summary>
        private string _AI1Name;
        private string _AI2Name;
        private string _AI3Name;
        private string _AI4Name;
        private string _AI5Name;
        private string _AI6Name;
        private string _AI7Name;
        private string _AI8Name;
        private string _AI9Name;
        private string _AI10Name;
        private string _AI11Name;
        private string _AI12Name;
        /// <summary>
        /// Setting a name notifies only AI1Name. AI1NameFull has no notification of its own and is
        /// refreshed when WindowClosing raises it.
        /// </summary>
        public string AI1Name
        {
            get { return _AI1Name; }
            set { Set(() => AI1Name, ref _AI1Name, value); }
        }
        public string AI2Name
        {
            get { return _AI2Name; }
            set { Set(() => AI2Name, ref _AI2Name, value); }
        }
        public string AI3Name
        {
            get { return _AI3Name; }
            set { Set(() => AI3Name, ref _AI3Name, value); }
        }
        public string AI4Name
        {
            get { return _AI4Name; }
            set { Set(() => AI4Name, ref _AI4Name, value); }
        }
        public string AI5Name
        {
            get { return _AI5Name; }
            set { Set(() => AI5Name, ref _AI5Name, value); }
        }
        public string AI6Name
        {
            get { return _AI6Name; }
            set { Set(() => AI6Name, ref _AI6Name, value); }
        }
        public string AI7Name
        {
            get { return _AI7Name; }
            set { Set(() => AI7Name, ref _AI7Name, value); }
        }
        public string AI8Name
        {
            get { return _AI8Name; }
            set { Set(() => AI8Name, ref _AI8Name, value); }
        }
        public string AI9Name
        {
            get { return _AI9Name; }
            set { Set(() => AI9Name, ref _AI9Name, value); }
        }
        public string AI10Name
        {
            get { return _AI10Name; }
            set { Set(() => AI10Name, ref _AI10Name, value); }
        }
        public string AI11Name
        {
            get { return _AI11Name; }
            set { Set(() => AI11Name, ref _AI11Name, value); }
        }
        public string AI12Name
        {
            get { return _AI12Name; }
            set { Set(() => AI12Name, ref _AI12Name, value); }
        }
        /// <summary>
        /// Localized channel label, then ": ", then the name. A null name leaves just the label and
        /// colon, since string concatenation treats null as empty.
        /// </summary>
        public string AI1NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_one") + ": " + _AI1Name; }
        }
        public string AI2NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_two") + ": " + _AI2Name; }
        }
        public string AI3NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_three") + ": " + _AI3Name; }
        }
        public string AI4NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_four") + ": " + _AI4Name; }
        }
        public string AI5NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_five") + ": " + _AI5Name; }
        }
        public string AI6NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_six") + ": " + _AI6Name; }
        }
        public string AI7NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_seven") + ": " + _AI7Name; }
        }
        public string AI8NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_eight") + ": " + _AI8Name; }
        }
        public string AI9NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_nine") + ": " + _AI9Name; }
        }
        public string AI10NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_ten") + ": " + _AI10Name; }
        }
        public string AI11NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_eleven") + ": " + _AI11Name; }
        }
        public string AI12NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_a_twelve") + ": " + _AI12Name; }
        }

        /// <summary>
        /// Backing fields for the digital input names. They are public, so writing them directly
        /// skips the change notification that DI1Name to DI4Name raise.
        /// </summary>
        public string _DI1Name;
        public string _DI2Name;
        public string _DI3Name;
        public string _DI4Name;
        /// <summary>
        /// Same notification rule as the analog names: DI1NameFull is refreshed only when
        /// WindowClosing raises its change.
        /// </summary>
        public string DI1Name
        {
            get { return _DI1Name; }
            set { Set(() => DI1Name, ref _DI1Name, value); }
        }
        public string DI2Name
        {
            get { return _DI2Name; }
            set { Set(() => DI2Name, ref _DI2Name, value); }
        }
        public string DI3Name
        {
            get { return _DI3Name; }
            set { Set(() => DI3Name, ref _DI3Name, value); }
        }
        public string DI4Name
        {
            get { return _DI4Name; }
            set { Set(() => DI4Name, ref _DI4Name, value); }
        }
        public string DI1NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_di_one") + ": " + _DI1Name; }
        }
        public string DI2NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_di_two") + ": " + _DI2Name; }
        }
        public string DI3NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_di_three") + ": " + _DI3Name; }
        }
        public string DI4NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_di_four") + ": " + _DI4Name; }
        }
        /// <summary>
        /// Choice lists for the digital inputs, rebuilt by the DI type setters. ReadAuxIOConfig
        /// always sets those types to BinaryStatus, so after a load the lists hold the Sensors
        /// entries whose Type is BinaryStatus.
        /// </summary>
        private List<Sensor> _DI1SensorList;
        private List<Sensor> _DI2SensorList;
        private List<Sensor> _DI3SensorList;
        private List<Sensor> _DI4SensorList;
        public List<Sensor> DI1SensorList
        {
            get { return _DI1SensorList; }
            set { Set(() => DI1SensorList, ref _DI1SensorList, value); }
        }
        public List<Sensor> DI2SensorList
        {
            get { return _DI2SensorList; }
            set { Set(() => DI2SensorList, ref _DI2SensorList, value); }
        }
        public List<Sensor> DI3SensorList
        {
            get { return _DI3SensorList; }
            set { Set(() => DI3SensorList, ref _DI3SensorList, value); }
        }
        public List<Sensor> DI4SensorList
        {
            get { return _DI4SensorList; }
            set { Set(() => DI4SensorList, ref _DI4SensorList, value); }
        }

        /// <summary>
        /// UpdateDI casts each digital sensor to BinaryStatusSensor. The sensor stored for a
        /// digital channel therefore has to be one, or null, which is mapped to
        /// DefaultDigitalSensor.
        /// </summary>
        private SensorType _DI1SensorType;
        private SensorType _DI2SensorType;
        private SensorType _DI3SensorType;
        private SensorType _DI4SensorType;
        private Sensor _DI1Sensor;
        private Sensor _DI2Sensor;
        private Sensor _DI3Sensor;
        private Sensor _DI4Sensor;

        /// <summary>
        /// Like the analog type setters, a change rebuilds DI1SensorList from Sensors and leaves
        /// DI1Sensor untouched.
        /// </summary>
        public SensorType DI1SensorType
        {
            get { return _DI1SensorType; }
            set
            {
                if (Set(() => DI1SensorType, ref _DI1SensorType, value))
                {
                    DI1SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType DI2SensorType
        {
            get { return _DI2SensorType; }
            set
            {
                if (Set(() => DI2SensorType, ref _DI2SensorType, value))
                {
                    DI2SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType DI3SensorType
        {
            get { return _DI3SensorType; }
            set
            {
                if (Set(() => DI3SensorType, ref _DI3SensorType, value))
                {
                    DI3SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        public SensorType DI4SensorType
        {
            get { return _DI4SensorType; }
            set
            {
                if (Set(() => DI4SensorType, ref _DI4SensorType, value))
                {
                    DI4SensorList = Sensors.Where(s => s.Type == value).ToList();
                }
            }
        }
        /// <summary>
        /// Read by the refresh handler on each update, and written as the fourth field of the DI1
        /// line when saving.
        /// </summary>
        public Sensor DI1Sensor
        {
            get { return _DI1Sensor; }
            set { Set(() => DI1Sensor, ref _DI1Sensor, value); }
        }
        public Sensor DI2Sensor
        {
            get { return _DI2Sensor; }
            set { Set(() => DI2Sensor, ref _DI2Sensor, value); }
        }
        public Sensor DI3Sensor
        {
            get { return _DI3Sensor; }
            set { Set(() => DI3Sensor, ref _DI3Sensor, value); }
        }
        public Sensor DI4Sensor
        {
            get { return _DI4Sensor; }
            set { Set(() => DI4Sensor, ref _DI4Sensor, value); }
        }

        /// <summary>
        /// Output names have no sensor profile: they appear only in the full-name labels and as the
        /// second field of the DO lines in the saved file.
        /// </summary>
        public string _DO1Name;
        public string _DO2Name;
        public string _DO3Name;
        public string DO1Name
        {
            get { return _DO1Name; }
            set { Set(() => DO1Name, ref _DO1Name, value); }
        }
        public string DO2Name
        {
            get { return _DO2Name; }
            set { Set(() => DO2Name, ref _DO2Name, value); }
        }
        public string DO3Name
        {
            get { return _DO3Name; }
            set { Set(() => DO3Name, ref _DO3Name, value); }
        }
        /// <summary>
        /// Computed like the analog full names and likewise refreshed only when WindowClosing
        /// raises its change.
        /// </summary>
        public string DO1NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_do_one") + ": " + _DO1Name; }
        }
        public string DO2NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_do_two") + ": " + _DO2Name; }
        }
        public string DO3NameFull
        {
            get { return FPViewModelBase.rm.GetString("analogs_do_three") + ": " + _DO3Name; }
        }
        #endregion //objectsbinding

        #region gettersetters
        /// <summary>
        /// Header text that ChangeAuxType builds from the resource label and the aux type string;
        /// it is set even when the type is null.
        /// </summary>
        private string _auxTypeLbl;
        public string AuxTypeLbl
        {
            get { return _auxTypeLbl; }
            set { Set(() => AuxTypeLbl, ref _auxTypeLbl, value); }
        }
        /// <summary>
        /// Availability flags are written only by ChangeAuxType, which assigns all twenty-three of
        /// them in every case. No flag keeps a value from a previous variant.
        /// </summary>
        private bool _ai1Available;
        public bool AI1Available
        {
            get { return _ai1Available; }
            protected set { Set(() => AI1Available, ref _ai1Available, value); }
        }
        private bool _ai2Available;
        public bool AI2Available
        {
            get { return _ai2Available; }
            protected set { Set(() => AI2Available, ref _ai2Available, value); }
        }
        private bool _ai3Available;
        public bool AI3Available
        {
            get { return _ai3Available; }
            protected set { Set(() => AI3Available, ref _ai3Available, value); }
        }
        private bool _ai4Available;
        public bool AI4Available
        {
            get { return _ai4Available; }
            protected set { Set(() => AI4Available, ref _ai4Available, value); }
        }
        private bool _ai5Available;
        public bool AI5Available
        {
            get { return _ai5Available; }
            protected set { Set(() => AI5Available, ref _ai5Available, value); }
        }
        private bool _ai6Available;
        public bool AI6Available
        {
            get { return _ai6Available; }
            protected set { Set(() => AI6Available, ref _ai6Available, value); }
        }
        private bool _ai7Available;
        public bool AI7Available
        {
            get { return _ai7Available; }
            protected set { Set(() => AI7Available, ref _ai7Available, value); }
        }
        private bool _ai8Available;
        public bool AI8Available
        {
            get { return _ai8Available; }
            protected set { Set(() => AI8Available, ref _ai8Available, value); }
        }
        private bool _ai9Available;
        public bool AI9Available
        {
            get { return _ai9Available; }
            protected set { Set(() => AI9Available, ref _ai9Available, value); }
        }
        private bool _ai10Available;
        public bool AI10Available
        {
            get { return _ai10Available; }
            protected set { Set(() => AI10Available, ref _ai10Available, value); }
        }
        private bool _ai11Available;
        public bool AI11Available
        {
            get { return _ai11Available; }
            protected set { Set(() => AI11Available, ref _ai11Available, value); }
        }
        private bool _ai12Available;
        public bool AI12Available
        {
            get { return _ai12Available; }
            protected set { Set(() => AI12Available, ref _ai12Available, value); }
        }
        /// <summary>
        /// The four supply readings are enabled only by ChangeAuxType's default case, reached by a
        /// null type or by a second character of 0 or A to F.
        /// </summary>
        private bool _gndAvailable;
        public bool GNDAvailable
        {
            get { return _gndAvailable; }
            protected set { Set(() => GNDAvailable, ref _gndAvailable, value); }
        }
        private bool _P5VAvailable;
        public bool P5VAvailable
        {
            get { return _P5VAvailable; }
            protected set { Set(() => P5VAvailable, ref _P5VAvailable, value); }
        }
        private bool _M5VAvailable;
        public bool M5VAvailable
        {
            get { return _M5VAvailable; }
            protected set { Set(() => M5VAvailable, ref _M5VAvailable, value); }
        }
        private bool _P33VAvailable;
        public bool P33VAvailable
        {
            get { return _P33VAvailable; }
            protected set { Set(() => P33VAvailable, ref _P33VAvailable, value); }
        }
        /// <summary>
        /// For variants 5 and 9, digital input 4 depends on the sub-letter: a third character of D
        /// hides it.
        /// </summary>
        private bool _di1Available;
        public bool DI1Available
        {
            get { return _di1Available; }
            protected set { Set(() => DI1Available, ref _di1Available, value); }
        }
        private bool _di2Available;
        public bool DI2Available
        {
            get { return _di2Available; }
            protected set { Set(() => DI2Available, ref _di2Available, value); }
        }
        private bool _di3Available;
        public bool DI3Available
        {
            get { return _di3Available; }
            protected set { Set(() => DI3Available, ref _di3Available, value); }
        }
        private bool _di4Available;
        public bool DI4Available
        {
            get { return _di4Available; }
            protected set { Set(() => DI4Available, ref _di4Available, value); }
        }
        /// <summary>
        /// Output availability for the variant. For variant 5, DO1 and DO2 depend on the sub-letter
        /// being F or G, while DO3 is enabled only by variants 7 and 8 and the default case.
        /// </summary>
        private bool _do1Available;
        public bool DO1Available
        {
            get { return _do1Available; }
            protected set { Set(() => DO1Available, ref _do1Available, value); }
        }
        private bool _do2Available;
        public bool DO2Available
        {
            get { return _do2Available; }
            protected set { Set(() => DO2Available, ref _do2Available, value); }
        }
        private bool _do3Available;
        public bool DO3Available
        {
            get { return _do3Available; }
            protected set { Set(() => DO3Available, ref _do3Available, value); }
        }

        /// <summary>
        /// Backing fields for the converted analog values. They are public, so assigning them
        /// directly skips the notification that the matching ScaledValue setters raise.
        /// </summary>
        public double _AI1ScaledValue;
        public double _AI2ScaledValue;
        public double _AI3ScaledValue;
        public double _AI4ScaledValue;
        public double _AI5ScaledValue;
        public double _AI6ScaledValue;
        public double _AI7ScaledValue;
        public double _AI8ScaledValue;
        public double _AI9ScaledValue;
        public double _AI10ScaledValue;
        public double _AI11ScaledValue;
        public double _AI12ScaledValue;
        /// <summary>
        /// Set once per refresh from GenerateSensorValues. It holds the profile-scaled number, 0 or
        /// 1 for binary status profiles, or 0 when the read failed.
        /// </summary>
        public double AI1ScaledValue
        {
            get { return _AI1ScaledValue; }
            protected set { Set(() => AI1ScaledValue, ref _AI1ScaledValue, value); }
        }
        public double AI2ScaledValue
        {
            get { return _AI2ScaledValue; }
            protected set { Set(() => AI2ScaledValue, ref _AI2ScaledValue, value); }
        }
        public double AI3ScaledValue
        {
            get { return _AI3ScaledValue; }
            protected set { Set(() => AI3ScaledValue, ref _AI3ScaledValue, value); }
        }
        public double AI4ScaledValue
        {
            get { return _AI4ScaledValue; }
            protected set { Set(() => AI4ScaledValue, ref _AI4ScaledValue, value); }
        }
        public double AI5ScaledValue
        {
            get { return _AI5ScaledValue; }
            protected set { Set(() => AI5ScaledValue, ref _AI5ScaledValue, value); }
        }
        public double AI6ScaledValue
        {
            get { return _AI6ScaledValue; }
            protected set { Set(() => AI6ScaledValue, ref _AI6ScaledValue, value); }
        }
        public double AI7ScaledValue
        {
            get { return _AI7ScaledValue; }
            protected set { Set(() => AI7ScaledValue, ref _AI7ScaledValue, value); }
        }
        public double AI8ScaledValue
        {
            get { return _AI8ScaledValue; }
            protected set { Set(() => AI8ScaledValue, ref _AI8ScaledValue, value); }
        }
        public double AI9ScaledValue
        {
            get { return _AI9ScaledValue; }
            protected set { Set(() => AI9ScaledValue, ref _AI9ScaledValue, value); }
        }
        public double AI10ScaledValue
        {
            get { return _AI10ScaledValue; }
            protected set { Set(() => AI10ScaledValue, ref _AI10ScaledValue, value); }
        }
        public double AI11ScaledValue
        {
            get { return _AI11ScaledValue; }
            protected set { Set(() => AI11ScaledValue, ref _AI11ScaledValue, value); }
        }
        public double AI12ScaledValue
        {
            get { return _AI12ScaledValue; }
            protected set { Set(() => AI12ScaledValue, ref _AI12ScaledValue, value); }
        }

        private string _AI1Title;
        private string _AI2Title;
        private string _AI3Title;
        private string _AI4Title;
        private string _AI5Title;
        private string _AI6Title;
        private string _AI7Title;
        private string _AI8Title;
        private string _AI9Title;
        private string _AI10Title;
        private string _AI11Title;
        private string _AI12Title;
        public string AI1Title
        {
            get { return _AI1Title; }
            protected set { Set(() => AI1Title, ref _AI1Title, value); }
        }
        public string AI2Title
        {
            get { return _AI2Title; }
            protected set { Set(() => AI2Title, ref _AI2Title, value); }
        }
        public string AI3Title
        {
            get { return _AI3Title; }
            protected set { Set(() => AI3Title, ref _AI3Title, value); }
        }
        public string AI4Title
        {
            get { return _AI4Title; }
            protected set { Set(() => AI4Title, ref _AI4Title, value); }
        }
        public string AI5Title
        {
            get { return _AI5Title; }
            protected set { Set(() => AI5Title, ref _AI5Title, value); }
        }
        public string AI6Title
        {
            get { return _AI6Title; }
            protected set { Set(() => AI6Title, ref _AI6Title, value); }
        }
        public string AI7Title
        {
            get { return _AI7Title; }
            protected set { Set(() => AI7Title, ref _AI7Title, value); }
        }
        public string AI8Title
        {
            get { return _AI8Title; }
            protected set { Set(() => AI8Title, ref _AI8Title, value); }
        }
        public string AI9Title
        {
            get { return _AI9Title; }
            protected set { Set(() => AI9Title, ref _AI9Title, value); }
        }
        public string AI10Title
        {
            get { return _AI10Title; }
            protected set { Set(() => AI10Title, ref _AI10Title, value); }
        }
        public string AI11Title
        {
            get { return _AI11Title; }
            protected set { Set(() => AI11Title, ref _AI11Title, value); }
        }
        public string AI12Title
        {
            get { return _AI12Title; }
            protected set { Set(() => AI12Title, ref _AI12Title, value); }
        }
        /// <summary>
        /// Multi-line dial captions from GenerateSensorValues: scaled value and unit (except for
        /// Voltage and binary profiles), then volts with two decimals, then the ADC count, each on
        /// its own line. They are empty when the read failed.
        /// </summary>
        private string _AI1DialText;
        private string _AI2DialText;
        private string _AI3DialText;
        private string _AI4DialText;
        private string _AI5DialText;
        private string _AI6DialText;
        private string _AI7DialText;
        private string _AI8DialText;
        private string _AI9DialText;
        private string _AI10DialText;
        private string _AI11DialText;
        private string _AI12DialText;
        public string AI1DialText
        {
            get { return _AI1DialText; }
            protected set { Set(() => AI1DialText, ref _AI1DialText, value); }
        }
        public string AI2DialText
        {
            get { return _AI2DialText; }
            protected set { Set(() => AI2DialText, ref _AI2DialText, value); }
        }
        public string AI3DialText
        {
            get { return _AI3DialText; }
            protected set { Set(() => AI3DialText, ref _AI3DialText, value); }
        }
        public string AI4DialText
        {
            get { return _AI4DialText; }
            protected set { Set(() => AI4DialText, ref _AI4DialText, value); }
        }
        public string AI5DialText
        {
            get { return _AI5DialText; }
            protected set { Set(() => AI5DialText, ref _AI5DialText, value); }
        }
        public string AI6DialText
        {
            get { return _AI6DialText; }
            protected set { Set(() => AI6DialText, ref _AI6DialText, value); }
        }
        public string AI7DialText
        {
            get { return _AI7DialText; }
            protected set { Set(() => AI7DialText, ref _AI7DialText, value); }
        }
        public string AI8DialText
        {
            get { return _AI8DialText; }
            protected set { Set(() => AI8DialText, ref _AI8DialText, value); }
        }
        public string AI9DialText
        {
            get { return _AI9DialText; }
            protected set { Set(() => AI9DialText, ref _AI9DialText, value); }
        }
        public string AI10DialText
        {
            get { return _AI10DialText; }
            protected set { Set(() => AI10DialText, ref _AI10DialText, value); }
        }
        public string AI11DialText
        {
            get { return _AI11DialText; }
            protected set { Set(() => AI11DialText, ref _AI11DialText, value); }
        }
        public string AI12DialText
        {
            get { return _AI12DialText; }
            protected set { Set(() => AI12DialText, ref _AI12DialText, value); }
        }

        /// <summary>
        /// Short table text: the scaled value with one decimal and its unit, or the active or
        /// inactive text for binary profiles. It is empty when the read failed.
        /// </summary>
        private string _AI1ScaledValueText;
        private string _AI2ScaledValueText;
        private string _AI3ScaledValueText;
        private string _AI4ScaledValueText;
        private string _AI5ScaledValueText;
        private string _AI6ScaledValueText;
        private string _AI7ScaledValueText;
        private string _AI8ScaledValueText;
        private string _AI9ScaledValueText;
        private string _AI10ScaledValueText;
        private string _AI11ScaledValueText;
        private string _AI12ScaledValueText;
        public string AI1ScaledValueText
        {
            get { return _AI1ScaledValueText; }
            protected set { Set(() => AI1ScaledValueText, ref _AI1ScaledValueText, value); }
        }
        public string AI2ScaledValueText
        {
            get { return _AI2ScaledValueText; }
            protected set { Set(() => AI2ScaledValueText, ref _AI2ScaledValueText, value); }
        }
        public string AI3ScaledValueText
        {
            get { return _AI3ScaledValueText; }
            protected set { Set(() => AI3ScaledValueText, ref _AI3ScaledValueText, value); }
        }
        public string AI4ScaledValueText
        {
            get { return _AI4ScaledValueText; }
            protected set { Set(() => AI4ScaledValueText, ref _AI4ScaledValueText, value); }
        }
        public string AI5ScaledValueText
        {
            get { return _AI5ScaledValueText; }
            protected set { Set(() => AI5ScaledValueText, ref _AI5ScaledValueText, value); }
        }
        public string AI6ScaledValueText
        {
            get { return _AI6ScaledValueText; }
            protected set { Set(() => AI6ScaledValueText, ref _AI6ScaledValueText, value); }
        }
        public string AI7ScaledValueText
        {
            get { return _AI7ScaledValueText; }
            protected set { Set(() => AI7ScaledValueText, ref _AI7ScaledValueText, value); }
        }
        public string AI8ScaledValueText
        {
            get { return _AI8ScaledValueText; }
            protected set { Set(() => AI8ScaledValueText, ref _AI8ScaledValueText, value); }
        }
        public string AI9ScaledValueText
        {
            get { return _AI9ScaledValueText; }
            protected set { Set(() => AI9ScaledValueText, ref _AI9ScaledValueText, value); }
        }
        public string AI10ScaledValueText
        {
            get { return _AI10ScaledValueText; }
            protected set { Set(() => AI10ScaledValueText, ref _AI10ScaledValueText, value); }
        }
        public string AI11ScaledValueText
        {
            get { return _AI11ScaledValueText; }
            protected set { Set(() => AI11ScaledValueText, ref _AI11ScaledValueText, value); }
        }
        public string AI12ScaledValueText
        {
            get { return _AI12ScaledValueText; }
            protected set { Set(() => AI12ScaledValueText, ref _AI12ScaledValueText, value); }
        }

        /// <summary>
        /// Raw digital input value as read, widened to a double. It is also 0 when either read in
        /// UpdateDI fails.
        /// </summary>
        private double _DI1Value;
        private double _DI2Value;
        private double _DI3Value;
        private double _DI4Value;
        public double DI1Value
        {
            get { return _DI1Value; }
            protected set { Set(() => DI1Value, ref _DI1Value, value); }
        }
        public double DI2Value
        {
            get { return _DI2Value; }
            protected set { Set(() => DI2Value, ref _DI2Value, value); }
        }
        public double DI3Value
        {
            get { return _DI3Value; }
            protected set { Set(() => DI3Value, ref _DI3Value, value); }
        }
        public double DI4Value
        {
            get { return _DI4Value; }
            protected set { Set(() => DI4Value, ref _DI4Value, value); }
        }
        private string _DI1DialText;
        private string _DI2DialText;
        private string _DI3DialText;
        private string _DI4DialText;
        public string DI1DialText
        {
            get { return _DI1DialText; }
            protected set { Set(() => DI1DialText, ref _DI1DialText, value); }
        }
        public string DI2DialText
        {
            get { return _DI2DialText; }
            protected set { Set(() => DI2DialText, ref _DI2DialText, value); }
        }
        public string DI3DialText
        {
            get { return _DI3DialText; }
            protected set { Set(() => DI3DialText, ref _DI3DialText, value); }
        }
        public string DI4DialText
        {
            get { return _DI4DialText; }
            protected set { Set(() => DI4DialText, ref _DI4DialText, value); }
        }
        /// <summary>
        /// Active or inactive text of the input's profile. It is left empty when a read fails, so a
        /// blank cell marks a failed read and an inactive input still shows text.
        /// </summary>
        private string _DI1ScaledValueText;
        private string _DI2ScaledValueText;
        private string _DI3ScaledValueText;
        private string _DI4ScaledValueText;
        public string DI1ScaledValueText
        {
            get { return _DI1ScaledValueText; }
            protected set { Set(() => DI1ScaledValueText, ref _DI1ScaledValueText, value); }
        }
        public string DI2ScaledValueText
        {
            get { return _DI2ScaledValueText; }
            protected set { Set(() => DI2ScaledValueText, ref _DI2ScaledValueText, value); }
        }
        public string DI3ScaledValueText
        {
            get { return _DI3ScaledValueText; }
            protected set { Set(() => DI3ScaledValueText, ref _DI3ScaledValueText, value); }
        }
        public string DI4ScaledValueText
        {
            get { return _DI4ScaledValueText; }
            protected set { Set(() => DI4ScaledValueText, ref _DI4ScaledValueText, value); }
        }
        #endregion //gettersetters

        /// <summary>
        /// Each toggle may run only while CheckRelayCanOperate allows it, and is re-queried
        /// whenever a RelayInUseMessage arrives.
        /// </summary>
        public RelayCommand ToggleDO1Command { get; private set; }
        public RelayCommand ToggleDO2Command { get; private set; }
        public RelayCommand ToggleDO3Command { get; private set; }
        /// <summary>
        /// Calls the non-silent save, so the user sees a confirmation or an error box.
        /// </summary>
        public RelayCommand SaveAuxIOConfigCommand { get; private set; }

        /// <summary>
        /// Creates the commands first, because the RelayInUseMessage handler registered next raises
        /// their CanExecute changes. Then it applies the current aux type, and finally loads the
        /// channel configuration or creates it.
        /// </summary>
        public AuxIOTabViewModel(IDialogService dialogService) : base(dialogService)
        {
            // EventLogger.LogAction wraps each action before RelayCommand gets it. The trailing
            // true is MvvmLight's keepTargetAlive flag, which keeps strong references to the
            // delegates.
            ToggleDO1Command = new RelayCommand(EventLogger.LogAction(ToggleDO1), CheckRelayCanOperate, true);
            ToggleDO2Command = new RelayCommand(EventLogger.LogAction(ToggleDO2), CheckRelayCanOperate, true);
            ToggleDO3Command = new RelayCommand(EventLogger.LogAction(ToggleDO3), CheckRelayCanOperate, true);
            // No CanExecute is given, so saving stays enabled whether or not a relay is connected.
            SaveAuxIOConfigCommand = new RelayCommand(EventLogger.LogAction(SaveAuxIOConfigCmd), true);
            UpdateValuesCommand = new RelayCommand(EventLogger.LogAction(UpdateValues), CheckRelayNotInUse, true);
            WindowClosingCommand = new RelayCommand(EventLogger.LogAction(WindowClosing), true);

            // Fourteen variant strings. "H" reaches case 1 through ChangeAuxType's length rule,
            // and the others carry a digit from 2 to 9 in second place. The three-character ones
            // add a sub-letter D, E or F, which only variants 5 and 9 test.
            AuxTypes = new ObservableCollection<string>()
            {
                "H", "H2", "H3", "H4", "H5", "I5D", "I5E", "I5F", "H6", "H7", "H8", "H9", "I9F", "I9",
            };

            // Messages can be sent from any thread, so the handler moves to the UI dispatcher
            // before it touches bound state and command CanExecute.
            Messenger.Default.Register<RelayInUseMessage>(this, message =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // The four commands are re-queried right after RelayInUse is updated, so their
                    // enabled state follows the flag carried by the message.
                    RelayInUse = message.InUse;
                    ToggleDO1Command.RaiseCanExecuteChanged();
                    ToggleDO2Command.RaiseCanExecuteChanged();
                    ToggleDO3Command.RaiseCanExecuteChanged();
                    UpdateValuesCommand.RaiseCanExecuteChanged();
                });
            });

            // Refresh path for every reading on the tab. WindowClosing sends this same message, so
            // closing the window recomputes the variant and every channel.
            Messenger.Default.Register<UpdateDynamicControlsMessage>(this, message =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    string dialText;
                    string tableText;
                    double val;

                    // Nothing is refreshed unless the test-mask register reads successfully. In that case
                    // the last shown values, aux type and channel flags are all left unchanged.
                    if (GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int registered) != 0)
                        return;

                    bool success = false;
                    // The three reads short-circuit, so a failure on the letter register skips the
                    // other two. Any failure leads to the stored default type below.
                    if (GetValue(VAL_AUXTYPE_LETTER, out int v1) == 0 && GetValue(VAL_AUXTYPE_NUMBER, out int v2) == 0 && GetValue(VAL_AUXTYPE_SUBLETTER, out int v3) == 0)
                    {
                        // Letter, then number as uppercase hex, then sub-letter. A number of 10
                        // gives "A" in second place, which ChangeAuxType parses back as 10 and
                        // sends to its default case. A sub-letter value of 0 still adds a
                        // character, so the result is three characters long and that character
                        // matches none of the sub-letter tests.
                        GlobalSetup.AuxIOType = $"{(char)v1}{v2:X}{(char)v3}";
                        success = true;
                    }
                    // Uses the value SaveAuxIOConfig last assigned to the setting, or the stored
                    // setting if it has not run.
                    if (!success)
                        GlobalSetup.AuxIOType = Properties.Settings.Default.DefaultAuxType;

                    // Runs on every refresh, even when the type is unchanged, so the flags follow
                    // the latest register read. The AuxType picker itself is not updated here.
                    ChangeAuxType(GlobalSetup.AuxIOType);

                    // Every analog channel is formatted on each refresh, including channels the
                    // variant marks unavailable. Each call rereads the test-mask key before its
                    // own reads.
                    GenerateSensorValues(VAL_ANALOG1_VOLTS, VAL_ANALOG1, AI1Sensor, out dialText, out tableText, out val);
                    AI1DialText = dialText; AI1ScaledValue = val; AI1ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG2_VOLTS, VAL_ANALOG2, AI2Sensor, out dialText, out tableText, out val);
                    AI2DialText = dialText; AI2ScaledValue = val; AI2ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG3_VOLTS, VAL_ANALOG3, AI3Sensor, out dialText, out tableText, out val);
                    AI3DialText = dialText; AI3ScaledValue = val; AI3ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG4_VOLTS, VAL_ANALOG4, AI4Sensor, out dialText, out tableText, out val);
                    AI4DialText = dialText; AI4ScaledValue = val; AI4ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG5_VOLTS, VAL_ANALOG5, AI5Sensor, out dialText, out tableText, out val);
                    AI5DialText = dialText; AI5ScaledValue = val; AI5ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG6_VOLTS, VAL_ANALOG6, AI6Sensor, out dialText, out tableText, out val);
                    AI6DialText = dialText; AI6ScaledValue = val; AI6ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG7_VOLTS, VAL_ANALOG7, AI7Sensor, out dialText, out tableText, out val);
                    AI7DialText = dialText; AI7ScaledValue = val; AI7ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG8_VOLTS, VAL_ANALOG8, AI8Sensor, out dialText, out tableText, out val);
                    AI8DialText = dialText; AI8ScaledValue = val; AI8ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG9_VOLTS, VAL_ANALOG9, AI9Sensor, out dialText, out tableText, out val);
                    AI9DialText = dialText; AI9ScaledValue = val; AI9ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG10_VOLTS, VAL_ANALOG10, AI10Sensor, out dialText, out tableText, out val);
                    AI10DialText = dialText; AI10ScaledValue = val; AI10ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG11_VOLTS, VAL_ANALOG11, AI11Sensor, out dialText, out tableText, out val);
                    AI11DialText = dialText; AI11ScaledValue = val; AI11ScaledValueText = tableText;
                    GenerateSensorValues(VAL_ANALOG12_VOLTS, VAL_ANALOG12, AI12Sensor, out dialText, out tableText, out val);
                    AI12DialText = dialText; AI12ScaledValue = val; AI12ScaledValueText = tableText;
                    // Digital inputs take a separate path, because their value is a plain state
                    // and not a voltage to scale. No dial text is produced for them.
                    UpdateDI(VAL_DIGIN1, DI1Sensor, out tableText, out val);
                    DI1Value = val; DI1ScaledValueText = tableText;
                    UpdateDI(VAL_DIGIN2, DI2Sensor, out tableText, out val);
                    DI2Value = val; DI2ScaledValueText = tableText;
                    UpdateDI(VAL_DIGIN3, DI3Sensor, out tableText, out val);
                    DI3Value = val; DI3ScaledValueText = tableText;
                    UpdateDI(VAL_DIGIN4, DI4Sensor, out tableText, out val);
                    DI4Value = val; DI4ScaledValueText = tableText;
                });
            });

            // _auxType was initialized from the same global, so this assignment usually finds no
            // change and skips ChangeAuxType. The explicit call on the next line covers that.
            AuxType = GlobalSetup.AuxIOType;
            // Fills the availability flags before any refresh message has arrived.
            ChangeAuxType(AuxType);
            // ReadAuxIOConfig returns false only when the file is absent. In that case defaults
            // are generated, written without any message box, and read back through the same
            // setters a normal load uses.
            if (!ReadAuxIOConfig())
            {
                GenerateDefaultAuxIOConfig();
                SaveAuxIOConfig(true);
                ReadAuxIOConfig();
            }
        }

        /// <summary>
        /// Reads one analog channel and converts it through the profile. The integer from the volts
        /// key is divided by 100, so 312 becomes 3.12 V. The scaled value is volts times Scale_mult
        /// plus Scale_offset: with a multiplier of 10 and an offset of -2 the table shows "29.2"
        /// and the unit. The count key supplies the raw ADC count shown on the dial.
        /// </summary>
        private void GenerateSensorValues(ushort whichVolts, ushort whichCount, Sensor sensor,
            out string dialText, out string tableText, out double val)
        {
            // A missing profile is formatted with the plain voltage profile.
            if (sensor == null)
                sensor = DefaultAnalogSensor;

            // Both the test-mask key and the volts key must return zero. Otherwise all three
            // outputs are cleared in the else branch.
            if (GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int registered) == 0 && GetValue(whichVolts, out int volts) == 0)
            {
                GetValue(whichCount, out int count);
                double v;
                double scaledVal;
                switch (sensor.Type)
                {
                    // Pressure, Temperature and OilLevel share one formula and layout: scaled
                    // value with one decimal and the profile's unit, followed by volts and count
                    // lines on the dial.
                    case SensorType.Pressure:
                        {
                            v = volts / 100d;
                            scaledVal = v * sensor.Scale_mult + sensor.Scale_offset;
                            string unit = sensor.Unit;
                            dialText = $"{scaledVal:F1} {unit}\n{v:F2} {FPViewModelBase.rm.GetString("volts")}\n{count} {FPViewModelBase.rm.GetString("adc_counts")}";
                            tableText = $"{scaledVal:F1} {unit}";
                        }
                        break;
                    case SensorType.Temperature:
                        {
                            v = volts / 100d;
                            scaledVal = v * sensor.Scale_mult + sensor.Scale_offset;
                            string unit = sensor.Unit;
                            dialText = $"{scaledVal:F1} {unit}\n{v:F2} {FPViewModelBase.rm.GetString("volts")}\n{count} {FPViewModelBase.rm.GetString("adc_counts")}";
                            tableText = $"{scaledVal:F1} {unit}";
                        }
                        break;
                    case SensorType.OilLevel:
                        {
                            v = volts / 100d;
                            scaledVal = v * sensor.Scale_mult + sensor.Scale_offset;
                            string unit = sensor.Unit;
                            dialText = $"{scaledVal:F1} {unit}\n{v:F2} {FPViewModelBase.rm.GetString("volts")}\n{count} {FPViewModelBase.rm.GetString("adc_counts")}";
                            tableText = $"{scaledVal:F1} {unit}";
                        }
                        break;
                    // default sits above the BinaryStatus case, which C# allows, so any type not
                    // named here is formatted as plain voltage. The dial shows only volts and
                    // count, while the table shows the scaled value labelled in volts.
                    case SensorType.Voltage:
                    default:
                        {
                            v = volts / 100d;
                            scaledVal = v * sensor.Scale_mult + sensor.Scale_offset;
                            dialText = $"{v:F2} {FPViewModelBase.rm.GetString("volts")}\n{count} {FPViewModelBase.rm.GetString("adc_counts")}";
                            tableText = $"{scaledVal:F1} {FPViewModelBase.rm.GetString("volts")}";
                        }
                        break;
                    // Binary profiles ignore Scale_mult and Scale_offset and compare the absolute
                    // voltage with 2.5 V. A raw 250 gives 2.50, which is not above the threshold,
                    // so it reads inactive. A raw -260 gives |-2.60|, so it reads active.
                    case SensorType.BinaryStatus:
                        {
                            v = volts / 100d;
                            scaledVal = Math.Abs(v) > 2.5 ? 1 : 0;
                            dialText = $"{v:F2} {FPViewModelBase.rm.GetString("volts")}\n{count} {FPViewModelBase.rm.GetString("adc_counts")}";
                            // The cast requires the selected profile to be a BinaryStatusSensor
                            // whenever its Type is BinaryStatus.
                            tableText = Math.Abs(v) > 2.5 ? ((BinaryStatusSensor)sensor).activeText : ((BinaryStatusSensor)sensor).inactiveText;
                        }
                        break;
                }
                val = scaledVal;
            }
            else
            {
                // A failed read clears the channel instead of keeping its previous reading.
                dialText = "";
                tableText = "";
                val = 0;
            }
        }

        /// <summary>
        /// Reads one digital input and picks the profile's text. The value is compared with 0.5, so
        /// 1 or more counts as active and 0 or less as inactive. The sensor is cast to
        /// BinaryStatusSensor, so a digital channel needs a binary profile or null.
        /// </summary>
        private void UpdateDI(ushort whichInput, Sensor sensor, out string tableStr, out double val)
        {
            // A null sensor is treated as the default digital sensor, as the analog channels do.
            if (sensor == null)
                sensor = DefaultDigitalSensor;

            // Starts empty so that both failure paths leave a blank table cell.
            tableStr = "";
            if (GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int registered) == 0)
            {
                // Only a successful second read sets the text; otherwise val becomes 0 and the
                // text stays empty.
                if (GetValue(whichInput, out int v1) == 0)
                {
                    val = v1;
                    tableStr = val < 0.5 ? ((BinaryStatusSensor)sensor).inactiveText : ((BinaryStatusSensor)sensor).activeText;
                }
                else
                {
                    val = 0;
                }
            }
            else
            {
                val = 0;
            }
        }

        /// <summary>
        /// Reads the output's current state and sends the opposite command, so repeated use
        /// alternates between on and off. A failed state read sends nothing and shows nothing.
        /// Being async void, it returns to RelayCommand at the first await.
        /// </summary>
        private async void ToggleDO1()
        {
            if (GetValue(VAL_READDIGOUT1, out int val1) == 0)
            {
                if (val1 == 0) // toggle it to on
                    await DoRelayOperationAsync(DO_DIGOUT1_ON, FPViewModelBase.rm.GetString("do_one_on"), "", FPViewModelBase.rm.GetString("do_one_pass"), FPViewModelBase.rm.GetString("do_one_fail"), 0, false);
                else // toggle it to off
                    await DoRelayOperationAsync(DO_DIGOUT1_OFF, FPViewModelBase.rm.GetString("do_one_off"), "", FPViewModelBase.rm.GetString("do_one_pass"), FPViewModelBase.rm.GetString("do_one_fail"), 0, false);
            }
        }

        /// <summary>
        /// Same read-then-switch pattern as ToggleDO1, using output 2's keys and resource texts.
        /// </summary>
        private async void ToggleDO2()
        {
            if (GetValue(VAL_READDIGOUT2, out int val2) == 0)
            {
                if (val2 == 0) // toggle it to on
                    await DoRelayOperationAsync(DO_DIGOUT2_ON, FPViewModelBase.rm.GetString("do_two_on"), "", FPViewModelBase.rm.GetString("do_two_pass"), FPViewModelBase.rm.GetString("do_two_fail"), 0, false);
                else // toggle it to off
                    await DoRelayOperationAsync(DO_DIGOUT2_OFF, FPViewModelBase.rm.GetString("do_two_off"), "", FPViewModelBase.rm.GetString("do_two_pass"), FPViewModelBase.rm.GetString("do_two_fail"), 0, false);
            }
        }

        /// <summary>
        /// Same read-then-switch pattern as ToggleDO1, using output 3's keys and resource texts.
        /// </summary>
        private async void ToggleDO3()
        {
            if (GetValue(VAL_READDIGOUT3, out int val3) == 0)
            {
                if (val3 == 0) // toggle it to on
                    await DoRelayOperationAsync(DO_DIGOUT3_ON, FPViewModelBase.rm.GetString("do_three_on"), "", FPViewModelBase.rm.GetString("do_three_pass"), FPViewModelBase.rm.GetString("do_three_fail"), 0, false);
                else // toggle it to off
                    await DoRelayOperationAsync(DO_DIGOUT3_OFF, FPViewModelBase.rm.GetString("do_three_off"), "", FPViewModelBase.rm.GetString("do_three_pass"), FPViewModelBase.rm.GetString("do_three_fail"), 0, false);
            }
        }

        /// <summary>
        /// Opens the configured port, marks the relay busy, purges pending data and awaits a status
        /// read. The finally block closes the port and marks the relay free on every path. No bound
        /// value is written here directly.
        /// </summary>
        private async void UpdateValues()
        {
            try
            {
                // After a failed open, the early return still runs the finally block, so ClosePort
                // and a not-busy message follow even though no busy message was sent.
                if (!ePort.OpenPort(Settings.Default.Port, out string err))
                {
                    _dialogService.ShowMessageBox(err, FPViewModelBase.rm.GetString("porterror"), MessageButtonStyle.OK, MessageType.Error);
                    // CommError receives the same text the message box showed.
                    CommError(err);
                    return;
                }
                // Sent before any relay traffic, so the toggle and update commands are re-queried
                // while the read is in progress.
                Messenger.Default.Send(new RelayInUseMessage(true));
                RelayAPI.PurgeData();

                await DoReadRelayMonStatAsync(FPViewModelBase.rm.GetString("readerror_title"), FPViewModelBase.rm.GetString("readerror"), 0);
            }
            catch (Exception ex)
            {
                // Any exception, including one from the awaited read, is logged, shown and passed
                // to CommError, with the localized read error text in front of the exception
                // message.
                string str = FPViewModelBase.rm.GetString("readerror") + ": " + ex.Message;
                EventLogger.Write(ex, str);
                _dialogService.ShowMessageBox(str, FPViewModelBase.rm.GetString("readerror_title"), MessageButtonStyle.OK, MessageType.Error);
                CommError(str);
            }
            finally
            {
                RelayAPI.ClosePort();
                Messenger.Default.Send(new RelayInUseMessage(false));
            }
        }

        /// <summary>
        /// Maps a variant string to channel availability. The second character is read as one hex
        /// digit: "H4" gives 4, "I9F" gives 9 with extra F, and "HA" gives 10, which reaches the
        /// all-enabled default. Null gives -1 and also reaches the default, and a non-hex second
        /// character gives 9. Strings of any other length, including "H" and an empty one, become
        /// variant 1.
        /// </summary>
        public void ChangeAuxType(string auxType)
        {
            // Stays '\0' for two-character types, so the sub-letter tests in cases 5 and 9 see no
            // letter and take their else branches.
            char extra = '\0';
            AuxTypeLbl = FPViewModelBase.rm.GetString("auxtypelbl") + ":  " + auxType;
            int option;
            if (auxType == null)
            {
                option = -1;
            }
            else if (auxType.Length == 2 || auxType.Length == 3)
            {
                // TryParse with HexNumber accepts 0 to 9 and A to F in either case. Anything else
                // sets option to 9 explicitly, replacing the 0 that TryParse leaves on failure.
                if (!int.TryParse(auxType.Substring(1, 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out option))
                    option = 9;
                // Only the third character is kept, and longer strings never reach this branch.
                if (auxType.Length == 3)
                    extra = auxType[2];
            }
            else
            {
                option = 1;
            }
            switch (option) // not 0 indexed
            {
                // Four analog inputs, DI1 and DI2, and DO1 and DO2.
                case 1: // H
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = false; AI6Available = false; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = false; DI4Available = false;
                    DO1Available = true; DO2Available = true; DO3Available = false;
                    break;
                // Like variant 1, but with no digital inputs.
                case 2: // H2
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = false; AI6Available = false; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = false; DI2Available = false; DI3Available = false; DI4Available = false;
                    DO1Available = true; DO2Available = true; DO3Available = false;
                    break;
                // Like variant 1, but DO1 is the only output.
                case 3: // H3
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = false; AI6Available = false; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = false; DI4Available = false;
                    DO1Available = true; DO2Available = false; DO3Available = false;
                    break;
                // Only two analog inputs, all four digital inputs, and DO1.
                case 4: // H4
                    AI1Available = true; AI2Available = true; AI3Available = false; AI4Available = false;
                    AI5Available = false; AI6Available = false; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = true; DI4Available = true;
                    DO1Available = true; DO2Available = false; DO3Available = false;
                    break;
                // Four analog inputs and DI1 to DI3; DI4 and the outputs follow the sub-letter.
                // "I5D" hides DI4 and both outputs. "I5E" and "H5" show DI4 but no outputs. "I5F"
                // shows DI4 together with DO1 and DO2.
                case 5: // H5
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = false; AI6Available = false; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = true;
                    // ToUpper makes the sub-letter test case-insensitive, so "i5d" hides DI4 as
                    // well.
                    if (Char.ToUpper(extra) == 'D')
                        DI4Available = false;
                    else
                        DI4Available = true;
                    // G enables the two outputs here just as F does, though no entry in AuxTypes
                    // carries G.
                    if (Char.ToUpper(extra) == 'F' || Char.ToUpper(extra) == 'G')
                    {
                        DO1Available = true; DO2Available = true;
                    }
                    else
                    {
                        DO1Available = false; DO2Available = false;
                    }

                    DO3Available = false;
                    break;
                // Six analog inputs, DI1 and DI2, and no outputs.
                case 6: // H6
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = true; AI6Available = true; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = false; DI4Available = false;
                    DO1Available = false; DO2Available = false; DO3Available = false;
                    break;
                // Four analog inputs, all digital inputs, and DO3 as the only output.
                case 7: // H7
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = false; AI6Available = false; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = true; DI4Available = true;
                    DO1Available = false; DO2Available = false; DO3Available = true;
                    break;
                // Four analog inputs, all digital inputs, and DO1 and DO3.
                case 8: // H8
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = false; AI6Available = false; AI7Available = false; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = true; DI4Available = true;
                    DO1Available = true; DO2Available = false; DO3Available = true;
                    break;
                // Seven analog inputs and DI1 to DI3; DI4 follows the same D rule as variant 5.
                // DO1 is always on and DO2 only with F, so "I9F" has two outputs and "I9" or "H9"
                // one. Unparseable second characters land here too.
                case 9: // H9
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = true; AI6Available = true; AI7Available = true; AI8Available = false; AI9Available = false; AI10Available = false; AI11Available = false; AI12Available = false;
                    GNDAvailable = false; P5VAvailable = false; M5VAvailable = false; P33VAvailable = false;
                    DI1Available = true; DI2Available = true; DI3Available = true;
                    if (Char.ToUpper(extra) == 'D')
                        DI4Available = false;
                    else
                        DI4Available = true;
                    if (Char.ToUpper(extra) == 'F')
                    {
                        DO1Available = true; DO2Available = true;
                    }
                    else
                    {
                        DO1Available = true; DO2Available = false;
                    }
                    DO3Available = false;
                    break;
                // Reached by 0, by 10 to 15 and by null: every input and output is enabled, along
                // with the four supply readings.
                case 10:
                default:
                    AI1Available = true; AI2Available = true; AI3Available = true; AI4Available = true;
                    AI5Available = true; AI6Available = true; AI7Available = true; AI8Available = true; AI9Available = true; AI10Available = true; AI11Available = true; AI12Available = true;
                    GNDAvailable = true; P5VAvailable = true; M5VAvailable = true; P33VAvailable = true;
                    DI1Available = true; DI2Available = true; DI3Available = true; DI4Available = true;
                    DO1Available = true; DO2Available = true; DO3Available = true;
                    break;
            }
        }

        /// <summary>
        /// Fills every channel with starting names and sensors; the constructor uses it when no
        /// saved file exists. Each type assignment also rebuilds that channel's choice list
        /// whenever the type actually changes.
        /// </summary>
        public void GenerateDefaultAuxIOConfig()
        {
            // This preset finds sensors by exact ToString text, and the line after each lookup
            // reads .Type from the result. Each literal must therefore equal the text of a Sensors
            // entry, including entries built from localized strings.
            if (GlobalSetup.IsLanlaDexBuild)
            {
                AI1Name = "Transformer Temperature";
                AI1Sensor = Sensors.Find(x => x.ToString() == "131-1075-XX 0-200°C (Unipolar 0V-5V)");
                AI1SensorType = AI1Sensor.Type;
                AI2Name = "Transformer Pressure";
                AI2Sensor = Sensors.Find(x => x.ToString() == "131-1106-XX -2-20 PSI");
                AI2SensorType = AI2Sensor.Type;
                AI3Name = "Transformer Oil Level";
                AI3Sensor = Sensors.Find(x => x.ToString() == "131-1139-00 (Digital)");
                AI3SensorType = AI3Sensor.Type;
                AI4Name = FPViewModelBase.rm.GetString("lblAna4");
                AI4Sensor = DefaultAnalogSensor;
                AI4SensorType = AI4Sensor.Type;
                AI5Name = "Housing Pressure";
                AI5Sensor = Sensors.Find(x => x.ToString() == "131-1213-XX -2-20 PSI");
                AI5SensorType = AI5Sensor.Type;
                AI6Name = FPViewModelBase.rm.GetString("lblAna6");
                AI6Sensor = DefaultAnalogSensor;
                AI6SensorType = AI6Sensor.Type;
                AI7Name = FPViewModelBase.rm.GetString("lblAna7");
                AI7Sensor = DefaultAnalogSensor;
                AI7SensorType = AI7Sensor.Type;
                AI8Name = FPViewModelBase.rm.GetString("lblAna8");
                AI8Sensor = DefaultAnalogSensor;
                AI8SensorType = AI8Sensor.Type;
                AI9Name = "Analog 9";
                AI9Sensor = DefaultAnalogSensor;
                AI9SensorType = AI8Sensor.Type;
                AI10Name = "Analog 10";
                AI10Sensor = DefaultAnalogSensor;
                AI10SensorType = AI8Sensor.Type;
                AI11Name = "Analog 11";
                AI11Sensor = DefaultAnalogSensor;
                AI11SensorType = AI8Sensor.Type;
                AI12Name = "Analog 12";
                AI12Sensor = DefaultAnalogSensor;
                AI12SensorType = AI8Sensor.Type;
                DI1Name = "NP Status";
                // Finds the B Flag entry only if the ToString of the entry built from lblBFlag is
                // exactly this text.
                DI1Sensor = Sensors.Find(x => x.ToString() == "B Flag");
                DI1SensorType = DI1Sensor.Type;
                DI2Name = "Vault Float";
                DI2Sensor = Sensors.Find(x => x.ToString() == "Vault Float 131-1102-XX");
                DI2SensorType = DI2Sensor.Type;
                DI3Name = FPViewModelBase.rm.GetString("lblDig3");
                DI3Sensor = DefaultDigitalSensor;
                DI3SensorType = DI3Sensor.Type;
                DI4Name = "Oil Minder";
                // Matches the entry built from the sensor_oilMinder resource only if its ToString
                // text is exactly this.
                DI4Sensor = Sensors.Find(x => x.ToString() == "Oil Minder");
                DI4SensorType = DI4Sensor.Type;
                DO1Name = FPViewModelBase.rm.GetString("lblDO1");
                DO2Name = FPViewModelBase.rm.GetString("lblDO2");
                DO3Name = FPViewModelBase.rm.GetString("lblDO3");
            }
            else
            {
                // Outside the preset, every analog channel uses DefaultAnalogSensor with type
                // Voltage, and every digital input uses DefaultDigitalSensor with type
                // BinaryStatus.
                AI1Name = FPViewModelBase.rm.GetString("lblAna1");
                // Channels 1 and 2 set the type first and later ones set the sensor first. Neither
                // setter reads the other, so both orders store the same values.
                AI1SensorType = SensorType.Voltage;
                AI1Sensor = DefaultAnalogSensor;

                AI2Name = FPViewModelBase.rm.GetString("lblAna2");
                AI2SensorType = SensorType.Voltage;
                AI2Sensor = DefaultAnalogSensor;

                AI3Name = FPViewModelBase.rm.GetString("lblAna3");
                AI3Sensor = DefaultAnalogSensor;
                AI3SensorType = SensorType.Voltage;

                AI4Name = FPViewModelBase.rm.GetString("lblAna4");
                AI4Sensor = DefaultAnalogSensor;
                AI4SensorType = SensorType.Voltage;

                AI5Name = FPViewModelBase.rm.GetString("lblAna5");
                AI5Sensor = DefaultAnalogSensor;
                AI5SensorType = SensorType.Voltage;

                AI6Name = FPViewModelBase.rm.GetString("lblAna6");
                AI6Sensor = DefaultAnalogSensor;
                AI6SensorType = SensorType.Voltage;

                AI7Name = FPViewModelBase.rm.GetString("lblAna7");
                AI7Sensor = DefaultAnalogSensor;
                AI7SensorType = SensorType.Voltage;

                AI8Name = FPViewModelBase.rm.GetString("lblAna8");
                AI8Sensor = DefaultAnalogSensor;
                AI8SensorType = SensorType.Voltage;

                AI9Name = "Analog 9";
                AI9Sensor = DefaultAnalogSensor;
                AI9SensorType = SensorType.Voltage;

                AI10Name = "Analog 10";
                AI10Sensor = DefaultAnalogSensor;
                AI10SensorType = SensorType.Voltage;

                AI11Name = "Analog 11";
                AI11Sensor = DefaultAnalogSensor;
                AI11SensorType = SensorType.Voltage;

                AI12Name = "Analog 12";
                AI12Sensor = DefaultAnalogSensor;
                AI12SensorType = SensorType.Voltage;

                DI1Name = FPViewModelBase.rm.GetString("lblDig1");
                DI1SensorType = SensorType.BinaryStatus;
                DI1Sensor = DefaultDigitalSensor;
                DI2Name = FPViewModelBase.rm.GetString("lblDig2");
                DI2SensorType = SensorType.BinaryStatus;
                DI2Sensor = DefaultDigitalSensor;
                DI3Name = FPViewModelBase.rm.GetString("lblDig3");
                DI3SensorType = SensorType.BinaryStatus;
                DI3Sensor = DefaultDigitalSensor;
                DI4Name = FPViewModelBase.rm.GetString("lblDig4");
                DI4SensorType = SensorType.BinaryStatus;
                DI4Sensor = DefaultDigitalSensor;

                DO1Name = FPViewModelBase.rm.GetString("lblDO1");
                DO2Name = FPViewModelBase.rm.GetString("lblDO2");
                DO3Name = FPViewModelBase.rm.GetString("lblDO3");
            }
        }

        /// <summary>
        /// Parameterless wrapper, so that RelayCommand, which takes an Action, calls
        /// SaveAuxIOConfig with silent left false.
        /// </summary>
        public void SaveAuxIOConfigCmd()
        {
            SaveAuxIOConfig();
        }
        /// <summary>
        /// Writes the variant into GlobalSetup and the settings object, then rewrites the whole
        /// config file with one line per channel in a fixed order: AI1 to AI12, DI1 to DI4, then
        /// DO1 to DO3. With silent set, both the success box and the error box are suppressed, but
        /// errors are still logged.
        /// </summary>
        public void SaveAuxIOConfig(bool silent = false)
        {
            StreamWriter sw = null;
            try
            {
                // From here on, the refresh handler's fallback and WindowClosing treat the
                // picker's choice as the current variant.
                GlobalSetup.AuxIOType = AuxType;

                Settings.Default.DefaultAuxType = AuxType;

                // The FieldPro folder under the roaming application-data path is created on the
                // first save and reused afterwards.
                string datadir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                datadir = Path.Combine(datadir, "TORLANOR", "FieldPro");
                if (!Directory.Exists(datadir))
                    Directory.CreateDirectory(datadir);

                datadir = Path.Combine(datadir, "AuxIOConfig.dat");
                // FileMode.Create truncates an existing file, so the file holds only the lines
                // written below, or part of them if writing stops midway.
                sw = new StreamWriter(File.Open(datadir, FileMode.Create));
                // Line layout is tag, name, sensor type name, and sensor ToString text;
                // ReadAuxIOConfig splits on commas and expects fields in exactly these positions.
                // A null sensor is written as an empty fourth field.
                sw.WriteLine($"AI1,{AI1Name},{AI1SensorType},{AI1Sensor}");
                sw.WriteLine($"AI2,{AI2Name},{AI2SensorType},{AI2Sensor}");
                sw.WriteLine($"AI3,{AI3Name},{AI3SensorType},{AI3Sensor}");
                sw.WriteLine($"AI4,{AI4Name},{AI4SensorType},{AI4Sensor}");
                sw.WriteLine($"AI5,{AI5Name},{AI5SensorType},{AI5Sensor}");
                sw.WriteLine($"AI6,{AI6Name},{AI6SensorType},{AI6Sensor}");
                sw.WriteLine($"AI7,{AI7Name},{AI7SensorType},{AI7Sensor}");
                sw.WriteLine($"AI8,{AI8Name},{AI8SensorType},{AI8Sensor}");
                sw.WriteLine($"AI9,{AI9Name},{AI9SensorType},{AI9Sensor}");
                sw.WriteLine($"AI10,{AI10Name},{AI10SensorType},{AI10Sensor}");
                sw.WriteLine($"AI11,{AI11Name},{AI11SensorType},{AI11Sensor}");
                sw.WriteLine($"AI12,{AI12Name},{AI12SensorType},{AI12Sensor}");
                sw.WriteLine($"DI1,{DI1Name},{DI1SensorType},{DI1Sensor}");
                sw.WriteLine($"DI2,{DI2Name},{DI2SensorType},{DI2Sensor}");
                sw.WriteLine($"DI3,{DI3Name},{DI3SensorType},{DI3Sensor}");
                sw.WriteLine($"DI4,{DI4Name},{DI4SensorType},{DI4Sensor}");
                // Output lines carry only the tag and the name.
                sw.WriteLine("DO1," + DO1Name);
                sw.WriteLine("DO2," + DO2Name);
                sw.WriteLine("DO3," + DO3Name);
                // The dialog service is null-checked, so saving also works when no dialog service
                // was supplied.
                if (!silent)
                    _dialogService?.ShowMessageBox(FPViewModelBase.rm.GetString("saved_auxioconfig"), FPViewModelBase.rm.GetString("saved_auxioconfig"), MessageButtonStyle.OK, MessageType.Information);
            }
            catch (Exception ex)
            {
                // Logging happens whether or not silent is set, so silent saves still leave a
                // record of failures.
                EventLogger.Write(ex, FPViewModelBase.rm.GetString("error_saving_auxioconfig"));
                if (!silent)
                    _dialogService?.ShowMessageBox(ex.Message, FPViewModelBase.rm.GetString("error_saving_auxioconfig"), MessageButtonStyle.OK, MessageType.Error);
            }
            finally
            {
                // Disposing the writer flushes the buffered lines and closes the file, on both the
                // success and the error path.
                sw?.Dispose();
            }
        }
        /// <summary>
        /// Copies the saved global variant back into AuxType, which re-runs ChangeAuxType if the
        /// picker held an unsaved choice. It then raises change notifications for all nineteen
        /// computed full names, because their source setters notify only the short names. Finally
        /// it broadcasts the refresh message so that readings and flags are recomputed.
        /// </summary>
        public void WindowClosing()
        {
            AuxType = GlobalSetup.AuxIOType;
            this.RaisePropertyChanged("AI1NameFull");
            this.RaisePropertyChanged("AI2NameFull");
            this.RaisePropertyChanged("AI3NameFull");
            this.RaisePropertyChanged("AI4NameFull");
            this.RaisePropertyChanged("AI5NameFull");
            this.RaisePropertyChanged("AI6NameFull");
            this.RaisePropertyChanged("AI7NameFull");
            this.RaisePropertyChanged("AI8NameFull");
            this.RaisePropertyChanged("AI9NameFull");
            this.RaisePropertyChanged("AI10NameFull");
            this.RaisePropertyChanged("AI11NameFull");
            this.RaisePropertyChanged("AI12NameFull");
            this.RaisePropertyChanged("DI1NameFull");
            this.RaisePropertyChanged("DI2NameFull");
            this.RaisePropertyChanged("DI3NameFull");
            this.RaisePropertyChanged("DI4NameFull");
            this.RaisePropertyChanged("DO1NameFull");
            this.RaisePropertyChanged("DO2NameFull");
            this.RaisePropertyChanged("DO3NameFull");

            // This class is itself registered for the message, so its own refresh handler runs as
            // a result.
            Messenger.Default.Send(new UpdateDynamicControlsMessage());
        }
        /// <summary>
        /// Loads names and sensors line by line, keyed by the first comma-separated field. Tags it
        /// does not know, a blank line among them, are ignored, and channels missing from the file
        /// keep their current values. It returns false only when the file is absent: a read or
        /// parse exception is logged and shown and the method still returns true, so the
        /// constructor does not regenerate defaults in that case.
        /// </summary>
        public bool ReadAuxIOConfig()
        {
            StreamReader sr = null;

            try
            {
                string datadir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                datadir = Path.Combine(datadir, "TORLANOR", "FieldPro", "AuxIOConfig.dat");
                if (!File.Exists(datadir))
                    return false;

                sr = new StreamReader(File.OpenRead(datadir));
                string str;

                // Each line is handled on its own, so line order does not matter and a repeated
                // tag lets the later line win.
                while ((str = sr.ReadLine()) != null)
                {
                    // Split keeps empty fields, so "AI1,,Voltage," gives four fields: an empty
                    // name, Voltage, and an empty sensor text.
                    string[] auxSetup = str.Split(',');
                    // Tags are compared case-sensitively, so "ai1" is not recognized.
                    switch (auxSetup[0])
                    {
                        case "AI1":
                            // A line with only the tag gets the localized default name; otherwise
                            // the second field is taken as it stands, even when it is empty.
                            if (auxSetup.GetLength(0) < 2) AI1Name = FPViewModelBase.rm.GetString("lblAna1");
                            else AI1Name = auxSetup[1];

                            // A missing type field means Voltage. A field that is present but
                            // fails to parse leaves the current type unchanged.
                            if (auxSetup.GetLength(0) < 3) AI1SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI1SensorType = val;

                            // Resetting before the lookup keeps the default when the line has
                            // three or fewer fields. That non-null default also keeps the next
                            // line from indexing a fourth field that does not exist.
                            AI1Sensor = DefaultAnalogSensor;
                            // When no entry matches, the setter stores null, which the next two
                            // lines test for.
                            if (auxSetup.GetLength(0) > 3) AI1Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            // The second attempt appends the unipolar suffix, so a saved text such
                            // as "131-1075-XX 0-200°C" still finds "131-1075-XX 0-200°C (Unipolar
                            // 0V-5V)".
                            if (AI1Sensor == null) AI1Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            // Final fallback. Only an unknown text is replaced; a known sensor
                            // whose type differs from the saved type field is kept.
                            if (AI1Sensor == null) AI1Sensor = DefaultAnalogSensor;
                            break;
                        case "AI2":
                            if (auxSetup.GetLength(0) < 2) AI2Name = FPViewModelBase.rm.GetString("lblAna2");
                            else AI2Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI2SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI2SensorType = val;

                            AI2Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI2Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI2Sensor == null) AI2Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI2Sensor == null) AI2Sensor = DefaultAnalogSensor;
                            break;
                        case "AI3":
                            if (auxSetup.GetLength(0) < 2) AI3Name = FPViewModelBase.rm.GetString("lblAna3");
                            else AI3Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI3SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI3SensorType = val;

                            AI3Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI3Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI3Sensor == null) AI3Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI3Sensor == null) AI3Sensor = DefaultAnalogSensor;
                            break;
                        case "AI4":
                            if (auxSetup.GetLength(0) < 2) AI4Name = FPViewModelBase.rm.GetString("lblAna4");
                            else AI4Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI4SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI4SensorType = val;

                            AI4Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI4Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI4Sensor == null) AI4Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI4Sensor == null) AI4Sensor = DefaultAnalogSensor;
                            break;
                        case "AI5":
                            if (auxSetup.GetLength(0) < 2) AI5Name = FPViewModelBase.rm.GetString("lblAna5");
                            else AI5Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI5SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI5SensorType = val;

                            AI5Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI5Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI5Sensor == null) AI5Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI5Sensor == null) AI5Sensor = DefaultAnalogSensor;
                            break;
                        case "AI6":
                            if (auxSetup.GetLength(0) < 2) AI6Name = FPViewModelBase.rm.GetString("lblAna6");
                            else AI6Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI6SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI6SensorType = val;

                            AI6Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI6Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI6Sensor == null) AI6Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI6Sensor == null) AI6Sensor = DefaultAnalogSensor;
                            break;
                        case "AI7":
                            if (auxSetup.GetLength(0) < 2) AI7Name = FPViewModelBase.rm.GetString("lblAna7");
                            else AI7Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI7SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI7SensorType = val;

                            AI7Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI7Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI7Sensor == null) AI7Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI7Sensor == null) AI7Sensor = DefaultAnalogSensor;
                            break;
                        case "AI8":
                            if (auxSetup.GetLength(0) < 2) AI8Name = FPViewModelBase.rm.GetString("lblAna8");
                            else AI8Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI8SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI8SensorType = val;

                            AI8Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI8Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI8Sensor == null) AI8Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI8Sensor == null) AI8Sensor = DefaultAnalogSensor;
                            break;
                        case "AI9":
                            if (auxSetup.GetLength(0) < 2) AI9Name = FPViewModelBase.rm.GetString("lblAna9");
                            else AI9Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI9SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI9SensorType = val;

                            AI9Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI9Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI9Sensor == null) AI9Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI9Sensor == null) AI9Sensor = DefaultAnalogSensor;
                            break;
                        case "AI10":
                            if (auxSetup.GetLength(0) < 2) AI10Name = FPViewModelBase.rm.GetString("lblAna10");
                            else AI10Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI10SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI10SensorType = val;

                            AI10Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI10Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI10Sensor == null) AI10Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI10Sensor == null) AI10Sensor = DefaultAnalogSensor;
                            break;
                        case "AI11":
                            if (auxSetup.GetLength(0) < 2) AI11Name = FPViewModelBase.rm.GetString("lblAna11");
                            else AI11Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI11SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI11SensorType = val;

                            AI11Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI11Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI11Sensor == null) AI11Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI11Sensor == null) AI11Sensor = DefaultAnalogSensor;
                            break;
                        case "AI12":
                            if (auxSetup.GetLength(0) < 2) AI12Name = FPViewModelBase.rm.GetString("lblAna12");
                            else AI12Name = auxSetup[1];

                            if (auxSetup.GetLength(0) < 3) AI12SensorType = SensorType.Voltage;
                            else if (Enum.TryParse<SensorType>(auxSetup[2], out SensorType val)) AI12SensorType = val;

                            if (auxSetup.GetLength(0) < 4) AI12Sensor = DefaultAnalogSensor;
                            else AI12Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);

                            AI12Sensor = DefaultAnalogSensor;
                            if (auxSetup.GetLength(0) > 3) AI12Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (AI12Sensor == null) AI12Sensor = Sensors.Find(x => x.ToString() == auxSetup[3] + " (Unipolar 0V-5V)");
                            if (AI12Sensor == null) AI12Sensor = DefaultAnalogSensor;
                            break;
                        // Digital lines ignore the saved type field and force BinaryStatus, which
                        // rebuilds the choice list only when the type actually changes.
                        case "DI1":
                            if (auxSetup.GetLength(0) < 2) DI1Name = FPViewModelBase.rm.GetString("lblDig1");
                            else DI1Name = auxSetup[1];

                            DI1SensorType = SensorType.BinaryStatus;
                            // The lookup runs only when a fourth field exists. A text that matches
                            // nothing leaves null, which the next line replaces with the default.
                            if (auxSetup.GetLength(0) > 3) DI1Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (DI1Sensor == null) DI1Sensor = DefaultDigitalSensor;
                            break;
                        case "DI2":
                            if (auxSetup.GetLength(0) < 2) DI2Name = FPViewModelBase.rm.GetString("lblDig2");
                            else DI2Name = auxSetup[1];

                            DI2SensorType = SensorType.BinaryStatus;
                            // Resetting first means a DI2 line without a fourth field gives the
                            // default digital sensor.
                            DI2Sensor = DefaultDigitalSensor;
                            if (auxSetup.GetLength(0) > 3) DI2Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (DI2Sensor == null) DI2Sensor = DefaultDigitalSensor;
                            break;
                        case "DI3":
                            if (auxSetup.GetLength(0) < 2) DI3Name = FPViewModelBase.rm.GetString("lblDig3");
                            else DI3Name = auxSetup[1];

                            DI3SensorType = SensorType.BinaryStatus;
                            DI3Sensor = DefaultDigitalSensor;
                            if (auxSetup.GetLength(0) > 3) DI3Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (DI3Sensor == null) DI3Sensor = DefaultDigitalSensor;
                            break;
                        case "DI4":
                            if (auxSetup.GetLength(0) < 2) DI4Name = FPViewModelBase.rm.GetString("lblDig4");
                            else DI4Name = auxSetup[1];

                            DI4SensorType = SensorType.BinaryStatus;
                            DI4Sensor = DefaultDigitalSensor;
                            if (auxSetup.GetLength(0) > 3) DI4Sensor = Sensors.Find(x => x.ToString() == auxSetup[3]);
                            if (DI4Sensor == null) DI4Sensor = DefaultDigitalSensor;
                            break;
                        case "DO1":
                            // An output line with a tag but no comma keeps the name it has.
                            if (auxSetup.GetLength(0) > 1) DO1Name = auxSetup[1];
                            break;
                        case "DO2":
                            if (auxSetup.GetLength(0) > 1) DO2Name = auxSetup[1];
                            break;
                        case "DO3":
                            if (auxSetup.GetLength(0) > 1) DO3Name = auxSetup[1];
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Lines applied before the failure stay applied, and the rest of the file is
                // skipped.
                EventLogger.Write(ex, FPViewModelBase.rm.GetString("error_reading_auxioconfig"));
                _dialogService?.ShowMessageBox(ex.Message, FPViewModelBase.rm.GetString("error_reading_auxioconfig"), MessageButtonStyle.OK, MessageType.Error);
            }
            finally
            {
                sr?.Dispose();
            }
            // Reached after a complete read and after a caught exception alike.
            return true;
        }

        /// <summary>
        /// Does nothing for this tab; all of its bindable state lives in the fixed channel
        /// properties above.
        /// </summary>
        public override void RebuildItems() { }
    }
}
