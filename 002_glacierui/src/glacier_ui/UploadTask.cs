using System;
using System.IO;
using System.Net;

namespace glacier_ui
{
    public class UploadTask : UploadState
    {
        private FileEntry descriptor;

        public FileEntry Descriptor
        {
            get
            {
                return descriptor;
            }
        }

        protected override void AssignStatus()
        {
            Status = string.Format(StringTable2.Get(55687), tl.thisSet, record.Name);
        }

        public UploadTask(TaskContext tl, string path)
            : base(tl)
        {
            path = FileWriter.Normalize(path);
            record = new FileRecord(path, DateTime.Now);
            descriptor = new FileEntry(null, record);
            descriptor.Timestamp = record.Timestamp;
            AssignStatus();
            // The record header is added at construction, ahead of the per-request headers added
            // in Do.
            AddHeader(StringTable2.Get(56645), record.GetHeaderValue());
        }

        public override bool Do()
        {
            if (!base.Do())
                return false;
            if (TaskDone)
                return true;

            BeginRequest();

            string value = StringTable2.Get(55715);
            // The same value is sent under two headers and kept as requestTag for later
            // comparison.
            AddHeader(StringTable2.Get(56463), value);
            AddHeader(StringTable2.Get(56502), value);
            requestTag = value;

            HttpWebRequest request = GetRequest(StringTable2.Get(51567), StringTable2.Get(56558));
            // The body is exactly one byte, so the declared ContentLength must stay 1 to match the
            // single write below.
            request.ContentLength = 1;

            using (Stream stream = request.GetRequestStream())
            {
                stream.WriteByte((byte)'0');
                stream.Close();
            }

            using (WebResponse response = request.GetResponse())
            {
                // Both identifiers come from response headers and are null when the server omits
                // them.
                descriptor.Id = response.Headers[StringTable2.Get(56660)];
                descriptor.Tag = response.Headers[StringTable2.Get(56463)];
                response.Close();
            }

            UploadMessage(string.Format(StringTable2.Get(55780), tl.thisSet, record.Name));
            return true;
        }
    }
}
