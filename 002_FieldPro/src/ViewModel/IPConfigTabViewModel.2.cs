using WelviRen;
using FieldPro.Misc;
using RelayAPINS;
using System.Collections.ObjectModel;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// This view model handles everything on the IPconfig tab.
    /// </summary>
    public class IPConfigTabViewModel: ItemPanelViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IPConfigTabViewModel()
        {
            // The list is built at construction, so the tab has contents before the first update
            // message arrives.
            RebuildItems();
        }

        /// <summary>
        /// Generates tab's config viewmodels
        /// </summary>
        public override void RebuildItems()
        {
            // The name is reassigned on every rebuild so a change of resource language takes
            // effect.
            TabName = rm.GetString("main_IPconfig");

            // Controls from the previous build are released before new ones are created. Otherwise
            // they would still be registered for update messages.
            CleanUpItems();

            ObservableCollection<DynamicControl> _parmsTabContents = new ObservableCollection<DynamicControl>();

            _parmsTabContents.Add(new DynamicCheckBox(rm.GetString("ipconfig_dhcp"), rm.GetString("info_ipconfig_dhcp"), 173, true));

            // Lower bound 1 for address, subnet and gateway rejects zero. DNS entries below use 0
            // as their minimum and so can be left unset.
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_ipaddr"), rm.GetString("info_ipconfig_ipaddr"), 174, 1, uint.MaxValue) { ValIsIP = true });
            // ValIsSubnet is set instead of ValIsIP, so this box is validated as a mask rather
            // than as a host address.
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_subnet"), rm.GetString("info_ipconfig_subnet"), 175, 1, uint.MaxValue) { ValIsSubnet = true });
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_gateway"), rm.GetString("info_ipconfig_gateway"), 176, 1, uint.MaxValue) { ValIsIP = true });
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_dns1"), rm.GetString("info_ipconfig_dns1"), 177, 0, uint.MaxValue) { ValIsIP = true });
            _parmsTabContents.Add(new DynamicTextBox(rm.GetString("ipconfig_dns2"), rm.GetString("info_ipconfig_dns2"), 178, 0, uint.MaxValue) { ValIsIP = true });

            // Read-only labels that show the addresses currently in use, next to the stored
            // settings above.
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_ipaddr"), rm.GetString("info_ipconfig_ipaddr"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_IP, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_subnet"), rm.GetString("info_ipconfig_subnet"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_SUBNET, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_gateway"), rm.GetString("info_ipconfig_gateway"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_GATEWAY, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_dns1"), rm.GetString("info_ipconfig_dns1"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_DNS1, IPHelpers.IPValToString));
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_dns2"), rm.GetString("info_ipconfig_dns2"), (ushort)CurAPIKey.KEY_IPCONFIG_ACTIVE_DNS2, IPHelpers.IPValToString));

            // The label watches the high word. The low word is read inside the formatter, so one
            // update refreshes all six bytes.
            _parmsTabContents.Add(new DynamicLabel(rm.GetString("ipconfig_mac"), rm.GetString("info_ipconfig_mac"), (ushort)CurAPIKey.KEY_IPCONFIG_MAC_HIGH, (high) => {
                // The read status is ignored here. If the read fails, low keeps its default of
                // zero.
                RelayAPI.GetValue((ushort)CurAPIKey.KEY_IPCONFIG_MAC_LOW, out int low);

                int b0 = (low) & 0xFF;
                int b1 = (low >> 8) & 0xFF;
                int b2 = (low >> 16) & 0xFF;
                int b3 = (low >> 24) & 0xFF;
                int b4 = (high) & 0xFF;
                int b5 = (high >> 8) & 0xFF;

                // Bytes are printed from b5 down to b0. Example: high 0x6655 and low 0x44332211
                // give "66:55:44:33:22:11".
                return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", b5, b4, b3, b2, b1, b0);
            }));

            TabContents = _parmsTabContents;

            // Raised by name so the view rebinds to the new collection.
            RaisePropertyChanged("TabContents");
        }

        /// <summary>
        /// Determines whether the tab should be shown or not
        /// </summary>
        /// <returns>Whether the tab should show</returns>
        public override bool ShouldTabShow()
        {
            // A nonzero return from the test-mask read decides the result by IsLanlaDexVersion
            // alone.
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
                // Otherwise the tab is shown only when the relay answers the live IP key with 0.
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
