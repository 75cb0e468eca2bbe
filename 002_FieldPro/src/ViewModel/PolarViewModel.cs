/*
 * Builds the data behind a polar plot of three relay phase quantities, their average and an
 * operating characteristic, reading every value through RelayAPI.GetValue. Update does most of the
 * work. It clears every characteristic line and arc, then picks either a fault view (currents and
 * the trip characteristic) or a non-fault view (quantities scaled by ten and labelled V, with the
 * close characteristic). It then rounds a plot scale, rewrites the ring labels and phase vectors,
 * and calls GenerateTripChar or GenerateCloseChar with that scale. Both generators write points
 * normalised so the scale maps to 1 into the ObservableLine and ObservableArc properties. Update
 * runs at construction, when ZoomToOpChar or NPStatus changes, and on the UI thread after either
 * dynamic-controls message.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using RelayAPINS;
using FieldPro.Misc;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Set, used by every property setter below, and rm, used for resource strings, are not
    /// declared in this class and come from the base type.
    /// </summary>
    public class PolarViewModel : ItemPanelViewModel
    {
        private bool _showPhase1; /* Show phase 1? */
        /// <summary>
        /// ShowPhase1, ShowPhase2, ShowPhase3, ShowAvg and ShowOpChar only raise property-changed
        /// through Set. None of them calls Update, so toggling them changes what the view shows but
        /// never the computed geometry.
        /// </summary>
        public bool ShowPhase1
        {
            get
            {
                return _showPhase1;
            }
            set
            {
                Set(() => ShowPhase1, ref _showPhase1, value);
            }
        }

        private bool _showPhase2; /* Show phase 2? */
        public bool ShowPhase2
        {
            get
            {
                return _showPhase2;
            }
            set
            {
                Set(() => ShowPhase2, ref _showPhase2, value);
            }
        }

        private bool _showPhase3; /* Show phase 3? */
        public bool ShowPhase3
        {
            get
            {
                return _showPhase3;
            }
            set
            {
                Set(() => ShowPhase3, ref _showPhase3, value);
            }
        }

        private bool _showAvg; /* Show all phases average? */
        public bool ShowAvg
        {
            get
            {
                return _showAvg;
            }
            set
            {
                Set(() => ShowAvg, ref _showAvg, value);
            }
        }

        private bool _showOpChar; /* Show operating characteristics? */
        public bool ShowOpChar
        {
            get
            {
                return _showOpChar;
            }
            set
            {
                Set(() => ShowOpChar, ref _showOpChar, value);
            }
        }

        private bool _showPhaseControls; /* Show checkboxes for phases? */
        /// <summary>
        /// Update overwrites this whenever the relay status read succeeds. It becomes true when the
        /// first phase reading of the chosen branch (VAL_IA1 or VAL_VDMAG1) succeeds, and false
        /// when that read fails and all magnitudes and angles are zeroed.
        /// </summary>
        public bool ShowPhaseControls
        {
            get
            {
                return _showPhaseControls;
            }
            set
            {
                Set(() => ShowPhaseControls, ref _showPhaseControls, value);
            }
        }

        private bool _zoomToOpChar; /* Zoom to operating characteristics? */
        /// <summary>
        /// MVVM Light's Set returns true only when the stored value actually changes, so Update
        /// runs once per real change and assigning the current value again does nothing. The flag
        /// decides whether Update sizes the plot to the characteristic thresholds or to the
        /// measured magnitudes.
        /// </summary>
        public bool ZoomToOpChar
        {
            get
            {
                return _zoomToOpChar;
            }
            set
            {
                if (Set(() => ZoomToOpChar, ref _zoomToOpChar, value))
                {
                    Update();
                }
            }
        }

        private NPStatusChoices _npStatus; /* State of the NP passthrough switch */
        /// <summary>
        /// Decides which branch Update takes. Auto asks the relay for the status, Open forces
        /// RelayIsTrip to 0 (the close characteristic) and Closed forces 1 (the trip
        /// characteristic). As with ZoomToOpChar, the plot is rebuilt only when the value really
        /// changes.
        /// </summary>
        public NPStatusChoices NPStatus
        {
            get
            {
                return _npStatus;
            }
            set
            {
                if (Set(() => NPStatus, ref _npStatus, value))
                {
                    Update();
                }
            }
        }

        private string _opCharCheckText; /* Text for the opCharCheckBox control */
        /// <summary>
        /// Filled by Update from the "tripChar" or "closeChar" resource string, matching whichever
        /// characteristic was last generated.
        /// </summary>
        public string OpCharCheckText
        {
            get
            {
                return _opCharCheckText;
            }
            set
            {
                Set(() => OpCharCheckText, ref _opCharCheckText, value);
            }
        }

        private string _polarLbl1; /* Labels for the polar plot */
        /// <summary>
        /// PolarLbl1 to PolarLbl5 label the five rings. Update sets them to 20, 40, 60, 80 and 100
        /// percent of the rounded scale, and only PolarLbl5 carries the unit text.
        /// </summary>
        public string PolarLbl1
        {
            get
            {
                return _polarLbl1;
            }
            set
            {
                Set(() => PolarLbl1, ref _polarLbl1, value);
            }
        }

        private string _polarLbl2; /* Labels for the polar plot */
        public string PolarLbl2
        {
            get
            {
                return _polarLbl2;
            }
            set
            {
                Set(() => PolarLbl2, ref _polarLbl2, value);
            }
        }

        private string _polarLbl3; /* Labels for the polar plot */
        public string PolarLbl3
        {
            get
            {
                return _polarLbl3;
            }
            set
            {
                Set(() => PolarLbl3, ref _polarLbl3, value);
            }
        }

        private string _polarLbl4; /* Labels for the polar plot */
        public string PolarLbl4
        {
            get
            {
                return _polarLbl4;
            }
            set
            {
                Set(() => PolarLbl4, ref _polarLbl4, value);
            }
        }

        private string _polarLbl5; /* Labels for the polar plot */
        public string PolarLbl5
        {
            get
            {
                return _polarLbl5;
            }
            set
            {
                Set(() => PolarLbl5, ref _polarLbl5, value);
            }
        }

        /// <summary>
        /// Recomputes the whole plot from relay values. The steps run in order: read status, pick
        /// the fault or non-fault branch, convert raw integers to scaled magnitudes, choose and
        /// round the scale, then write the labels and vectors and generate the characteristic. Each
        /// later step uses maxMag as left by the earlier ones.
        /// </summary>
        private void Update()
        {
            double PlotScaleX;

            int Mag1, Mag2, Mag3;
            // Only the value 1 selects the fault branch. If NPStatus is Auto and the status read
            // fails, this initial value is kept, so the non-fault branch and the close
            // characteristic are used.
            int RelayIsTrip = 0xFFFF;
            int relayStatus;
            int tempVal;
            // Magnitudes, tempValD and magUnits start at zero or empty because the unit switch
            // below has no default. With an unrecognised unit code they stay that way and the
            // scale falls back to whatever the threshold logic yields.
            double p1Mag = 0;
            int p1Phs;
            double p2Mag = 0;
            int p2Phs;
            double p3Mag = 0;
            int p3Phs;
            double maxMag = 0;
            string magUnits = "";
            double tempValD = 0;

            /* Reset display components, to be rebuilt below */
            ML.Clear();
            // Clearing everything first means any line or arc that the chosen generator and mode
            // do not redraw stays hidden. The four phase vectors are not in this list and are only
            // overwritten further down.
            MLa.Clear();
            MLb.Clear();
            MLc.Clear();
            PL.Clear();
            PLext.Clear();
            RML.Clear();
            RPL.Clear();
            RPLext.Clear();
            MLArc.Clear();
            RMLArc.Clear();
            HCTripArc1.Clear();
            HCTripArc2.Clear();

            // Throughout this file a zero return from GetValue is treated as success. If this
            // first read fails, none of the plotting runs: every line and arc stays cleared, the
            // phase vectors keep what they last held, and only the check-box text is set.
            if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out relayStatus) == 0)
            {
                switch (NPStatus)
                {
                    case NPStatusChoices.Auto:
                        // A failed read here leaves RelayIsTrip at its initial value rather than
                        // forcing either branch.
                        if (RelayAPI.GetValue(RelayAPI.VAL_GETORCALCNWPSTATUS, out tempVal) == 0)
                        {
                            RelayIsTrip = tempVal;
                        }
                        break;

                    case NPStatusChoices.Open:
                        RelayIsTrip = 0;
                        break;

                    case NPStatusChoices.Closed:
                        RelayIsTrip = 1;
                        break;
                }

                Point avgP;
                double avgPmag;
                double avgPphs;
                if (RelayIsTrip == 1)
                {
                    /* Relay is faulted, zoom to fault currents */
                    if (RelayAPI.GetValue(RelayAPI.VAL_IA1, out p1Phs) == 0)
                    {
                        // Only the VAL_IA1 read decides success. The return values of the five
                        // reads that follow are not checked.
                        ShowPhaseControls = true;

                        RelayAPI.GetValue(RelayAPI.VAL_IA2, out p2Phs);
                        RelayAPI.GetValue(RelayAPI.VAL_IA3, out p3Phs);
                        RelayAPI.GetValue(RelayAPI.VAL_I1, out Mag1);
                        RelayAPI.GetValue(RelayAPI.VAL_I2, out Mag2);
                        RelayAPI.GetValue(RelayAPI.VAL_I3, out Mag3);
                    }
                    else
                    {
                        // With every magnitude zeroed, the non-zoom scale below reduces to the
                        // floor taken from PARM_ST.
                        Mag1 = 0;
                        Mag2 = 0;
                        Mag3 = 0;
                        p1Phs = p2Phs = p3Phs = 0;
                        ShowPhaseControls = false;
                    }

                    // The PARM_ST value, scaled to the same units as the magnitudes, becomes
                    // tempValD. It is the lower bound of the plot scale in both zoom modes and the
                    // whole target in the sensitive trip mode.
                    RelayAPI.GetValue(RelayAPI.PARM_ST, out tempVal);
                    // Raw relay integers are fixed-point, and the divisor follows the unit mode.
                    // For example, a raw 1234 gives 123.4 mA under U_RELAY, 12.34 A under
                    // U_PROTECTOR or 1.234 % under U_PERCENT.
                    switch (RelayAPI.GetUnits())
                    {
                        case RelayAPI.U_RELAY:
                            p1Mag = Mag1 / 10d;
                            p2Mag = Mag2 / 10d;
                            p3Mag = Mag3 / 10d;
                            tempValD = tempVal / 10d;
                            magUnits = "mA";

                            break;

                        case RelayAPI.U_PROTECTOR:
                            p1Mag = Mag1 / 100d;
                            p2Mag = Mag2 / 100d;
                            p3Mag = Mag3 / 100d;
                            tempValD = tempVal / 100d;
                            magUnits = "A";

                            break;

                        case RelayAPI.U_PERCENT:
                            p1Mag = Mag1 / 1000d;
                            p2Mag = Mag2 / 1000d;
                            p3Mag = Mag3 / 1000d;
                            tempValD = tempVal / 1000d;
                            magUnits = "%";

                            break;
                    }

                    // When zooming, the scale follows the threshold for the configured trip mode
                    // rather than the measured currents. Each threshold is converted with the same
                    // unit divisors as the magnitudes.
                    if (_zoomToOpChar == true)
                    {
                        maxMag = 0;
                        int tempVi;
                        RelayAPI.GetValue(RelayAPI.PARM_TRIPMODE, out tempVi);
                        switch (tempVi)
                        {
                            // Sensitive mode has no second threshold, so the scaled PARM_ST value
                            // is used directly.
                            case RelayAPI.MODE_SENSITIVE:
                                maxMag = tempValD;
                                break;

                            case RelayAPI.MODE_TIMEDELAY:
                                RelayAPI.GetValue(RelayAPI.PARM_IC, out tempVal);
                                switch (RelayAPI.GetUnits())
                                {
                                    case RelayAPI.U_RELAY:
                                        maxMag = tempVal / 10d;
                                        break;

                                    case RelayAPI.U_PROTECTOR:
                                        maxMag = tempVal / 100d;
                                        break;

                                    case RelayAPI.U_PERCENT:
                                        maxMag = tempVal / 1000d;
                                        break;

                                    // An unrecognised unit code leaves the threshold at 0, and the
                                    // Math.Max below then lifts it to tempValD.
                                    default:
                                        maxMag = 0;
                                        break;
                                }
                                break;

                            case RelayAPI.MODE_INSENSE:
                                RelayAPI.GetValue(RelayAPI.PARM_IT, out tempVal);
                                switch (RelayAPI.GetUnits())
                                {
                                    case RelayAPI.U_RELAY:
                                        maxMag = tempVal / 10d;
                                        break;

                                    case RelayAPI.U_PROTECTOR:
                                        maxMag = tempVal / 100d;
                                        break;

                                    case RelayAPI.U_PERCENT:
                                        maxMag = tempVal / 1000d;
                                        break;

                                    default:
                                        maxMag = 0;
                                        break;
                                }
                                break;

                            // Both watt/var modes size the plot from PARM_WC. The delayed mode
                            // also draws a PARM_IC circle, but that circle does not widen the
                            // scale here.
                            case RelayAPI.MODE_WATTVAR:
                            case RelayAPI.MODE_WATTVARDELAY:
                                RelayAPI.GetValue(RelayAPI.PARM_WC, out tempVal);
                                switch (RelayAPI.GetUnits())
                                {
                                    case RelayAPI.U_RELAY:
                                        maxMag = tempVal / 10d;
                                        break;

                                    case RelayAPI.U_PROTECTOR:
                                        maxMag = tempVal / 100d;
                                        break;

                                    case RelayAPI.U_PERCENT:
                                        maxMag = tempVal / 1000d;
                                        break;

                                    default:
                                        maxMag = 0;
                                        break;
                                }
                                break;
                        }

                        // Ensures the scale is never below the PARM_ST level. It also covers trip
                        // modes not listed above, which leave maxMag at 0 so that the result is
                        // tempValD.
                        maxMag = Math.Max(maxMag, tempValD);
                    }
                    else
                    {
                        /* Set the plot scale based on measured values */
                        maxMag = Math.Ceiling(Math.Max(Math.Max(Math.Abs(p1Mag),
                            Math.Abs(p2Mag)),
                            Math.Abs(p3Mag)));
                        // Example: measured 3.2, 4.7 and 1.1 give Math.Ceiling(4.7) = 5, and a
                        // tempValD of 6 then raises the result to 6. Math.Abs makes the largest
                        // magnitude count whatever its sign.
                        maxMag = Math.Max(maxMag, tempValD);
                    }
                }
                else
                {
                    /* Relay not faulted, zoom to pickup current */
                    if (RelayAPI.GetValue(RelayAPI.VAL_VDMAG1, out Mag1) == 0)
                    {
                        RelayAPI.GetValue(RelayAPI.VAL_VDMAG2, out Mag2);
                        RelayAPI.GetValue(RelayAPI.VAL_VDMAG3, out Mag3);
                        RelayAPI.GetValue(RelayAPI.VAL_VA1, out p1Phs);
                        RelayAPI.GetValue(RelayAPI.VAL_VA2, out p2Phs);
                        RelayAPI.GetValue(RelayAPI.VAL_VA3, out p3Phs);
                        ShowPhaseControls = true;
                    }
                    else
                    {
                        Mag1 = 0;
                        Mag2 = 0;
                        Mag3 = 0;
                        p1Phs = 0;
                        p2Phs = 0;
                        p3Phs = 0;
                        ShowPhaseControls = false;
                    }
                    // The scaled PARM_RV value plays the part tempValD plays in the fault branch:
                    // it is the zoom target and the floor of the measured scale.
                    RelayAPI.GetValue(RelayAPI.PARM_RV, out tempVal);
                    tempValD = tempVal / 10d;
                    p1Mag = Mag1 / 10d;
                    p2Mag = Mag2 / 10d;
                    p3Mag = Mag3 / 10d;
                    magUnits = "V";

                    /* Set the plot scale */
                    if (_zoomToOpChar == true)
                    {
                        // Zooming here uses PARM_RV alone, so measured vectors larger than the
                        // rounded scale get a normalised length above 1 and reach past the outer
                        // ring.
                        maxMag = tempValD;
                    }
                    else
                    {
                        maxMag = Math.Ceiling(Math.Max(Math.Max(Math.Abs(p1Mag),
                                Math.Abs(p2Mag)),
                                Math.Abs(p3Mag)));
                        maxMag = Math.Max(maxMag, tempValD);
                    }
                }

                /* Round the plot scale to a 'nice' value, with ~25% of the display empty. */
                if (maxMag > 500)
                {
                    // Each band divides by 0.75 to leave about a quarter of the radius free, then
                    // rounds up to the band's step. For example, 120 becomes 120 / 0.75 = 160,
                    // rounded up to 200; 7.3 becomes 9.73, rounded up in steps of 5 to 10; 1.2
                    // becomes 1.6, rounded up to 2. The steps widen as values grow.
                    maxMag = Math.Ceiling(maxMag / 0.75 / 500) * 500;
                }
                else if (maxMag > 250)
                {
                    maxMag = Math.Ceiling(maxMag / 0.75 / 250) * 250;
                }
                else if (maxMag > 100)
                {
                    maxMag = Math.Ceiling(maxMag / 0.75 / 100) * 100;
                }
                else if (maxMag > 10)
                {
                    maxMag = Math.Ceiling(maxMag / 0.75 / 10) * 10;
                }
                else if (maxMag > 2)
                {
                    maxMag = Math.Ceiling(maxMag / 0.75 / 5) * 5;
                }
                else
                {
                    maxMag = Math.Ceiling(maxMag / 0.75 / 1) * 1;
                }

                // Multiplying a magnitude by this maps it to plot units, where the rounded scale
                // is the outer ring. If every input is zero, maxMag stays 0 and this becomes
                // positive infinity.
                PlotScaleX = 1 / maxMag;

                /* Update the plot labels */
                PolarLbl5 = maxMag.ToString() + " " + magUnits;
                // Example: a scale of 10 with units V gives the labels "10 V", "8", "6", "4" and
                // "2" from the outer ring inwards.
                PolarLbl4 = (maxMag * 0.8).ToString();
                PolarLbl3 = (maxMag * 0.6).ToString();
                PolarLbl2 = (maxMag * 0.4).ToString();
                PolarLbl1 = (maxMag * 0.2).ToString();

                /* Draw the measured vectors */
                Phase1Vector.UpdateLine(p1Mag * PlotScaleX, p1Phs, true);
                // Each vector gets a length in plot units and the angle read from the relay in
                // degrees; for example, 7.5 on a scale of 10 is drawn at 0.75 of the radius.
                Phase2Vector.UpdateLine(p2Mag * PlotScaleX, p2Phs, true);
                Phase3Vector.UpdateLine(p3Mag * PlotScaleX, p3Phs, true);

                // Averages the three phasors in rectangular form: each magnitude and angle becomes
                // x and y, the sums are divided by 3 and scaled to plot units. Three equal
                // magnitudes at 0, 120 and 240 degrees cancel to the origin.
                avgP = new Point(((p1Mag * Math.Cos(p1Phs * Math.PI / 180d)) +
                    (p2Mag * Math.Cos(p2Phs * Math.PI / 180d)) +
                    (p3Mag * Math.Cos(p3Phs * Math.PI / 180d))) / 3 * PlotScaleX,
                    ((p1Mag * Math.Sin(p1Phs * Math.PI / 180d)) +
                    (p2Mag * Math.Sin(p2Phs * Math.PI / 180d)) +
                    (p3Mag * Math.Sin(p3Phs * Math.PI / 180d))) / 3 * PlotScaleX);

                // Converts back to magnitude and angle. Atan2 returns degrees between -180 and
                // 180, and the magnitude is already in plot units, so no further scaling is
                // applied.
                avgPmag = Math.Sqrt(avgP.X * avgP.X + avgP.Y * avgP.Y);
                avgPphs = Math.Atan2(avgP.Y, avgP.X) * 180 / Math.PI;

                PhaseAvgVector.UpdateLine(avgPmag, avgPphs, true);

                // The characteristic is generated with the rounded maxMag, the same value used for
                // the ring labels and PlotScaleX, so its geometry lines up with the vectors.
                if (RelayIsTrip == 1)
                {
                    GenerateTripChar(maxMag);
                    OpCharCheckText = rm.GetString("tripChar");
                }
                else
                {
                    GenerateCloseChar(maxMag);
                    OpCharCheckText = rm.GetString("closeChar");
                }
            }
            else
            {
                // With no status reading, the check box still gets the close text, but no
                // characteristic is drawn.
                OpCharCheckText = rm.GetString("closeChar");
            }
        }

        /// <summary>
        /// These get-only properties are created once per instance. Update and the generators
        /// change their contents in place rather than replacing them, so the view always binds to
        /// the same objects.
        /// </summary>
        public ObservableLine Phase1Vector { get; } = new ObservableLine();

        public ObservableLine Phase2Vector { get; } = new ObservableLine();

        public ObservableLine Phase3Vector { get; } = new ObservableLine();

        public ObservableLine PhaseAvgVector { get; } = new ObservableLine();

        /// <summary>
        /// GenerateCloseChar fills ML, PL, PLext, RML, RPL, RPLext, MLArc and RMLArc.
        /// GenerateTripChar fills ML, MLa, MLb, MLc, HCTripArc1 and HCTripArc2. ML is the only line
        /// both use.
        /// </summary>
        public ObservableLine ML { get; } = new ObservableLine();

        public ObservableLine MLa { get; } = new ObservableLine();

        public ObservableLine MLb { get; } = new ObservableLine();

        public ObservableLine MLc { get; } = new ObservableLine();

        public ObservableLine PL { get; } = new ObservableLine();

        public ObservableLine PLext { get; } = new ObservableLine();

        public ObservableLine RML { get; } = new ObservableLine();

        public ObservableLine RPL { get; } = new ObservableLine();

        public ObservableLine RPLext { get; } = new ObservableLine();

        public ObservableArc MLArc { get; } = new ObservableArc();

        public ObservableArc RMLArc { get; } = new ObservableArc();

        public ObservableArc HCTripArc1 { get; } = new ObservableArc();

        public ObservableArc HCTripArc2 { get; } = new ObservableArc();

        /// <summary>
        /// Draws the close characteristic in coordinates divided by plotMax, so a point at distance
        /// plotMax lies on the outer ring at 1. PARM_CIRCCLOSE chooses between an arc-based
        /// construction and a line-intersection construction. In both, the forward shape uses
        /// PARM_RA, PARM_RV and PARM_VDN and the reverse shape uses the PARM_RELAX values.
        /// </summary>
        private void GenerateCloseChar(double plotMax)
        {
            double alpha, phi, theta, beta;

            int RelayModel, closeAngleL, rca;
            int tempp;
            double PKPy;
            Point P1, P2, P3, P4;
            RelayAPI.GetValue(RelayAPI.PARM_CIRCCLOSE, out tempp);

            // Only the value 1 selects the arc-based construction; any other value, or a failed
            // read, takes the intersection construction.
            if (tempp == 1)
            {
                /* Characteristic angle */
                RelayAPI.GetValue(RelayAPI.PARM_ULA, out tempp);
                double Aa = tempp;

                /* Relay pickup */
                RelayAPI.GetValue(RelayAPI.PARM_RA, out tempp);
                double Pkp = tempp;

                /* Phase pickup current */
                RelayAPI.GetValue(RelayAPI.PARM_RV, out tempp);
                double t1 = tempp / 10d;

                /* Ground pickup level */
                RelayAPI.GetValue(RelayAPI.VAL_SWVERSION, out RelayModel);
                RelayAPI.GetValue(RelayAPI.PARM_VDN, out tempp);
                // The divisor for PARM_VDN depends on the value read from VAL_SWVERSION; both
                // constructions apply the same rule.
                if (RelayModel >= 9)
                {
                    PKPy = tempp / 10.0d;
                }
                else
                {
                    PKPy = tempp / 7500.0d;
                }

                /* Reverse restraint */
                if (RelayAPI.GetValue(RelayAPI.PARM_RELAX_RA, out rca) != 0)
                {
                    // A failed PARM_RELAX_RA read hides the reverse lines. RMLArc needs no
                    // clearing here because Update has already cleared it before calling this
                    // method.
                    RML.Clear();
                    RPL.Clear();
                    RPLext.Clear();
                }
                else
                {
                    RelayAPI.GetValue(RelayAPI.PARM_RELAX_RA, out tempp);
                    /* Characteristic angle */
                    double rAa = tempp;

                    RelayAPI.GetValue(RelayAPI.PARM_RELAX_RV, out tempp);
                    /* Pickup current */
                    double rPKPy = tempp / 10.0d;

                    RelayAPI.GetValue(RelayAPI.PARM_RELAX_VDN, out tempp);
                    /* Reverse restraint */
                    double rRSPy = tempp / 10.0d;

                    /* Sanity Check */
                    if (rRSPy > rPKPy)
                    {
                        // Raising the pickup to the restraint level keeps rRSPy * sin(...) / rPKPy
                        // within [-1, 1], because the sine never exceeds 1 in magnitude. This
                        // keeps Math.Asin in range.
                        rPKPy = rRSPy;
                    }

                    alpha = Math.Asin(rRSPy * Math.Sin((90 + rAa) * Math.PI / 180) / rPKPy);
                    beta = ((90 - rAa) * Math.PI / 180) - alpha;

                    // P3 and P4 follow the forward construction explained below, using the RELAX
                    // values. P1 and P2 are placed along the forward angle Aa, on the pickup
                    // circle and on the outer ring.
                    P1 = new Point(rPKPy * Math.Cos(Aa * Math.PI / 180) / plotMax, rPKPy * Math.Sin(Aa * Math.PI / 180) / plotMax);
                    P2 = new Point((plotMax * Math.Cos(Aa * Math.PI / 180)) / plotMax, (plotMax * Math.Sin(Aa * Math.PI / 180)) / plotMax);
                    P3 = new Point((rPKPy * Math.Cos(Math.PI / 2 - beta)) / plotMax, (rPKPy * Math.Sin(Math.PI / 2 - beta)) / plotMax);
                    P4 = new Point((plotMax * Math.Sin((90 + rAa) * Math.PI / 180)) / plotMax, ((rRSPy - (plotMax * Math.Cos((90 + rAa) * Math.PI / 180))) / plotMax));
                    RML.UpdateLine(P1, P2);
                    RPL.UpdateLine(P3, P4);
                    RPLext.UpdateLine(new Point(0, rRSPy / plotMax), P3);
                    // Joins P1 and P3 along the circle of radius rPKPy, closing the reverse shape
                    // between the angle line and the restraint line.
                    RMLArc.UpdateArc(P1, P3, rPKPy / plotMax, false, true);
                }

                /* Sanity check */
                if (PKPy > t1)
                {
                    // Same guard as the reverse case: it keeps PKPy * sin(...) / t1 within
                    // Math.Asin's domain.
                    t1 = PKPy;
                }

                // Law of sines in the triangle formed by the origin, C = (0, PKPy) and P3 on the
                // circle of radius t1. The angle at C between the downward axis and a line at
                // angle Pkp is 90 + Pkp, so alpha is the angle at P3. Beta = 90 - Pkp - alpha is
                // then the angle at the origin measured from the +y axis.
                alpha = Math.Asin(PKPy * Math.Sin((90 + Pkp) * Math.PI / 180) / t1);
                beta = ((90 - Pkp) * Math.PI / 180) - alpha;

                // P1 lies on the pickup circle at angle Aa. In P2, plotMax cancels, so P2 is (cos
                // Aa, sin Aa) on the outer ring; Aa = 60 gives (0.5, 0.866).
                P1 = new Point(t1 * Math.Cos(Aa * Math.PI / 180) / plotMax, t1 * Math.Sin(Aa * Math.PI / 180) / plotMax);
                P2 = new Point((plotMax * Math.Cos(Aa * Math.PI / 180)) / plotMax, (plotMax * Math.Sin(Aa * Math.PI / 180)) / plotMax);
                P3 = new Point((t1 * Math.Cos(Math.PI / 2 - beta)) / plotMax, (t1 * Math.Sin(Math.PI / 2 - beta)) / plotMax);
                // P3 sits beta degrees clockwise of +y on the pickup circle. P4 minus C equals
                // (cos Pkp, sin Pkp), so P4 lies one radius from C along angle Pkp; Pkp = 0 gives
                // P4 = (1, PKPy / plotMax). PLext joins the y-axis point C to P3.
                P4 = new Point((plotMax * Math.Sin((90 + Pkp) * Math.PI / 180)) / plotMax, ((PKPy - (plotMax * Math.Cos((90 + Pkp) * Math.PI / 180))) / plotMax));

                ML.UpdateLine(P1, P2);
                PL.UpdateLine(P3, P4);
                PLext.UpdateLine(new Point(0, PKPy / plotMax), P3);
                // Closes the forward shape along the pickup circle from the angle-line point P1 to
                // the restraint-line point P3.
                MLArc.UpdateArc(P1, P3, t1 / plotMax, false, true);
            }
            else
            {
                /* XCGND and XCPH use a different characteristic algorithm */
                if (RelayAPI.GetValue(RelayAPI.PARM_CLOSEANG, out closeAngleL) != 0)
                {
                    // When PARM_CLOSEANG cannot be read, 95 is used, which makes closeAngle 85.
                    closeAngleL = 95;
                }

                // closeAngle is the interior angle at A between the segment back to the origin and
                // line AB. As a result, AB leaves A at closeAngleL degrees from the +x axis.
                double closeAngle = 180 - closeAngleL;

                RelayAPI.GetValue(RelayAPI.PARM_RA, out tempp);
                double Pkp = tempp;

                RelayAPI.GetValue(RelayAPI.PARM_RV, out tempp);
                double t1 = tempp / 10d;

                RelayAPI.GetValue(RelayAPI.VAL_SWVERSION, out RelayModel);
                RelayAPI.GetValue(RelayAPI.PARM_VDN, out tempp);
                if (RelayModel >= 9)
                {
                    PKPy = tempp / 10.0d;
                }
                else
                {
                    PKPy = tempp / 7500.0d;
                }

                // The Asin argument stays within range only while t1 * sin(closeAngle) does not
                // exceed plotMax, which holds whenever t1 is no larger than plotMax.
                alpha = Math.Asin(t1 * Math.Sin(closeAngle * Math.PI / 180) / plotMax);
                // Law of sines in the triangle formed by the origin, A at distance t1 and B on the
                // outer ring: alpha is the angle at B. B's polar angle is 180 - closeAngle -
                // alpha, which (sin theta, cos theta) below reproduces, because theta is that
                // angle measured from +y.
                phi = ((90 - closeAngle) * Math.PI / 180);
                theta = alpha - phi;

                // A is on the +x axis at t1 and B is where the tilted line meets the outer ring. C
                // is on the +y axis at PKPy, and D is one radius from C along angle Pkp, as in the
                // arc construction.
                Point A = new Point(t1 / plotMax, 0);
                Point B = new Point((plotMax * Math.Sin(theta)) / plotMax, (plotMax * Math.Cos(theta)) / plotMax);
                Point C = new Point(0, PKPy / plotMax);
                Point D = new Point((plotMax * Math.Sin((90 + Pkp) * Math.PI / 180)) / plotMax,
                    (PKPy - (plotMax * Math.Cos((90 + Pkp) * Math.PI / 180))) / plotMax);

                // Intersection treats AB and CD as infinite lines. The characteristic is then
                // drawn outward from their crossing to B and D, and inward from the crossing to C.
                Point intersection = Intersection(A, B, C, D);

                ML.UpdateLine(intersection, B);
                PL.UpdateLine(intersection, D);
                PLext.UpdateLine(intersection, C);

                /* Reverse restraint */
                if (RelayAPI.GetValue(RelayAPI.PARM_RELAX_RA, out rca) != 0)
                {
                    // As in the arc construction, a failed PARM_RELAX_RA read hides the reverse
                    // lines.
                    RML.Clear();
                    RPL.Clear();
                    RPLext.Clear();
                }
                else
                {
                    RelayAPI.GetValue(RelayAPI.PARM_RELAX_RA, out tempp);
                    /* Characteristic angle */
                    double rAa = tempp;

                    RelayAPI.GetValue(RelayAPI.PARM_RELAX_RV, out tempp);
                    /* Pickup current */
                    double rPKPy = tempp / 10.0d;

                    RelayAPI.GetValue(RelayAPI.PARM_RELAX_VDN, out tempp);
                    /* Reverse restraint */
                    double rRSPy = tempp / 10.0d;

                    // The reverse shape reuses the forward closeAngle with the RELAX pickup and
                    // restraint levels. Unlike the arc construction, it does not raise the pickup
                    // to the restraint level.
                    alpha = Math.Asin(rPKPy * Math.Sin(closeAngle * Math.PI / 180) / plotMax);
                    phi = ((90 - closeAngle) * Math.PI / 180);
                    theta = alpha - phi;

                    A = new Point(rPKPy / plotMax, 0);
                    B = new Point(plotMax * Math.Sin(theta) / plotMax, plotMax * Math.Cos(theta) / plotMax);
                    C = new Point(0, rRSPy / plotMax);
                    D = new Point(plotMax * Math.Sin((90 + rAa) * Math.PI / 180) / plotMax,
                        (rRSPy - plotMax * Math.Cos((90 + rAa) * Math.PI / 180)) / plotMax);

                    intersection = Intersection(A, B, C, D);
                    RML.UpdateLine(intersection, B);
                    RPL.UpdateLine(intersection, D);
                    RPLext.UpdateLine(intersection, C);
                }

                // Ends the method, with the same effect as reaching the closing brace.
                return;
            }
        }

        /// <summary>
        /// Draws the trip characteristic for the configured trip mode in normalised coordinates.
        /// The base shape is a chord of the outer ring that crosses the negative x axis at distance
        /// P and is tilted by AngleBase. Some modes cut that chord at one or two threshold circles
        /// and join the cut points with arcs.
        /// </summary>
        private void GenerateTripChar(double plotMax)
        {
            double alpha, phi;
            Point P1, P2, P3;
            Point PA1, PA2, PB1, PB2, PC1, PC2;
            double P;
            int tempVal, tempVal2;

            // P is the PARM_ST level in the current units. An unrecognised unit gives 0, and the
            // chord then passes through the origin.
            RelayAPI.GetValue(RelayAPI.PARM_ST, out tempVal);
            switch (RelayAPI.GetUnits())
            {
                case RelayAPI.U_RELAY:
                    P = tempVal / 10.0d;
                    break;

                case RelayAPI.U_PROTECTOR:
                    P = tempVal / 100.0d;
                    break;

                case RelayAPI.U_PERCENT:
                    P = tempVal / 1000.0d;
                    break;

                default:
                    P = 0;
                    break;
            }

            if (RelayAPI.GetValue(RelayAPI.PARM_TILT, out tempVal) != 0)
            {
                // When PARM_TILT cannot be read, 95 degrees is used.
                tempVal = 95;
            }

            double AngleBase = tempVal;

            // Law of sines in the triangle formed by the origin, X = (-P, 0) and P1 on the outer
            // ring, with the angle at X being AngleBase. Phi is the angle at the origin above the
            // -x axis, so P1 = (-cos phi, sin phi) is the upper chord end.
            alpha = Math.Asin(P * Math.Sin(AngleBase * Math.PI / 180) / plotMax);
            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

            P1 = new Point(-1 * Math.Cos(phi), Math.Sin(phi)); /* End */

            // Because sin(180 - a) = sin a, alpha has the same value as before. P2 is phi below
            // the -x axis. The angles at X for P1 and P2 add up to 180, so P1, X and P2 are
            // collinear. Example: AngleBase 90 gives a vertical chord at x = -P / plotMax.
            alpha = Math.Asin((P) / plotMax * Math.Sin((180 - AngleBase) * Math.PI / 180));
            phi = ((AngleBase * Math.PI / 180) - alpha);

            P2 = new Point(-1 * Math.Cos(phi), -1 * Math.Sin(phi)); /* Mid */

            int CharacteristicCurve;
            RelayAPI.GetValue(RelayAPI.PARM_TRIPMODE, out CharacteristicCurve);
            // Each case sets or clears its own lines explicitly. A trip mode not listed here
            // reaches default and leaves everything as Update cleared it.
            switch (CharacteristicCurve)
            {
                // Sensitive mode draws the plain chord P1 to P2 and nothing else.
                case RelayAPI.MODE_SENSITIVE:
                    /* No additional operating characteristic curves */
                    ML.UpdateLine(P1, P2);

                    MLa.Clear();
                    MLb.Clear();
                    MLc.Clear();
                    HCTripArc1.Clear();
                    HCTripArc2.Clear();

                    break;

                case RelayAPI.MODE_TIMEDELAY:
                    double MaxPH1;
                    RelayAPI.GetValue(RelayAPI.PARM_IC, out tempVal);
                    switch (RelayAPI.GetUnits())
                    {
                        case RelayAPI.U_RELAY:
                            MaxPH1 = tempVal / 10.0d;
                            break;

                        case RelayAPI.U_PROTECTOR:
                            MaxPH1 = tempVal / 100.0d;
                            break;

                        case RelayAPI.U_PERCENT:
                            MaxPH1 = tempVal / 1000.0d;
                            break;

                        default:
                            MaxPH1 = 0;
                            break;
                    }

                    // The chord is cut only when the PARM_IC circle lies inside the plot.
                    // Otherwise the full chord from P1 to P2 is drawn.
                    if (plotMax > MaxPH1)
                    {
                        // Uses the same law-of-sines step on the circle of radius MaxPH1, giving
                        // PA1, the upper point where the chord crosses that circle.
                        alpha = Math.Asin(P * Math.Sin(AngleBase * Math.PI / 180) / MaxPH1);
                        phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

                        PA1 = new Point(-1 * MaxPH1 * Math.Cos(phi) / plotMax, MaxPH1 * Math.Sin(phi) / plotMax); /* End */

                        // PA2's polar angle works out to 180 + AngleBase - alpha, the lower
                        // crossing of the same chord with the MaxPH1 circle.
                        alpha = Math.Asin(P * Math.Sin((180 - AngleBase) * Math.PI / 180) / MaxPH1);
                        phi = ((AngleBase - 90) * Math.PI / 180) - alpha;

                        PA2 = new Point(MaxPH1 * Math.Sin(phi) / plotMax, -1 * MaxPH1 * Math.Cos(phi) / plotMax); /* Mid */

                        // The result is the chord split at the MaxPH1 circle. The two outer pieces
                        // are MLa and MLb, the inner piece is ML, and HCTripArc1 joins PA1 and PA2
                        // along that circle.
                        MLa.UpdateLine(P1, PA1);
                        MLb.UpdateLine(P2, PA2);
                        ML.UpdateLine(PA1, PA2);
                        MLc.Clear();
                        HCTripArc2.Clear();
                        HCTripArc1.UpdateArc(PA1, PA2, MaxPH1 / plotMax, false, false);
                    }
                    else
                    {
                        ML.UpdateLine(P1, P2);
                        MLa.Clear();
                        MLb.Clear();
                        MLc.Clear();
                        HCTripArc1.Clear();
                        HCTripArc2.Clear();
                    }
                    break;

                case RelayAPI.MODE_INSENSE:
                    double MaxPG1;
                    RelayAPI.GetValue(RelayAPI.PARM_IT, out tempVal);
                    switch (RelayAPI.GetUnits())
                    {
                        case RelayAPI.U_RELAY:
                            MaxPG1 = tempVal / 10.0d;
                            break;

                        case RelayAPI.U_PROTECTOR:
                            MaxPG1 = tempVal / 100.0d;
                            break;

                        case RelayAPI.U_PERCENT:
                            MaxPG1 = tempVal / 1000.0d;
                            break;

                        default:
                            MaxPG1 = 0;
                            break;
                    }

                    // Built like the time-delay case but with PARM_IT. The inner chord piece ML is
                    // cleared, so only the outer pieces and the arc show. When the circle does not
                    // lie inside the plot, nothing at all is drawn.
                    if (plotMax > MaxPG1)
                    {
                        alpha = Math.Asin(P * Math.Sin(AngleBase * Math.PI / 180) / MaxPG1);
                        phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

                        PB1 = new Point(-1 * MaxPG1 * Math.Cos(phi) / plotMax, MaxPG1 * Math.Sin(phi) / plotMax); /* End */

                        alpha = Math.Asin(P * Math.Sin((180 - AngleBase) * Math.PI / 180) / MaxPG1);
                        phi = ((AngleBase - 90) * Math.PI / 180) - alpha;

                        PB2 = new Point(MaxPG1 * Math.Sin(phi) / plotMax, -1 * MaxPG1 * Math.Cos(phi) / plotMax); /* Mid */

                        MLa.UpdateLine(P1, PB1);
                        MLb.UpdateLine(P2, PB2);
                        ML.Clear();
                        MLc.Clear();
                        HCTripArc1.UpdateArc(PB1, PB2, MaxPG1 / plotMax, false, false);
                        HCTripArc2.Clear();
                    }
                    else
                    {
                        ML.Clear();
                        MLa.Clear();
                        MLb.Clear();
                        MLc.Clear();
                        HCTripArc1.Clear();
                        HCTripArc2.Clear();
                    }
                    break;

                case RelayAPI.MODE_WATTVAR:
                    /* TS */
                    double MaxPH, MaxPG;
                    // The watt/var modes cut the chord at the PARM_WC circle and turn one outer
                    // piece about the origin by the PARM_WA angle.
                    RelayAPI.GetValue(RelayAPI.PARM_WC, out tempVal);
                    switch (RelayAPI.GetUnits())
                    {
                        case RelayAPI.U_RELAY:
                            MaxPH = tempVal / 10.0d;
                            break;

                        case RelayAPI.U_PROTECTOR:
                            MaxPH = tempVal / 100.0d;
                            break;

                        case RelayAPI.U_PERCENT:
                            MaxPH = tempVal / 1000.0d;
                            break;

                        default:
                            MaxPH = 0;
                            break;
                    }

                    RelayAPI.GetValue(RelayAPI.PARM_WA, out tempVal);
                    double Temp1 = tempVal;
                    // The sign of the PARM_WA angle decides which side is turned; 0 takes the
                    // second branch.
                    if (Temp1 > 0)
                    {
                        if (plotMax > MaxPH)
                        {
                            // P1 is the lower chord end P2 turned counterclockwise by Temp1
                            // degrees. P3 is the unturned upper end.
                            alpha = Math.Asin((P) * Math.Sin((180 - AngleBase) * Math.PI / 180) / plotMax);
                            phi = ((AngleBase * Math.PI / 180) - alpha);
                            phi = phi + (Temp1 * Math.PI / 180);

                            P1 = new Point(-1 * Math.Cos(phi), -1 * Math.Sin(phi)); /* End */

                            alpha = Math.Asin((P) / plotMax * Math.Sin((AngleBase) * Math.PI / 180));
                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

                            P3 = new Point(-1 * Math.Cos(phi), Math.Sin(phi)); /* Start */

                            // PC1 is the lower crossing with the MaxPH circle, and PC2 is PC1
                            // turned by the same Temp1. The segment from PC2 to P1 is therefore
                            // the segment from PC1 to P2 rotated about the origin.
                            alpha = Math.Asin(P * Math.Sin((180 - AngleBase) * Math.PI / 180) / MaxPH);
                            phi = ((AngleBase - 90) * Math.PI / 180) - alpha;

                            PC1 = new Point(MaxPH * Math.Sin(phi) / plotMax, -1 * MaxPH * Math.Cos(phi) / plotMax); /* Mid 1 */

                            alpha = Temp1 * Math.PI / 180 + phi;
                            PC2 = new Point((MaxPH * Math.Sin(alpha)) / plotMax, -1 * MaxPH * Math.Cos(alpha) / plotMax); /* Mid 2 */

                            // MLa runs along the original chord from the upper outer end to PC1.
                            // HCTripArc1 follows the MaxPH circle through the turn, and MLb is the
                            // turned lower piece.
                            MLa.UpdateLine(P3, PC1);
                            MLb.UpdateLine(PC2, P1);
                            MLc.Clear();
                            ML.Clear();

                            HCTripArc1.UpdateArc(PC1, PC2, MaxPH / plotMax, false, false);
                            HCTripArc2.Clear();
                        }
                        else
                        {
                            ML.UpdateLine(P1, P2);
                            MLa.Clear();
                            MLb.Clear();
                            MLc.Clear();
                            HCTripArc1.Clear();
                            HCTripArc2.Clear();
                        }
                    }
                    else
                    {
                        // Mirror of the positive case. P1 is the upper chord end turned clockwise
                        // by the size of Temp1, and P3 is the unturned lower end.
                        if (plotMax > MaxPH)
                        {
                            alpha = Math.Asin(P * Math.Sin(AngleBase * Math.PI / 180) / plotMax);
                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;
                            phi = phi + (-1 * Temp1 * Math.PI / 180);

                            P1 = new Point(-1 * Math.Cos(phi), Math.Sin(phi)); /* End */

                            alpha = Math.Asin(P / plotMax * Math.Sin((180 - AngleBase) * Math.PI / 180));
                            phi = ((AngleBase * Math.PI / 180) - alpha);

                            P3 = new Point(-1 * Math.Cos(phi), -1 * Math.Sin(phi)); /* Start */

                            alpha = Math.Asin(P * Math.Sin(AngleBase * Math.PI / 180) / MaxPH);
                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;
                            phi = phi + (-1 * Temp1 * Math.PI / 180);

                            PC2 = new Point(-1 * MaxPH * Math.Cos(phi) / plotMax, MaxPH * Math.Sin(phi) / plotMax); /* Mid 2 */
                            // Recomputes phi without the Temp1 offset, reusing alpha from the PC2
                            // step, so PC1 is the unturned upper crossing with the MaxPH circle.
                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

                            PC1 = new Point(-1 * MaxPH * Math.Cos(phi) / plotMax, MaxPH * Math.Sin(phi) / plotMax); /* Mid 1 */

                            MLa.UpdateLine(P3, PC1);
                            MLb.UpdateLine(PC2, P1);
                            MLc.Clear();
                            ML.Clear();
                            HCTripArc1.UpdateArc(PC1, PC2, MaxPH / plotMax, false, true);
                            HCTripArc2.Clear();
                        }
                        else
                        {
                            ML.UpdateLine(P1, P2);
                            MLa.Clear();
                            MLb.Clear();
                            MLc.Clear();
                            HCTripArc1.Clear();
                            HCTripArc2.Clear();
                        }
                    }
                    // Leaves the method, with the same effect as break because nothing follows the
                    // switch.
                    return;

                // Combines the two circles: PARM_IC (MaxPG) cuts the chord as in the time-delay
                // mode, and PARM_WC (MaxPH) adds a turned piece as in MODE_WATTVAR. Both
                // thresholds share one unit switch.
                case RelayAPI.MODE_WATTVARDELAY:
                    /* XCGND, XCPH */
                    RelayAPI.GetValue(RelayAPI.PARM_WC, out tempVal);
                    RelayAPI.GetValue(RelayAPI.PARM_IC, out tempVal2);

                    switch (RelayAPI.GetUnits())
                    {
                        case RelayAPI.U_RELAY:
                            MaxPH = tempVal / 10.0d;
                            MaxPG = tempVal2 / 10.0d;
                            break;

                        case RelayAPI.U_PROTECTOR:
                            MaxPH = tempVal / 100.0d;
                            MaxPG = tempVal2 / 100.0d;
                            break;

                        case RelayAPI.U_PERCENT:
                            MaxPH = tempVal / 1000.0d;
                            MaxPG = tempVal2 / 1000.0d;
                            break;

                        default:
                            MaxPH = 0;
                            MaxPG = 0;
                            break;
                    }

                    RelayAPI.GetValue(RelayAPI.PARM_WA, out tempVal);
                    Temp1 = tempVal;

                    /* Cross Point that Starts Lines */
                    alpha = Math.Asin((P) * Math.Sin((AngleBase) * Math.PI / 180) / MaxPG);
                    // PA1 and PA2, the chord's crossings with the MaxPG circle, are computed
                    // before the sign test. They are drawn only when plotMax exceeds MaxPH.
                    phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

                    PA1 = new Point(-1 * MaxPG * Math.Cos(phi) / plotMax, MaxPG * Math.Sin(phi) / plotMax);

                    alpha = Math.Asin((P) * Math.Sin((180 - AngleBase) * Math.PI / 180) / MaxPG);
                    phi = (AngleBase - 90) * Math.PI / 180 - alpha;

                    PA2 = new Point((MaxPG * Math.Sin(phi)) / plotMax, -1 * MaxPG * Math.Cos(phi) / plotMax);

                    if (Temp1 > 0)
                    {
                        if (plotMax > MaxPH)
                        {
                            alpha = Math.Asin((P) * Math.Sin((180 - AngleBase) * Math.PI / 180) / plotMax);
                            phi = ((AngleBase * Math.PI / 180) - alpha);
                            phi = phi + (Temp1 * Math.PI / 180);

                            P1 = new Point(-1 * Math.Cos(phi), -1 * Math.Sin(phi)); /* End */

                            alpha = Math.Asin((P) / plotMax * Math.Sin((AngleBase) * Math.PI / 180));
                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

                            P3 = new Point(-1 * Math.Cos(phi), Math.Sin(phi)); /* Start */

                            alpha = Math.Asin(P * Math.Sin((180 - AngleBase) * Math.PI / 180) / MaxPH);
                            phi = ((AngleBase - 90) * Math.PI / 180) - alpha;

                            PC1 = new Point(MaxPH * Math.Sin(phi) / plotMax, -1 * MaxPH * Math.Cos(phi) / plotMax); /* Mid 1 */

                            alpha = Temp1 * Math.PI / 180 + phi;
                            PC2 = new Point(MaxPH * Math.Sin(alpha) / plotMax, -1 * MaxPH * Math.Cos(alpha) / plotMax); /* Mid 2 */

                            // Upper outer piece, ML across the MaxPG circle with HCTripArc1, a
                            // piece from PA2 to PC1, HCTripArc2 through the Temp1 turn on the
                            // MaxPH circle, then the turned piece MLc out to the ring.
                            MLa.UpdateLine(P3, PA1);
                            MLb.UpdateLine(PA2, PC1);
                            ML.UpdateLine(PA1, PA2);
                            HCTripArc1.UpdateArc(PA1, PA2, MaxPG / plotMax, false, false);
                            HCTripArc2.UpdateArc(PC1, PC2, MaxPH / plotMax, false, false);
                            MLc.UpdateLine(PC2, P1);
                        }
                        else
                        {
                            ML.UpdateLine(P1, P2);
                            MLa.Clear();
                            MLb.Clear();
                            MLc.Clear();
                            HCTripArc1.Clear();
                            HCTripArc2.Clear();
                        }
                    }
                    else
                    {
                        if (plotMax > MaxPH)
                        {
                            alpha = Math.Asin(P * Math.Sin((AngleBase) * Math.PI / 180) / plotMax);
                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;
                            phi = phi + (-1 * Temp1 * Math.PI / 180);

                            P1 = new Point(-1 * Math.Cos(phi), Math.Sin(phi)); /* End */

                            alpha = Math.Asin(P / plotMax * Math.Sin((180 - AngleBase) * Math.PI / 180));
                            phi = ((AngleBase) * Math.PI / 180) - alpha;

                            P3 = new Point(-1 * Math.Cos(phi), -1 * Math.Sin(phi)); /* Start */

                            alpha = Math.Asin(P * Math.Sin((AngleBase) * Math.PI / 180) / MaxPH);
                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;
                            phi = phi + (-1 * Temp1 * Math.PI / 180);

                            PC2 = new Point(-1 * MaxPH * Math.Cos(phi) / plotMax, MaxPH * Math.Sin(phi) / plotMax); /* Mid 2 */

                            phi = ((180 - AngleBase) * Math.PI / 180) - alpha;

                            PC1 = new Point(-1 * MaxPH * Math.Cos(phi) / plotMax, MaxPH * Math.Sin(phi) / plotMax); /* Mid 1 */

                            // Mirror of the positive case, with the turn applied on the upper side
                            // and MLb joining the lower outer end P3 to PA2.
                            MLa.UpdateLine(PA1, PC1);
                            MLb.UpdateLine(P3, PA2);
                            ML.UpdateLine(PA1, PA2);
                            HCTripArc1.UpdateArc(PA1, PA2, MaxPG / plotMax, false, false);
                            HCTripArc2.UpdateArc(PC1, PC2, MaxPH / plotMax, false, true);
                            MLc.UpdateLine(PC2, P1);
                        }
                        else
                        {
                            ML.UpdateLine(P1, P2);
                            MLa.Clear();
                            MLb.Clear();
                            MLc.Clear();
                            HCTripArc1.Clear();
                            HCTripArc2.Clear();
                        }
                    }
                    break;

                // Unlisted trip modes draw nothing; Update has already cleared every trip line and
                // arc.
                default:
                    break;
            }
        }

        /* Calculate the intersection of two lines defined by their endpoints. */
        private Point Intersection(Point L1a, Point L1b, Point L2a, Point L2b)
        {
            // Uses the two-point determinant form for the crossing of two infinite lines, not
            // segments. Parallel lines make the shared denominator zero, and double division then
            // yields infinity or NaN rather than throwing.
            double x1 = L1a.X;
            double y1 = L1a.Y;
            double x2 = L1b.X;
            double y2 = L1b.Y;
            double x3 = L2a.X;
            double y3 = L2a.Y;
            double x4 = L2b.X;
            double y4 = L2b.Y;

            // Example: the line through (0,0) and (1,1) and the line through (0,1) and (1,0) give
            // numerators -1 and -1 over a denominator of -2, so the crossing is (0.5, 0.5).
            double x = ((x1 * y2 - y1 * x2) * (x3 - x4) - (x1 - x2) * (x3 * y4 - y3 * x4)) / ((x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4));
            double y = ((x1 * y2 - y1 * x2) * (y3 - y4) - (y1 - y2) * (x3 * y4 - y3 * x4)) / ((x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4));

            return new Point(x, y);
        }

        public void PrintPoint(Point p, string txt = null)
        {
            double x = p.X;
            double y = p.Y;
            double mag = Math.Sqrt(x * x + y * y);
            double phs = Math.Atan2(y, x) * 180 / Math.PI;
        }

        public override void RebuildItems()
        {
            /* This function is not required in this ViewModel, from ItemPanelViewModel. */
        }

        /// <summary>
        /// Both message handlers rebuild the whole plot and go through CheckBeginInvokeOnUI, so
        /// Update runs on the UI thread whichever thread sends the message. The direct Update call
        /// below runs on the constructing thread.
        /// </summary>
        public PolarViewModel()
        {
            Messenger.Default.Register<UpdateDynamicControlsMessage>(this, (message) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => Update());
            });

            // These setters do not call Update. ShowPhaseControls set here is replaced by Update
            // as soon as a status read succeeds, and ZoomToOpChar and NPStatus keep their default
            // values for the first drawing.
            ShowOpChar = true;
            ShowAvg = true;
            ShowPhase1 = true;
            ShowPhase2 = true;
            ShowPhase3 = true;
            ShowPhaseControls = true;
            Update();

            Messenger.Default.Register<ChangedDynamicControlsMessage>(this, (message) =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => Update());
            });

        }
    }
}
