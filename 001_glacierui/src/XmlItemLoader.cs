/*
 * Rebuilds DownloadJob objects from the XML file at the base class's ConfigFilePath, one per
 * matching record element, and passes each to subscribers of this class's ConfigFilePath event. Do
 * copies a record's child values into locals until the record's end tag. It then resolves the
 * account and key and picks a job class by the job-type text, attaching a completion callback and
 * a StateHub value. For several types it also attaches a StampedEntry, cached per key in entries
 * and raised under its own lock. Some records in the first type branch are passed straight to
 * FileOperations and are never announced. Malformed XML ends the run with false.
 */
using System;

internal sealed class XmlItemLoader : MarkupBase {
  /// <summary>
  /// Backing delegate for the event; Do invokes it once per announced job.
  /// </summary>
  private DownloadJob.CompletionCallback loadedHandlers;
  public event DownloadJob.CompletionCallback ConfigFilePath {
    add {
      DownloadJob.CompletionCallback current = loadedHandlers;
      DownloadJob.CompletionCallback previous;
      // Lock-free add: combine with a snapshot and publish only if no other thread changed the
      // field meanwhile, else retry with the newer value, so concurrent subscriptions are not
      // lost.
      do {
        previous = current;
        DownloadJob.CompletionCallback combined =
            (DownloadJob.CompletionCallback)System.Delegate.Combine(previous, value);
        current = System.Threading.Interlocked.CompareExchange(ref loadedHandlers, combined, previous);
      } while (!ReferenceEquals(current, previous));
    }
    remove {
      DownloadJob.CompletionCallback current = loadedHandlers;
      DownloadJob.CompletionCallback previous;
      // Same retry loop with Delegate.Remove; removing a handler that is not subscribed leaves the
      // list as it was.
      do {
        previous = current;
        DownloadJob.CompletionCallback reduced =
            (DownloadJob.CompletionCallback)System.Delegate.Remove(previous, value);
        current = System.Threading.Interlocked.CompareExchange(ref loadedHandlers, reduced, previous);
      } while (!ReferenceEquals(current, previous));
    }
  }

  private System.Collections.Generic.Dictionary<string, StampedEntry> entries = new
      System.Collections.Generic.Dictionary<string, StampedEntry>();

  private StampedEntry GetOrLoadEntry(string accountName, TextPair pair) {
    // Key is the plain concatenation, e.g. "a" and "b" give "ab".
    string entryKey = String.Concat(pair.FirstValue, pair.SecondValue);
    StampedEntry found;
    // Check, load and add all run under the dictionary lock, so each key is loaded once even with
    // concurrent callers, but FileCache.Load blocks other lookups while it runs.
    lock (entries) {
      if (!entries.ContainsKey(entryKey)) {
        Catalog catalog = FileCache.Load(accountName, pair);
        StampedEntry entry = new StampedEntry(0L, catalog);
        entries.Add(entryKey, entry);
        return entry;
      }
      found = entries[entryKey];
    }
    return found;
  }

  protected override void AssignStatus() {
    Status = StringTable.a(54208);
  }

  public XmlItemLoader() {
    // Status is set at construction, before Do runs.
    AssignStatus();
  }

