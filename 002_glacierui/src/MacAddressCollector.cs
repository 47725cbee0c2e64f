/*
 * Records this machine's Wi-Fi and Ethernet MAC addresses in AppSettings.gd_.i and checks them on
 * later runs. SyncMacAddresses stores the current list when none is saved. If a saved list shares
 * no address with the current one, it calls AppState.a and clears the list. Saving and clearing
 * both persist through WriteToDisk.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

public static class MacAddressCollector
{
    public static string[] GetMacAddresses()
    {
        List<string> read_write_macs = new List<string>();

        NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

        int i = 0;
        while (i < adapters.Length)
        {
            NetworkInterface networkInterface = adapters[i];
            // Adapters whose uppercased description holds any of these words, or whose address
            // string equals this value, are skipped. Of the rest, only wireless and Ethernet
            // adapters are kept.
            if (networkInterface.Description.ToUpper().Contains("VIRTUALBOX") || networkInterface.Description.ToUpper().Contains("VPN") || networkInterface.Description.ToUpper().Contains("VMWARE") || networkInterface.Description.ToUpper().Contains("LOGMEIN") || networkInterface.GetPhysicalAddress().ToString() == "00000000000000E0")
            { }
            else if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                read_write_macs.Add(networkInterface.GetPhysicalAddress().ToString());
            else if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                read_write_macs.Add(networkInterface.GetPhysicalAddress().ToString());
            i++;
        }

        return read_write_macs.ToArray();
    }

    public static void SyncMacAddresses()
    {
        string[] networkConfigurations = AppSettings.gd_.i;
        // A null or empty saved list counts as a first run, so no comparison takes place.
        if (networkConfigurations == null || networkConfigurations.Length < 1)
        {
            SaveMacAddresses();
            return;
        }
        // One shared address is enough: saved {A,B} against local {B,C} matches on B.
        if (!ContainsAnyAddress(networkConfigurations))
        {
            AppState.a();
            ClearMacAddresses();
        }
    }

    public static bool ContainsAnyAddress(string[] addresses)
    {
        string[] localmacs = GetMacAddresses();

        for (int i = 0; i < localmacs.Length; i++)
        {
            for (int j = 0; j < addresses.Length; j++)
            {
                // This is an exact match against PhysicalAddress.ToString output, which is
                // uppercase hex with no separators.
                if (addresses[j] == localmacs[i])
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void SaveMacAddresses()
    {
        AppSettings.gd_.i = MacAddressCollector.GetMacAddresses();
        AppSettings.gd_.WriteToDisk();
    }

    public static void ClearMacAddresses()
    {
        // With the list null, the next SyncMacAddresses call saves fresh addresses.
        AppSettings.gd_.i = null;
        AppSettings.gd_.WriteToDisk();
    }
}
