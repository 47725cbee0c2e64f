/*
 * Reads the file named by base.Items and turns each record element into a queued task, raising the
 * Items event once for each task it builds. Execute gathers a record's child values into locals,
 * resolves a provider and a context, then chooses one of four recognized kind values; some file
 * records go to AppController.QueueTransfer or QueueUpload instead and raise no event. GetRecord
 * shares one Record per context key across records, and the tasks that attach it increment its Key
 * under its own lock. A stop request ends reading and still returns true, while malformed XML
 * returns false.
 */
using System;
using System.Collections.Generic;

internal sealed class XmlLibraryImporter : HtmlTagBase
{
    /// <summary>
    /// Keyed by the concatenation of a context's a and b; filled lazily by GetRecord and kept
    /// across calls to Execute.
    /// </summary>
    private Dictionary<string, Record> records = new Dictionary<string, Record>();

    /// <summary>
    /// Raised with each task after its State is set to Queued; records queued through AppController
    /// never raise it.
    /// </summary>
    public event RequestTask.ItemEventHandler Items;

    public XmlLibraryImporter() : base()
    {
        AssignStatus();
    }

    /// <summary>
    /// Locking the dictionary makes the lookup and the insert a single step, so two callers with
    /// the same key get the same Record. The key joins context.a and context.b, so "x" and "y" give
    /// "xy". A new Record starts with Key 0 and gets EntryFactory.d(providerName, context);
    /// providerName only matters on that first call for a key.
    /// </summary>
    private Record GetRecord(string providerName, TaskContext context)
    {
        lock (this.records) {
            string key = context.a + context.b;

            if (!this.records.ContainsKey(key)) {
                this.records.Add(key, new Record(0L, EntryFactory.d(providerName, context)));
            }

            return this.records[key];
        }
    }

    protected override void AssignStatus()
    {
        Status = StringTable.a(40810);
    }

