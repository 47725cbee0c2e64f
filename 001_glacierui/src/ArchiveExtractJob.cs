/*
 * Downloads one byte range of a larger item and, for whichever range job finds the set complete,
 * assembles and finishes the whole item. Each job registers with a cache shared by all ranges of
 * the same payload, fetches its range through the base Do into its own temp file, checks that
 * file's size and hash, and then commits the range under a lock on the shared cache. The job that
 * sees the cache complete after its commit copies every segment into one file at its offset and
 * verifies the whole-file hash. It then clears and unregisters the cache, moves or extracts the
 * result to the destination, and stamps the destination with the payload's creation time.
 */
using System;
using System.IO;

public class ArchiveExtractJob : DownloadJobBase
{
    /// <summary>
    /// Shared by all range jobs of the same payload through FileCacheRegistry, and also used as the
    /// lock object when ranges are committed.
    /// </summary>
    public FileCache2 Extractor;

    public ArchiveExtractJob(TextPair pair, DataRecord data) : base(pair, data)
    {
        // Progress for this job counts only its own range, not the whole item.
        TotalBytes = data.RangeLength;
        Extractor = FileCacheRegistry.GetOrCreate(data.Payload.Payload, data.TotalCount);
        Extractor.AddEntry(this);
        AssignStatus();
    }

    protected override string TmpFileName
    {
        // Named from the range request, so each range job writes its own file; base.TmpFileName
        // names the assembled file.
        get { return FileCache2.FormatRequest(StateData); }
    }

    public override bool Do()
    {
        // Re-read on every run because the assembly phase below overwrites TotalBytes with the
        // full length.
        TotalBytes = State.RangeLength;
        if (!LoadSettings())
            return false;

        if (!base.Do())
            return false;

        // A cancelled job is reported as success, not failure.
        if (IsCancelled)
            return true;

        LogInfo(string.Format(StringTable.Get(52038), ItemLabel, Target.SecondValue, StateData.Payload.Source));
        if (!VerifyFileHash(StateData.Url, TmpFileName, TotalBytes))
        {
            BytesTransferred = 0L;
            LogError(string.Format(StringTable.Get(51843), ItemLabel, Target.SecondValue, StateData.Payload.Source));
            return false;
        }

        LogInfo(string.Format(StringTable.Get(51958), ItemLabel, Target.SecondValue, StateData.Payload.Source));
        bool isLast;
        // Committing and reading IsComplete share one lock, so no other range job can commit
        // between the two steps.
        lock (Extractor)
        {
            Extractor.MarkCommitted(State.RangeStart, State.RangeLength);
            isLast = Extractor.IsComplete;
        }
        // Jobs that don't complete the set stop here and leave assembly to the job that does.
        if (!isLast)
            return true;

        LogInfo(string.Format(StringTable.Get(51752), Target.SecondValue, StateData.Payload.Source));
        Status = string.Format(StringTable.Get(51729), Target.SecondValue, StateData.Payload.Source);
        TotalBytes = Extractor.Length;
        ResetState();
        ProgressTimer.Enabled = true;

        using (FileStream output = File.Create(base.TmpFileName))
        {
            // The file is pre-sized to the full length so segments can be written at their own
            // offsets in any order.
            output.SetLength(State.TotalCount);
            FileCache2.Segment[] segments = Extractor.SegmentsSnapshot;
            for (int i = 0; i < segments.Length; i++)
            {
                FileCache2.Segment segment = segments[i];
                output.Seek(segment.Offset, SeekOrigin.Begin);
                string segmentPath = Extractor.FormatSegment(segment);
                using (FileStream input = FileSystemHelper.OpenRead(segmentPath))
                {
                    long segmentSize = FileSystemHelper.GetFileSize(segmentPath);
                    long copied = 0L;
                    byte[] buffer = new byte[65536];
                    while (true)
                    {
                        // Copies in 64 KiB chunks until the segment's file size is reached or the
                        // job is cancelled; BytesTransferred keeps growing across segments for
                        // progress.
                        int read = input.Read(buffer, 0, 65536);
                        output.Write(buffer, 0, read);
                        copied += read;
                        BytesTransferred += read;
                        if (copied >= segmentSize || IsCancelled)
                            break;
                    }
                }
            }
        }

        ResetState();
        ProgressTimer.Enabled = false;
        if (IsCancelled)
            return true;

        LogInfo(string.Format(StringTable.Get(51813), Target.SecondValue, StateData.Payload.Source));
        Status = string.Format(StringTable.Get(52915), Target.SecondValue, StateData.Payload.Source);
        // The assembled file is checked against StateData.Code at the total size, unlike the
        // per-range check against StateData.Url.
        if (!VerifyFileHash(StateData.Code, base.TmpFileName, StateData.TotalCount))
        {
            BytesTransferred = 0L;
            LogError(string.Format(StringTable.Get(52163), Target.SecondValue, StateData.Payload.Source));
            return false;
        }

        LogInfo(string.Format(StringTable.Get(52010), Target.SecondValue, StateData.Payload.Source));
        // The cache is cleared and unregistered only after the whole-file hash passes; on failure
        // it stays registered.
        Extractor.Clear();
        FileCacheRegistry.Remove(StateData.Payload.Payload);

        // The file is moved unchanged only when both flags are off; otherwise it is extracted and
        // the temp file is queued for deletion.
        if (!AutoCleanup && !RetainDestination)
        {
            FileSystemHelper.MoveFile(base.TmpFileName, DestinationPath);
        }
        else
        {
            if (!ExtractArchive(base.TmpFileName, DestinationPath))
            {
                // An extraction failure marks the stage Completed yet still returns false.
                Stage = UploadStage.Completed;
                return false;
            }
            PendingFileCleaner.QueueForDeletion(base.TmpFileName);
        }

        try
        {
            FileSystemHelper.SetLastWriteTime(DestinationPath, State.Payload.Created);
        }
        catch (ArgumentOutOfRangeException ex)
        {
            DateTime created = State.Payload.Created;
            Logger.Instance.Warning(string.Concat(StringTable.Get(51618), created.ToString(), StringTable.Get(22486), ex.Message));
        }
        return true;
    }
}
