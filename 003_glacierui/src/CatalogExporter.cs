/*
 * Writes a text file listing the requests that neither succeeded nor were skipped, one formatted
 * entry each, between a header and a trailer taken from the string resources, and then moves that
 * file to its final path. Do streams the output to LogPath, filters requests by their Entries
 * state, asks isDuplicate whether a CancelHandle's Context.Key was already written, and hands each
 * remaining request to formatEntry. The only state shared across these steps is m_files, which Do
 * resets at the start of every run. Text values go through SecurityElement.Escape, which replaces
 * XML special characters with entity references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;

internal sealed class CatalogExporter : MarkupTextItem
{
    private ApiRequest[] m_output;
    /// <summary>
    /// Each string is encoded on its own with GetBytes, which emits no byte order mark.
    /// </summary>
    UTF8Encoding enc = new UTF8Encoding();

    /// <summary>
    /// The keys of the shared items that have already been written
    /// </summary>
    private List<string> m_files = new List<string>();

    public CatalogExporter(ApiRequest[] info)
    {
        m_output = info;
    }

    protected override void AssignStatus()
    {
        Status = StringResources.GetString(53717);
    }

    /// <summary>
    /// Returns false only when base.Do fails. A stop request returns true, either before the file
    /// is opened or partway through the loop; in the second case the file at LogPath has no trailer
    /// and is not moved.
    /// </summary>
    public override bool Do()
    {
        if (!base.Do())
            return false;

        if (StopRequested)
            return true;

        // Cleared so that keys from an earlier run do not suppress entries in this one.
        m_files.Clear();
        // FileMode.Create truncates any existing file, and FileShare.Read lets other readers open
        // it while it is being written.
        using (Stream fs = File.Open(LogPath, FileMode.Create, FileAccess.Write, FileShare.Read))
        {
            string header = StringResources.GetString(31634);
            fs.Write(enc.GetBytes(header), 0, enc.GetByteCount(header));

            foreach (ApiRequest n in m_output)
            {
                if (n.Entries == ItemKind.Succeeded || n.Entries == ItemKind.Skipped)
                    continue;

                if (StopRequested)
                    return true;

                if (!isDuplicate(n))
                {
                    string line = formatEntry(n);
                    // formatEntry returns null for request kinds it does not handle, so those
                    // requests produce no output.
                    if (line != null)
                        fs.Write(enc.GetBytes(line), 0, enc.GetByteCount(line));
                }
            }

            string trailer = StringResources.GetString(31646);
            fs.Write(enc.GetBytes(trailer), 0, enc.GetByteCount(trailer));
            fs.Close();
        }

        // Runs only after the using block has disposed the stream, so the moved file is complete.
        FileSystemUtil.MoveFile(LogPath, Entries);
        return true;
    }

    /// <summary>
    /// A request that is not a CancelHandle is never a duplicate. For two CancelHandles with the
    /// key "a", the first records "a" and returns false, and the second returns true.
    /// </summary>
    private bool isDuplicate(ApiRequest n)
    {
        if (!(n is CancelHandle))
            return false;

        if (m_files.Contains(n.Context.Key))
            return true;

        m_files.Add(n.Context.Key);
        return false;
    }

    /// <summary>
    /// Builds an entry from an opening string, a block chosen by the first type test that matches,
    /// and then the fields common to all kinds.
    /// </summary>
    private string formatEntry(ApiRequest n)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(StringResources.GetString(53710));

        // GroupItem and LeafItem are both cast to ZipCache. Each optional part is appended only
        // when it is set: a non-empty Title or Name, and a positive EntryCount.
        if (n is GroupItem || n is LeafItem)
        {
            sb.Append(StringResources.GetString(53706));
            ZipCache cache = (ZipCache)n;
            if (!string.IsNullOrEmpty(cache.Entries2.Title))
            {
                sb.Append(StringResources.GetString(53553));
                sb.Append(SecurityElement.Escape(cache.Entries2.Title));
                sb.Append(StringResources.GetString(53565));
            }
            if (!string.IsNullOrEmpty(cache.Name))
            {
                sb.Append(StringResources.GetString(53560));
                sb.Append(SecurityElement.Escape(cache.Name));
                sb.Append(StringResources.GetString(53540));
            }
            if (cache.EntryCount > 0L)
            {
                sb.Append(StringResources.GetString(53551));
                sb.Append(cache.EntryCount.ToString());
                sb.Append(StringResources.GetString(53547));
            }
            // The source path, password and Dirty flag are written only when compression or
            // encryption is on.
            if (cache.Compress || cache.Encrypt)
            {
                sb.Append(StringResources.GetString(53526));
                sb.Append(SecurityElement.Escape(cache.SourcePath));
                sb.Append(StringResources.GetString(53508));
                sb.Append(StringResources.GetString(53528));
                sb.Append(SecurityElement.Escape(cache.Password));
                sb.Append(StringResources.GetString(53533));
                sb.Append(StringResources.GetString(53519));
                sb.Append(cache.Dirty.ToString());
                sb.Append(StringResources.GetString(53522));
            }
        }
        else if (n is TempFileCopyStep)
        {
            TempFileCopyStep step = (TempFileCopyStep)n;
            sb.Append(StringResources.GetString(53515));
            sb.Append(StringResources.GetString(53604));
            // The cast to HeaderedTask gives access to Record. StartTicks is appended through
            // Append's overload for its type, without escaping.
            sb.Append(SecurityElement.Escape(((HeaderedTask)step).Record.GetPath()));
            sb.Append(StringResources.GetString(53625));
            sb.Append(StringResources.GetString(53618));
            sb.Append(step.StartTicks);
            sb.Append(StringResources.GetString(53630));
        }
        else if (n is DownloadTask)
        {
            DownloadTask download = (DownloadTask)n;
            sb.Append(StringResources.GetString(53600));
            sb.Append(StringResources.GetString(53604));
            sb.Append(SecurityElement.Escape(((HeaderedTask)download).Record.GetPath()));
            sb.Append(StringResources.GetString(53625));
            sb.Append(StringResources.GetString(53618));
            sb.Append(download.StartTicks);
            sb.Append(StringResources.GetString(53630));
        }
        else if (n is AttributeItem)
        {
            sb.Append(StringResources.GetString(53591));
            sb.Append(StringResources.GetString(53598));
            sb.Append(SecurityElement.Escape(((AttributeItem)n).Value));
            sb.Append(StringResources.GetString(53594));
        }
        else if (n is ResumeTask)
        {
            sb.Append(StringResources.GetString(53573));
            sb.Append(StringResources.GetString(53604));
            sb.Append(SecurityElement.Escape(((ResumeTask)n).Record2.GetPath()));
            sb.Append(StringResources.GetString(53625));
        }
        else
        {
            return null;
        }

        sb.Append(StringResources.GetString(53580));
        sb.Append(SecurityElement.Escape(n.Config.Name));
        sb.Append(StringResources.GetString(53576));
        sb.Append(StringResources.GetString(53939));
        sb.Append(SecurityElement.Escape(n.Config.Location));
        sb.Append(StringResources.GetString(53951));
        if (n.Config is ManifestEntry)
            sb.AppendFormat(StringResources.GetString(30792), StringResources.GetString(53946), ((ManifestEntry)n.Config).Digest);

        sb.Append(StringResources.GetString(53944));
        sb.Append(SecurityElement.Escape(n.Context.Describe()));
        sb.Append(StringResources.GetString(13160));

        // CredentialsId is written only when Credentials is non-null, and it is not escaped.
        if (n.Credentials != null)
        {
            sb.Append(StringResources.GetString(53924));
            sb.Append(n.CredentialsId);
            sb.Append(StringResources.GetString(53920));
        }

        if (!string.IsNullOrEmpty(n.Body))
        {
            sb.Append(StringResources.GetString(53931));
            sb.Append(SecurityElement.Escape(n.Body));
            sb.Append(StringResources.GetString(53911));
        }

        // The same closing string ends every entry that formatEntry returns.
        sb.Append(StringResources.GetString(53906));
        return sb.ToString();
    }
}
