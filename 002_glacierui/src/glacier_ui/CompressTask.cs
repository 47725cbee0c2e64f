using System.Threading;
using Ionic.Zlib;

namespace glacier_ui
{
    public class CompressTask : RemoteTask
    {
        private bool throttled;

        public override string Status
        {
            get
            {
                // While the local path is changing, the path message takes priority over the base
                // status and the throttle prefix.
                if (changingLocalPath)
                    return string.Format(statusFormat, localPath);

                if (base.Status != null)
                {
                    if (throttled)
                        return StringTable2.Get(55629) + base.Status;
                    return base.Status;
                }
                return null;
            }
        }

        public CompressTask(TaskContext tl, FileRecord inrecord, string inpath, string inlocalpath)
            : base(tl, inpath)
        {
            record = inrecord;
            localPath = inlocalpath;
            fileNameAtKnownSize = localPath;
            try
            {
                // A failure to read the size is ignored, leaving localSize at its prior value for
                // the upload metadata.
                localSize = FileHelper.GetFileSize(inlocalpath);
            }
            catch { }

            UploadMetadata.Record = inrecord;
            UploadMetadata.Size = localSize;

            CompressionLevel level;
            string extra;
            RuleStore.ResolveOptions(tl, inrecord.Name, out compress, out preserve, out level, out extra);
            AssignStatus();
        }

        public override bool Do()
        {
            // Stays true while waiting on the quota, so Status shows the throttled prefix for that
            // whole time.
            throttled = true;

            int count = 100;
            // Polls every 100 ms until quota use drops to the limit; there is no timeout, so this
            // can block indefinitely.
            while (EventHub.Instance.Quota.Used > EventHub.Instance.Quota.Limit)
                System.Threading.Thread.Sleep(count);

            throttled = false;

            if (!base.Do())
                return false;

            if (TaskDone)
                return true;

            // Size is read again because the file may have changed since construction; an empty or
            // missing file counts as done.
            localSize = FileHelper.GetFileSize(localPath);
            if (localSize <= 0)
                return true;

            // When OkToRun fails, the task is postponed and reported as not done, so it can run
            // again later.
            if (!OkToRun())
            {
                PostponeTask();
                return false;
            }
            if (TaskDone)
                return true;
            if (!active)
                return true;

            CompressFile();
            // Records the size of the file at fileNameAtKnownSize after compression, not the size
            // read before it.
            localSize = FileHelper.GetFileSize(fileNameAtKnownSize);
            return true;
        }

        private static readonly string statusFormat = StringTable2.Get(56738);
    }
}
