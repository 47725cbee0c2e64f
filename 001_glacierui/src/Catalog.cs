/*
 * Keeps a list of catalog entries with a label and creation date, and reads and writes it as JSON.
 * Load walks a Json.NET token stream, picks out the three top-level keys and hands each entry
 * object to CatalogEntry.FromReader. Save writes the same layout by hand to a side file and then
 * moves it into place. Every access to the list locks on the list itself.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class Catalog
{
	UTF8Encoding encoding = new UTF8Encoding();
	public string Label;
	public DateTime Created = DateTime.MinValue;

	// The names another part calls these by.
	public DateTime LastModified { get { return Created; } set { Created = value; } }
	public long TotalLength { get { return TotalSize; } }
	public CatalogEntry[] Items { get { return Snapshot; } }
	List<CatalogEntry> entries = new List<CatalogEntry>();

	public CatalogEntry[] Snapshot
	{
		get
		{
			lock (entries)
			{
				// Copies under the lock so callers can enumerate the result while other threads
				// add or remove entries.
				return entries.ToArray();
			}
		}
	}

	public bool IsEmpty
	{
		get
		{
			lock (entries)
			{
				return (entries.Count < 1);
			}
		}
	}

	public long TotalSize
	{
		get
		{
			long total = 0;

			lock (entries)
			{
				foreach (CatalogEntry entry in entries)
				{
					total += entry.Size;
				}
			}

			return total;
		}
	}



	public static Catalog Load(StreamReader input)
	{
		// Stays false until the inventory key is seen; after that, every object start is read as
		// one entry.
		bool inInventory = false;

		Catalog catalog = new Catalog();

		JsonTextReader reader = null;
		try
		{
			reader = new JsonTextReader(input);
			while (reader.Read())
			{
				if (!inInventory)
				{
					// Tokens without a value, such as object starts and ends, are skipped while
					// looking for the top-level keys.
					if (reader.Value == null) continue;

					switch ((string)reader.Value)
					{
						case "__description__":
							reader.Read();
							catalog.Label = (string)reader.Value;
							break;

						case "__date__":
							reader.Read();
							try
							{
								if (reader.Value is DateTime)
								{
									catalog.Created = (DateTime)reader.Value;
								}
								else
								{
									catalog.Created = DateTime.Parse((string)reader.Value);
								}
							}
							catch
							{
								Logger.Instance.Error("Error parsing date value: " + reader.Value.ToString());
							}
							break;

						case "__inventory__":
							// The entries' own object starts follow the one that holds them.
							reader.Read();
							inInventory = true;
							break;
					}
					continue;
				}

				if (reader.TokenType == JsonToken.StartObject)
				{
					// FromReader reads through the entry's own EndObject, so the loop resumes
					// after it; the closing braces of the inventory and root objects are then
					// skipped.
					catalog.Add(CatalogEntry.FromReader(reader));
				}
			}
		}
		catch (Exception ex)
		{
			// A read error is logged, and the entries parsed so far are still returned.
			Logger.Instance.Error("JSON reader read error: " + ex.ToString());
		}
		finally
		{
			if (reader != null)
			{
				reader.Close();
				reader = null;
			}
		}

		return catalog;
	}

	public void Save(string path)
	{
		// If writing throws, the move below is never reached, so a partly written file does not
		// replace the one at path.
		string tempPath = path + ".tmp";
		Stream stream = File.Open(tempPath, FileMode.Create, FileAccess.Write, FileShare.Read);
		try
		{
			// The keys are the ones Load looks for: the description, the date, then the entries.
			string header = string.Format("{{{0}\"__description__\":\"{1}\",{0}\"__date__\":\"{2}\",{0}\"__inventory__\":{{",
"\r\n",
Label,
ServerTime.FormatUtcStamp(Created));
			stream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
			lock (entries)
			{
				for (int i = 0; i < entries.Count; i++)
				{
					CatalogEntry entry = entries[i];
					// Each entry is keyed by its name and repeats it under N. The comma is added
					// only when another entry follows, so with two entries the first ends in a
					// comma and the second does not. Dates use the round-trip o format.
					string line = string.Format("{0}\"{1}\":{{\"N\":\"{1}\",\"T\":\"{2}\",\"D\":\"{3:o}\",\"S\":{4},\"H\":\"{5}\"}}{6}",
						@"
",
											entry.Name, entry.Info.Serialize(), entry.Modified, entry.Size, entry.Tag,
											(i + 1 < entries.Count) ? "," : "");
					stream.Write(encoding.GetBytes(line), 0, encoding.GetByteCount(line));
				}
			}
			// Closes the inventory object and then the root object opened in the header.
			string footer = "\r\n}}";
			stream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));
			stream.Close();
		}
		finally
		{
			if (stream != null)
			{
				stream.Dispose();
			}
		}
		FileSystemHelper.MoveFile(tempPath, path);
	}

	/// <summary>
	/// Removes only the first entry with a matching name. An unknown name is only logged.
	/// </summary>
	// The name another part calls Remove by.
	public void RemoveItem(string name)
	{
		Remove(name);
	}

	public void Remove(string name)
	{
		lock (entries)
		{
			CatalogEntry found = null;
			foreach (CatalogEntry entry in entries)
			{
				if (entry.Name == name)
				{
					found = entry;
					break;
				}
			}

			if (found != null)
			{
				entries.Remove(found);
			}
			else
			{
				Logger.Instance.Error("This object doesn't exist in the inventory");
			}
		}
	}

	public void Add(CatalogEntry entry)
	{
		lock (entries)
		{
			entries.Add(entry);
		}
	}

	public void Clear()
	{
		lock (entries)
		{
			entries.Clear();
		}
	}
}
