/*
 * Uploads files that match a path pattern to a vault, using an account profile chosen on the
 * command line. Main hooks the logger to print colored entries, picks the profile named by the
 * first argument and sets its passphrase, and splits the second argument into a directory and
 * pattern. It splits the fourth argument into a region and an optional description, then makes
 * sure the vault exists. It starts an asynchronous upload and polls until the Finished event
 * fires, then saves the catalog and reports failed jobs. The exit code is 31 for bad usage, an
 * unusable profile, a vault error or any failed job, and 0 otherwise.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

internal sealed class Program
{
    private static string UsageString
    {
        get
        {
            StringBuilder stb = new StringBuilder ();
            ChartSeries[] confs = new GlacierAccount2 ().Regions;
            for (int i = 0; i < confs.Length; i++) {
                ChartSeries conf = confs[i];
                // This pads each row so that unit, padding and title span 47 characters. For
                // example, a 9-character unit and a 20-character title get 18 spaces. If unit and
                // title together exceed 47 characters, the count is negative and the string
                // constructor throws.
                int indent = 47 - conf.Unit.Length - conf.Title.Length;
                stb.AppendFormat (StringTable.Get (22400), conf.Unit, new string (' ', indent), conf.Title);
            }
            return stb.ToString ();
        }
    }

    // The mutex for syncing stdio
    static Mutex M = new Mutex ();
    // Console Foreground color
    static ConsoleColor defcolor = Console.ForegroundColor;

    /// <summary>
    /// This is built once during static initialization, which builds a GlacierAccount2 just to list
    /// its regions.
    /// </summary>
    static string UsageString2 = StringTable.Get (21878) + UsageString + StringTable.Get (21239);

    // how to parse arguments here
    private static void splitvalue (string v, out string k, out string val)
    {
        k = v;
        // The value is split at the first colon. For example, "p:s:x" gives key "p" and value
        // "s:x". A colon at index 0, or no colon at all, leaves the whole string as the key and a
        // null value.
        int sep = v.IndexOf (':');
        val = null;
        if (sep >= 1)
        {
            k = v.Substring (0,sep);
            val = v.Substring (sep+1);
        }
    }

    static int Main (string[] args)
    {
        List<DownloadJob> FilesFailed = null;

        // Usage errors return before the logger is hooked, so nothing is logged.
        if (args.Length < 4) {
            Console.WriteLine (UsageString2);
            return 31;
        }

        Logger.Instance.EntriesFlushed += entries => {
            foreach (Logger.LogEntry entry in entries) {
                // The mutex is held across both the color change and the write, so output from
                // another thread cannot pick up this entry's color.
                M.WaitOne ();
                Logger.LogLevel level = (Logger.LogLevel)entry.Level;
                if (level == Logger.LogLevel.Error)
                    Console.ForegroundColor = ConsoleColor.Red;
                else if (level == Logger.LogLevel.Warning)
                    Console.ForegroundColor = ConsoleColor.Yellow;
                else
                    Console.ForegroundColor = defcolor;
                Console.WriteLine (Logger.FormatEntry (entry));
                M.ReleaseMutex ();
            }
        };

        String msg = null;
        try {
            msg = string.Format (StringTable.Get (22417),
                System.Environment.MachineName, System.Environment.UserName);
        } catch {
            msg = StringTable.Get (22425);
        }
        Logger.Instance.InfoWithTwoArgs (StringTable.Get (22497), UiText.Title, msg);

        string AccountArg = null;
        string PassphraseArg = null;
        splitvalue (args[0], out AccountArg, out PassphraseArg);

        // The first argument is logged as its account part, so the passphrase stays out of the log.
        String argl = StringTable.Get (22474) + StringTable.Get (22486) + AccountArg;
        for (int a = 1; a < args.Length; a++) { argl = argl + StringTable.Get (22486) + args[a]; }
        Logger.Instance.Info (argl);

        GlacierAccount[] accounts = ProxyStore.Profiles;
        for (int i = 0; i < accounts.Length; i++) {
            GlacierAccount account = accounts[i];
            // Profiles match by exact, case-sensitive path, and the first match wins. If nothing
            // matches, the previous selection stays and IsSelectedUsable decides whether to
            // continue.
            if (AccountArg == account.profilePath)
            {
                ProxyStore.Selected = account;
                ProxyStore.Selected.Passphrase = PassphraseArg;
                break;
            }
        }

        if (!ProxyStore.IsSelectedUsable ()) {
            Logger.Instance.Fatal (StringTable.Get (22484));
            Logger.Instance.Flush ();
            Console.ForegroundColor = defcolor;
            return 31;
        }

        // Only the first character of the separator string is trimmed, including repeats. A path
        // without the pattern marker that names an existing directory becomes the directory, with
        // the marker as its pattern.
        string PathArg = args[1].TrimEnd (new char[] { StringTable.Get (22294)[0] });
        string DirectoryArg = null;
        string PatternArg = null;
        bool handled = false;
        if (!PathArg.Contains (StringTable.Get (22292)) && FileSystemHelper.IsDirectory (PathArg))
        {
            DirectoryArg = PathArg;
            PatternArg = StringTable.Get (22292);
            handled = true;
        }
        if (!handled)
        {
            int lastslash = PathArg.LastIndexOf (StringTable.Get (22294));
            // If the last separator is at index 2 or later, the directory keeps that separator.
            // For example, a separator at index 5 makes the first six characters the directory.
            // Otherwise the default directory is used and the whole path is the pattern.
            if (lastslash > 1)
            {
                DirectoryArg = PathArg.Substring (0, lastslash+1);
                PatternArg = PathArg.Substring (lastslash+1);
            } else {
                DirectoryArg = StringTable.Get (22298);
                PatternArg = PathArg;
            }
        }

        string VaultArg = args[2];
        string RegionArg = args[3];
        string RegionSplit = null;
        string DescriptionArg = null;
        // The region is split at the first separator only when it is past index 0. A leading
        // separator keeps the whole argument as the region, with no description.
        int regionsep = RegionArg.IndexOf (StringTable.Get (22296));
        if (regionsep > 0)
        {
            RegionSplit = RegionArg.Substring (0, regionsep);
            DescriptionArg = RegionArg.Substring (regionsep+1);
        } else {
            RegionSplit = RegionArg;
        }

        string[] exefiles = FileSystemHelper.ListEntriesMatching (DirectoryArg, PatternArg);
        FilesFailed = new List<DownloadJob> ();

        if (exefiles.Length > 0)
        {
            bool done = false;
            // Both handlers are attached before Upload starts, so no failure or finish event is
            // missed.
            FileOperations.JobFailed += job => FilesFailed.Add (job);
            FileOperations.Finished += () => done = true;

            List<string> fullpaths = new List<string> ();
            foreach (string file in exefiles)
            {
                fullpaths.Add (new FileInfo (file).FullName);
            }

            TextPair selvault = null;
            XmlEntry[] entries = ProxyStore.Selected.Entries;
            // The loop does not break, so the last matching entry is kept. If no entry matches, a
            // plain TextPair is used instead, which EnsureVault then checks against the service.
            for (int i = 0; i < entries.Length; i++)
            {
                XmlEntry entry = entries[i];
                if (entry.FirstValue == RegionSplit && entry.SecondValue == VaultArg)
                {
                    selvault = entry;
                }
            }

            if (selvault == null)
            {
                selvault = new TextPair (RegionSplit, VaultArg);
            }

            if (!EnsureVault (selvault))
            {
                Logger.Instance.Fatal (StringTable.Get (22302));
                Logger.Instance.Flush ();
                Console.ForegroundColor = defcolor;
                return 31;
            }

            Catalog catalog = FileCache.Load (ProxyStore.Selected.label, selvault);
            FileOperations.Upload (selvault, DescriptionArg, fullpaths.ToArray (), catalog);

            // This polls every 500 ms until the Finished handler sets done.
            do {
                Thread.Sleep (500);
            } while (!done);

            StateHub.Instance.Primary.Stop ();
            FileCache.Save (ProxyStore.Selected.label, selvault, catalog);
        }
        else
        {
            Console.WriteLine (StringTable.Get (22367));
        }

        if (exefiles.Length > 0)
        {
            // The notice is printed only when some files matched and ActivationCheck.IsDefault is
            // set.
            if (ActivationCheck.IsDefault)
            {
                Console.WriteLine (StringTable.Get (22193));
                Console.WriteLine (StringTable.Get (22253));
                Console.WriteLine (StringTable.Get (22058));
                Console.WriteLine (StringTable.Get (22046));
            }
        }

        if (FilesFailed.Count > 0)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine (StringTable.Get (22106));
            Console.WriteLine (StringTable.Get (21893));
            Console.WriteLine (StringTable.Get (22002));
            foreach (DownloadJob j in FilesFailed)
            {
                // Each failed job is printed with its path, state, item name, error code and
                // message.
                Console.WriteLine (StringTable.Get (21977),
                    j.FilePath,
                    j.State,
                    j.Item.Name,
                    j.ErrorCode,
                    j.ErrorMessage);
            }
        }

        Logger.Instance.Flush ();

        Console.ForegroundColor = defcolor;

        if (FilesFailed.Count > 0)
            return 31;
        else
            return 0;
    }

    private static bool EnsureVault (TextPair vault)
    {
        // An entry that comes from the profile counts as an existing vault, with no lookup.
        if (vault is XmlEntry)
            return true;

        VaultLookupJob lookup = new VaultLookupJob (vault);
        if (WorkerPool.ProcessJob (lookup))
            return true;

        // Only a lookup that fails with this one error code leads to creating the vault. Any other
        // failure returns false, and Main then exits with 31.
        if (StringTable.Get (21784) != lookup.ErrorCode)
            return false;

        return WorkerPool.ProcessJob (new VaultCreateJob (vault));
    }
}
