using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;

/// <summary>
/// Collects the items stored under the key in ChunkList.czc. It keeps requesting pages until the
/// reply carries no continuation token.
/// </summary>
public class ItemListFetch : ZipSaveJob
{
    /// <summary>
    /// ToArray returns a new array, so a caller's copy is unaffected when a later Do() replaces the
    /// list.
    /// </summary>
    public ByteRange[] Items
    {
        get
        {
            return this.uploads.ToArray();
        }
    }

    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(62039), ChunkList.czc);
    }

    private List<ByteRange> uploads = new List<ByteRange>();

    public ItemListFetch(TextPair pair, string key)
        : base(pair, null)
    {
        this.ChunkList.czc = key;
        AssignStatus();
    }

    public override bool Do()
    {
        // Every path inside the loop returns, so its body runs at most once. False from base.Do()
        // ends the job with false.
        while (base.Do())
        {
            if (this.cv)
            {
                return true;
            }
            this.x();
            string text = null;
            // Reset so that running Do() again does not append to items from an earlier run.
            this.uploads = new List<ByteRange>();
            do
            {
                // The first request goes out without a token. Later requests pass the token from
                // the previous reply.
                if (!string.IsNullOrEmpty(text))
                {
                    this.o(StringTable.a(50932), text);
                }
                using (WebResponse webResponse = GetRequest(StringTable.a(23508), StringTable.a(62863) + ChunkList.czc).GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
                    {
                        Dictionary<string, object> dictionary = new JavaScriptSerializer().DeserializeObject(streamReader.ReadToEnd()) as Dictionary<string, object>;
                        // A missing or null item field adds nothing for that page, but paging
                        // still goes on if a token is present.
                        if (dictionary.ContainsKey(StringTable.a(61887)) && dictionary[StringTable.a(61887)] != null)
                        {
                            object[] array = dictionary[StringTable.a(61887)] as object[];
                            for (int num = 0; num < array.Length; num++)
                            {
                                this.uploads.Add(ByteRange.FromDictionary(array[num]));
                            }
                        }
                        // A missing, null or empty token ends the do-while loop.
                        if (dictionary.ContainsKey(StringTable.a(50885)) && dictionary[StringTable.a(50885)] != null)
                        {
                            text = dictionary[StringTable.a(50885)].ToString();
                        }
                        else
                        {
                            text = null;
                        }
                        streamReader.Close();
                        streamReader.Dispose();
                    }
                    webResponse.Close();
                }
            }
            while (!string.IsNullOrEmpty(text));
            this.y(string.Format(StringTable.a(61825), this.uploads.Count, this.ChunkList.czc));
            return true;
        }
        return false;
    }
}
