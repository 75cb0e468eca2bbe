namespace WelviRen
{
    /// <summary>
    /// IPv4 addresses are held as one int, first octet in the high byte: "192.168.1.2" is
    /// 0xC0A80102.
    /// </summary>
    public static class IPHelpers
    {
        public static bool CheckValidIPInfo(string ip, int port)
        {
            return IPStringToVal(ip, out int _) && port > 0 && port <= 65535;
        }

        public static bool IPStringToVal(string ip, out int val)
        {
            val = 0;
            string[] octets = ip?.Split('.');
            if (octets == null || octets.Length != 4)
                return false;
            foreach (string octet in octets)
            {
                if (!byte.TryParse(octet, out byte b))
                    return false;
                val = (val << 8) | b;
            }
            return true;
        }

        public static bool PortStringToVal(string port, out int val)
        {
            return int.TryParse(port, out val) && val > 0 && val <= 65535;
        }

        /// <summary>
        /// A subnet mask is a run of ones from the top bit followed only by zeros; 0 is not one.
        /// </summary>
        public static bool IsValidSubnet(int mask)
        {
            return mask != 0 && ((~mask + 1) & ~mask) == 0;
        }

        public static string IPValToString(int val)
        {
            return string.Format("{0}.{1}.{2}.{3}", (val >> 24) & 0xff, (val >> 16) & 0xff, (val >> 8) & 0xff, val & 0xff);
        }
    }
}
