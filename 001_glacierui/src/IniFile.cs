/*
 * Parses a text file into a map from section name to that section's key/value pairs, and answers
 * lookups from it. The constructor stores the path and calls Reload, which reads the whole file
 * again and replaces the map. GetValue and SectionNames read only that in-memory map, so later
 * edits to the file show up only after Reload.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;

public class IniFile
{
    private static readonly string SectionStart = StringTable.Get (22458);
    private static readonly string SectionEnd = StringTable.Get (22456);
    private static readonly string PairSepar = StringTable.Get (22402);
    private static readonly string Comment = StringTable.Get (22460);
    private static readonly string Comment2 = StringTable.Get (22462);
    private string assemblyConfigFile;
    private Dictionary<string, Dictionary<string, string>> iniSection;

    public IniFile(string iniFile)
    {
        this.assemblyConfigFile = iniFile;
        this.Reload();
    }

    public void Reload()
    {
        this.iniSection = iniRead (this.assemblyConfigFile);
    }

    public string[] SectionNames
    {
        get
        {
            // Returns a new array, so changing it does not change the loaded sections.
            string[] result = new string[this.iniSection.Keys.Count];
            this.iniSection.Keys.CopyTo (result, 0);
            return result;
        }
    }

    public string GetValue (string section, string name, string defaultvalue=null)
    {
        // Lookups use the dictionary's default case-sensitive comparison. A missing section or key
        // returns defaultvalue, which is null when it is not given.
        if (this.iniSection.ContainsKey (section) && this.iniSection[section].ContainsKey (name)) {
            return this.iniSection[section][name];
        }
        return defaultvalue;
    }

    private static Dictionary<string, Dictionary<string, string>> iniRead (string filename)
    {
        string currentSectionName = null;
        string[] allLines = File.ReadAllLines (filename);
        Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
        for (int i = 0; i < allLines.Length; i++) {
            string line = allLines[i];
            // A line is skipped if it is blank, whitespace-only, or starts with either comment
            // marker after trimming.
            if (!string.IsNullOrEmpty (line) && !string.IsNullOrEmpty (line.Trim())
                && !line.Trim().StartsWith (IniFile.Comment)
                && !line.Trim().StartsWith (IniFile.Comment2)) {
                // The header test runs on the untrimmed line, so a header with leading spaces is
                // not treated as a header.
                if (IsSection (line)) {
                    currentSectionName = GetSectionName (line);
                    // A repeated section name makes Dictionary.Add throw, which aborts the whole
                    // load.
                    dic.Add (currentSectionName, new Dictionary<string, string>());
                    continue;
                }

                // Pairs that come before the first section header are dropped.
                if (dic.Keys.Count > 0) {
                    // Only the first character of the separator is used, and the line is split at
                    // its first occurrence: "a=b=c" stores "b=c" for "a", and "a=" stores "".
                    string[] keyvalues = line.Split (new char[] { IniFile.PairSepar[0] }, 2);
                    // A line without the separator is ignored. A key repeated within one section
                    // throws in Add.
                    if (keyvalues.Length > 1) {
                        dic[currentSectionName].Add (keyvalues[0].Trim(), keyvalues[1].Trim());
                    }
                }
            }
        }

        return dic;
    }

    private static bool IsSection (string value)
    {
        return value.StartsWith (IniFile.SectionStart) && value.EndsWith (IniFile.SectionEnd);
    }

    private static string GetSectionName (string value)
    {
        // Each trim removes every repeated leading or trailing marker character, and then the
        // surrounding whitespace.
        return value.TrimStart (new char[] { IniFile.SectionStart[0] }).TrimEnd (new char[] { IniFile.SectionEnd[0] }).Trim();
    }
}
