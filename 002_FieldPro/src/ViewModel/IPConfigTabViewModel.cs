/*
 * Builds the network-settings tab: a DHCP checkbox and address text boxes bound to PARM_NET_*
 * keys, read-only labels for the values under the KEY_IPCONFIG_ACTIVE_* keys, and a MAC label
 * assembled from two keys. The constructor builds the items immediately. ShouldTabShow decides
 * visibility from RelayAPI read return codes together with GlobalSetup.IsLanlaDexVersion.
 */
using WelviRen;
using FieldPro.Misc;
using RelayAPINS;
using System.Collections.ObjectModel;

namespace FieldPro.ViewModel
{
    public class IPConfigTabViewModel: ItemPanelViewModel
    {
        public IPConfigTabViewModel() : base()
        {
            RebuildItems();
        }

        public override void RebuildItems()
        {
            TabName = rm.GetString("main_IPconfig");

            CleanUpItems();

            ObservableCollection<DynamicControl> _parmsTabContents = new ObservableCollection<DynamicControl>();

            //DHCP checkbox
            _parmsTabContents.Add(new DynamicCheckBox(rm.GetString("ipconfig_dhcp"), rm.GetString("info_ipconfig_dhcp"), RelayAPI.PARM_NET_DHCP, true));
            
            // Each address box gets ValIsIP or ValIsSubnet through an object initializer after
            // construction; the two DNS boxes pass 0 as their lower bound where the others pass 1.
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_ipaddr"), rm.GetString("info_ipconfig_ipaddr"), RelayAPI.PARM_NET_IP, 1, uint.MaxValue) { ValIsIP = true });
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_subnet"), rm.GetString("info_ipconfig_subnet"), RelayAPI.PARM_NET_SUBNET, 1, uint.MaxValue) { ValIsSubnet = true });
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_gateway"), rm.GetString("info_ipconfig_gateway"), RelayAPI.PARM_NET_GATEWAY, 1, uint.MaxValue) { ValIsIP = true });
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_dns1"), rm.GetString("info_ipconfig_dns1"), RelayAPI.PARM_NET_DNS1, 0, uint.MaxValue) { ValIsIP = true });
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_dns2"), rm.GetString("info_ipconfig_dns2"), RelayAPI.PARM_NET_DNS2, 0, uint.MaxValue) { ValIsIP = true });

            // These labels read the KEY_IPCONFIG_ACTIVE_* keys rather than the PARM_NET_* keys the
            // boxes above use. As a result the tab shows both sets of values, and each label
            // formats its value with IPHelpers.IPValToString.
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_ipaddr"), rm.GetString("info_ipconfig_ipaddr"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_IP, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_subnet"), rm.GetString("info_ipconfig_subnet"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_SUBNET, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_gateway"), rm.GetString("info_ipconfig_gateway"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_GATEWAY, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_dns1"), rm.GetString("info_ipconfig_dns1"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_DNS1, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_dns2"), rm.GetString("info_ipconfig_dns2"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_DNS2, IPHelpers.IPValToString));

            //MAC address
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_mac"), rm.GetString("info_ipconfig_mac"), (ushort)CurAPIKey.KEY_IPCONFIG_MAC_HIGH, (high) =>
            {
                // The formatter's argument supplies the top two bytes (b4, b5), and this separate
                // read of KEY_IPCONFIG_MAC_LOW supplies the other four.
                RelayAPI.GetValue((ushort)CurAPIKey.KEY_IPCONFIG_MAC_LOW, out int low);

                int b0 = (low) & 0xFF;
                int b1 = (low >> 8) & 0xFF;
                int b2 = (low >> 16) & 0xFF;
                int b3 = (low >> 24) & 0xFF;
                int b4 = (high) & 0xFF;
                int b5 = (high >> 8) & 0xFF;

                // The MAC prints most significant byte first: low 0x44332211 with high 0x6655
                // gives 66:55:44:33:22:11. Bits of high above its second byte are dropped.
                return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", b5, b4, b3, b2, b1, b0);
            }));

            TabContents = _parmsTabContents;

            RaisePropertyChanged("TabContents");
        }
        public override bool ShouldTabShow()
        {
            // When this read returns nonzero, the outcome depends only on IsLanlaDexVersion. The
            // relay is not consulted further.
            if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int _curTestMask) != 0)
            {
                if (GlobalSetup.IsLanlaDexVersion)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Otherwise the tab shows only when the active-IP key can be read; the value
                // itself is ignored.
                if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_IP, out int dummyVal) == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