    /// <summary>
    /// Returns false when base.Execute fails or the XML is malformed, and true when stopped or when
    /// the file does not exist, in which case nothing is imported.
    /// </summary>
    public override bool Execute()
    {
        if (base.Execute()) {
            if (isStopping) {
                return true;
            }

            this.LogStatus();

            if (System.IO.File.Exists(base.Items)) {
                int count = 0;

                try {
                    System.Xml.XmlReader reader = System.Xml.XmlReader.Create(base.Items);

                    // Checking isStopping on every node lets a stop take effect between records
                    // and in the middle of one; tasks already raised stay raised.
                    while (reader.Read()) {
                        if (isStopping) {
                            reader.Close();
                            return true;
                        }
                        else if (System.Xml.XmlNodeType.Element == reader.NodeType && StringTable.a(16159) == reader.Name) {
                            // These locals are reset for every record, so a child missing from a
                            // record leaves null, 0, 0.0 or false rather than the previous
                            // record's value.
                            string kind = null;
                            string filePath = null;
                            string entryKey = null;
                            string scope = null;
                            SerializedDocument document = null;
                            ItemInfo itemInfo = null;
                            long transferred = 0L;
                            string uploadTarget = null;
                            string label = null;
                            string catalogName = null;
                            double delaySeconds = 0.0d;
                            string providerName = null;
                            string displayName = null;
                            string errorMessage = null;
                            bool isDirty = false;
                            string resultId = null;

                            // Reads the record's children until the end element with the record's
                            // name. For each recognized child, the extra Read moves onto its text
                            // node so reader.Value holds its content. Unrecognized children are
                            // passed over.
                            while (reader.Read()) {
                                if (System.Xml.XmlNodeType.Element == reader.NodeType) {
                                    if (StringTable.a(16155) == reader.Name) {
                                        reader.Read();
                                        kind = reader.Value;
                                    }
                                    else if (StringTable.a(40721) == reader.Name) {
                                        reader.Read();
                                        filePath = reader.Value;
                                    }
                                    else if (StringTable.a(40727) == reader.Name) {
                                        reader.Read();
                                        entryKey = reader.Value;
                                    }
                                    else if (StringTable.a(40725) == reader.Name) {
                                        reader.Read();
                                        scope = reader.Value;
                                    }
                                    else if (StringTable.a(40715) == reader.Name) {
                                        reader.Read();
                                        document = SerializedDocument.Parse(reader.Value);
                                    }
                                    else if (StringTable.a(40713) == reader.Name) {
                                        reader.Read();
                                        itemInfo = ItemInfo.f(reader.Value);
                                    }
                                    else if (StringTable.a(13166) == reader.Name) {
                                        reader.Read();
                                        // long.Parse, double.Parse and bool.Parse throw
                                        // FormatException on bad text; the catch below handles
                                        // only XmlException, so such an exception leaves Execute.
                                        transferred = long.Parse(reader.Value);
                                    }
                                    else if (StringTable.a(16231) == reader.Name) {
                                        reader.Read();
                                        uploadTarget = reader.Value;
                                    }
                                    else if (StringTable.a(12657) == reader.Name) {
                                        reader.Read();
                                        label = reader.Value;
                                    }
                                    else if (StringTable.a(40719) == reader.Name) {
                                        reader.Read();
                                        catalogName = reader.Value;
                                    }
                                    else if (StringTable.a(40717) == reader.Name) {
                                        reader.Read();
                                        delaySeconds = double.Parse(reader.Value);
                                    }
                                    else if (StringTable.a(40707) == reader.Name) {
                                        reader.Read();
                                        long.Parse(reader.Value);
                                    }
                                    else if (StringTable.a(22681) == reader.Name) {
                                        reader.Read();
                                        providerName = reader.Value;
                                    }
                                    else if (StringTable.a(13164) == reader.Name) {
                                        reader.Read();
                                        displayName = reader.Value;
                                    }
                                    else if (StringTable.a(40705) == reader.Name) {
                                        reader.Read();
                                        errorMessage = reader.Value;
                                    }
                                    else if (StringTable.a(32111) == reader.Name) {
                                        reader.Read();
                                        isDirty = bool.Parse(reader.Value);
                                    }
                                    else if (StringTable.a(40783) == reader.Name) {
                                        reader.Read();
                                        resultId = reader.Value;
                                    }
                                }
                                if (System.Xml.XmlNodeType.EndElement == reader.NodeType && StringTable.a(16159) == reader.Name) {
                                    break;
                                }
                            }

                            // A record without a provider name falls back to
                            // Catalog3.Catalog.Label, and that name is also used if GetRecord
                            // creates a Record.
                            if (string.IsNullOrEmpty(providerName)) {
                                providerName = Catalog3.Catalog.Label;
                            }

                            // The provider may be null; tasks are still built and queued, and the
                            // null case is only logged further down.
                            StorageProvider provider = Catalog3.a(providerName);
                            // A non-empty resultId gives an EntryResult context, and otherwise a
                            // plain TaskContext from scope and entryKey.
                            TaskContext context = string.IsNullOrEmpty(resultId)
                                ? new TaskContext(scope, entryKey)
                                : new EntryResult(scope, entryKey, resultId);

                            RequestTask task = null;

                            if (StringTable.a(16229) == kind) {
                                try {
                                    // Restoring needs all five conditions. For example isDirty
                                    // true, displayName "b", errorMessage "e" and an existing
                                    // filePath "a" restore; with displayName equal to filePath, or
                                    // an empty errorMessage, they do not.
                                    bool restore = isDirty;
                                    restore &= !string.IsNullOrEmpty(displayName);
                                    restore &= !string.IsNullOrEmpty(errorMessage);
                                    restore &= displayName != filePath;
                                    restore &= FileSystemHelper.FileExists(filePath);

                                    // When not restoring and both paths are set, a different
                                    // filePath is queued for deletion and displayName becomes the
                                    // path used; then document.Options.d() runs. A record without
                                    // a document fails here, and the catch below logs it and skips
                                    // the record.
                                    if (!restore) {
                                        if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(displayName)) {
                                            if (filePath != displayName) {
                                                DeferredDeleter.QueueDeletion(filePath);
                                            }
                                            filePath = displayName;
                                        }
                                        document.Options.d();
                                    }

                                    // The Record is fetched before the branch, so one is created
                                    // even for records that are then handed to AppController.
                                    Record record = this.GetRecord(providerName, context);
                                    long size = FileSystemHelper.GetFileSize(filePath);
                                    bool tooLarge = false;
                                    // The size limit applies only when fp_ is set, and a size
                                    // equal to fo_ still counts as not too large.
                                    if (AppSettings2.AppContext.ave.fp_) {
                                        tooLarge = size > AppSettings2.AppContext.avf.fo_;
                                    }

                                    // Only a file within the limit and without an upload target
                                    // becomes a FileTask here; the other two branches hand the
                                    // record to AppController and move to the next node without
                                    // raising the Items event or updating the Status count.
                                    if (!tooLarge && string.IsNullOrEmpty(uploadTarget)) {
                                        task = new FileTask(context, document, label, filePath);
                                        task.Finished += new RequestTask.ItemEventHandler(AppController.RunTask);

                                        if (restore) {
                                            ((ZipSaveTask)task).DisplayName = displayName;
                                            ((ZipSaveTask)task).ErrorMessage = errorMessage;
                                            ((ZipSaveTask)task).IsDirty = isDirty;
                                        }
                                    }
                                    else if (restore) {
                                        AppController.QueueTransfer(context, document, filePath, errorMessage, provider, record, uploadTarget, label, false);
                                        continue;
                                    }
                                    else {
                                        AppController.QueueUpload(context, document.Text, label, filePath, uploadTarget, provider, record, false);
                                        continue;
                                    }

                                    task.listener = ChannelHub.Instance.PrimaryChannel;

                                    // Key is incremented under the record's own lock because the
                                    // same Record can be shared by tasks from many records with
                                    // the same context key.
                                    lock (record.SyncRoot) {
                                        record.Key++;
                                    }

                                    task.ResponseHandler = record;
                                }
                                catch (Exception ex) {
                                    Log.ErrorLog.j(string.Format(StringTable.a(40711), filePath, ex.Message));
                                    continue;
                                }
                            }
                            else if (StringTable.a(16153) == kind) {
                                // cg_ decides whether a ChunkedFileTask or a ReferenceItem is
                                // built; either way the restored byte count is set and no Record
                                // is attached.
                                if (itemInfo.cg_)
                                    task = new ChunkedFileTask(context, itemInfo);
                                else
                                    task = new ReferenceItem(context, itemInfo);

                                task.TransferredBytes = transferred;
                                task.Finished += new RequestTask.ItemEventHandler(CacheWriter.g);
                                task.listener = ChannelHub.Instance.TertiaryChannel;
                            } 
                            else if (StringTable.a(16225) == kind) {
                                task = new GroupItem(context, new CatalogItem(catalogName, document));
                                task.Finished += new RequestTask.ItemEventHandler(AppController.OnDeleteProgress);
                                task.listener = ChannelHub.Instance.ReserveChannel;

                                Record record = this.GetRecord(providerName, context);

                                lock (record.SyncRoot) {
                                    record.Key++;
                                }

                                task.ResponseHandler = record;
                            }
                            else if (StringTable.a(16227) == kind) {
                                DateTime now = DateTime.Now;
                                // The stored delay is counted from the import time: a value of 90
                                // gives a due time 90 seconds after this line runs.
                                DateTime due = now.AddSeconds(delaySeconds);

                                task = new ThrottledUpload(context, itemInfo, due);
                                task.Finished += new RequestTask.ItemEventHandler(AppController.CompleteTask);
                                task.listener = ChannelHub.Instance.ReserveChannel;

                                Record record = this.GetRecord(providerName, context);

                                lock (record.SyncRoot) {
                                    record.Key++;
                                }

                                task.ResponseHandler = record;
                            }
                            else {
                                // An unknown or missing kind is logged with the kind appended and
                                // the record is skipped.
                                Log.ErrorLog.j(StringTable.a(40918) + kind);
                                continue;
                            }

                            // A task without a provider is still queued, only without credentials.
                            if (null != provider) {
                                task.Credentials = provider;
                            }
                            else {
                                Log.ErrorLog.j(StringTable.a(40940));
                            }

                            task.State = TaskState.Queued;

                            if (null != this.Items) {
                                this.Items(task);
                            }

                            // The post-increment formats the count before adding one, so the first
                            // imported task reports 0.
                            Status = string.Format(StringTable.a(40882), count++);
                        }
                    }

                    reader.Close();
                }
                catch (System.Xml.XmlException) {
                    RequestLabel = StringTable.a(40015);
                    RequestTarget = StringTable.a(40062);
                    return false;
                }
            }
            else {
                return true;
            }
        }
        else {
            return false;
        }

        return true;
    }
}
