/*
 * Keeps two lists of FileFilter entries in memory, fills them from an XML file when constructed
 * and writes both back after every replacement. The constructor stores the path and calls Load at
 * once; ReplaceEntries swaps one list's contents and then calls Save, which serializes both lists.
 * Each list object is also its own lock, shared by the copying getters, ReplaceEntries, IsAllowed,
 * Load and Save, so these members never see a list halfway through a refill.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public abstract class PhoneNumberFormats
{
    private string filePath;
    /// <summary>
    /// Both lists are only cleared and refilled, never reassigned, so each list object stays a
    /// stable lock target for the life of the instance.
    /// </summary>
    private List<FileFilter> primaryEntries = new List<FileFilter>();
    private List<FileFilter> secondaryEntries = new List<FileFilter>();

    /// <summary>
    /// The static constructor sets these before any instance constructor runs, so Load can already
    /// use them to find elements.
    /// </summary>
    private static readonly string rootElement;
    private static readonly string primaryElement;
    private static readonly string secondaryElement;

    /// <summary>
    /// Returns a copy, so callers can enumerate it while another thread replaces the list.
    /// </summary>
    // The names another part calls the two lists by.
    public FileFilter[] Selections { get { return PrimaryEntries; } }
    public FileFilter[] TemporarySelections { get { return SecondaryEntries; } }

    public FileFilter[] PrimaryEntries
    {
        get
        {
            // The copy is taken under the list's lock, and the returned array does not change when
            // the list is refilled later.
            List<FileFilter> tmp = primaryEntries;
            FileFilter[] entries;
            lock (tmp)
            {
                entries = primaryEntries.ToArray();
            }
            return entries;
        }
    }

    public FileFilter[] SecondaryEntries
    {
        get
        {
            List<FileFilter> tmp = secondaryEntries;
            FileFilter[] entries;
            lock (tmp)
            {
                entries = secondaryEntries.ToArray();
            }
            return entries;
        }
    }

    public PhoneNumberFormats(string path)
    {
        filePath = path;
        Load();
    }

    /// <summary>
    /// A listType of 1 selects the primary list and 2 the secondary; any other value is logged and
    /// leaves both lists unchanged, yet Save still runs.
    /// </summary>
    public void ReplaceEntries(int listType, FileFilter[] entries)
    {
        switch (listType)
        {
            case 1:
                {
                    lock (primaryEntries)
                    {
                        primaryEntries.Clear();
                        primaryEntries.AddRange(entries);
                    }
                    break;
                }
            case 2:
                {
                    lock (secondaryEntries)
                    {
                        secondaryEntries.Clear();
                        secondaryEntries.AddRange(entries);
                    }
                    break;
                }
            default:
                Diagnostics2.Instance.Error(StringTable2.a(21696) + listType.ToString());
                break;
        }
        Save();
    }

    // The name another part calls IsAllowed by.
    public bool IsValid(string path) { return IsAllowed(path); }

    /// <summary>
    /// A path fails if the primary list has at least one inverted entry and none of them matches
    /// it, or if any inverted secondary entry matches it; non-inverted entries never affect the
    /// result. For example, with two inverted primary entries and a path that matches neither,
    /// count is 2 and matched is false, so the result is false.
    /// </summary>
    public bool IsAllowed(string path)
    {
        lock (primaryEntries)
        {
            int count = 0;
            bool matched = false;
            foreach (FileFilter item in primaryEntries)
            {
                if (item.isInverted)
                {
                    count++;
                }
                if (!item.isInverted)
                {
                    continue;
                }
                if (item.IsMatch(path))
                {
                    matched = true;
                    break;
                }
            }
            // With no inverted primary entries, count stays 0 and only the secondary check
            // decides.
            if (count > 0 && !matched)
            {
                return false;
            }
        }
        lock (secondaryEntries)
        {
            foreach (FileFilter item in secondaryEntries)
            {
                if (item.isInverted && item.IsMatch(path))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Each list is locked only while its own entries are written, so the two lists are not
    /// captured together as one snapshot.
    /// </summary>
    private void Save()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(StringTable2.a(20280), rootElement);
        sb.AppendFormat(StringTable2.a(20280), primaryElement);
        lock (primaryEntries)
        {
            foreach (FileFilter item in primaryEntries)
            {
                sb.Append(item.ToXmlString());
            }
        }
        sb.AppendFormat(StringTable2.a(20269), primaryElement);
        sb.AppendFormat(StringTable2.a(20280), secondaryElement);
        lock (secondaryEntries)
        {
            foreach (FileFilter item in secondaryEntries)
            {
                sb.Append(item.ToXmlString());
            }
        }
        sb.AppendFormat(StringTable2.a(20269), secondaryElement);
        sb.AppendFormat(StringTable2.a(20269), rootElement);
        FileWriter.SaveTextFile(filePath + StringTable2.a(21789), filePath, sb.ToString());
    }

    /// <summary>
    /// A missing file returns at once and leaves both lists empty.
    /// </summary>
    private void Load()
    {
        if (!FileHelper.FileExists(filePath))
        {
            return;
        }
        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(filePath);
            // The XmlElement indexer gives the first child element with that name, or null when
            // there is none, and null skips that list.
            XmlNode xmlNode = xmlDocument.DocumentElement[primaryElement];
            if (xmlNode != null)
            {
                if (xmlNode.HasChildNodes)
                {
                    foreach (XmlNode childNode in xmlNode.ChildNodes)
                    {
                        lock (primaryEntries)
                        {
                            primaryEntries.Add(FileFilter.FromXmlNode(childNode));
                        }
                    }
                }
            }
            XmlNode xmlNode2 = xmlDocument.DocumentElement[secondaryElement];
            if (xmlNode2 != null)
            {
                if (xmlNode2.HasChildNodes)
                {
                    foreach (XmlNode childNode2 in xmlNode2.ChildNodes)
                    {
                        lock (secondaryEntries)
                        {
                            secondaryEntries.Add(FileFilter.FromXmlNode(childNode2));
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // A read or parse failure is logged and swallowed, so entries added before the failure
            // stay and the constructor still completes.
            Diagnostics2.Instance.Error(StringTable2.a(21778) + ex.ToString());
        }
    }

    static PhoneNumberFormats()
    {
        rootElement = StringTable2.a(21803);
        primaryElement = StringTable2.a(21806);
        secondaryElement = StringTable2.a(20313);
    }
}
