/*
 * Keeps track of which byte ranges of one file of known length have been registered and finished,
 * storing each range as a Segment with a committed flag. The segments live in a list guarded by
 * syncRoot and are written out as XML to a metadata file after every change. The constructor reads
 * that file back, so progress survives a restart. Callers register a range with AddEntry, later
 * mark that exact offset and length with MarkCommitted, and then check IsComplete; Clear queues
 * the range files and the metadata for deletion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public class FileCache2 {
    private string path;
    private long length;
    public long Length {
        get {
            return this.length;
        }
    }
    private string MetadataPath {
        get {
            return this.path + StringTable.a(51604);
        }
    }
    public Segment[] SegmentsSnapshot {
        get {
            lock (this.syncRoot) {
                return this.segments.ToArray();
            }
        }
    }
    public ArchiveExtractJob[] EntriesSnapshot {
        get {
            return this.entries.ToArray();
        }
    }
    private object syncRoot = new object();
    private List<Segment> segments = new List<Segment>();
    private List<ArchiveExtractJob> entries = new List<ArchiveExtractJob>();
    /// <summary>
    /// The length is the expected total size and is used only by IsComplete; any existing metadata
    /// file is loaded here.
    /// </summary>
    public FileCache2(string path, long length) {
        if (string.IsNullOrEmpty(path)) {
            throw new ArgumentNullException(StringTable.a(51609));
        }
        this.path = path;
        this.length = length;
        try {
            if (FileSystemHelper.FileExists(this.MetadataPath)) {
                this.LoadMetadata();
            }
        } catch (Exception ex) {
            Logger.Instance.Warning(StringTable.a(51657) + ex.ToString());
        }
    }
    public static string FormatRequest(DataRecord record) {
        return FormatRange(record.Payload.cp_, record.RangeStart, record.RangeLength);
    }
    public static string FormatRange(string basePath, long offset, long count) {
        // The end is inclusive: offset 100 and count 50 give 100 and 149, and a count of zero
        // gives an end one below the offset.
        return basePath + string.Format(StringTable.a(51462), offset, (offset + count - 1));
    }
    public string FormatSegment(Segment segment) {
        return FormatRange(this.path, segment.Offset, segment.Length);
    }
    /// <summary>
    /// Lengths are summed with no check for overlap or gaps, so for length 100 committed segments
    /// (0,60) and (60,40) give true, but so would (0,50) and (10,50). With no segments it is true
    /// only when length is 0.
    /// </summary>
    public bool IsComplete {
        get {
            long num = 0L;
            bool flag = true;
            lock (this.syncRoot) {
                foreach (Segment current in this.segments) {
                    flag &= current.Committed;
                    num += current.Length;
                }
            }
            return flag && (this.length == num);
        }
    }
    public void AddEntry(ArchiveExtractJob job) {
        // Only an exact offset and length match counts as a duplicate; a matching range returns
        // early and its job is not added to entries.
        Segment segment = this.FindSegment(job.State.RangeStart, job.State.RangeLength);
        if (segment != null) {
            return;
        }
        lock (this.syncRoot) {
            this.segments.Add(new Segment(job.State.RangeStart, job.State.RangeLength));
            this.entries.Add(job);
        }
        // Called after leaving the lock; SaveMetadata takes the lock again and rewrites the whole
        // file.
        this.SaveMetadata();
    }
    public void MarkCommitted(long offset, long count) {
        // Needs the same offset and count that AddEntry stored or that came from the metadata; any
        // other pair is logged and nothing changes.
        Segment segment = this.FindSegment(offset, count);
        if (segment == null) {
            Logger.Instance.Warning(string.Format(StringTable.a(51472), offset, count));
            return;
        }
        segment.Committed = true;
        this.SaveMetadata();
    }
    public void Clear() {
        lock (this.syncRoot) {
            foreach (Segment current in this.segments) {
                PendingFileCleaner.QueueForDeletion(this.FormatSegment(current));
            }
            this.segments.Clear();
            // Only segments and their files are dropped; entries and length keep their values.
            PendingFileCleaner.QueueForDeletion(this.MetadataPath);
        }
    }
    /// <summary>
    /// Scans the list in order under the lock and returns the first segment whose offset and length
    /// both equal the arguments, or null.
    /// </summary>
    private Segment FindSegment(long offset, long count) {
        lock (this.syncRoot) {
            using (List<Segment>.Enumerator enumerator = this.segments.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    Segment current = enumerator.Current;
                    if (current.Offset == offset) {
                        if (current.Length == count) {
                            return current;
                        }
                    }
                }
            }
        }
        return null;
    }
    private void LoadMetadata() {
        lock (this.syncRoot) {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(this.MetadataPath);
            // Each child of the root becomes one Segment, appended after any segments already in
            // the list.
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes) {
                this.segments.Add(Segment.FromXml(node));
            }
        }
    }
    private void SaveMetadata() {
        lock (this.syncRoot) {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(StringTable.a(19798));
            foreach (Segment current in this.segments) {
                stringBuilder.Append(current.Describe());
            }
            stringBuilder.Append(StringTable.a(19802));
            string text = FileSystemHelper.GetParentDirectory(this.MetadataPath);
            if (!FileSystemHelper.DirectoryExists(text)) {
                FileSystemHelper.CreateDirectoryTree(text);
            }
            using (System.IO.FileStream fileStream = FileSystemHelper.OpenWrite(this.MetadataPath)) {
                UTF8Encoding uTF8Encoding = new UTF8Encoding();
                string value = stringBuilder.ToString();
                // Setting the length to the exact byte count means a shorter text leaves no
                // trailing bytes from a longer earlier file.
                fileStream.SetLength((long)uTF8Encoding.GetByteCount(value));
                fileStream.Write(uTF8Encoding.GetBytes(value), 0, uTF8Encoding.GetByteCount(value));
            }
        }
    }
    public class Segment {
        public bool Committed;
        /// <summary>
        /// These -1 defaults are overwritten in both constructors; FromXml sets all three fields
        /// through the private one.
        /// </summary>
        public long Offset = -1L;
        public long Length = -1L;
        public Segment(long offset, long length) {
            this.Offset = offset;
            this.Length = length;
        }
        private Segment() {
        }
        /// <summary>
        /// Builds the text for one segment. FromXml looks up the same three child names used here,
        /// so both must change together.
        /// </summary>
        public string Describe() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(StringTable.a(22544), StringTable.a(22636));
            stringBuilder.AppendFormat(StringTable.a(22554), StringTable.a(22642), this.Offset);
            stringBuilder.AppendFormat(StringTable.a(22554), StringTable.a(22640), this.Length);
            stringBuilder.AppendFormat(StringTable.a(22554), StringTable.a(19827), this.Committed);
            stringBuilder.AppendFormat(StringTable.a(22629), StringTable.a(22636));
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Throws if a child is missing or its text does not parse; during construction that
        /// exception is caught and logged.
        /// </summary>
        public static Segment FromXml(XmlNode node) {
            return new Segment {
                Offset = long.Parse(node[StringTable.a(22642)].InnerText),
                Length = long.Parse(node[StringTable.a(22640)].InnerText),
                Committed = bool.Parse(node[StringTable.a(19827)].InnerText)
            };
        }
        public override string ToString() {
            return string.Format(StringTable.a(51534), this.Offset, this.Length, this.Committed);
        }
    }
}
