/*
 * Holds the shared state of a file list, namely the current folder, the view, the last path and
 * the selected entries, along with helpers that adjust path separators and escape paths for URLs.
 * Setting CurrentFolder empties the selection, and CollectSelection rebuilds it from a ListView's
 * selected items, which the other selection properties then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
public static class FileWriter
{
	public const string ForwardSlash = "/";

	public const string ParentDirectory = "..";

	public const string BackSlash = "\\";

	public static FolderInfo CurrentView;

	private static Result currentFolder;

	public static string LastPath;

	/// <summary>
	/// A flattened selection: an item tagged with a FileEntry array adds every element, so the
	/// count can exceed the number of selected rows.
	/// </summary>
	private static List<FileEntry> selectedEntries = new List<FileEntry>();

	public static Result CurrentFolder
	{
		get
		{
			return FileWriter.currentFolder;
		}
		set
		{
			// Null is rejected, and any assignment, even of the same folder, clears the selection.
			if (null == value)
			{
				throw new ArgumentNullException(StringTable2.a(13167));
			}
			FileWriter.currentFolder = value;
			FileWriter.selectedEntries.Clear();
		}
	}

	public static bool HasMultipleSelection
	{
		get
		{
			// Counts entries, not rows, so a single row tagged with two FileEntry objects already
			// counts as multiple.
			return FileWriter.selectedEntries.Count > 1;
		}
	}

	public static void CollectSelection(ListView listView)
	{
		FileWriter.selectedEntries.Clear();
		if (listView.SelectedItems == null)
		{
			Diagnostics2.Instance.Error(StringTable2.a(13184));
			return;
		}
		foreach (ListViewItem listViewItem in listView.SelectedItems)
		{
			// Items whose Tag is neither a FileEntry nor a FileEntry array are skipped.
			FileEntry entry = listViewItem.Tag as FileEntry;
			if (null != entry)
			{
				FileWriter.selectedEntries.Add(listViewItem.Tag as FileEntry);
			}
			if (listViewItem.Tag is FileEntry[])
			{
				FileWriter.selectedEntries.AddRange(listViewItem.Tag as FileEntry[]);
			}
		}
	}

	public static FileEntry[] SelectedItemsArray
	{
		get
		{
			return FileWriter.selectedEntries.ToArray();
		}
	}

	public static FileEntry FirstSelected
	{
		get
		{
			if (FileWriter.selectedEntries.Count <= 0)
			{
				return null;
			}
			return FileWriter.selectedEntries[0];
		}
	}

	public static bool HasSelection
	{
		get
		{
			return !(null == FileWriter.FirstSelected);
		}
	}

	public static bool EndsWithBackslash(string path)
	{
		return !string.IsNullOrEmpty(path) && path.EndsWith(StringTable2.a(22957));
	}

	public static string EnsureTrailingBackslash(string path)
	{
		// Null and empty paths come back unchanged; otherwise the separator is appended only when
		// it is missing, so a second call adds nothing.
		if (!string.IsNullOrEmpty(path) && !path.EndsWith(StringTable2.a(22957)))
		{
			return path + StringTable2.a(22957);
		}
		return path;
	}

	public static string EnsureTrailingSlash(string path)
	{
		if (!string.IsNullOrEmpty(path) && !path.EndsWith(StringTable2.a(22955)))
		{
			return path + StringTable2.a(22955);
		}
		return path;
	}

	public static string EnsureLeadingBackslash(string path)
	{
		string text = path;
		// Only null passes through unchanged, so an empty string becomes the separator alone.
		if (text != null && !path.StartsWith(StringTable2.a(22957)))
		{
			return path.Insert(0, StringTable2.a(22957));
		}
		return path;
	}

	public static string EncodeUrlPath(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		// After escaping, three substitutions run in order, each on the result of the one before;
		// empty input returns null, not an empty string.
		string text = Uri.EscapeUriString(path);
		text = text.Replace(StringTable2.a(13258), StringTable2.a(13260));
		text = text.Replace(StringTable2.a(13248), StringTable2.a(13250));
		text = text.Replace(StringTable2.a(30750), StringTable2.a(13270));
		return text;
	}

	public static void WriteFileWithAttributes(string path, string destination, string contents)
	{
		// WriteAllText overwrites any existing file at path before FileHelper.MoveFile moves it to
		// destination.
		File.WriteAllText(path, contents);
		FileHelper.MoveFile(path, destination);
	}
}
