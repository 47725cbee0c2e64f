/*
 * Builds a queued download job for a catalog entry, either new from the entry and a target
 * directory or restored from an existing record. For a new job, the local path is resolved inside
 * the directory and rejected if it escapes, then stored with the entry info in the payload. Both
 * constructors then refresh the status text.
 */
using System;
using System.IO;

public class FileDownload : EntrySubmitter {
    public FileDownload(TextPair pair, CatalogEntry entry, string directory, ResultCode status)
        : base(pair) {
        Entry.Category = TransferState.Queued;
        Entry.Title = entry.Name;
        gc_ = entry.Size;
        string path = FileSystemHelper.CombinePaths(directory, entry.Info.cm_);
        EnsureWithinDirectory(directory, path);
        Entry.Payload = new SyncMessage(path, entry.Info);
        Entry.Status = status;
        AssignStatus();
    }

    public FileDownload(TextPair pair, DataRecord record)
        : base(pair) {
        Entry = record;
        gc_ = ((record.HasRange) ? record.RangeLength : record.TotalCount);
        AssignStatus();
    }

    private static void EnsureWithinDirectory(string directory, string path) {
        // A null or empty directory means the current directory. The trailing separator stops a
        // sibling such as "data2" passing a check against "data".
        string baseFull = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
        if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseFull += Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path);
        if (!full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            throw new ArgumentException("Entry name resolves outside the target directory.", "entry");
    }

    protected override void AssignStatus() {
        // Ranges show an inclusive end: start 100 and length 50 give 100 and 149.
        string category = (Entry.HasRange ? string.Format(StringTable.a(49663), DataRecord.CategoryToText(Entry.Category), Entry.RangeStart, Entry.RangeStart + Entry.RangeLength - 1) : DataRecord.CategoryToText(Entry.Category));
        Status = string.Format(StringTable.a(53157), category, cj.SecondValue, Entry.Payload.Source, ProxyStore.Selected.e(cj.FirstValue), FormatNames.ToName(Entry.Status).ToLower());
    }
}
