/*
 * Compares a source TreeNode2 tree with a target tree by matching child names, and reports
 * differences through the MissingItem, FailedItem and UnmatchedItem handlers. Execute first runs
 * Compare over the source against the target. Unless options.IgnoreExtra is set, it then runs
 * FindUnmatched over the target against the source. options.Mode decides what Compare reports:
 * modes 0 and 2 report source items with no same-named target, and modes 1 and 2 also check the
 * content of matched leaves. Progress text is sent through ProgressCallback no more often than
 * every 500 ms of TickCount.
 */
using System;

public class SyncJob : StatusTaskBase {
    protected override void AssignStatus() {
        Status = StringTable.Get(1213);
    }

    /// <summary>
    /// Totals are recomputed before ItemCount is read, so total matches the tree as it is now.
    /// </summary>
    public SyncJob(TreeNode2 source, TreeNode2 target, SyncOptions options) {
        TreeNode2.RecomputeTotals(source);
        this.source = source; this.target = target;
        this.options = options;
        total = source.ItemCount;
        AssignStatus();
    }

    public StatusTaskBase.ItemHandler MissingItem;
    public StatusTaskBase.ItemHandler FailedItem;
    private SyncOptions options;
    private TreeNode2 source;
    private TreeNode2 target;
    private long total;
    /// <summary>
    /// Counts only the leaf nodes Compare has visited, shown in progress text against total.
    /// </summary>
    private long processed;

    public override bool Execute() {
        if (!base.Execute()) return false;
        // A stop requested before the walk still returns true, with nothing compared.
        if (isStopping) return true;

        TreeNode2 l = source;
        TreeNode2 r = target;

        Compare(l, r);

        // Arguments are swapped so items that exist only in the target are found.
        if (!options.IgnoreExtra) FindUnmatched(target, source);

        Status = null;

        return true;
    }
    public StatusTaskBase.ItemHandler UnmatchedItem;

    private void Compare(TreeNode2 a, TreeNode2 f) {
        foreach (TreeNode2 i in a.Children) {
            try {
                // A leaf is counted before the stop check, so processed includes the item being
                // handled when a stop arrives.
                if (!i.HasChildren) processed++;
                if (isStopping) return;

                // Reports at most once per 500 ms of TickCount, and the timestamp advances even
                // with no callback attached.
                if (System.Environment.TickCount - lastReportTick > 500) {
                    if (base.ProgressCallback != null) { Status = string.Format(StringTable.Get(1197), processed, total, i.Name); base.ProgressCallback.Invoke(this); }
                    lastReportTick = System.Environment.TickCount;
                }

                // Matching is by Name only within the paired folder.
                TreeNode2 o = f.FindChild(i.Name);
                if (o == null) {
                    if (options.Mode == 0 || 2 == options.Mode) {
                        if (MissingItem != null) MissingItem(i);
                    }

                    continue;
                }

                // Folders recurse with their target counterpart and are not counted in processed.
                if (i.HasChildren) {
                    Compare(i, o);
                    continue;
                }
                // Links the source leaf to its same-named target node.
                i.Next = o;

                if (1 == options.Mode || 2 == options.Mode) {
                    if (options.CompareHashes) {
                        // The target's Rank picks the algorithm: 0 gives a tree hash and 1 gives
                        // MD5; any other rank leaves Key null.
                        i.Key = ComputeHash(i.FullPath, o.Rank);

                        // If no target child is found by the new key, FailedItem is raised and
                        // IsIncluded is left unchanged.
                        if (f.FindChildByKey(i) == null) {
                            if (FailedItem != null) FailedItem(i);
                            continue;
                        }
                    } else if (f.FindMatchingChild(i) == null) {
                        if (FailedItem != null) FailedItem(i);
                        continue;
                    }
                }

                // Reached for every matched leaf in mode 0, and in modes 1 and 2 only when the
                // content check passed.
                i.IsIncluded = false;

            } catch (Exception j) { HandleError(j, i.FullPath); }
        }
    }

    /// <summary>
    /// Raises UnmatchedItem for each child of a that has no same-named child in f, recursing into
    /// folders found under both names. IsReadOnly is set only when a handler is attached.
    /// </summary>
    private void FindUnmatched(TreeNode2 a, TreeNode2 f) {
        foreach (TreeNode2 i in a.Children) {
            try {
                if (isStopping) return;

                if (System.Environment.TickCount - lastReportTick > 500) {
                    if (base.ProgressCallback != null) { Status = string.Format(StringTable.Get(1407), i.Name); base.ProgressCallback.Invoke(this); }
                    lastReportTick = System.Environment.TickCount;
                }

                TreeNode2 o = f.FindChild(i.Name);
                if (o == null) {
                    if (UnmatchedItem != null) {
                        i.IsReadOnly = true;
                        UnmatchedItem(i);
                    }
                    continue;
                }

                if (i.HasChildren)
                    FindUnmatched(i, o);
            }
            catch (Exception j) { HandleError(j, i.FullPath); }
        }
    }

    /// <summary>
    /// Returns a hex digest of the file at path a, or null if hashing fails (the error goes to
    /// HandleError) or f is neither 0 nor 1.
    /// </summary>
    private string ComputeHash(string a, int f) {
        string v = null;

        try {
            // Sends progress on every hash, without the 500 ms throttle used by the tree walks.
            if (base.ProgressCallback != null) { Status = string.Format(StringTable.Get(1306), processed, (object)total, a); base.ProgressCallback.Invoke(this); }

            using (System.IO.FileStream fs = FileSystemHelper.OpenForRead(a)) {
                if (0 == f)
                    v = HexConverter.ToHexString(this.ComputeTreeHash(fs, fs.Length));
                else if (1 == f)
                    v = HexConverter.ToHexString(this.ComputeMd5(fs, fs.Length));

                fs.Close();
            }
        } catch (Exception ex) { HandleError(ex, a); }
        return v;
    }
}
