/*
 * Holds one arc as a path-markup string for data binding, rebuilt by UpdateArc and emptied by
 * Clear.
 */
using GalaSoft.MvvmLight;
using System;
using System.Windows;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Model that can be data bound to path elements
    /// </summary>
    public class ObservableArc : ViewModelBase
    {
        private string _path;
        public string Path
        {
            get { return _path; }
            protected set { Set(() => Path, ref _path, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ObservableArc()
        {

        }

        public void UpdateArc(Point _p1, Point _p2, double _radius, bool _longArc, bool _sweep)
        {
            // Points are scaled by 10000 and Y is flipped around an origin at (10000, 11000), so
            // (0.5, 0.2) becomes (15000, 9000).
            Point p1 = new Point(Math.Round(_p1.X * 10000 + 10000), Math.Round(((-1) * _p1.Y) * 10000 + 11000));
            Point p2 = new Point((int)Math.Round(_p2.X * 10000 + 10000), Math.Round(((-1) * _p2.Y) * 10000 + 11000));
            int longArc = _longArc ? 1 : 0;
            int sweep = _sweep ? 1 : 0;

            _radius = Math.Round(_radius * 10000);

            // The radius is scaled but not offset. The 0 after it is the rotation angle, followed
            // by the two flags written as 0 or 1.
            Path = string.Format("M {0},{1} A {2},{3} 0 {4} {5} {6},{7}", p1.X, p1.Y, _radius, _radius, longArc, sweep, p2.X, p2.Y);
        }
        public void Clear()
        {
            Path = "";
        }
    }

}
