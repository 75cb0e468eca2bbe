/*
 * Holds RMS magnitudes and signed phase angles for three channels of two measurement sets, formats
 * them as text, and checks them against fixed limits. The caller fills the public fields, then
 * calls CheckResults with an NPState. Open checks the VND magnitudes and angles, VD and I. Close
 * checks the VNI magnitudes and angles, the current angles and VD. Each failing value adds one
 * localized line to the results field, and any failure makes the method return false. checkRange
 * holds the shared inclusive bounds test and builds the message.
 */
using System.Resources;
using System.Reflection;

namespace FieldPro.ViewModel
{
    public class CalcResults
    {
        // Open Thresholds
        private const double MIN_VN = 115;
        /// <summary>
        /// Net voltage window, 115 to 135 inclusive. It is applied to the VND magnitudes in Open
        /// and to the VNI magnitudes in Close.
        /// </summary>
        private const double MAX_VN = 135;
        /// <summary>
        /// Angle window between channels. One of the N1-to-N2 and N1-to-N3 angles must lie in
        /// 110..130 and the other in the mirrored -130..-110, depending on the sign of the N1-to-N2
        /// angle.
        /// </summary>
        private const double MIN_VN_ANG  = 110;
        private const double MAX_VN_ANG = 130;
        /// <summary>
        /// In Open, each VD magnitude must lie in 0.1..10 inclusive.
        /// </summary>
        private const double MIN_VD_OPEN = 0.1;
        private const double MAX_VD_OPEN = 10;
        /// <summary>
        /// In Open, each VN-to-VD angle must lie in -25..90 inclusive.
        /// </summary>
        private const double MIN_VD_ANG_OPEN = -25;
        private const double MAX_VD_ANG_OPEN = 90;
        /// <summary>
        /// Open current limit, tested with &gt;=. Each current must be strictly below 5, so exactly
        /// 5 fails.
        /// </summary>
        private const double MAX_I_OPEN = 5;
        // Closed Thresholds
        private const double MAX_VD_CLOSED = 0.2;
        /// <summary>
        /// Current threshold that turns on the closed-state current angle check. Channels whose
        /// current is below 200 have their angle ignored.
        /// </summary>
        private const double MIN_I_ANGLE_CHECK = 200;
        /// <summary>
        /// Closed-state current angle window, -90..90 inclusive, checked only for channels that
        /// pass the threshold above.
        /// </summary>
        private const double MIN_I_ANG_CLOSED = -90;
        private const double MAX_I_ANG_CLOSED = 90;

        /// <summary>
        /// Shared by all instances. Supplies the "art_range_error" format string (name, value, min,
        /// max) and the "art_range_lt_error" format string (name, value, limit).
        /// </summary>
        protected static readonly ResourceManager rm = new ResourceManager("FieldPro.Properties.Resources", Assembly.GetExecutingAssembly());
        
        /// <summary>
        /// Newline-terminated failure messages from the last CheckResults call. It is empty when
        /// every check passed and is cleared at the start of each call.
        /// </summary>
        public string results;
        public double VNI1_rms;
        public double VNI2_rms;
        public double VNI3_rms;
        public double VND1_rms;
        public double VND2_rms;
        public double VND3_rms;
        public double VD1_rms;
        public double VD2_rms;
        public double VD3_rms;
        public double I1_rms;
        public double I2_rms;
        public double I3_rms;
        
        /// <summary>
        /// Angles are compared directly against signed ranges such as -130..-110. So 120 and -120
        /// are treated as different values, and the caller must supply them in that signed form.
        /// </summary>
        public double VNI1_VNI2_ang;
        public double VNI1_VNI3_ang;
        public double VND1_VND2_ang;
        public double VND1_VND3_ang;
        public double VN1_I1_ang;
        public double VN2_I2_ang;
        public double VN3_I3_ang;
        public double VN1_VD1_ang;
        public double VN2_VD2_ang;
        public double VN3_VD3_ang;
        

        /// <summary>
        /// Selects which measurement set and which limits CheckResults applies.
        /// </summary>
        public enum NPState { Open, Close };

