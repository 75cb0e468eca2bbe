/*
 * Holds an integer index paired with a double value; the constructor sets both, and either can be
 * changed afterwards.
 */
namespace FieldPro.ViewModel
{
    public class DataPoint
    {
        public int Index
        {
            get; set;
        }
        public double Value
        {
            get; set;
        }

        public DataPoint(int index, double value)
        {
            Index = index;
            Value = value;
        }
    }
}
