/*
 * Reads the XML file at base.a and turns each record element into a task object, choosing the task
 * type from the record's kind value. Values from each record's child elements are collected first
 * and used only when that record closes. Each finished task gets its provider and State 4, and is
 * then handed to Created subscribers. Upload, resource-request and timed records share a
 * per-context CacheEntry from a locked dictionary whose counter is raised once per task attached.
 * Some upload records are passed straight to FileTransfer instead and raise no event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

sealed class XmlCatalogLoader : LoaderBase
{
    /// <summary>
    /// Raised once per record that yields a task, after State and be_ are set; records handed
    /// directly to FileTransfer, failed uploads and unknown kinds never reach it.
    /// </summary>
    public event AppInfo.ItemEventHandler Created;

    /// <summary>
    /// Keyed by context.a + context.b joined with no separator, so "ab"+"c" and "a"+"bc" both map
    /// to "abc"; the shown code never removes entries.
    /// </summary>
    Dictionary<string, CacheEntry> cache = new Dictionary<string, CacheEntry>();

    /// <summary>
    /// Returns the entry for the context's key, building it on first use from
    /// VaultFileStore.LoadInventory with a starting value of 0. The load runs inside the dictionary
    /// lock, so it happens once per key, and other callers wait while it runs.
    /// </summary>
    private CacheEntry GetCacheEntry(string providerName, TaskContext context)
    {
        CacheEntry entry = null;
        string key = context.a + context.b;
        lock (cache)
        {
            if (cache.ContainsKey(key))
            {
                entry = cache[key];
            }
            else
            {
                FolderInfo folder = VaultFileStore.LoadInventory(providerName, context);
                entry = new CacheEntry(0, folder);
                cache.Add(key, entry);
            }
            return entry;
        }
    }
    protected override void AssignStatus()
    {
        Status = StringTable2.a(0x379c);
    }
    public XmlCatalogLoader()
    {
        // Status gets its initial text before any call to Do.
        AssignStatus();
    }
    /// <summary>
    /// Returns false when base.Do fails or the XML is malformed, and true when uc is set, the file
    /// is absent, or every record has been read.
    /// </summary>
    public override bool Do()
    {
        string path = null;
        string vaultName = null;
        string vaultKey = null;
        FileRecord fileRecord;
        string archiveId;
        string description;
        string entryName;
        ItemRecord itemRecord;
        long itemValue;
        double delaySeconds;
        string providerName;
        string targetPath;
        string secondaryPath;
        bool relocate;
        string vaultTag;
        if (!base.Do())
        {
            return false;
        }
        // uc is checked here and again before each node, so reading can stop between nodes;
        // stopping still counts as success.
        if (uc)
        {
            return true;
        }
        x();
        // A missing file is not an error: Do reports success with no tasks.
        if (!File.Exists(base.a))
        {
            return true;
        }
        // Counts tasks raised, for the Status text only.
        int count = 0;
        try
        {
            XmlReader reader = XmlReader.Create(base.a);
            while (reader.Read())
            {
                if (uc)
                {
                    reader.Close();
                    return true;
                }
                if (XmlNodeType.Element == reader.NodeType && StringTable2.a(0x4f53) == reader.Name)
                {
                    string kind = null;
                    // Every field is reset per record so a value from one record cannot carry into
                    // the next when an element is missing.
                    path = vaultName = vaultKey = null;
                    fileRecord = null;
                    archiveId = description = entryName = providerName = targetPath = secondaryPath = vaultTag = null;
                    itemRecord = null;
                    itemValue = 0;
                    delaySeconds = 0d;
                    relocate = false;
                    // Reads child nodes until the matching end element. Each recognised element
                    // takes the Value of the node after it. A Parse failure here raises
                    // FormatException, which the XmlException handler below does not catch, so it
                    // leaves Do.
                    while (reader.Read())
                    {
                        if (XmlNodeType.Element == reader.NodeType)
                        {
                            if (StringTable2.a(0x4f51) == reader.Name)
                            {
                                reader.Read();
                                kind = reader.Value;
                            }
                            else if (StringTable2.a(0x3785) == reader.Name)
                            {
                                reader.Read();
                                path = reader.Value;
                            }
                            else if (StringTable2.a(0x3787) == reader.Name)
                            {
                                reader.Read();
                                vaultKey = reader.Value;
                            }
                            else if (StringTable2.a(0x37b9) == reader.Name)
                            {
                                reader.Read();
                                vaultName = reader.Value;
                            }
                            else if (StringTable2.a(0x37bb) == reader.Name)
                            {
                                reader.Read();
                                fileRecord = FileRecord.b(reader.Value);
                            }
                            else if (StringTable2.a(0x37bd) == reader.Name)
                            {
                                reader.Read();
                                itemRecord = ItemRecord.f(reader.Value);
                            }
                            else if (StringTable2.a(0x5759) == reader.Name)
                            {
                                reader.Read();
                                itemValue = long.Parse(reader.Value);
                            }
                            else if (StringTable2.a(0x4f5b) == reader.Name)
                            {
                                reader.Read();
                                archiveId = reader.Value;
                            }
                            else if (StringTable2.a(0x552e) == reader.Name)
                            {
                                reader.Read();
                                description = reader.Value;
                            }
                            else if (StringTable2.a(0x37bf) == reader.Name)
                            {
                                reader.Read();
                                entryName = reader.Value;
                            }
                            else if (StringTable2.a(0x37b1) == reader.Name)
                            {
                                reader.Read();
                                delaySeconds = double.Parse(reader.Value);
                            }
                            else if (StringTable2.a(0x37b3) == reader.Name)
                            {
                                reader.Read();
                                long.Parse(reader.Value);
                            }
                            else if (StringTable2.a(0x1980) == reader.Name)
                            {
                                reader.Read();
                                providerName = reader.Value;
                            }
                            else if (StringTable2.a(0x575b) == reader.Name)
                            {
                                reader.Read();
                                targetPath = reader.Value;
                            }
                            else if (StringTable2.a(0x37b5) == reader.Name)
                            {
                                reader.Read();
                                secondaryPath = reader.Value;
                            }
                            else if (StringTable2.a(0x2080) == reader.Name)
                            {
                                reader.Read();
                                relocate = bool.Parse(reader.Value);
                            }
                            else if (StringTable2.a(0x377f) == reader.Name)
                            {
                                reader.Read();
                                vaultTag = reader.Value;
                            }
                        }
                        if (XmlNodeType.EndElement == reader.NodeType)
                        {
                            if (StringTable2.a(0x4f53) == reader.Name)
                            {
                                break;
                            }
                        }
                    }
                    // An empty or missing provider name falls back to NameFormatter.o_.Label
                    // before the provider is looked up.
                    if (string.IsNullOrEmpty(providerName))
                    {
                        providerName = NameFormatter.o_.Label;
                    }
                    StorageProvider provider = NameFormatter.a(providerName);
                    // Builds an Entry only when a vault tag is present; otherwise a plain
                    // TaskContext.
                    TaskContext context = (string.IsNullOrEmpty(vaultTag)) ? new TaskContext(vaultName, vaultKey) : new Entry(vaultName, vaultKey, vaultTag);
                    AppInfo task = null;
                    if (StringTable2.a(0x4f55) == kind)
                    {
                        try
                        {
                            // Relocation needs all of these: the relocate flag, both extra paths,
                            // a target different from path, and an existing file at path. Example:
                            // path "a" exists, target "b", secondary "c", flag true gives true;
                            // target "a" gives false.
                            bool relocating = relocate;
                            relocating &= !string.IsNullOrEmpty(targetPath);
                            relocating &= !string.IsNullOrEmpty(secondaryPath);
                            relocating &= (targetPath != path);
                            relocating &= FileHelper.FileExists(path);
                            if (!relocating)
                            {
                                // Without relocation, a differing target first has ah.a called on
                                // the old path. path then becomes the target, so size and upload
                                // use the target.
                                if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(targetPath))
                                {
                                    if (path != targetPath)
                                    {
                                        ah.a(path);
                                    }
                                    path = targetPath;
                                }
                                fileRecord.anb.d();
                            }
                            // Fetched before the size check because both branches below need it.
                            CacheEntry cacheEntry = GetCacheEntry(providerName, context);
                            long fileSize = FileHelper.GetFileSize(path);
                            // Oversized only when AppSettings.gd_.aya.gc_ is true and the size is
                            // strictly greater than AppSettings.gd_.ayb.gb_.
                            bool oversized = AppSettings.gd_.aya.gc_ && fileSize > AppSettings.gd_.ayb.gb_;
                            // A task is built only for a file that is not oversized and has no
                            // archive id; any other file goes directly to FileTransfer.
                            if (!oversized && string.IsNullOrEmpty(archiveId))
                            {
                                FileUploadTask upload = new FileUploadTask(context, fileRecord, description, path);
                                upload.a += new AppInfo.ItemEventHandler(FileTransfer.af);
                                // The relocation values are copied onto the upload only when every
                                // relocation condition held.
                                if (relocating)
                                {
                                    upload.p = targetPath;
                                    upload.o = secondaryPath;
                                    upload.n = relocate;
                                }
                                task = upload;
                                task.tn = EventHub.a.dn_;
                                // The entry's counter is raised under its own lock before the task
                                // holds the entry; resource and timed records do the same.
                                lock (cacheEntry.c)
                                {
                                    cacheEntry.a++;
                                }
                                task.ba_ = cacheEntry;
                            }
                            else
                            {
                                if (relocating)
                                {
                                    FileTransfer.ad(context, fileRecord, path, secondaryPath, provider, cacheEntry, archiveId, description, false);
                                }
                                else
                                {
                                    FileTransfer.aa(context, fileRecord.dh_, description, path, archiveId, provider, cacheEntry, false);
                                }
                                // Skips provider assignment, the event and the counter, so these
                                // records do not change Status.
                                continue;
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure in the upload branch is logged with the path and
                            // message, and only this record is dropped.
                            Diagnostics2.ErrorLogger.j(
                                string.Format(StringTable2.a(0x37b7), path, e.Message)
                                );
                            continue;
                        }
                    }
                    else if (StringTable2.a(0x4f59) == kind)
                    {
                        // itemRecord.dc_ chooses the task type; item tasks take itemValue and use
                        // no cache entry.
                        if (itemRecord.dc_)
                        {
                            task = new ProtectedItemTask(context, itemRecord);
                        }
                        else
                        {
                            task = new StandardItemTask(context, itemRecord);
                        }
                        task.bi_ = itemValue;
                        task.a += new AppInfo.ItemEventHandler(VaultNotifier.HandleItemEvent);
                        task.tn = EventHub.a.dp_;
                    }
                    else if (StringTable2.a(0x4f5d) == kind)
                    {
                        task = new ResourceRequestTask(context, new FileEntry(entryName, fileRecord));
                        task.a += new AppInfo.ItemEventHandler(FileTransfer.l);
                        task.tn = EventHub.a.dq_;
                        CacheEntry cacheEntry = GetCacheEntry(providerName, context);
                        lock (cacheEntry.c)
                        {
                            cacheEntry.a++;
                        }
                        task.ba_ = cacheEntry;
                    }
                    else if (StringTable2.a(0x4f5f) == kind)
                    {
                        DateTime now = DateTime.Now;
                        // The due time is counted from when the record is read, on the local
                        // clock: a delay of 90 gives a time 90 seconds later, and a missing delay
                        // element gives the current time.
                        DateTime due = now.AddSeconds(delaySeconds);
                        task = new TimedJob(context, itemRecord, due);
                        task.a += new AppInfo.ItemEventHandler(FileTransfer.v);
                        task.tn = EventHub.a.dq_;
                        CacheEntry cacheEntry = GetCacheEntry(providerName, context);
                        lock (cacheEntry.c)
                        {
                            cacheEntry.a++;
                        }
                        task.ba_ = cacheEntry;
                    }
                    else
                    {
                        // The unrecognised kind is appended to the logged message, and the record
                        // is skipped without a task.
                        Diagnostics2.ErrorLogger.j(StringTable2.a(0x37f8) + kind);
                        continue;
                    }
                    // A missing provider is logged but the task is still raised, with be_ left as
                    // it is.
                    if (provider != null)
                    {
                        task.be_ = provider;
                    }
                    else
                    {
                        Diagnostics2.ErrorLogger.j(StringTable2.a(0x3412));
                    }
                    task.State = 4;
                    if (Created != null)
                    {
                        Created(task);
                    }
                    // Post-increment: the first task formats the message with 0, the second with
                    // 1, so Status shows the count before this task.
                    Status = string.Format(StringTable2.a(0x3424), count++);
                }
            }
            reader.Close();
        }
        catch (XmlException)
        {
            // Malformed XML sets both message fields and returns false; tasks raised before the
            // error stay raised.
            bg_ = StringTable2.a(0x347f);
            bh_ = StringTable2.a(0x3460);
            return false;
        }
        return true;
    }
}
/// <summary>
/// Plain holder of a count and a target; it has no behaviour of its own.
/// </summary>
public class ItemSlot
{
    public int Count;
    public Codes2 Target;
    public ItemSlot()
    {
    }
}
