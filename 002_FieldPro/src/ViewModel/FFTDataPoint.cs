namespace FieldPro.ViewModel
{
    /// <summary>
    /// One harmonic of an FFT: its number, its magnitude and its phase angle in degrees.
    /// </summary>
    public class FFTDataPoint
    {
        public int Harmonic
        {
            get; set;
        }
        public double Magnitude
        {
            get; set;
        }
        public int Phase
        {
            get; set;
        }

        public FFTDataPoint(int harmonic, float magnitude, int phase)
        {
            Harmonic = harmonic;
            Magnitude = magnitude;
            Phase = phase;
        }
    }
}
