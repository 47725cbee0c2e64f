/*
 * Runs a command-line sync of a local folder against a vault. It checks the arguments, selects the
 * account profile, resolves and probes the vault, and loads its cached inventory. A hash job and a
 * scan task are queued on the display, and Main polls flags that EventRouter sets from their
 * Finished events. A load task then sorts items into four trees, which are logged with a prefix
 * each. Finally the files are handed to FileTransfer, with deletions if a flag asks for them, and
 * Main polls until the transfers report their end. One console line serves as the status line: it
 * is anchored by SaveCursor and overwritten in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

internal sealed class ConsoleWriter
{
    /// <summary>
    /// Collects the results of the job events into shared trees and flags that Main polls. Each
    /// setter is a plain field write, and Main reads the flag in a sleep loop.
    /// </summary>
    private sealed class EventRouter
    {
        public TreeNode2 LeftNode;
        public TreeNode2 RightNode;
        public TreeNode2 RootNode;
        public TreeNode2 TargetNode;
        public bool StatusOneSeen;
        public bool StatusTwoSeen;
        public bool StatusThreeSeen;
        public bool Closed;
        public bool Reset;
        public List<AppInfo> Statuses;

        public EventRouter() : base()
        {
        }

        /// <summary>
        /// Passes the node to RootNode.b while holding RootNode's lock, so handlers raised at the
        /// same time take turns on that tree.
        /// </summary>
        public void UpdateRoot(TreeNode2 node)
        {
            lock (RootNode)
            {
                RootNode.b(node);
            }
        }

        /// <summary>
        /// Blanks the status line before the flag is raised, so the next phase starts from an empty
        /// line.
        /// </summary>
        public void MarkStatusOne(AppInfo info)
        {
            ConsoleWriter.ClearStatus();
            StatusOneSeen = true;
        }

        public void UpdateRootOnChange(TreeNode2 node)
        {
            lock (RootNode)
            {
                RootNode.b(node);
            }
        }

        public void MarkStatusTwo(AppInfo info)
        {
            ConsoleWriter.ClearStatus();
            StatusTwoSeen = true;
        }

        public void UpdateRootOnReset(TreeNode2 node)
        {
            lock (RootNode)
            {
                RootNode.b(node);
            }
        }

        /// <summary>
        /// Calls c on RightNode rather than b, under that node's own lock.
        /// </summary>
        public void UpdateRightNode(TreeNode2 node)
        {
            lock (RightNode)
            {
                RightNode.c(node);
            }
        }

        public void UpdateLeftNode(TreeNode2 node)
        {
            lock (LeftNode)
            {
                LeftNode.c(node);
            }
        }

        /// <summary>
        /// Flattens the node into TargetNode, so that only its leaves are added there.
        /// </summary>
        public void RefreshTarget(TreeNode2 node)
        {
            ConsoleWriter.CollectNodes(TargetNode, node);
        }

        public void MarkStatusThree(AppInfo info)
        {
            ConsoleWriter.ClearStatus();
            StatusThreeSeen = true;
        }

        /// <summary>
        /// Each AppInfo added here counts toward Main's exit code.
        /// </summary>
        public void AddStatus(AppInfo info)
        {
            Statuses.Add(info);
        }

        public void MarkClosed()
        {
            Closed = true;
        }

        public void MarkReset()
        {
            Reset = true;
        }
    }

    private static readonly Display display;
    private static readonly string usageText;
    private static object consoleLock;
    private static ConsoleColor defaultColor;
    private static int savedCursorTop;
    private static int savedCursorLeft;
    /// <summary>
    /// Length of the last text written by WriteStatus. ClearStatus overwrites exactly this many
    /// characters with spaces.
    /// </summary>
    private static int lastStatusLength;
    private static Diagnostics2.ConsoleLine consoleLine;
    private static AppInfo.ItemEventHandler firstStatusHandler;
    private static AppInfo.ItemEventHandler secondStatusHandler;
    private static AppInfo.ItemEventHandler thirdStatusHandler;

    /// <summary>
    /// Registers the crash handlers first, before the display and the usage text are built. The
    /// starting foreground colour is kept so that WriteEntries can restore it.
    /// </summary>
    static ConsoleWriter()
    {
        CrashReporter.RegisterHandlers();
        display = new Display(1);
        usageText =
            StringTable2.a(53617) + OptionsHelp +
            StringTable2.a(60429);
        consoleLock = new object();
        defaultColor = Console.ForegroundColor;
    }

    private static string OptionsHelp
    {
        get
        {
            var builder = new StringBuilder();

            var arguments = new Arguments();

            foreach (var name in arguments.k)
            {
                string description = arguments.e(name);

                // Pads each row to 47 characters in total, e.g. a 20-character description and a
                // 10-character name get 17 spaces. If the two together exceed 47 characters, the
                // count is negative and new string throws ArgumentOutOfRangeException.
                int padding = 47 - description.Length - name.Length;

                builder.AppendFormat(
                    StringTable2.a(54573),
                    description,
                    new string(' ', padding),
                    name);
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// account[:passphrase] folder vault region[:vault folder] [flags]: compares the local folder
    /// with the vault's inventory, uploads what is new or changed and, when the flags ask for it,
    /// deletes what is gone from the folder.
    /// </summary>
    private static int Main(string[] args)
    {
        // Arguments are account[:passphrase], local folder, vault name, region[:vault folder] and
        // an optional flags string at index 4.
        if (args.Length < 4)
        {
            Console.WriteLine(usageText);
            return -1;
        }

        // Through EntriesFlushed, as the upload tool listens, so that Flush prints what was logged.
        Diagnostics2.Instance.EntriesFlushed += WriteEntries;

        string account, passphrase, region, folder;
        SplitArgument(args[0], out account, out passphrase);
        SplitArgument(args[3], out region, out folder);
        Options options = ParseOptions(args);

        // The first profile whose profilePath equals the account is chosen. Its passphrase is null
        // when the argument had no colon.
        foreach (GlacierAccount profile in ProxyStore.Profiles)
        {
            if (account == profile.profilePath)
            {
                ProxyStore.Selected = profile;
                ProxyStore.Selected.Passphrase = passphrase;
                break;
            }
        }

        if (!ProxyStore.IsSelectedUsable())
        {
            Diagnostics2.Instance.Fatal(StringTable.Get(22484));
            Diagnostics2.Instance.Flush();
            return -1;
        }

        TaskContext vault = new TaskContext(region, args[2]);

        // There is no break here, so the last matching entry wins. When nothing matches, the new
        // TaskContext is kept and ProbeService has to reach the service for it.
        foreach (Entry entry in ProxyStore.Selected.Entries)
        {
            if (entry.FirstValue == region && entry.SecondValue == args[2])
            {
                vault = entry;
            }
        }

        if (!ProbeService(vault))
        {
            return -1;
        }

        FolderInfo inventory = FileCache.Load(ProxyStore.Selected.label, vault);
        TreeNode2 local = new TreeNode2(args[1]);
        TreeNode2 remote = new TreeNode2(folder);
        var router = new EventRouter();
        router.RootNode = new TreeNode2(string.Empty);
        router.RightNode = new TreeNode2(args[1]);
        router.LeftNode = new TreeNode2(args[1]);
        router.TargetNode = new TreeNode2(folder);
        router.Statuses = new List<AppInfo>();

        var hashJob = new FileHashJob(local, args[1]);
        hashJob.ItemReceived += router.UpdateRoot;
        hashJob.ProgressChanged += WriteFirstStatus;
        hashJob.Finished += router.MarkStatusOne;
        var scanTask = new TreeScanTask(remote, inventory.Items, folder);
        scanTask.ItemReceived += router.UpdateRootOnChange;
        scanTask.ProgressChanged += WriteSecondStatus;
        scanTask.Finished += router.MarkStatusTwo;
        SaveCursor();
        display.Enqueue(hashJob);
        display.Enqueue(scanTask);

        // Polls every 500 ms until both the hash job and the scan task have raised Finished.
        while (!router.StatusOneSeen || !router.StatusTwoSeen)
        {
            Thread.Sleep(500);
        }

        // Built only now: it counts the local tree's files when it is created.
        var loadTask = new TreeLoadTask(local, remote, options);
        loadTask.ItemReceived += router.UpdateRootOnReset;
        loadTask.ProgressChanged += WriteThirdStatus;
        loadTask.OnLoaded += router.UpdateRightNode;
        loadTask.OnFailed += router.UpdateLeftNode;
        loadTask.OnMissing += router.RefreshTarget;
        loadTask.Finished += router.MarkStatusThree;
        SaveCursor();
        display.Enqueue(loadTask);

        while (!router.StatusThreeSeen)
        {
            Thread.Sleep(500);
        }

        // Each tree is logged depth-first, and the tree's own root is not printed.
        LogChildren(router.RootNode, "! {0}");
        LogChildren(router.RightNode, "+ {0}");
        LogChildren(router.LeftNode, "* {0}");
        LogChildren(router.TargetNode, "- {0}");

        // Subscribed before anything is queued, so that no failure or end is missed.
        FileTransfer.TaskChanged += router.AddStatus;
        FileTransfer.RefreshHandler += router.MarkClosed;
        FileTransfer.resetHandler += router.MarkReset;

        var nodeList = new List<TreeNode2>();
        NodeCollector.CollectNodes(local, ref nodeList);
        FileTransfer.ResolvePaths(vault, folder, nodeList.ToArray(), args[1], inventory, options);

        var entryList = new List<FileEntry>();

        if (options.Visible)
        {
            NodeCollector.CollectInfos(router.TargetNode, ref entryList);
            FileTransfer.DeleteItems(vault, entryList.ToArray(), inventory);
        }

        // An empty batch raises no end, so only a batch that has something is waited for.
        while ((nodeList.Count > 0 && !router.Closed) || (entryList.Count > 0 && !router.Reset))
        {
            Thread.Sleep(500);
        }

        // Returns 0 when no status was recorded. Otherwise it maps the count through MapCode.
        return router.Statuses.Count == 0 ? 0 : MapCode(router.Statuses.Count);
    }

    /// <summary>
    /// Maps the code minus 161 to an exit value, e.g. 173 gives 12 and returns -52. Any value
    /// outside the listed cases returns -1.
    /// </summary>
    internal static int MapCode(int code)
    {
        switch (code - 161)
        {
            case 12:   return -52;
            case 11:   return 53;
            case 1:    return 41;
            case 13:   return 43;
            case 6:    return -62;
            case 14:   return 55;
            case 0:    return -54;
            case 10:   return -61;
            default:   return -1;
        }
    }

    private static void LogChildren(
        TreeNode2 node, string text)
    {
        // A node whose at_ is false has nothing logged, not even itself.
        if (!node.at_)
        {
            return;
        }

        TreeNode2[] children = node.as_;

        for (
            int index = 0;
            index < children.Length;
            index++)
        {
            TreeNode2 child = children[index];

            // Every child is logged, but only children whose at_ is set are descended into.
            Diagnostics2.ErrorLogger.m(text, child.au_);

            if (child.at_)
            {
                ConsoleWriter.LogChildren(child, text);
            }
        }
    }

    private static void SaveCursor()
    {
        // When ConsoleState.gw_ is set, none of the cursor or status helpers write to or move the
        // console.
        if (ConsoleState.gw_)
        {
            return;
        }

        // Waits one second before recording the anchor that ClearStatus and RestoreCursor return
        // to.
        Thread.Sleep(1000);

        lock (consoleLock)
        {
            savedCursorTop = Console.CursorTop;
            savedCursorLeft = Console.CursorLeft;
        }
    }

    private static void WriteStatus(string text)
    {
        if (ConsoleState.gw_)
        {
            return;
        }

        // Monitor locks are reentrant, so RestoreCursor can take consoleLock again inside this
        // block without blocking.
        lock (consoleLock)
        {
            ClearStatus();
            Console.Write(text);
            lastStatusLength = text.Length;
        }
    }

    /// <summary>
    /// Has no lock of its own. When EventRouter calls it, only the cursor moves inside
    /// RestoreCursor are locked, not the blanking write.
    /// </summary>
    private static void ClearStatus()
    {
        if (ConsoleState.gw_)
        {
            return;
        }

        // Restoring twice returns to the anchor both to overwrite the old text and to leave the
        // cursor there for the next write.
        RestoreCursor();
        Console.Write(new string(' ', lastStatusLength));
        RestoreCursor();
    }

    private static void RestoreCursor()
    {
        if (ConsoleState.gw_)
        {
            return;
        }

        lock (consoleLock)
        {
            Console.CursorTop = savedCursorTop;
            Console.CursorLeft = savedCursorLeft;
        }
    }

    private static void SplitArgument(string argument, out string name, out string value)
    {
        name = argument;
        value = null;

        // Splits at the first colon only, e.g. "acct:pw:x" gives "acct" and "pw:x".
        int separator = argument.IndexOf(':');

        // A colon at index 0 does not split, so ":pw" stays whole as the name with a null value.
        // "acct:" gives an empty value.
        if (separator >= 1)
        {
            name = argument.Substring(0, separator);
            value = argument.Substring(separator + 1);
        }
    }

    private static Options ParseOptions(string[] args)
    {
        var options = new Options();

        // With no flags argument, the defaults of a new Options are returned.
        if (args.Length < 5)
        {
            return options;
        }

        string flags = args[4];

        // Flags are matched as substrings of the single flags argument, so their order in it does
        // not matter.
        if (flags.Contains(StringTable2.a(14213)))
        {
            options.Mode = 0;
        }

        if (flags.Contains(StringTable2.a(20305)))
        {
            options.Mode = 1;
        }

        // Checked last, so when both mode flags are present the mode is 2 and overrides the
        // earlier assignments.
        if (flags.Contains(StringTable2.a(14213))
            && flags.Contains(StringTable2.a(20305)))
        {
            options.Mode = 2;
        }

        if (flags.Contains(StringTable2.a(20309)))
        {
            options.Visible = true;
        }

        if (flags.Contains(StringTable2.a(14215)))
        {
            options.Selected = true;
        }

        if (flags.Contains(StringTable2.a(20315)))
        {
            options.Expanded = true;
        }

        if (flags.Contains(StringTable2.a(6528)))
        {
            options.Modified = true;
        }

        return options;
    }

    /// <summary>
    /// Walks down from the node. Each node whose at_ is false gets l set from itself and is passed
    /// to target.c under target's lock. Each child visited on the way has i set before it is
    /// recursed into.
    /// </summary>
    private static void CollectNodes(TreeNode2 target, TreeNode2 node)
    {
        if (!node.at_)
        {
            node.l = new TreeNode2(node);

            lock (target)
            {
                target.c(node);
            }
        }
        else
        {
            TreeNode2[] children = node.as_;

            for (
                int index = 0;
                index < children.Length;
                index++)
            {
                TreeNode2 child = children[index];

                child.i = true;
                CollectNodes(target, child);
            }
        }
    }

    private static bool ProbeService(TaskContext context)
    {
        Entry entry = context as Entry;

        // A vault found among the profile's entries is accepted without any network check.
        if (entry != null)
        {
            return true;
        }

        var fetch = new JsonFetchTask(context);

        if (Display.d(fetch))
        {
            return true;
        }

        // Only creates the vault when the fetch failed with that particular result; any
        // other failure reports the service as unavailable.
        if (StringTable2.a(6394) != fetch.bg_)
        {
            return false;
        }

        return Display.d(new VaultCreateJob(context));
    }

    private static void WriteEntries(Diagnostics2.LogEntry[] entries)
    {
        // Holds consoleLock so that log lines and status writes do not interleave. The colour of
        // the last entry stays set until the next call.
        lock (consoleLock)
        {
            foreach (Diagnostics2.LogEntry entry in entries)
            {
                switch (entry.Level)
                {
                    // Level 2 is printed in yellow, level 3 in red, and any other level in the
                    // colour captured at startup.
                    case 2 :
                        Console.ForegroundColor = ConsoleColor.Yellow;

                        break;
                    case 3 :
                        Console.ForegroundColor = ConsoleColor.Red;

                        break;
                    default :
                        Console.ForegroundColor = defaultColor;

                        break;
                }

                Console.WriteLine(Diagnostics2.f(entry));
            }
        }
    }

    /// <summary>
    /// The three status writers are identical. Each is attached to one job's ProgressChanged event
    /// and redraws the shared status line.
    /// </summary>
    private static void WriteFirstStatus(AppInfo info)
    {
        ConsoleWriter.WriteStatus(info.Status);
    }

    private static void WriteSecondStatus(AppInfo info)
    {
        ConsoleWriter.WriteStatus(info.Status);
    }

    private static void WriteThirdStatus(AppInfo info)
    {
        ConsoleWriter.WriteStatus(info.Status);
    }
}
