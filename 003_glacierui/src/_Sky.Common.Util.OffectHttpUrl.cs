/*
 * Keeps two locked lists of FileFilter entries and uses them to decide whether a URL passes: the
 * first list acts as an allow list when it holds any enabled entry, and the second acts as a deny
 * list. The constructor loads both lists from the XML file at the given path. Each SetUrlList call
 * replaces one list and then rewrites the whole file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Xml;

public abstract class OffectHttpUrl
{
	private string FilePath
	{
		get;
		set;
	}

	/// <summary>
	/// Returns a copy taken under the lock, so callers can enumerate it while other threads change
	/// the list.
	/// </summary>
	public FileFilter[] List1
	{
		get
		{
			FileFilter[] result;
			object value;
			Monitor.Enter(value = _list1);
			try
			{
				result = _list1.ToArray();
			}
			finally
			{
				Monitor.Exit(value);
			}
			return result;
		}
	}

	public FileFilter[] List2
	{
		get
		{
			FileFilter[] result;
			object value;
			Monitor.Enter(value = _list2);
			try
			{
				result = _list2.ToArray();
			}
			finally
			{
				Monitor.Exit(value);
			}
			return result;
		}
	}

	private List<FileFilter> _list1 = new List<FileFilter>();

	private List<FileFilter> _list2 = new List<FileFilter>();

	private static readonly string KEY1;

	private static readonly string KEY2;

	private static readonly string NAME;

	/// <summary>
	/// Element names for the root and the two list sections, shared by Save and Load.
	/// </summary>
	static OffectHttpUrl()
	{
		NAME = StringTable.a(12668);
		KEY1 = StringTable.a(12657);
		KEY2 = StringTable.a(16153);
	}

	public OffectHttpUrl(string filePath)
	{
		FilePath = filePath;
		// Load appends rather than replaces, so it must run here while both lists are still empty.
		Load();
	}

	public void SetUrlList(int type, FileFilter[] urls)
	{
		switch (type)
		{
		case 1:
		{
			object value;
			Monitor.Enter(value = _list1);
			try
			{
				_list1.Clear();
				_list1.AddRange(urls);
			}
			finally
			{
				Monitor.Exit(value);
			}
			break;
		}
		case 2:
			object value2;
			Monitor.Enter(value2 = _list2);
			try
			{
				_list2.Clear();
				_list2.AddRange(urls);
			}
			finally
			{
				Monitor.Exit(value2);
			}
			break;
		// An unknown type changes neither list, but Save below still rewrites the file.
		default:
			Log.ErrorLog.j("Invalid type:" + type);
			break;
		}
		Save();
	}

	/// <summary>
	/// The first lock is released before the second is taken, so the two lists are never held
	/// together.
	/// </summary>
	public bool EqualUrlList(string url)
	{
		object value;
		Monitor.Enter(value = _list1);
		try
		{
			bool foundMatch = false;
			int enabledCount = 0;
			foreach (FileFilter current in _list1)
			{
				if (current.IsEnabled)
				{
					enabledCount++;
				}
				if (current.IsEnabled && current.IsMatch(url))
				{
					foundMatch = true;
					break;
				}
			}
			// Example: one enabled entry that does not match gives enabledCount 1 and no match, so
			// the result is false. An empty or all-disabled first list lets _list2 alone decide.
			if (enabledCount > 0 && !foundMatch)
			{
				return false;
			}
		}
		finally
		{
			Monitor.Exit(value);
		}
		object value2;
		Monitor.Enter(value2 = _list2);
		try
		{
			foreach (FileFilter current2 in _list2)
			{
				if (current2.IsEnabled && current2.IsMatch(url))
				{
					return false;
				}
			}
		}
		finally
		{
			Monitor.Exit(value2);
		}
		return true;
	}

	/// <summary>
	/// Writes NAME as the root, with KEY1 and KEY2 sections holding each filter's ToXml text. Each
	/// list is locked on its own, so the two sections may reflect different moments.
	/// </summary>
	private void Save()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("<{0}>", NAME);
		stringBuilder.AppendFormat("<{0}>", KEY1);
		object value2;
		Monitor.Enter(value2 = _list1);
		try
		{
			foreach (FileFilter current2 in _list1)
			{
				stringBuilder.Append(current2.ToXml());
			}
		}
		finally
		{
			Monitor.Exit(value2);
		}
		stringBuilder.AppendFormat("</{0}>", KEY1);
		stringBuilder.AppendFormat("<{0}>", KEY2);
		object value;
		Monitor.Enter(value = _list2);
		try
		{
			foreach (FileFilter current in _list2)
			{
				stringBuilder.Append(current.ToXml());
			}
		}
		finally
		{
			Monitor.Exit(value);
		}
		stringBuilder.AppendFormat("</{0}>", KEY2);
		stringBuilder.AppendFormat("</{0}>", NAME);
		AppSelection.g(FilePath + StringTable.a(12450), FilePath, stringBuilder.ToString());
	}

	private void Load()
	{
		if (!FileSystemHelper.FileExists(FilePath))
		{
			return;
		}
		try
		{
			XmlDocument xmlDocument = new XmlDocument();
			// A null resolver keeps the parser from fetching external resources the file refers
			// to.
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(FilePath);
			// If the KEY1 section is missing, reading still goes on to KEY2.
			XmlNode xmlNode = xmlDocument.DocumentElement[KEY1];
			if (xmlNode != null && xmlNode.HasChildNodes)
			{
				IEnumerator enumerator = xmlNode.ChildNodes.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						XmlNode xmlNode2 = (XmlNode)enumerator.Current;
						lock (_list1)
						{
							_list1.Add(FileFilter.FromXml(xmlNode2));
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			XmlNode xmlNode3 = xmlDocument.DocumentElement[KEY2];
			if (xmlNode3 == null || !xmlNode3.HasChildNodes)
			{
				return;
			}
			IEnumerator enumerator2 = xmlNode3.ChildNodes.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					XmlNode xmlNode4 = (XmlNode)enumerator2.Current;
					lock (_list2)
					{
						_list2.Add(FileFilter.FromXml(xmlNode4));
					}
				}
			}
			finally
			{
				IDisposable disposable2 = enumerator2 as IDisposable;
				if (disposable2 != null)
				{
					disposable2.Dispose();
				}
			}
		}
		catch (Exception ex)
		{
			// A failure stops loading, and entries added before it stay in the lists.
			Log.ErrorLog.j("Load file failed:" + ex);
		}
	}
}
