/*
 * Maps result codes to display messages: one caller-supplied custom text plus stored resource
 * strings, with lookup in both directions.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class LocalizedText
{
    private Dictionary<ResultCode, string> entries = new Dictionary<ResultCode, string>();
    public LocalizedText(string text)
    {
        entries.Add(ResultCode.Custom, text);
        entries.Add(ResultCode.InvalidKey, StringResources.GetString(56482));
        entries.Add(ResultCode.Expired, StringResources.GetString(56069));
        entries.Add(ResultCode.Blacklisted, StringResources.GetString(56449));
        entries.Add(ResultCode.LimitReached, StringResources.GetString(56164));
        // Unknown holds a hash of the current time string rather than a message.
        entries.Add(ResultCode.Unknown, HashUtil.ComputeHexHash(Convert.ToString(DateTime.Now)));
        entries.Add(ResultCode.Success, StringResources.GetString(56102));
        entries.Add(ResultCode.AlreadyActive, StringResources.GetString(56131));
        entries.Add(ResultCode.NetworkFailure, StringResources.GetString(56544));
    }
    public string GetText(ResultCode code)
    {
        string result;
        
        // Throws KeyNotFoundException for a code not added in the constructor.
        result = this.entries[code];
        return result;
    }    
    public ResultCode FindKey(string text)
    {
        // Linear scan; if texts repeat, the match depends on dictionary order. No match gives
        // Unknown.
        foreach (ResultCode key in this.entries.Keys)
        {
            if (text == this.entries[key])
                return key;
        }
        return ResultCode.Unknown;
    }
}
