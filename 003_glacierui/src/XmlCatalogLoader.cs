/*
 * Turns records in an XML file into request objects and passes most of them to subscribers of the
 * Entries event. Do reads the file at the base class's Entries path and collects the child element
 * texts of each record into locals. From these it builds a context and picks a request class by
 * the record's type text, setting its pool, completion handler, credentials and, for some types, a
 * shared StateHolder. The states dictionary keeps one StateHolder per context key for the life of
 * the loader, and each request attached to one adds one to its Ticks. Do returns false only when
 * the base step fails or the XML is malformed.
 */
using System;
using System.Collections.Generic;

internal sealed class XmlCatalogLoader : MarkupTextItem {
    /// <summary>
    /// Raised once for each request Do builds, with that request as the argument; records handed
    /// straight to q.m or q.i never raise it.
    /// </summary>
    public event ApiRequest.CompletedHandler Entries;
    /// <summary>
    /// Looks up or creates the holder under a lock on states, keyed by context.a followed by
    /// context.b. The account name is used only when the holder is first created, so a later record
    /// with the same key but another account gets the earlier holder and its DataStore.
    /// </summary>
    private StateHolder GetState(string accountName, AppContext context) {
        string key = string.Concat(context.a, context.b);
        lock (states) {
            if (states.ContainsKey(key)) {
                return states[key];
            }
            DataStore store = global::ParameterFactory.d(accountName, context);
            StateHolder holder = new StateHolder(0L, store);
            states.Add(key, holder);
            return holder;
        }
    }
    protected override void AssignStatus() {
        Status = StringResources.GetString(53917);
    }
    /// <summary>
    /// Shared by every Do call on this instance; only touched inside GetState while the dictionary
    /// is locked.
    /// </summary>
    private Dictionary<string, StateHolder> states = new Dictionary<string, StateHolder>();
    public XmlCatalogLoader() {
        AssignStatus();
    }
    public override bool Do() {
        if (!base.Do()) {
            return false;
        }
        // A stop requested before parsing, or a missing file, is treated as success with no
        // requests produced.
        if (this.StopRequested) {
            return true;
        }
        this.LogStatus();
        if (!System.IO.File.Exists(base.Entries)) {
            return true;
        }
        // Used only for the progress text in Status; it counts requests passed to the event,
        // starting from zero.
        int count = 0;
        try {
            System.Xml.XmlReader reader = System.Xml.XmlReader.Create(base.Entries);
            while (reader.Read()) {
                // Stopping mid-file closes the reader and returns true; requests already raised
                // are not withdrawn.
                if (this.StopRequested) {
                    reader.Close();
                    return true;
                }
                if (System.Xml.XmlNodeType.Element == reader.NodeType) {
                    if (StringResources.GetString(31143) == reader.Name) {
                        // These locals are reset for every record, so any child element a record
                        // lacks stays null, false or zero.
                        string type = null;
                        string filePath = null;
                        string contextId = null;
                        string contextName = null;
                        AppContext2 storeContext = null;
                        string uploadId = null;
                        string description = null;
                        string cacheName = null;
                        PageDescriptor descriptor = null;
                        long startTicks = 0L;
                        string accountName = null;
                        string sourcePath = null;
                        string password = null;
                        bool encrypt = false;
                        string manifestValue = null;
                        // Reads children until the closing tag of the record. Each recognised
                        // child advances exactly one node and takes its Value, which expects the
                        // text to follow the start tag directly.
                        while (reader.Read()) {
                            if (System.Xml.XmlNodeType.Element == reader.NodeType) {
                                if (StringResources.GetString(31141) == reader.Name) {
                                    reader.Read();
                                    type = reader.Value;
                                } else if (StringResources.GetString(54004) == reader.Name) {
                                    reader.Read();
                                    filePath = reader.Value;
                                } else if (StringResources.GetString(12581) == reader.Name) {
                                    reader.Read();
                                    contextId = reader.Value;
                                } else if (StringResources.GetString(54002) == reader.Name) {
                                    reader.Read();
                                    contextName = reader.Value;
                                } else if (StringResources.GetString(54000) == reader.Name) {
                                    reader.Read();
                                    storeContext = AppContext2.b(reader.Value);
                                } else if (StringResources.GetString(54014) == reader.Name) {
                                    reader.Read();
                                    descriptor = PageDescriptor.FromXml(reader.Value);
                                } else if (StringResources.GetString(32750) == reader.Name) {
                                    reader.Read();
                                    // long.Parse throws FormatException on bad text, and only
                                    // XmlException is caught below, so such a value ends Do with
                                    // an exception.
                                    startTicks = long.Parse(reader.Value);
                                } else if (StringResources.GetString(12601) == reader.Name) {
                                    reader.Read();
                                    uploadId = reader.Value;
                                } else if (StringResources.GetString(25083) == reader.Name) {
                                    reader.Read();
                                    description = reader.Value;
                                } else if (StringResources.GetString(12583) == reader.Name) {
                                    reader.Read();
                                    cacheName = reader.Value;
                                } else if (StringResources.GetString(54012) == reader.Name) {
                                    reader.Read();
                                    long.Parse(reader.Value);
                                } else if (StringResources.GetString(6762) == reader.Name) {
                                    reader.Read();
                                    accountName = reader.Value;
                                } else if (StringResources.GetString(32736) == reader.Name) {
                                    reader.Read();
                                    sourcePath = reader.Value;
                                } else if (StringResources.GetString(54010) == reader.Name) {
                                    reader.Read();
                                    password = reader.Value;
                                } else if (StringResources.GetString(13137) == reader.Name) {
                                    reader.Read();
                                    encrypt = bool.Parse(reader.Value);
                                } else if (StringResources.GetString(53946) == reader.Name) {
                                    reader.Read();
                                    manifestValue = reader.Value;
                                }
                            }
                            if (System.Xml.XmlNodeType.EndElement == reader.NodeType && StringResources.GetString(31143) == reader.Name) {
                                break;
                            }
                        }
                        // A record without an account name falls back to the default held in
                        // Maintenance.PathHelper.clq.
                        if (string.IsNullOrEmpty(accountName)) {
                            accountName = global::Maintenance.PathHelper.clq;
                        }
                        // The account may be null; that only leads to a logged warning at the
                        // credentials step, not to skipping the record.
                        GlacierAccount account = global::Maintenance.a(accountName);
                        // A ManifestEntry is built instead of a plain AppContext only when the
                        // record carries a manifest value.
                        AppContext context = string.IsNullOrEmpty(manifestValue) ? new AppContext(contextName, contextId) : new ManifestEntry(contextName, contextId, manifestValue);
                        ApiRequest request = null;
                        if (StringResources.GetString(31665) == type) {
                            try {
                                // The encrypted path is used only if all five conditions hold. For
                                // example, encrypt true, sourcePath "a", password set and filePath
                                // "b" that exists gives true; a missing password gives false.
                                bool useEncrypted = encrypt;
                                useEncrypted &= !string.IsNullOrEmpty(sourcePath);
                                useEncrypted &= !string.IsNullOrEmpty(password);
                                useEncrypted &= sourcePath != filePath;
                                useEncrypted &= global::FileSystemUtil.FileExists(filePath);
                                if (!useEncrypted) {
                                    // Without the encrypted path, a distinct filePath is deleted
                                    // and the source path is used instead, but only when both
                                    // paths were given. After that, storeContext is used, so a
                                    // record without that element throws here and is caught below.
                                    if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(sourcePath)) {
                                        if (filePath != sourcePath) {
                                            FileDeleter.a(filePath);
                                        }
                                        filePath = sourcePath;
                                    }
                                    storeContext.cvf.d();
                                }
                                StateHolder holder = this.GetState(accountName, context);
                                long size = global::FileSystemUtil.GetFileSize(filePath);
                                // A request object is built only when the record has no upload id
                                // and the file is not above the size limit that applies while the
                                // AppContext3 setting is on. Otherwise the work goes directly to
                                // q.m or q.i, and continue skips the event and the counter.
                                if (!(global::AppContext3.ey_.dgv.ex_ && size > global::AppContext3.ey_.dgw.ew_) && string.IsNullOrEmpty(uploadId)) {
                                    request = new gb(context, storeContext, description, filePath);
                                    request.Completed += new ApiRequest.CompletedHandler(global::q.o);
                                    if (useEncrypted) {
                                        (request as ZipCache).SourcePath = sourcePath;
                                        (request as ZipCache).Password = password;
                                        (request as ZipCache).Dirty = encrypt;
                                    }
                                    request.Pool = ConfigHub.Changed.Primary;
                                    // Ticks is raised under the holder's own lock before the
                                    // holder is attached as Response, so it counts the requests
                                    // tied to that holder.
                                    lock (holder.SyncRoot) {
                                        holder.Ticks++;
                                    }
                                    request.Response = holder;
                                } else {
                                    if (useEncrypted) {
                                        global::q.m(context, storeContext, filePath, password, account, holder, uploadId, description, false);
                                    } else {
                                        global::q.i(context, storeContext.bn_, description, filePath, uploadId, account, holder, false);
                                    }
                                    continue;
                                }
                            } catch (Exception ex) {
                                global::Logger.Logger.j(string.Format(StringResources.GetString(54008), filePath, ex.Message));
                                continue;
                            }
                        } else if (StringResources.GetString(31669) == type) {
                            // This branch and the next need the record to carry a descriptor
                            // element; its HasRange flag chooses between the two request classes.
                            if (descriptor.HasRange) {
                                request = new DownloadTask2(context, descriptor);
                            } else {
                                request = new TempFileCopyStep(context, descriptor);
                            }
                            // Carries the start value read from the record onto the request.
                            request.StartTicks = startTicks;
                            request.Completed += new ApiRequest.CompletedHandler(global::dw.g);
                            request.Pool = ConfigHub.Changed.Left;
                        } else if (StringResources.GetString(53815) == type) {
                            request = new DownloadTask(context, descriptor);
                            request.StartTicks = startTicks;
                            request.Completed += new ApiRequest.CompletedHandler(global::dw.g);
                            request.Pool = ConfigHub.Changed.Left;
                        } else if (StringResources.GetString(31667) == type) {
                            // Builds the request around a CacheStore made from the record's cache
                            // name and store context, and ties it to the shared holder like the
                            // first branch.
                            request = new AttributeItem(context, new CacheStore(cacheName, storeContext));
                            request.Completed += new ApiRequest.CompletedHandler(global::q.aa);
                            request.Pool = ConfigHub.Changed.Right;
                            StateHolder holder = this.GetState(accountName, context);
                            lock (holder.SyncRoot) {
                                holder.Ticks++;
                            }
                            request.Response = holder;
                        } else if (StringResources.GetString(31679) == type) {
                            request = new ResumeTask(context, descriptor);
                            request.Completed += new ApiRequest.CompletedHandler(global::q.d);
                            request.Pool = ConfigHub.Changed.Right;
                            StateHolder holder = this.GetState(accountName, context);
                            lock (holder.SyncRoot) {
                                holder.Ticks++;
                            }
                            request.Response = holder;
                        } else {
                            global::Logger.Logger.j(string.Concat(StringResources.GetString(53813), type));
                            continue;
                        }
                        if (account != null) {
                            request.Credentials = account;
                        } else {
                            global::Logger.Logger.j(StringResources.GetString(53787));
                        }
                        request.Entries = global::ItemKind.d;
                        // The delegate is copied to a local first, so a subscriber leaving between
                        // the null check and the call cannot cause a null invocation.
                        ApiRequest.CompletedHandler handler = this.Entries;
                        if (handler != null) {
                            handler(request);
                        }
                        // The postfix increment formats the old value: the first request shows 0,
                        // and the third shows 2.
                        Status = string.Format(StringResources.GetString(53865), count++);
                    }
                }
            }
            reader.Close();
        } catch (System.Xml.XmlException) {
            // A malformed document sets the error code and text and returns false. Requests raised
            // before the bad node are already out.
            ErrorCode = StringResources.GetString(54206);
            ErrorText = StringResources.GetString(54189);
            return false;
        }
        return true;
    }
}
