using glacier_ui;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// An easy to extend mapping between AccountTypes and their String equivalents.
/// </summary>
public static class AccountRegistry {
    /// <summary>
    /// Every read goes through a lock on this dictionary.
    /// </summary>
    private static Dictionary<AccountType, String> accountTypeNames = new Dictionary<AccountType, string>();
    static AccountRegistry() {

        lock (accountTypeNames) {
            // Add throws on a repeated kind, so each kind may be registered only once.
            accountTypeNames.Add(AccountType.Glacier, "Glacier");
            accountTypeNames.Add(AccountType.GlacierChina, "Glacier China");
            accountTypeNames.Add(AccountType.GlacierGovCloud, "Glacier GovCloud");
            accountTypeNames.Add(AccountType.GlacierViaIAMRole, "Glacier via IAM Role");
            accountTypeNames.Add(AccountType.GlacierViaEnvironmentVariables, "Glacier via Environment Variables");
            accountTypeNames.Add(AccountType.GlacierViaConfigFile, "Glacier via Local Config File");
        }
    }

    /// <summary>
    /// Gets the Default AccountType.
    /// </summary>
    public static glacier_ui.AccountType DefaultAccountType {
        get {
            lock (accountTypeNames) {
                // AccountTypes locks again on the same thread, which the reentrant lock allows.
                // With an empty registry this index would throw.
                return AccountTypes[0];
            }
        }
    }

    /// <summary>
    /// Gets the String representation of the Default account type.
    /// </summary>
    public static string DefaultAccountName {
        get {
            return GetAccountName(DefaultAccountType);
        }
    }

    /// <summary>
    /// Gets an array of all the account types.
    /// </summary>
    public static glacier_ui.AccountType[] AccountTypes {
        get {
            glacier_ui.AccountType[] returnme;
            lock (accountTypeNames) {
                // The copy is taken under the lock, so callers get a snapshot that they can change
                // without touching the registry.
                returnme = new AccountType[accountTypeNames.Count];
                accountTypeNames.Keys.CopyTo(returnme, 0);
            }
            return returnme;
        }
    }

    /// <summary>
    /// Gives an array of all Account Type strings.
    /// </summary>
    public static string[] AccountNames {
        get {
            string[] returnme;
            lock (accountTypeNames) {
                returnme = new string[accountTypeNames.Count];
                // Values and Keys enumerate in the same order, so AccountNames[i] is the name of
                // AccountTypes[i].
                accountTypeNames.Values.CopyTo(returnme, 0);
            }
            return returnme;
        }
    }

    /// <summary>
    /// Gets an AccountType's String representation.
    /// </summary>
    /// <param name="accountType">The AccountType to convert to its String equivalent.</param>
    /// <returns>The AccountType's String representation.</returns>
    public static string GetAccountName(glacier_ui.AccountType accountType) {
        lock (accountTypeNames) {
            // A kind that was never registered, such as Unknown, throws KeyNotFoundException here.
            return accountTypeNames[accountType];
        }
    }

    /// <summary>
    /// Gets an account type from its String representation, or AccountType.Unknown.
    /// </summary>
    /// <param name="name">The String representation of an AccountType.</param>
    /// <returns>The AccountType, or AccountType.Unknown.</returns>
    public static glacier_ui.AccountType FindAccountType(string name) {
        lock (accountTypeNames) {
            foreach (glacier_ui.AccountType account in accountTypeNames.Keys) {
                // The match is exact and case-sensitive. A null name matches nothing and falls
                // through to Unknown.
                if (name == accountTypeNames[account]) {
                    return account;
                }
            }
        }
        // The miss is reported after the lock is released.
        Logger.Logger.j("Could not find Account Type " + name);
        return glacier_ui.AccountType.Unknown;
    }
}
