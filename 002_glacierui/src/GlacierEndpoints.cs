/*
 * Maps each storage type to its endpoint string, filled once in the static constructor. Every
 * accessor locks the dictionary and returns values or copies taken under that lock.
 * FindStorageType does the reverse lookup, logging an error and returning Unknown when nothing
 * matches.
 */
using glacier_ui;
using System;
using System.Collections.Generic;
public static class GlacierEndpoints
{
    /// <summary>
    /// The dictionary also serves as the lock object for every accessor.
    /// </summary>
    static private Dictionary<StorageType, string> storageEndpoints = new Dictionary<StorageType, string>();
    static GlacierEndpoints()
    {
        lock (storageEndpoints)
        {
            storageEndpoints.Add(StorageType.Glacier, StringTable2.a(20431));
            storageEndpoints.Add(StorageType.GlacierViaIAMRole, StringTable2.a(20478));
            storageEndpoints.Add(StorageType.GlacierChina, StringTable2.a(19473));
            storageEndpoints.Add(StorageType.GlacierGovCloud, StringTable2.a(19513));
        }
    }
    static public StorageType FirstStorageType
    {
        get
        {
            StorageType first;
            // Which type comes first depends on the dictionary's key enumeration order; the nested
            // lock in StorageTypes is allowed because locks are re-entrant.
            lock (storageEndpoints) first = StorageTypes[0];
            return first;
        }
    }
    static public string FirstEndpoint { get { return GetEndpoint(FirstStorageType); } }
    static public StorageType[] StorageTypes
    {
        get
        {
            StorageType[] types;
            lock (storageEndpoints)
            {
                types = new StorageType[storageEndpoints.Count];
                storageEndpoints.Keys.CopyTo(types, 0);
            }
            return types;
        }
    }
    static public string[] Endpoints
    {
        get
        {
            string[] StorageTypeText;
            lock (storageEndpoints)
            {
                StorageTypeText = new string[storageEndpoints.Count];
                // Values come out in the same order as the keys, so index i here matches
                // StorageTypes[i].
                storageEndpoints.Values.CopyTo(StorageTypeText, 0);
            }
            return StorageTypeText;
        }
    }
    static public string GetEndpoint(StorageType storageType)
    {
        string endpoint;
        // An unregistered type, such as Unknown, throws KeyNotFoundException.
        lock (storageEndpoints) endpoint = storageEndpoints[storageType];
        return endpoint;
    }

    static public StorageType FindStorageType(string endpoint)
    {
        Dictionary<StorageType, string> fx = storageEndpoints;
        StorageType st;
        lock (fx)
        {
            foreach (StorageType k in storageEndpoints.Keys)
            {
                // Uses ordinal, case-sensitive comparison and returns the first matching key.
                if (endpoint == storageEndpoints[st = k]) return st;
            }
        }
        Diagnostics2.Instance.Error(StringTable2.a(19545) + endpoint);
        return StorageType.Unknown;
    }
}
