/// <summary>
/// Runs one item: PrepareExtraction, the base work, then a hash check of the temporary file against
/// the record's Source and the expected length bk_. When uc is set it returns true without
/// checking. A matching file goes to h when overwriting or password-protected, otherwise it is
/// moved to az_; Finally queues any leftover temporary file for removal.
/// </summary>
public class StandardItemTask : ArchiveTask
{
    public StandardItemTask(TaskContext context, ItemRecord item) : base(context, item)
    {
    }

    public override bool Do()
    {
        if (!PrepareExtraction())
        {
            return false;
        }
        if (!base.Do())
        {
            return false;
        }
        if (uc)
        {
            return true;
        }
        this.y(string.Format(StringTable2.a(50133), to.Value, aym.Payload.i));
        if (!VerifyFileHash(aym.Source, TmpFileName, bk_))
        {
            bi_ = 0L;
            this.z(string.Format(StringTable2.a(49168), to.Value, aym.Payload.i));
            return false;
        }
        this.y(string.Format(StringTable2.a(49207), to.Value, aym.Payload.i));
        if (Overwrite || HasPassword)
        {
            return this.h(TmpFileName, az_);
        }
        FileHelper.MoveFile(TmpFileName, az_);
        return true;
    }

    public override void Finally()
    {
        if (FileHelper.FileExists(TmpFileName))
        {
            DeferredFileRemover.QueueForRemoval(TmpFileName);
        }
        base.Finally();
    }
}