        /// <summary>
        /// Prints every field whatever the state. Magnitudes use one decimal and angles none. The
        /// first "V Net" lines show VND values and the second ones show VNI values. The last line
        /// has no trailing newline.
        /// </summary>
        public override string ToString()
        {
            return string.Format("V Net = {0:F1}, {1:F1}, {2:F1}\n",VND1_rms,VND2_rms,VND3_rms) +
                       string.Format("V Net Angle:  N1 to N2 = {0:F0}, N1 to N3 = {1:F0}\n", VND1_VND2_ang, VND1_VND3_ang) +
                       string.Format("V Diff = {0:F1}, {1:F1}, {2:F1}\n",VD1_rms,VD2_rms,VD3_rms) +
                       string.Format("V Diff Angle = {0:F0}, {1:F0}, {2:F0}\n",VN1_VD1_ang,VN2_VD2_ang,VN3_VD3_ang)+
                       string.Format("V Net = {0:F1}, {1:F1}, {2:F1}\n",VNI1_rms,VNI2_rms,VNI3_rms)+
                       string.Format("V Net Angle:  N1 to N2 = {0:F0}, N1 to N3 = {1:F0}\n", VNI1_VNI2_ang, VNI1_VNI3_ang)+
                       string.Format("I (mA) = {0:F1}, {1:F1}, {2:F1}\n",I1_rms,I2_rms,I3_rms)+
                       string.Format("I Angle = {0:F0}, {1:F0}, {2:F0}",VN1_I1_ang,VN2_I2_ang,VN3_I3_ang);
        }

