using System.Net;

namespace glacier_ui
{
    public class ResourceRequestTask : AppInfo
    {
        private string resourceName;

        public string ResourceName
        {
            get
            {
                return resourceName;
            }
        }

        protected override void AssignStatus()
        {
            Status = string.Format(StringTable2.Get(55621), tl.thisSet, record.Name, resourceName);
        }

        public ResourceRequestTask(TaskContext tl, FileEntry entry)
            : base(tl)
        {
            record = entry.Record;
            resourceName = entry.Id;
            localSize = entry.Size;
            AssignStatus();
        }

        public override bool Do()
        {
            if (!base.Do())
                return false;
            if (TaskDone)
                return true;

            // The request must be started before GetRequest builds it; the response body is never
            // read, only closed.
            BeginRequest();
            using (WebResponse response = GetRequest(StringTable2.Get(51911), StringTable2.Get(55648) + resourceName).GetResponse())
            {
                response.Close();
            }

            // Reached only when GetResponse returns; a failed request throws before this message
            // is sent.
            UploadMessage(string.Format(StringTable2.Get(55706), tl.thisSet, resourceName));
            return true;
        }
    }
}
