/*
 * Writes the tasks that are neither completed nor cancelled to a file as UTF-8 text: an opening
 * fragment, one entry per task, then a closing fragment. Execute writes to SecondaryFilePath and,
 * only after the closing fragment is written and the stream closed, moves that file with
 * FileSystemHelper.MoveFile to base.Items. IsDuplicate drops repeated CancellableTransfer
 * payloads, and BuildEntry turns each remaining task into text or null. The set of seen payload
 * keys is cleared at the start of each Execute, so duplicates are only caught within one run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

internal sealed class ListExporter : HtmlTagBase
{
    /// <summary>
    /// The caller's array is kept by reference, so changes made to its elements before Execute runs
    /// are what get exported.
    /// </summary>
    private RequestTask[] tasks;

    /// <summary>
    /// GetBytes on this encoder never adds a byte order mark, so the file starts directly with the
    /// opening fragment's bytes.
    /// </summary>
    private UTF8Encoding encoding = new UTF8Encoding();

    /// <summary>
    /// Payload texts already exported in the current run; IsDuplicate reads and fills it, and
    /// Execute empties it first.
    /// </summary>
    private List<string> exportedKeys = new List<string>();

    public ListExporter(RequestTask[] items) : base()
    {
        tasks = items;
    }

    protected override void AssignStatus()
    {
        Status = StringTable.a(40498);
    }

    /// <summary>
    /// Returns false only when base.Execute fails; a stop request, seen before or during the loop,
    /// returns true without moving any file.
    /// </summary>
    public override bool Execute()
    {
        if (base.Execute()) {
            if (isStopping) {
                return true;
            }

            exportedKeys.Clear();

            // FileMode.Create replaces any existing file at SecondaryFilePath, and FileShare.Read
            // lets other readers open it while it is written.
            System.IO.Stream stream = System.IO.File.Open(base.SecondaryFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);

            try {
                // The count passed is the length of the encoded array, so each string is written
                // whole.
                stream.Write(encoding.GetBytes(StringTable.a(14173)), 0, encoding.GetByteCount(StringTable.a(14173)));
                for (int i = 0; i < tasks.Length; i++) {
                    RequestTask task = tasks[i];
                    // Completed and cancelled tasks are skipped before the duplicate check, so
                    // they never add a key to exportedKeys.
                    if (task.State == TaskState.Completed || task.State == TaskState.Cancelled) {
                        continue;
                    }
                    if (!isStopping) {
                        // The duplicate check runs before BuildEntry, so a payload is recorded
                        // even when BuildEntry returns null for that task's type.
                        if (!(this.IsDuplicate(task))) {
                            string entry = this.BuildEntry(task);
                            if (entry != null) {
                                stream.Write(encoding.GetBytes(entry), 0, encoding.GetByteCount(entry));
                            }
                        }
                    }
                    else {
                        // Leaving here goes through the finally, which disposes the stream; the
                        // closing fragment is not written and the file stays at SecondaryFilePath.
                        return true;
                    }
                }
                stream.Write(encoding.GetBytes(StringTable.a(14161)), 0, encoding.GetByteCount(StringTable.a(14161)));
                stream.Close();
            }
            finally {
                // Disposing after Close has no further effect; on an exception it still releases
                // the file, and the move below is skipped.
                if (stream != null) {
                    ((System.IDisposable)stream).Dispose();
                }
            }
            FileSystemHelper.MoveFile(base.SecondaryFilePath, base.Items);
        }
        else {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only CancellableTransfer tasks are checked, keyed by payload.Text: the first task with a
    /// text records it and returns false, and each later task with the same text returns true.
    /// Every other type returns false.
    /// </summary>
    private bool IsDuplicate(RequestTask task)
    {
        if (task is CancellableTransfer) {
            if (exportedKeys.Contains(task.payload.Text)) {
                return true;
            }
            exportedKeys.Add(task.payload.Text);
        }
        return false;
    }
    
    /// <summary>
    /// The first matching type test chooses the type-specific section, and any type matching none
    /// returns null, which Execute skips. The sections after it are shared by all exported types.
    /// Text values pass through SecurityElement.Escape, which replaces the XML special characters;
    /// numbers, booleans and CredentialsLabel are appended as they are.
    /// </summary>
    private string BuildEntry(RequestTask task)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append(StringTable.a(40667));

        if (task is ZipUploadTask || task is AlbumItem) {
            builder.Append(StringTable.a(40671));

            ZipSaveTask saveTask = (ZipSaveTask)task;
            if (!string.IsNullOrEmpty(saveTask.Options.aej)) {
                builder.Append(StringTable.a(40662));
                builder.Append(System.Security.SecurityElement.Escape(saveTask.Options.aej));
                builder.Append(StringTable.a(40650));
            }
            if (!string.IsNullOrEmpty(saveTask.OutputFilePath)) {
                builder.Append(StringTable.a(40653));
                builder.Append(System.Security.SecurityElement.Escape(saveTask.OutputFilePath));
                builder.Append(StringTable.a(40641));
            }
            // A zero or negative tick count writes nothing for this field.
            if (saveTask.AccessedTicks > 0) {
                builder.Append(StringTable.a(40644));
                builder.Append(saveTask.AccessedTicks.ToString());
                builder.Append(StringTable.a(40696));
            }
            // Display name, error message and dirty flag are written together, only when Compress
            // or Overwrite is set.
            if (saveTask.Compress || saveTask.Overwrite) {
                builder.Append(StringTable.a(40691));
                builder.Append(System.Security.SecurityElement.Escape(saveTask.DisplayName));
                builder.Append(StringTable.a(40677));
                builder.Append(StringTable.a(40673));
                builder.Append(System.Security.SecurityElement.Escape(saveTask.ErrorMessage));
                builder.Append(StringTable.a(40686));
                builder.Append(StringTable.a(40682));
                builder.Append(saveTask.IsDirty.ToString());
                builder.Append(StringTable.a(40695));
            }
        }
        else if (task is ReferenceItem) {
            builder.Append(StringTable.a(40600));

            builder.Append(StringTable.a(40599));
            builder.Append(System.Security.SecurityElement.Escape(((CancelableRequest)task).Items.e()));
            builder.Append(StringTable.a(40591));
            builder.Append(StringTable.a(40587));
            builder.Append(((ReferenceItem)task).TransferredBytes);
            builder.Append(StringTable.a(40578));
        }
        else if (task is GroupItem) {
            builder.Append(StringTable.a(40581));

            builder.Append(StringTable.a(40636));
            builder.Append(System.Security.SecurityElement.Escape(((GroupItem)task).a));
            builder.Append(StringTable.a(40624));
        }
        else if (task is ThrottledUpload) {
            builder.Append(StringTable.a(40619));

            builder.Append(StringTable.a(40610));
            // The remaining delay is taken against the clock at export time: if Items is 90
            // seconds ahead of now, about 90 is written, possibly with a fraction; a due time
            // already past gives a negative number.
            TimeSpan remaining = ((ThrottledUpload)task).Items - DateTime.Now;
            builder.Append(remaining.TotalSeconds.ToString());
            builder.Append(StringTable.a(40614));
            builder.Append(StringTable.a(40599));
            builder.Append(System.Security.SecurityElement.Escape(((RemoteUploadBase)task).Context.e()));
            builder.Append(StringTable.a(40591));
        }
        else {
            return null;
        }

        builder.Append(StringTable.a(40793));
        builder.Append(System.Security.SecurityElement.Escape(task.config.b));
        builder.Append(StringTable.a(40797));
        builder.Append(StringTable.a(40784));
        builder.Append(System.Security.SecurityElement.Escape(task.config.a));
        builder.Append(StringTable.a(40788));

        // The name used here, StringTable.a(40783), is the one XmlLibraryImporter matches to fill
        // resultId, and a non-empty resultId there rebuilds an EntryResult.
        if (task.config is EntryResult) {
            builder.AppendFormat(StringTable.a(16198), StringTable.a(40783), ((EntryResult)task.config).e);
        }

        builder.Append(StringTable.a(40781));
        builder.Append(System.Security.SecurityElement.Escape(task.payload.Serialize()));
        builder.Append(StringTable.a(32118));

        // The label is written only when Credentials is set, and without escaping.
        if (task.Credentials != null) {
            builder.Append(StringTable.a(40769));
            builder.Append(task.CredentialsLabel);
            builder.Append(StringTable.a(40773));
        }

        if (!string.IsNullOrEmpty(task.Body)) {
            builder.Append(StringTable.a(40824));
            builder.Append(System.Security.SecurityElement.Escape(task.Body));
            builder.Append(StringTable.a(40828));
        }

        builder.Append(StringTable.a(40823));

        return builder.ToString();
    }
}