        /// <summary>
        /// Runs every check for the chosen state without stopping at the first failure. A reading
        /// that fails adds one line to results, and any failure makes the return value false.
        /// </summary>
        public bool CheckResults(NPState npState)
        {
            string resultString = "";
            bool res = true;

            // Clearing here keeps messages from an earlier call from mixing with this one.
            results = "";

            // Check NP Open responses
            if (npState == NPState.Open)
            {
               if (!checkRange(VND1_rms, MIN_VN, MAX_VN, "VN1", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VND2_rms, MIN_VN, MAX_VN, "VN2", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VND3_rms, MIN_VN, MAX_VN, "VN3", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                // The sign of the N1-to-N2 angle decides the expected phase order. For example,
                // 120 requires the N1-to-N3 angle in -130..-110, while -120 requires it in
                // 110..130. An angle of exactly 0 takes this branch and then fails the 110..130
                // test.
                if (VND1_VND2_ang >= 0)
                {
                    if (!checkRange(VND1_VND2_ang, MIN_VN_ANG, MAX_VN_ANG, "VN1 to VN2 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                    if (!checkRange(VND1_VND3_ang, -MAX_VN_ANG, -MIN_VN_ANG, "VN1 to VN3 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                }
                else
                {
                    if (!checkRange(VND1_VND2_ang, -MAX_VN_ANG, -MIN_VN_ANG, "VN1 to VN2 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                    if (!checkRange(VND1_VND3_ang, MIN_VN_ANG, MAX_VN_ANG, "VN1 to VN3 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                }
                // Differential voltage must be present but small while open, within the inclusive
                // 0.1..10 window.
                if (!checkRange(VD1_rms, MIN_VD_OPEN, MAX_VD_OPEN, "VD1", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VD2_rms, MIN_VD_OPEN, MAX_VD_OPEN, "VD2", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VD3_rms, MIN_VD_OPEN, MAX_VD_OPEN, "VD3", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VN1_VD1_ang, MIN_VD_ANG_OPEN, MAX_VD_ANG_OPEN, "VD1 Angle", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VN2_VD2_ang, MIN_VD_ANG_OPEN, MAX_VD_ANG_OPEN, "VD2 Angle", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VN3_VD3_ang, MIN_VD_ANG_OPEN, MAX_VD_ANG_OPEN, "VD3 Angle", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                // Uses the "less than" message form, passing the channel name, the measured value
                // and the limit 5. Equality counts as a failure.
                if (I1_rms >= MAX_I_OPEN)
                {
                    results = results + string.Format(rm.GetString("art_range_lt_error"), "I1", I1_rms, MAX_I_OPEN) + "\n";
                    res = false;
                }
                if (I2_rms >= MAX_I_OPEN)
                {
                    results = results + string.Format(rm.GetString("art_range_lt_error"), "I2", I2_rms, MAX_I_OPEN) + "\n";
                    res = false;
                }
                if (I3_rms >= MAX_I_OPEN)
                {
                    results = results + string.Format(rm.GetString("art_range_lt_error"), "I3", I3_rms, MAX_I_OPEN) + "\n";
                    res = false;
                }
            } 
            else    // Check NP Close results
            {
                // Close applies the same magnitude and angle-sign logic as Open, but to the VNI
                // set.
                if (!checkRange(VNI1_rms, MIN_VN, MAX_VN, "VN1", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VNI2_rms, MIN_VN, MAX_VN, "VN2", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (!checkRange(VNI3_rms, MIN_VN, MAX_VN, "VN3", out resultString))
                {
                    results = results + resultString + "\n";
                    res = false;
                }
                if (VNI1_VNI2_ang >= 0)
                {
                    if (!checkRange(VNI1_VNI2_ang, MIN_VN_ANG, MAX_VN_ANG, "VN1 to VN2 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                    if (!checkRange(VNI1_VNI3_ang, -MAX_VN_ANG, -MIN_VN_ANG, "VN1 to VN3 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                }
                else
                {
                    if (!checkRange(VNI1_VNI2_ang, -MAX_VN_ANG, -MIN_VN_ANG, "VN1 to VN2 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                    if (!checkRange(VNI1_VNI3_ang, MIN_VN_ANG, MAX_VN_ANG, "VN1 to VN3 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                }
                // A current angle is only meaningful with enough current. For example, a channel
                // at 150 skips the angle test entirely, while one at 200 is held to -90..90.
                if (I1_rms >= MIN_I_ANGLE_CHECK)
                {
                    if (!checkRange(VN1_I1_ang, MIN_I_ANG_CLOSED, MAX_I_ANG_CLOSED, "I1 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                }
                if (I2_rms >= MIN_I_ANGLE_CHECK)
                {
                    if (!checkRange(VN2_I2_ang, MIN_I_ANG_CLOSED, MAX_I_ANG_CLOSED, "I2 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                }
                if (I3_rms >= MIN_I_ANGLE_CHECK)
                {
                    if (!checkRange(VN3_I3_ang, MIN_I_ANG_CLOSED, MAX_I_ANG_CLOSED, "I3 Angle", out resultString))
                    {
                        results = results + resultString + "\n";
                        res = false;
                    }
                }
                // While closed, each differential voltage must be strictly below 0.2, so 0.2
                // itself fails.
                if (VD1_rms >= MAX_VD_CLOSED)
                {
                    results = results + string.Format(rm.GetString("art_range_lt_error"), "VD1", VD1_rms, MAX_VD_CLOSED) + "\n";
                    res = false;
                }
                if (VD2_rms >= MAX_VD_CLOSED)
                {
                    results = results + string.Format(rm.GetString("art_range_lt_error"), "VD2", VD2_rms, MAX_VD_CLOSED) + "\n";
                    res = false;
                }
                if (VD3_rms >= MAX_VD_CLOSED)
                {
                    results = results + string.Format(rm.GetString("art_range_lt_error"), "VD3", VD3_rms, MAX_VD_CLOSED) + "\n";
                    res = false;
                }
            }
            // True only when no check in the chosen branch recorded a failure.
            return res;
        }
        // Check range and return error string if not inside range.
        private bool checkRange(double val, double min, double max, string parmName, out string resultStr)
        {
            // The bounds are inclusive, so a value equal to min or max passes. Since both
            // comparisons are false for NaN, a NaN value also passes.
            bool res = true;
            if (val < min) res = false;
            if (val > max) res = false;
            if (!res){
                // Formats the name, the value and both bounds into the localized range message
                // that callers append to results.
                resultStr = string.Format(rm.GetString("art_range_error"), parmName, val, min, max);
            } else {
                // The out parameter is always assigned, so an in-range call returns an empty
                // message alongside true.
                resultStr = "";
            }
            return res;
        }
    }
}
