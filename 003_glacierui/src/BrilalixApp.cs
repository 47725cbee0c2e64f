/*
 * Tracks which byte ranges of an item's download have been recorded and stored, and saves that
 * list as XML in a meta.xml file inside a folder named after the app id. PageCacheRegistry hands
 * out one CachedPage per app id. The constructor reloads saved entries, AddPage records a new
 * range with its ChunkedFileTask, MarkStored flags a range as stored, and each of these two
 * changes rewrites the metadata file. IsComplete checks that every entry is stored and that the
 * lengths add up to the total. The entry list is read and changed under one lock object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

public class CachedPage
{
    public long TotalLength
    {
        get { return this.totalLength; }
    }
    private string MetaPath
    {
        get { return this.appId + "\\meta.xml"; }
    }
    public CachedPage.PageEntry[] Entries
    {
        get
        {
            CachedPage.PageEntry[] result;
            lock (this.syncRoot)
            {
                // Returns a copy, so callers can iterate the entries without holding the lock.
                result = this.entries.ToArray();
            }
            return result;
        }
    }
    public ChunkedFileTask[] Pages
    {
        get { return this.pages.ToArray(); }
    }
    private object syncRoot = new object();
    private string appId;
    private long totalLength;
    private List<CachedPage.PageEntry> entries = new List<CachedPage.PageEntry>();
    private List<ChunkedFileTask> pages = new List<ChunkedFileTask>();
    public CachedPage(string appId, long totalLength)
    {
        if(string.IsNullOrEmpty(appId))
        {
            throw new ArgumentNullException("appId");
        }
        this.appId = appId;
        this.totalLength = totalLength;
        // A failed load is logged and swallowed, so the page still gets built; entries parsed
        // before the failure stay in the list.
        try
        {
            if(FileSystemHelper.FileExists(this.MetaPath))
            {
                this.LoadMeta();
            }
        }
        catch(Exception bc)
        {
            Log.ErrorLog.j("ApkCacheManager:./bin/GlacierUI3.0.1/BrilalixApp.cs:[-521471328][-268435046][-140340111] :  :: " + bc.ToString());
        }
    }
    public static string GetRangeText(ItemInfo item)
    {
        return CachedPage.FormatRange(item.k.co_, item.y, item.z);
    }
    /// <summary>
    /// The end offset is inclusive, e.g. prefix "p", offset 100, length 50 gives "p_100_149.apk".
    /// </summary>
    public static string FormatRange(string prefix, long offset, long length)
    {
        return prefix + string.Format("_{0}_{1}.apk", offset, offset + length - 1L);
    }
    public string GetEntryRange(CachedPage.PageEntry entry)
    {
        return CachedPage.FormatRange(this.appId, entry.Offset, entry.Length);
    }
    public bool IsComplete
    {
        get
        {
            // With no entries the flag stays true and the sum stays 0, so an empty page counts as
            // complete only when totalLength is 0.
            bool flag = true;
            long num = 0L;
            lock (this.syncRoot)
            {
                foreach (CachedPage.PageEntry current in this.entries)
                {
                    flag &= current.Stored;
                    num += current.Length;
                }
            }
            return flag && this.totalLength == num;
        }
    }
    public void AddPage(ChunkedFileTask page)
    {
        // Duplicates are found by exact offset and length only, so a range that overlaps an
        // existing one with different bounds is added as a new entry.
        CachedPage.PageEntry entry = this.FindEntry(page.Items.y, page.Items.z);
        if(entry != null)
        {
            return;
        }
        lock (this.syncRoot)
        {
            this.entries.Add(new CachedPage.PageEntry(page.Items.y, page.Items.z));
            this.pages.Add(page);
        }
        // SaveMeta is called after the lock is released and takes the lock itself.
        this.SaveMeta();
    }
    public void MarkStored(long offset, long length)
    {
        // A range that was never added is only logged, and nothing is saved.
        CachedPage.PageEntry entry = this.FindEntry(offset, length);
        if(entry == null)
        {
            Log.ErrorLog.j(string.Format("ApkCacheManager::blockPart(): No entry for ({0}, {1})", offset, length));
            return;
        }
        entry.Stored = true;
        this.SaveMeta();
    }
    public void Clear()
    {
        lock (this.syncRoot)
        {
            foreach (CachedPage.PageEntry current in this.entries)
            {
                // Files are queued for deletion rather than deleted here, and the same names that
                // FormatRange builds are used.
                DeferredDeleter.QueueDeletion(this.GetEntryRange(current));
            }
            this.entries.Clear();
            DeferredDeleter.QueueDeletion(this.MetaPath);
        }
    }
    private CachedPage.PageEntry FindEntry(long offset, long length)
    {
        lock (this.syncRoot)
        {
            foreach (CachedPage.PageEntry current in this.entries)
            {
                if(current.Offset == offset && current.Length == length)
                {
                    return current;
                }
            }
        }
        return null;
    }
    private void LoadMeta()
    {
        lock (this.syncRoot)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, external resources referenced by the file are not fetched while
            // loading.
            document.XmlResolver = null;
            document.Load(this.MetaPath);
            // Each child of the root element becomes one entry through FromXml.
            foreach (XmlNode current in document.DocumentElement.ChildNodes)
            {
                this.entries.Add(CachedPage.PageEntry.FromXml(current));
            }
        }
    }
    private void SaveMeta()
    {
        lock (this.syncRoot)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder = stringBuilder.Append("\n");
            // The file text is the ToSpec output of every entry in list order.
            foreach (CachedPage.PageEntry current in this.entries)
            {
                stringBuilder.Append(current.ToSpec());
            }
            stringBuilder.Append("");
            // The folder is created first so that opening the file for writing has a parent
            // directory.
            string directory = FileSystemHelper.GetParentDirectory(this.MetaPath);
            if(!FileSystemHelper.DirectoryExists(directory))
            {
                FileSystemHelper.EnsureDirectory(directory);
            }
            using(Stream stream = FileSystemHelper.OpenForWrite(this.MetaPath))
            {
                UTF8Encoding uTF8Encoding = new UTF8Encoding();
                byte[] bytes = uTF8Encoding.GetBytes(stringBuilder.ToString());
                stream.Write(bytes, 0, uTF8Encoding.GetByteCount(stringBuilder.ToString()));
                // Truncating to the new byte count drops any tail left over from an older, longer
                // file.
                stream.SetLength((long)uTF8Encoding.GetByteCount(stringBuilder.ToString()));
                stream.Dispose();
            }
        }
    }
    public class PageEntry
    {
        public bool Stored;
        /// <summary>
        /// The -1 defaults are kept only when the private constructor is used without setting these
        /// fields; FromXml overwrites them.
        /// </summary>
        public long Offset = -1L;
        public long Length = -1L;
        public PageEntry(long offset, long length)
        {
            this.Offset = offset;
            this.Length = length;
        }
        private PageEntry()
        {
        }
        /// <summary>
        /// For offset 0, length 10 and not stored, this gives a committed element holding offset 0,
        /// length 10 and blocked False. The Stored flag is written under the tag "blocked".
        /// </summary>
        public string ToSpec()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("<{0}>\n", "committed");
            stringBuilder.AppendFormat("<{0}>{1}</{0}>\n", "offset", this.Offset);
            stringBuilder.AppendFormat("<{0}>{1}</{0}>\n", "length", this.Length);
            stringBuilder.AppendFormat("<{0}>{1}</{0}>\n", "blocked", this.Stored);
            stringBuilder.AppendFormat("</{0}>\n", "committed");
            return stringBuilder.ToString();
        }
        /// <summary>
        /// A missing child element or text that won't parse throws, which the CachedPage
        /// constructor catches and logs.
        /// </summary>
        public static CachedPage.PageEntry FromXml(XmlNode node)
        {
            return new CachedPage.PageEntry
            {
                Offset = long.Parse(node["offset"].InnerText),
                Length = long.Parse(node["length"].InnerText),
                Stored = bool.Parse(node["blocked"].InnerText)
            };
        }
        public override string ToString()
        {
            return string.Format("Offset({0}) Length({1}) Skipped({2})", this.Offset, this.Length, this.Stored);
        }
    }
}
public static class PageCacheRegistry
{
    /// <summary>
    /// The first call fixes totalLength; later calls with the same id return the existing page and
    /// ignore the length passed.
    /// </summary>
    public static CachedPage GetOrAdd(string appId, long totalLength)
    {
        CachedPage result;
        lock (PageCacheRegistry.caches)
        {
            if(!PageCacheRegistry.caches.ContainsKey(appId))
            {
                PageCacheRegistry.caches.Add(appId, new CachedPage(appId, totalLength));
            }
            result = PageCacheRegistry.caches[appId];
        }
        return result;
    }
    /// <summary>
    /// Removing only drops the in-memory page; no files are deleted, and an unknown id is just
    /// logged.
    /// </summary>
    public static void Remove(string appId)
    {
        lock (PageCacheRegistry.caches)
        {
            if(!PageCacheRegistry.caches.ContainsKey(appId))
            {
                Log.ErrorLog.j("ApkCacheManagerRegistrar::removeCacheManager(): No entry for: " + appId);
            }
            else
            {
                PageCacheRegistry.caches.Remove(appId);
            }
        }
    }
    /// <summary>
    /// The dictionary also serves as the lock object for both registry methods.
    /// </summary>
    private static Dictionary<string, CachedPage> caches = new Dictionary<string, CachedPage>();
}
