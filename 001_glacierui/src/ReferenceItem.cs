/*
 * Completes a download: after settings load and the base job succeeds, it checks the temp file's
 * hash, then passes it to g or moves it to fr_ and stamps its write time; Finally queues any
 * leftover temp file for deletion.
 */
using System;

public class ReferenceItem : DownloadJobBase {
   public ReferenceItem(TextPair brb, DataRecord brc) : base(brb, brc) {}

   public override bool Do() {
      if (!this.LoadSettings()) {
         return false;
      }

      if (!base.Do()) {
         return false;
      }

      // When cv is set, success is returned with no hash check or move.
      if (this.cv) {
         return true;
      }

      this.y(string.Format(StringTable.a(52100), this.cj.b, this.StateData.Payload.d));
      if (!this.VerifyFileHash(this.StateData.Url, TmpFileName, gc_)) {
         ga_ = 0;
         this.z(string.Format(StringTable.a(52163), this.cj.b, this.StateData.Payload.d));
         return false;
      }

      this.y(string.Format(StringTable.a(52010), this.cj.b, this.StateData.Payload.d));
      if (this.AutoCleanup || this.RetainDestination) {
         return this.g(TmpFileName, fr_);
      }

      FileSystemHelper.MoveFile(TmpFileName, fr_);

      // An out-of-range timestamp is only logged; the job still succeeds.
      try {
         FileSystemHelper.SetLastWriteTime(fr_, this.StateData.Payload.cq_);
      } catch (ArgumentOutOfRangeException e) {
         Logger.Instance.Error(StringTable.a(51984) + this.StateData.Payload.cq_ + StringTable.a(22486) + e.Message);
      }

      return true;
   }

   public override void Finally() {
      if (FileSystemHelper.FileExists(TmpFileName)) {
         PendingFileCleaner.QueueForDeletion(TmpFileName);
      }

      base.Finally();
   }
}
