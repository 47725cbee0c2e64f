using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

public static class NetworkMacAddresses
{
    /// <summary>
    /// Returns the MAC strings of Ethernet and Wi-Fi adapters only, in the order the system lists
    /// them, and an empty array when none qualify.
    /// </summary>
    public static string[] GetPhysicalMacAddresses()
    {
        var addresses = new List<string>();
        var interfaces = NetworkInterface.GetAllNetworkInterfaces();
        for (int i = 0; i < interfaces.Length; i++)
        {
            var nic = interfaces[i];
            // An adapter is skipped when its upper-cased description contains any of these
            // markers, or when its address string equals this fixed value.
            if (nic.Description.ToUpper().Contains("VIRTUAL") || nic.Description.ToUpper().Contains("VMW") || nic.Description.ToUpper().Contains("VMI") || nic.Description.ToUpper().Contains(StringTable.Get(41198)) || nic.GetPhysicalAddress().ToString() == "00000000000000E0")
            {
                continue;
            }

            switch (nic.NetworkInterfaceType)
            {
                case NetworkInterfaceType.Ethernet:
                case NetworkInterfaceType.Wireless80211:
                    break;
                default:
                    continue;
            }
            addresses.Add(nic.GetPhysicalAddress().ToString());
        }

        return addresses.ToArray();
    }

    /// <summary>
    /// With no stored list, it saves the current addresses. Otherwise, when no current address
    /// matches a stored one, it resets ActivationResponse and clears the list, so the next call
    /// saves afresh.
    /// </summary>
    public static void SyncStoredMacAddresses()
    {
        var stored = AppSettings2.AppContext.MacAddresses;
        if (stored == null || stored.Length < 1) {
            SaveMacAddresses();
            return;
        }

        if (!HasUnknownMacAddress(stored)) {
            ActivationResponse.Reset();
            ClearSavedMacAddresses();
        }
    }
    /// <summary>
    /// Returns true at the first current address equal to any entry of a. For example, current
    /// {A,B} with a {C,B} gives true, and with a {C} gives false.
    /// </summary>
    public static bool HasUnknownMacAddress(string[] a)
    {
        var current = NetworkMacAddresses.GetPhysicalMacAddresses();
        for (int i = 0; i < current.Length; i++)
        {
            var address = current[i];
            for (int b = 0; b < a.Length; b++)
            {
                if (address == a[b])
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static void SaveMacAddresses()
    {
        // Each change is written to disk at once, so it persists across runs.
        AppSettings2.AppContext.MacAddresses = GetPhysicalMacAddresses();
        AppSettings2.AppContext.WriteToDisk();
    }
    public static void ClearSavedMacAddresses()
    {
        AppSettings2.AppContext.MacAddresses = null;
        AppSettings2.AppContext.WriteToDisk();
    }
}
