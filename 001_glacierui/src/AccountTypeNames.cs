/*
 * Maps each glacier_ui.AccountType to a display string in one static dictionary, filled once by
 * the static constructor, and converts in both directions. Every read takes the same lock on that
 * dictionary. The array properties return fresh copies, so callers cannot change the map through
 * them.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

public static class AccountTypeNames
{
    private static Dictionary<glacier_ui.AccountType, string> accountTypeMap = new Dictionary<glacier_ui.AccountType, string>();

    static AccountTypeNames()
    {
        lock (accountTypeMap)
        {
            accountTypeMap.Add(glacier_ui.AccountType.Glacier, "直线");
            accountTypeMap.Add(glacier_ui.AccountType.GlacierChina, "立体定位图");
            accountTypeMap.Add(glacier_ui.AccountType.GlacierGovCloud, "自定义线条图");
            accountTypeMap.Add(glacier_ui.AccountType.GlacierViaIAMRole, "折线");
            accountTypeMap.Add(glacier_ui.AccountType.GlacierViaEnvironmentVariables, "环绕图");
            accountTypeMap.Add(glacier_ui.AccountType.GlacierViaConfigFile, "纹理定位");
        }
    }
    
    public static glacier_ui.AccountType FirstAccountType
    {
        get
        {
            lock (accountTypeMap)
            {
                // The map always holds six entries, so index 0 exists. The lock inside
                // AccountTypes is the same monitor, and a thread may re-enter it.
                return AccountTypes[0];
            }
        }
    }

    public static string FirstAccountName
    {
        get
        {
            return GetAccountName(FirstAccountType);
        }
    }

    public static glacier_ui.AccountType[] AccountTypes
    {
        get
        {
            glacier_ui.AccountType[] accountTypes = null;
            lock (accountTypeMap)
            {
                accountTypes = new glacier_ui.AccountType[accountTypeMap.Count];
                // Keys and Values are copied under one lock each, so each array is a consistent
                // snapshot of the map.
                accountTypeMap.Keys.CopyTo(accountTypes, 0);
            }

            return accountTypes;
        }
    }

    public static string[] AccountNames
    {
        get
        {
            string[] descriptions = null;
            lock (accountTypeMap)
            {
                descriptions = new string[accountTypeMap.Count];
                accountTypeMap.Values.CopyTo(descriptions, 0);
            }

            return descriptions;
        }
    }

    public static string GetAccountName(glacier_ui.AccountType type)
    {
        lock (accountTypeMap)
        {
            // Throws KeyNotFoundException for a type with no entry, such as Unknown.
            return accountTypeMap[type];
        }
    }

    public static glacier_ui.AccountType GetAccountType(string name)
    {
        lock (accountTypeMap)
        {
            // A linear reverse lookup in which the first key whose string equals name wins. A null
            // name matches nothing.
            foreach (glacier_ui.AccountType type in accountTypeMap.Keys)
            {
                if (name == accountTypeMap[type])
                {
                    return type;
                }
            }
        }

        // Runs outside the lock. A name with no match yields Unknown instead of throwing.
        Logger.Instance.Error("没有找到边定位编码:" + name);
        return glacier_ui.AccountType.Unknown;
    }
}
