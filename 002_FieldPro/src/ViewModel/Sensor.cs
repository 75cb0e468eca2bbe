namespace FieldPro.ViewModel
{
    /// <summary>
    /// The kinds of sensor an aux IO channel can carry. The names are written to and parsed back
    /// from the aux IO config file, so renaming one orphans saved choices.
    /// </summary>
    public enum SensorType
    {
        Voltage,
        Pressure,
        Temperature,
        OilLevel,
        BinaryStatus,
    }

    /// <summary>
    /// A sensor on an aux IO channel. The scaled value is the channel voltage in volts times
    /// Scale_mult plus Scale_offset. ToString gives the name, which is also the key used to find
    /// the sensor again when the config is read, so it must not contain a comma.
    /// </summary>
    public class Sensor
    {
        private readonly string _name;

        public SensorType Type
        {
            get;
        }
        public string Unit
        {
            get;
        }
        public double Scale_mult
        {
            get;
        }
        public double Scale_offset
        {
            get;
        }

        public Sensor(SensorType type, string name, string unit, double mult, double offset)
        {
            Type = type;
            _name = name;
            Unit = unit;
            Scale_mult = mult;
            Scale_offset = offset;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    /// <summary>
    /// A pressure sensor whose output runs linearly from 0 V at minPSI to 5 V at maxPSI. For
    /// example, -2 to 20 PSI gives a multiplier of 4.4 and an offset of -2, so 2.50 V reads 9.0
    /// PSI.
    /// </summary>
    public class PressureSensor : Sensor
    {
        private const double SPAN_VOLTS = 5.0;

        public PressureSensor(string name, int minPSI, int maxPSI)
            : base(SensorType.Pressure, name, "PSI", (maxPSI - minPSI) / SPAN_VOLTS, minPSI)
        {
        }
    }

    /// <summary>
    /// A temperature sensor in degrees Celsius. A unipolar sensor runs linearly from minC at 0 V
    /// to maxC at 5 V, and a bipolar one from minC at -5 V to maxC at 5 V. For example, 0 to 200
    /// °C gives 40 per volt for unipolar and 20 per volt plus 100 for bipolar.
    /// </summary>
    public class TemperatureSensor : Sensor
    {
        private const double UNIPOLAR_SPAN_VOLTS = 5.0;
        private const double BIPOLAR_SPAN_VOLTS = 10.0;

        public TemperatureSensor(string name, int minC, int maxC, bool bipolar)
            : base(SensorType.Temperature, name, "°C",
                  Mult(minC, maxC, bipolar),
                  bipolar ? (minC + maxC) / 2.0 : minC)
        {
        }

        private static double Mult(int minC, int maxC, bool bipolar)
        {
            return (maxC - minC) / (bipolar ? BIPOLAR_SPAN_VOLTS : UNIPOLAR_SPAN_VOLTS);
        }
    }

    /// <summary>
    /// An oil level sensor shown in percent. The three marks are the channel voltages, in
    /// hundredths of a volt like the volts register, at the lowest, normal and highest points of
    /// the gauge, in rising order. The level runs linearly from 0 % at the low mark to 100 % at
    /// the high mark. An inverted sensor's voltage falls as the oil rises, so its lowest voltage
    /// is 100 % and its highest is 0 %. The normal mark is not part of the scaling.
    /// </summary>
    public class OilLevelSensor : Sensor
    {
        public OilLevelSensor(string name, int lowMark, int normalMark, int highMark, bool inverted)
            : base(SensorType.OilLevel, name, "%",
                  Mult(lowMark, highMark, inverted),
                  Offset(lowMark, highMark, inverted))
        {
        }

        /// <summary>
        /// Percent per volt: 100 % over the span between the marks, which are in hundredths of a
        /// volt. The marks must differ.
        /// </summary>
        private static double Mult(int lowMark, int highMark, bool inverted)
        {
            double mult = 100.0 / ((highMark - lowMark) / 100.0);
            return inverted ? -mult : mult;
        }

        /// <summary>
        /// This puts 0 % at the low mark, or at the high mark for an inverted sensor.
        /// </summary>
        private static double Offset(int lowMark, int highMark, bool inverted)
        {
            double zeroVolts = (inverted ? highMark : lowMark) / 100.0;
            return -zeroVolts * Mult(lowMark, highMark, inverted);
        }
    }

    /// <summary>
    /// A two-state sensor. Its scale is never used: an analog channel counts as active above 2.5 V
    /// in magnitude and a digital input when its value is not 0, and the matching text is shown.
    /// </summary>
    public class BinaryStatusSensor : Sensor
    {
        public string activeText
        {
            get;
        }
        public string inactiveText
        {
            get;
        }

        public BinaryStatusSensor(string name, string activeText, string inactiveText)
            : base(SensorType.BinaryStatus, name, "", 1, 0)
        {
            this.activeText = activeText;
            this.inactiveText = inactiveText;
        }
    }
}
