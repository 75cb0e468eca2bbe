/*
 * Pairs a display label with a port name, orders ports by the number after the port name's first
 * three characters, and treats ports with the same port name as equal, so lists can be sorted and
 * deduplicated.
 */
using System;
using System.Collections.Generic;

namespace WelviRen
{
    public class ComPort : IComparable<ComPort>, IEquatable<ComPort>
    {
        public String Label { get; }
        public String Port { get; }

        public bool PortSelected { get; set; }
        public Int32 PortNum
        {
            get
            {
                // Parses whatever follows the first three characters, so "COM12" gives 12, while
                // "TCP" leaves n at 0.
                int.TryParse(Port.Substring(3), out Int32 n);
                return n;
            }
        }
        public override String ToString()
        {
            if (Label == "USB")
                return Label + " (" + Port + ")";
            else
                return (Label != null) ? Label : "";
        }

        public ComPort(String label, String port)
        {
            Label = label;
            Port = port;
        }

        public int CompareTo(ComPort obj)
        {
            int p1 = 0;
            int p2 = 0;
            // Only labels starting with "COM" get a number, so entries labelled "USB" or "TCP"
            // compare as 0 and sort ahead of higher-numbered ports.
            if (Label.StartsWith("COM"))
            {
                int.TryParse(Port.Substring(3), out p1);
            }
            if (obj.Label.StartsWith("COM"))
            {
                int.TryParse(obj.Port.Substring(3), out p2);
            }
            return p1.CompareTo(p2);
        }

        public static void SelectPort(List<ComPort> plist, String portLabel)
        {
            foreach (ComPort item in plist)
                item.PortSelected = item.Label.Equals(portLabel);
        }
        public bool Equals(ComPort other)
        {
            // Labels are ignored, so two entries naming the same port count as equal.
            if (this.Port == other.Port)
                return true;
            else
                return false;
        }
    }
}
