/*
 * Ties stored settings to this machine's network adapters. It collects the physical addresses of
 * the Ethernet and Wi-Fi adapters whose descriptions pass four text filters and saves them in
 * AppConfig.DefaultEntry on first use. On later runs it compares the saved list with the current
 * one. When no current address is in the saved list, ActivationCheck.ResetSecrets runs and the
 * saved list is cleared on disk, so the next sync stores a fresh list.
 */
using System;
using System.Collections.Generic;
using Ionic.Zip;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Management;

public static class MacAddressSync {
    public static string[] GetMacAddresses() {
        global::System.Collections.Generic.List<string> list = new global::System.Collections.Generic.List<string>();
        NetworkInterface[] array = NetworkInterface.GetAllNetworkInterfaces();
        for (int index = 0; index < array.Length; ++index) {
            NetworkInterface networkInterface = array[index];
            // An adapter is kept only if its uppercased description contains none of four table
            // strings, its address text differs from one table string, and its type is wireless or
            // Ethernet, so loopback and other types are dropped.
            if (!networkInterface.Description.ToUpper().Contains(StringTable.Get(20051)) && !networkInterface.Description.ToUpper().Contains(StringTable.Get(20063)) && (!networkInterface.Description.ToUpper().Contains(StringTable.Get(19891)) && !networkInterface.Description.ToUpper().Contains(StringTable.Get(19841))) && StringTable.Get(19852) != networkInterface.GetPhysicalAddress().ToString() && (NetworkInterfaceType.Wireless80211 == networkInterface.NetworkInterfaceType || NetworkInterfaceType.Ethernet == networkInterface.NetworkInterfaceType))
                list.Add(networkInterface.GetPhysicalAddress().ToString());
        }
        return list.ToArray();
    }
    public static void SyncMacAddresses() {
        string[] addresses = AppConfig.DefaultEntry.MacAddresses;
        // A null or empty saved list counts as a first run: the current addresses are stored and
        // nothing is reset.
        if (addresses == null || addresses.Length < 1) {
            MacAddressSync.StoreMacAddresses();
            return;
        }
        // One shared address between the saved and current lists is enough to accept the machine.
        if (HasMatchingMac(addresses))
            return;
        ActivationCheck.ResetSecrets();
        MacAddressSync.ClearStoredMacAddresses();
    }
    public static bool HasMatchingMac(string[] storedAddresses) {
        string[] strArray = storedAddresses;
        string[] saMacs = MacAddressSync.GetMacAddresses();
        // Compares every current address against every saved one as exact, case-sensitive strings;
        // an empty current list always returns false.
        for (int index1 = 0; index1 < saMacs.Length; ++index1) {
            string sMac = saMacs[index1];
            string[] strArray2 = strArray;
            for (int index2 = 0; index2 < strArray2.Length; ++index2) {
                string str = strArray2[index2];
                if (sMac == str)
                    return true;
            }
        }
        return false;
    }
    public static void StoreMacAddresses() {
        AppConfig.DefaultEntry.MacAddresses = MacAddressSync.GetMacAddresses();
        AppConfig.DefaultEntry.WriteToDisk();
    }
    public static void ClearStoredMacAddresses() {
        AppConfig.DefaultEntry.MacAddresses = null;
        AppConfig.DefaultEntry.WriteToDisk();
    }
}
