/*
 * Ties stored data to this computer through its network adapter addresses. GetMacAddresses
 * collects the addresses of Ethernet and Wi-Fi adapters, filtered by description and by address.
 * MatchesAnyAddress compares these with a given list. ValidateStoredAddresses checks the list in
 * AppContext3.ey_.k and then saves or clears it through SaveMacAddresses or ClearMacAddresses,
 * each of which writes to disk immediately.
 */
#region

using System;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using Ionic.Zip;

#endregion

#pragma warning disable 1591

public static class MacAddressFilter
{
    public static string[] GetMacAddresses()
    {
        NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
        List<string> macs = new List<string>();
        foreach (NetworkInterface adapter in adapters)
        {
            // The four resource strings are matched case-sensitively against the upper-cased
            // description. An adapter is kept only if it matches none of them, its address differs
            // from another resource string, and it is Ethernet or 802.11 wireless.
            if (!adapter.Description.ToUpper().Contains(StringResources.GetString(61433)) &&
                !adapter.Description.ToUpper().Contains(StringResources.GetString(61421)) &&
                !adapter.Description.ToUpper().Contains(StringResources.GetString(61401)) &&
                !adapter.Description.ToUpper().Contains(StringResources.GetString(61239)) &&
                StringResources.GetString(61244) != adapter.GetPhysicalAddress().ToString() &&
                (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                 adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211))
            {
                // PhysicalAddress.ToString gives hex digits without separators, so a stored list
                // must use that same form to match.
                macs.Add(adapter.GetPhysicalAddress().ToString());
            }
        }
        return macs.ToArray();
    }

    // If addresses are stored, checks that one of them belongs to this computer; if none does,
    // a new key is requested and the stored addresses are cleared.
    // If none are stored, the addresses of this computer are saved.
    public static void ValidateStoredAddresses()
    {
        string[] whitelistedMacs = AppContext3.ey_.k;
        if (whitelistedMacs != null && whitelistedMacs.Length > 0)
        {
            if (MatchesAnyAddress(whitelistedMacs))
            {
                return;
            }
            KeyRequest.a();
            ClearMacAddresses();
            return;
        }
        SaveMacAddresses();
    }

    public static bool MatchesAnyAddress(string[] addresses)
    {
        string[] thisComputerMacAddresses = GetMacAddresses();
        foreach (string mac in thisComputerMacAddresses)
        {
            foreach (string admin in addresses)
            {
                // An exact string comparison returns true on the first hit, and an empty list on
                // either side gives false.
                if (mac == admin)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #region Methods

    public static void SaveMacAddresses()
    {
        AppContext3.ey_.k = GetMacAddresses();
        AppContext3.ey_.WriteToDisk();
    }

    public static void ClearMacAddresses()
    {
        AppContext3.ey_.k = null;
        AppContext3.ey_.WriteToDisk();
    }

    #endregion
}