  public override bool Do() {
    // A failing base step ends with false; the cv checks end the run early with true, before and
    // during reading.
    if (!base.Do()) {
      return false;
    }
    if (cv) {
      return true;
    }
    x();
    // A missing file is not an error: the run succeeds with no jobs.
    if (!System.IO.File.Exists(base.ConfigFilePath)) {
      return true;
    }
    int count = 0;
    try {
      System.Xml.XmlReader xmlreader = System.Xml.XmlReader.Create(base.ConfigFilePath);
      while (xmlreader.Read()) {
        if (cv) {
          xmlreader.Close();
          return true;
        }
        if (System.Xml.XmlNodeType.Element == xmlreader.NodeType) {
          if (StringTable.a(22642) == xmlreader.Name) {
            // These locals are declared inside the record loop, so values never carry over from
            // the previous record.
            string jobType = null;
            string localPath = null;
            string secondKey = null;
            string firstKey = null;
            StoredValue storedValue = null;
            string remoteId = null;
            string description = null;
            string catalogTag = null;
            DataRecord record = null;
            long jobOffset = 0L;
            string accountName = null;
            string sourceFileName = null;
            string password = null;
            bool isDirty = false;
            string details = null;
            while (xmlreader.Read()) {
              if (System.Xml.XmlNodeType.Element == xmlreader.NodeType) {
                if (StringTable.a(22640) == xmlreader.Name) {
                  // Read steps from the child's start tag onto its text node, whose Value is the
                  // field content.
                  xmlreader.Read();
                  jobType = xmlreader.Value;
                } else if (StringTable.a(54233) == xmlreader.Name) {
                  xmlreader.Read();
                  localPath = xmlreader.Value;
                } else if (StringTable.a(8664) == xmlreader.Name) {
                  xmlreader.Read();
                  secondKey = xmlreader.Value;
                } else if (StringTable.a(54239) == xmlreader.Name) {
                  xmlreader.Read();
                  firstKey = xmlreader.Value;
                } else if (StringTable.a(54237) == xmlreader.Name) {
                  xmlreader.Read();
                  storedValue = StoredValue.Parse(xmlreader.Value);
                } else if (StringTable.a(54051) == xmlreader.Name) {
                  xmlreader.Read();
                  record = DataRecord.FromXml(xmlreader.Value);
                } else if (StringTable.a(30042) == xmlreader.Name) {
                  xmlreader.Read();
                  // The Parse calls throw on malformed text, and only XmlException is caught at
                  // the end, so such failures leave Do.
                  jobOffset = long.Parse(xmlreader.Value);
                } else if (StringTable.a(8660) == xmlreader.Name) {
                  xmlreader.Read();
                  remoteId = xmlreader.Value;
                } else if (StringTable.a(29515) == xmlreader.Name) {
                  xmlreader.Read();
                  description = xmlreader.Value;
                } else if (StringTable.a(8666) == xmlreader.Name) {
                  xmlreader.Read();
                  catalogTag = xmlreader.Value;
                } else if (StringTable.a(54049) == xmlreader.Name) {
                  xmlreader.Read();
                  long.Parse(xmlreader.Value);
                } else if (StringTable.a(13875) == xmlreader.Name) {
                  xmlreader.Read();
                  accountName = xmlreader.Value;
                } else if (StringTable.a(30036) == xmlreader.Name) {
                  xmlreader.Read();
                  sourceFileName = xmlreader.Value;
                } else if (StringTable.a(54055) == xmlreader.Name) {
                  xmlreader.Read();
                  password = xmlreader.Value;
                } else if (StringTable.a(12140) == xmlreader.Name) {
                  xmlreader.Read();
                  isDirty = bool.Parse(xmlreader.Value);
                } else if (StringTable.a(54247) == xmlreader.Name) {
                  xmlreader.Read();
                  details = xmlreader.Value;
                }
              }
              // The inner loop stops at the record's own end tag, and the outer loop goes on to
              // the next record.
              if (System.Xml.XmlNodeType.EndElement == xmlreader.NodeType &&
                  StringTable.a(22642) == xmlreader.Name) {
                break;
              }
            }
            // An empty account name falls back to the selected proxy's label; account may still be
            // null, and that case is only logged further down.
            if (String.IsNullOrEmpty(accountName)) {
              accountName = ProxyStore.Selected.label;
            }
            GlacierAccount account = ProxyStore.FindProfile(accountName);
            // A record with details gets an XmlEntry key carrying them; otherwise the key is a
            // plain TextPair.
            TextPair key = String.IsNullOrEmpty(details) ? (TextPair)new TextPair(firstKey, secondKey) : (TextPair)new XmlEntry(firstKey, secondKey, details);
            DownloadJob job = null;
            if (StringTable.a(19827) == jobType) {
              try {
                // resumeZip is true only when all five hold, e.g. dirty, password set, source S,
                // local L different from S and existing; clearing any one makes it false.
                bool resumeZip = isDirty;
                resumeZip &= !String.IsNullOrEmpty(password);
                resumeZip &= sourceFileName != localPath;
                resumeZip &= !String.IsNullOrEmpty(sourceFileName);
                resumeZip &= FileSystemHelper.FileExists(localPath);
                if (!resumeZip) {
                  // Without resume, a local file distinct from the source is queued for deletion
                  // and the source name becomes the path used below; an empty source name keeps
                  // the local path.
                  if (!String.IsNullOrEmpty(localPath)) {
                    if (!String.IsNullOrEmpty(sourceFileName)) {
                      if (localPath != sourceFileName) {
                        PendingFileCleaner.QueueForDeletion(localPath);
                      }
                      localPath = sourceFileName;
                    }
                  }
                  storedValue.Tag.d();
                }
                StampedEntry entry = GetOrLoadEntry(accountName, key);
                long fileSize = FileSystemHelper.GetFileSize(localPath);
                // A job is built here only when remoteId is empty and the AppConfig.DefaultEntry
                // size condition on fileSize does not hold; otherwise FileOperations takes the
                // record.
                if (!(AppConfig.DefaultEntry.djo.fl_ && fileSize > AppConfig.DefaultEntry.djp.fk_) && String.IsNullOrEmpty(remoteId)) {
                  job = new LocalFileTask(key, storedValue, description, localPath);
                  job.a += new DownloadJob.CompletionCallback(FileOperations.ad);
                  if (resumeZip) {
                    ((ZipSaveJob)job).SourceFileName = sourceFileName;
                    ((ZipSaveJob)job).Password = password;
                    ((ZipSaveJob)job).IsDirty = isDirty;
                  }
                  job.ci = StateHub.Instance.Primary;
                  object syncRoot = entry.SyncRoot;
                  lock (syncRoot) {
                    // Stamp is raised under the entry's own SyncRoot, not the dictionary lock,
                    // because jobs with the same key share one entry; three such jobs raise it by
                    // three.
                    entry.Stamp += 1;
                  }
                  job.fs_ = entry;
                } else {
                  if (resumeZip) {
                    FileOperations.ab(key, storedValue, localPath, password, account, entry, remoteId, description, false);
                  } else {
                    FileOperations.x(key, storedValue.Text, description, localPath, remoteId, account, entry, false);
                  }
                  // continue skips the common tail, so these records are not announced and do not
                  // advance count.
                  continue;
                }
              } catch (System.Exception ex) {
                // Any failure in this branch is logged with the local path and message, and only
                // this record is skipped.
                Logger.Instance.Warning(System.String.Format(StringTable.a(54053), localPath, ex.Message));
                continue;
              }
            } else if (StringTable.a(19825) == jobType) {
              // Records with a range become ArchiveExtractJob, others ReferenceItem; both get the
              // parsed offset and MessageRouter.Deliver.
              job = record.HasRange ? (DownloadJob)new ArchiveExtractJob(key, record) : (DownloadJob)new ReferenceItem(key, record);
              job.ga_ = jobOffset;
              job.a += new DownloadJob.CompletionCallback(MessageRouter.Deliver);
              job.ci = StateHub.Instance.Tertiary;
            } else if (StringTable.a(54042) == jobType) {
              job = new ManifestDownload(key, record);
              job.ga_ = jobOffset;
              job.a += new DownloadJob.CompletionCallback(MessageRouter.Deliver);
              job.ci = StateHub.Instance.Tertiary;
            } else if (StringTable.a(19831) == jobType) {
              job = new AccountInfoFetch(key, new CatalogEntry(catalogTag, storedValue));
              // Uses the same cache and key scheme as the first branch, so it may share an entry
              // with those jobs.
              StampedEntry infoEntry = GetOrLoadEntry(accountName, key);
              job.a += new DownloadJob.CompletionCallback(FileOperations.l);
              job.ci = StateHub.Instance.Quaternary;
              object syncRoot = infoEntry.SyncRoot;
              lock (syncRoot) {
                infoEntry.Stamp += 1;
              }
              job.fs_ = infoEntry;
            } else if (StringTable.a(19829) == jobType) {
              job = new FileDownload(key, record);
              job.a += new DownloadJob.CompletionCallback(FileOperations.s);
              job.ci = StateHub.Instance.Quaternary;
              StampedEntry downloadEntry = GetOrLoadEntry(accountName, key);
              {
                object syncRoot = downloadEntry.SyncRoot;
                lock (syncRoot) {
                  downloadEntry.Stamp += 1;
                }
                job.fs_ = downloadEntry;
              }
            } else {
              // Unknown job types are logged with their type text and skipped.
              Logger.Instance.Warning(StringTable.a(54040) + jobType);
              continue;
            }
            // A missing profile does not drop the job; it is still announced without an account.
            if (account != null) {
              job.fw_ = account;
            } else {
              Logger.Instance.Warning(StringTable.a(54086));
            }
            // Every announced job starts at UploadStage.Verifying.
            job.Stage = UploadStage.Verifying;
            // Handlers are read into a local so that an unsubscribe on another thread between the
            // null check and the call cannot lead to a null invocation.
            DownloadJob.CompletionCallback handler = loadedHandlers;
            if (handler != null) {
              handler(job);
            }
            // count++ yields the value before incrementing, so the status after the first job
            // shows 0 and after the second shows 1.
            Status = System.String.Format(StringTable.a(53940), count++);
          }
        }
      }
      xmlreader.Close();
    } catch (System.Xml.XmlException) {
      // Malformed XML ends the load with false after setting fy_ and fz_; jobs already announced
      // remain announced.
      fy_ = StringTable.a(53987);
      fz_ = StringTable.a(54000);
      return false;
    }
    return true;
  }
}
