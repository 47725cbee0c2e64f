/*
 * Reads a text file into a map from section name to key/value pairs. The file is parsed once in
 * the constructor and again on each Reload call, which replaces the whole map. Parse skips blank
 * and comment lines, opens a new section at each header line, and files each key/value line under
 * the most recent header. GetValue looks up a pair and returns the given default when the section
 * or key is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class IniFile
{
    /// <summary>
    /// IsSectionHeader matches the full SectionStart and SectionEnd strings, while GetSectionName
    /// and the key/value split use only their first character.
    /// </summary>
    private static readonly string SectionStart = StringResources.GetString(0x70ed);
    private static readonly string SectionEnd = StringResources.GetString(0x70d7);
    private static readonly string KeyValueSeparator = StringResources.GetString(0x70e9);
    private static readonly string CommentPrefix = StringResources.GetString(0x70d5);
    private static readonly string AlternateCommentPrefix = StringResources.GetString(0x70eb);
    private string fileName;
    private Dictionary<string, Dictionary<string, string>> sections;

    public IniFile(string fileName)
    {
        this.fileName = fileName;
        this.Reload();
    }

    public void Reload()
    {
        // The field is assigned only after Parse returns, so if the read or parse throws, the
        // previous map is kept.
        this.sections = Parse(this.fileName);
    }

    public string[] SectionNames
    {
        get
        {
            // Callers get a copy of the names, so changing the array does not change the sections.
            string[] array = new string[this.sections.Keys.Count];
            this.sections.Keys.CopyTo(array, 0);
            return array;
        }
    }

    public string GetValue(string section, string key, string defaultValue = null)
    {
        if (this.sections.ContainsKey(section))
        {
            if (this.sections[section].ContainsKey(key))
            {
                return this.sections[section][key];
            }
        }
        return defaultValue;
    }

    private static Dictionary<string, Dictionary<string, string>> Parse(string path)
    {
        string sectionName = null;
        string[] lines = File.ReadAllLines(path);
        Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>();
        for (int index = 0; index < lines.Length; index++)
        {
            string line = lines[index];
            // The comment checks run on the trimmed line, so indented comment lines are skipped
            // too.
            if (string.IsNullOrEmpty(line) || string.IsNullOrEmpty(line.Trim()) || line.Trim().StartsWith(CommentPrefix) || line.Trim().StartsWith(AlternateCommentPrefix))
            {
                continue;
            }
            if (IsSectionHeader(line))
            {
                sectionName = GetSectionName(line);
                // A repeated section name makes Add throw.
                dictionary.Add(sectionName, new Dictionary<string, string>());
            }
            else if (dictionary.Keys.Count > 0)
            {
                // Lines before the first header are dropped by the count check, so sectionName is
                // always set here.
                string[] parts = line.Split(new char[] { KeyValueSeparator[0] }, 2);
                // Lines with no separator are ignored.
                if (parts.Length > 1)
                {
                    // The line is split at the first separator only, so "a=b=c" stores "b=c" for
                    // "a", and a line with nothing after the separator stores an empty value. A
                    // repeated key in one section makes Add throw.
                    dictionary[sectionName].Add(parts[0].Trim(), parts[1].Trim());
                }
            }
        }
        return dictionary;
    }

    private static bool IsSectionHeader(string line)
    {
        return (line.StartsWith(SectionStart) && line.EndsWith(SectionEnd));
    }

    private static string GetSectionName(string line)
    {
        return line.TrimStart(new char[] { SectionStart[0] }).TrimEnd(new char[] { SectionEnd[0] }).Trim();
    }
}
