/*
 * Keeps one PasswordEntry per concatenated context Key and Value, created on first request; the
 * lock makes lookup-and-add atomic across threads.
 */
using System.Collections.Generic;

public static class PasswordEntries
{
    private static Dictionary<string, PasswordEntry> entries = new Dictionary<string, PasswordEntry>();

    public static PasswordEntry GetEntry(TaskContext context)
    {
        lock (entries)
        {
            string key = context.Key + context.Value;
            if (!entries.ContainsKey(key))
            {
                entries.Add(key, new PasswordEntry());
            }
            return entries[key];
        }
    }
}
