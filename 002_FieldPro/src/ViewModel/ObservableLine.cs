using GalaSoft.MvvmLight;
using System;
using System.Windows;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Non-model that can be data bound to path elements
    /// </summary>
    public class ObservableLine : ViewModelBase
    {
        private Point _p1;
        private Point _p2;
        public Point P1 
        {
            get { return _p1; }
            protected set { Set(() => P1, ref _p1, value); }
        }
        public Point P2
        {
            get { return _p2; }
            protected set { Set(() => P2, ref _p2, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ObservableLine()
        {
            P1 = new Point(0,0);
            P2 = new Point(0,0);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_p1">Start point</param>
        /// <param name="_p2">End point</param>
        public ObservableLine(Point _p1, Point _p2)
        {
            // Example: (0.5, 0.2) maps to (15000, 9000), and (0, 0) maps to the origin (10000,
            // 11000).
            P1 = new Point(Math.Round(_p1.X * 10000 + 10000), Math.Round(((-1) * _p1.Y) * 10000 + 11000));
            P2 = new Point((int)Math.Round(_p2.X * 10000 + 10000), Math.Round(((-1) * _p2.Y) * 10000 + 11000));
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_r1">Radius, should be 0 to 1</param>
        /// <param name="_ang">Angle, should be 0 to 360</param>
        /// <param name="_clip">True to restrict the radius to 1, default true</param>
        public ObservableLine(double _r1, double _ang, bool _clip = true)
        {
            if (_clip && _r1 > 1)
            {
                _r1 = 1;
            }
            // The line always starts at the centre (10000, 11000).
            P1 = new Point(10000, 11000);
            P2 = new Point(Math.Round(_r1 * 10000 * Math.Cos(_ang * Math.PI / 180.0)) + 10000,
                Math.Round(-1 * _r1 * 10000 * Math.Sin(_ang * Math.PI / 180.0)) + 11000);
        }

        /// <summary>
        /// Update the lin
        /// </summary>
        /// <param name="_p1">Start point</param>
        /// <param name="_p2">End point</param>
        public void UpdateLine(Point _p1, Point _p2)
        {
            P1 = new Point(Math.Round(_p1.X * 10000 + 10000), Math.Round(((-1) * _p1.Y) * 10000 + 11000));
            P2 = new Point((int)Math.Round(_p2.X * 10000 + 10000), Math.Round(((-1) * _p2.Y) * 10000 + 11000));
        }

        /// <summary>
        /// Updates the line
        /// </summary>
        /// <param name="_r1">Radius, should be 0 to 1</param>
        /// <param name="_ang">Angle, should be 0 to 360</param>
        /// <param name="_clip">True to restrict the radius to 1, default true</param>
        public void UpdateLine(double _r1, double _ang, bool _clip = true)
        {
            // A NaN angle collapses the line to a point at the origin instead of producing NaN
            // coordinates.
            if (double.IsNaN(_ang))
            {
                _r1 = 0;
                _ang = 0;
            }
            if (_clip && _r1 > 1)
            {
                _r1 = 1;
            }
            P1 = new Point(10000, 11000);
            P2 = new Point(Math.Round(_r1 * 10000 * Math.Cos(_ang * Math.PI / 180.0)) + 10000,
                Math.Round(-1 * _r1 * 10000 * Math.Sin(_ang * Math.PI / 180.0)) + 11000);
        }
        public void Clear()
        {
            // A zero radius gives both endpoints at the origin, so nothing visible is drawn.
            UpdateLine(0, 0);
        }
    }
}
