using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

using Ionic.Zlib;

/// <summary>
/// Provides functionality for <see cref="PhoneNumberMatch"/>.
/// </summary>
public static class RuleStore
{
    /// <summary>
    /// The rules file lives under AppPaths.fx_; Load and Save both use this path.
    /// </summary>
    private static string IncludesPath { get { return FileHelper.CombinePaths(AppPaths.fx_, StringTable2.a(24569)); } }
    /// <summary>
    /// Cache filled on the first Load and replaced by Save; null means the file has not been read
    /// yet.
    /// </summary>
    private static List<PhoneNumberMatch> includes = null;

    /// <summary>
    /// Save multiple directory includes as an XML string.
    /// </summary>
    /// <param name="include">Directory includes.</param>
    public static string Serialize(PhoneNumberMatch[] include)
    {
        PhoneNumberMatch item;
        PhoneNumberMatch[] items;
        int i;
        StringBuilder sb = new StringBuilder();

        // The opening and closing root tags wrap the per-rule fragments, so an empty array still
        // yields a root element that Deserialize reads back as no rules.
        sb.Append(StringTable2.a(24548));

        for (items = include, i = 0; i < items.Length; i++)
        {
            item = items[i];
            sb.Append(item.a());
        }

        sb.Append(StringTable2.a(23576));

        return sb.ToString();
    }

    /// <summary>
    /// Load multiple directory includes from an XML string.
    /// </summary>
    /// <param name="include">Directory includes.</param>
    public static PhoneNumberMatch[] Deserialize(string include)
    {
        List<PhoneNumberMatch> items = null;
        XmlDocument doc = new XmlDocument();
        // With no resolver, external entities and DTDs are not fetched while parsing the rules.
        doc.XmlResolver = null;

        items = new List<PhoneNumberMatch>();

        doc.LoadXml(include);

        // An empty root element yields an empty array; every child node, whatever its kind, is
        // handed to PhoneNumberMatch.b.
        if (doc.DocumentElement.HasChildNodes)
            foreach (XmlNode node in doc.DocumentElement)
                items.Add(PhoneNumberMatch.b(node));

        return items.ToArray();
    }

    /// <summary>
    /// Get directory includes from the includes file.
    /// </summary>
    /// <returns>Directory includes from file, or an empty list.</returns>
    public static PhoneNumberMatch[] Load()
    {
        // Only load from files the first run.

        if (includes == null)
            if (File.Exists(IncludesPath))
                includes = new List<PhoneNumberMatch>(RuleStore.Deserialize(File.ReadAllText(IncludesPath)));
            else
                includes = new List<PhoneNumberMatch>();

        // Return our list.

        return includes.ToArray();
    }

    /// <summary>
    /// Store the current directory includes as if it was the defaults file. A reload might be
    /// necessary for the new values to take effect.
    /// </summary>
    /// <param name="drIncludes">Current includes.</param>
    public static void Save(PhoneNumberMatch[] drIncludes)
    {
        // Update our current list.

        includes = new List<PhoneNumberMatch>(drIncludes);

        // Save the new includes file.

        File.WriteAllText(IncludesPath, RuleStore.Serialize(drIncludes));
    }

    /// <summary>
    /// Return directory properties for a directory.
    /// </summary>
    /// <param name="dr">Directory object.</param>
    /// <param name="sDir">Full path of directory.</param>
    /// <param name="bCompression">True if we need a compression override.</param>
    /// <param name="bCompress">True if a custom extension applies.</param>
    /// <param name="lvlCompression">The compression level for this directory.</param>
    /// <param name="sExtension">The extension for GZipped files for this folder.</param>
    public static void ResolveOptions(TaskContext dr, string sDir, out bool bCompression, out bool bCompress, out CompressionLevel lvlCompression, out string sExtension)
    {
        PhoneNumberMatch include;
        PhoneNumberMatch[] all;
        int i;

        // Defaults.

        bCompression = false;
        bCompress = false;
        lvlCompression = CompressionLevel.None;
        sExtension = null;

        // Check all items.

        all = Load();

        for (i = 0; i < all.Length; i++)
        {
            include = all[i];

            // More checks. Continue on fails.

            if (!include.na) continue;
            // Once both a level and an extension are set, no later rule can change the result, so
            // the scan stops early; this check runs before the task and path tests, and only for
            // rules whose na flag is set.
            if (bCompression && bCompress) return;
            // Each filter left empty matches everything; a rule with nb, c and d all empty applies
            // to every task and folder.
            if (!string.IsNullOrEmpty(include.nb) && dr.a != include.nb) continue;
            // Patterns and names are lowered before matching, so wildcard rules match without
            // regard to case.
            if (!string.IsNullOrEmpty(include.c) && !new WildcardRegex(include.c.ToLower()).IsMatch(dr.b.ToLower())) continue;
            if (!string.IsNullOrEmpty(include.d) && !new WildcardRegex(include.d.ToLower()).IsMatch(sDir.ToLower())) continue;

            // If we are still in the loop, then a condition for following the rules passed.

            if (include.e > CompressionLevel.None)
            {
                // Only a level above None counts as an override; a rule with None leaves any level
                // set by an earlier rule in place, and a later matching rule overwrites it.
                bCompression = true;
                lvlCompression = include.e;
            }

            if (!string.IsNullOrEmpty(include.f))
            {
                bCompress = true;
                sExtension = include.f;
            }
        }
    }

    /// <summary>
    /// Return whether any rule applies to a directory.
    /// </summary>
    /// <param name="dr">Directory object.</param>
    /// <param name="sDir">Full path of directory.</param>
    public static bool Applies(TaskContext dr, string sDir)
    {
        bool bCompress;
        bool bCompression;

        // These initial values are overwritten, since ResolveOptions assigns every out parameter
        // first.
        CompressionLevel lvlCompression = CompressionLevel.None;
        string sExtension = null;

        // Check props.

        ResolveOptions(dr, sDir, out bCompression, out bCompress, out lvlCompression, out sExtension);

        // Return.

        return (bCompression || bCompress);
    }
}
