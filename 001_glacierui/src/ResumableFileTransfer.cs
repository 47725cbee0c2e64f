/*
 * Uploads a file's bytes, starting at ResumeOffset, as the body of an HTTP request once the base
 * job succeeds. The steps run in order: size checks, then two hashes each read on its own stream,
 * then the upload through a throttled stream, then reading the response. Whether it is a chunked
 * upload (ChunkList.cs_) picks the request, the length check and whether response headers are
 * saved. cv is checked between stages and, when set, ends the method early with true.
 */
using System;
using System.Net;

public abstract class ResumableFileTransfer : ZipSaveJob {
   /// <summary>
   /// Position where each of the three reads (both hashes and the upload) starts.
   /// </summary>
   protected long ResumeOffset;

   public ResumableFileTransfer(TextPair bst, string bsu)
       : base(bst, bsu) { }

   public override bool Do() {
      string chunkedHash, sha256;

      if (!base.Do())
         return false;

      if (cv)
         return true;

      // Sizes above 4294967296 fail, and a zero size returns true without hashing or uploading.
      if (gc_ > 4294967296) {
         fy_ = StringTable.a(52481);
         fz_ = StringTable.a(63313);
         z(string.Format(StringTable.a(63127), SourceFileName));
         return false;
      }

      if (gc_ == 0) {
         v(string.Format(StringTable.a(63013), SourceFileName));
         return true;
      }

      IsRunning = true;

      // Compute hashes first
      try {
         // Each hash opens a new stream seeked to ResumeOffset, because the first hash moves the
         // shared position.
         using (var file = FileSystemHelper.OpenRead(fr_)) {
            file.Position = ResumeOffset;
            chunkedHash = HexConverter.ToHexString(ComputeChunkedHash(file, gc_));
            r(StringTable.a(63079), chunkedHash);
            file.Close();
         }

         using (var file = FileSystemHelper.OpenRead(fr_)) {
            file.Position = ResumeOffset;
            sha256 = HexConverter.ToHexString(ComputeSha256(file, gc_));
            r(StringTable.a(63102), sha256);
            fo_ = sha256;
            file.Close();
         }
      } catch (Exception ee) {
         fy_ = StringTable.a(52415);
         fz_ = string.Format(StringTable.a(63059), fr_, ee.ToString());
         w(fz_);
         return false;
      } finally {
         // Clears IsRunning whether hashing succeeded or threw.
         IsRunning = false;
      }

      if (cv)
         return true;

      HttpWebRequest request = ChunkList.cs_ ? GetRequest(StringTable.a(50668), StringTable.a(62863) + ChunkList.czc) : GetRequest(StringTable.a(49866), StringTable.a(62854));
      request.ContentLength = gc_;
      request.Timeout = -1;  // so that the upload won't be stopped due to long processing at server

      using (var file = FileSystemHelper.OpenRead(fr_)) {
         file.Position = ResumeOffset;
         using (var stream = new ThrottledStream(request.GetRequestStream(), BufferSize)) {
            // In non-chunked mode a seekable file whose Length is not gc_ fails before any bytes
            // are copied.
            if (!ChunkList.cs_ && file.CanSeek && file.Length != gc_) {
               fy_ = StringTable.a(52481);
               fz_ = StringTable.a(62946);
               w(fz_);
               return false;
            }
            else
               CopyStream(file, stream, true);

            stream.Close();
         }

         file.Close();
      }

      if (cv)
         return true;

      using (var resp = request.GetResponse()) {
         // Response headers are saved on CurrentEntry only in non-chunked mode.
         if (!ChunkList.cs_) {
            CurrentEntry.cl_ = resp.Headers[StringTable.a(62936)];
            CurrentEntry.b = resp.Headers[StringTable.a(63079)];
         }

         resp.Close();
      }

      return true;
   }
}
