/*
 * Describes one stored item: a name and tag kept as UTF-8 bytes, a size, a modification time and a
 * StoredValue. FromReader fills an entry from one JSON object in the layout Catalog.Save writes,
 * reading each short key and then the token after it.
 */
using Newtonsoft.Json;
using System;
using System.Text;

public class CatalogEntry
{
	static UTF8Encoding encoding = new UTF8Encoding();
	public StoredValue Info = new StoredValue(null);
	byte[] nameBytes;
	public long Size;

	// The names another part calls these by.
	public StoredValue amu { get { return this.Info; } set { this.Info = value; } }
	public StoredValue Record { get { return this.Info; } set { this.Info = value; } }
	public StoredValue Metadata { get { return this.Info; } set { this.Info = value; } }
	public bool HasRelatedExtension { get { return this.IsTemporary; } }
	public DateTime Timestamp { get { return this.Modified; } }
	public string Location { get { return this.Tag; } }
	public long e { get { return this.Size; } set { this.Size = value; } }
	public string dg_ { get { return this.Name; } set { this.Name = value; } }
	public string b { get { return this.Tag; } set { this.Tag = value; } }
	byte[] tagBytes;

	public string Name
	{
		get
		{
			// Unset bytes read back as an empty string, never null.
			if (nameBytes == null || nameBytes.Length < 1)
			{
				return string.Empty;
			}
			return encoding.GetString(nameBytes);
		}
		set
		{
			// Null or empty input is ignored, so the previous name stays.
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			nameBytes = encoding.GetBytes(value);
		}
	}

	public string Tag
	{
		get
		{
			if (tagBytes == null || tagBytes.Length < 1)
			{
				return string.Empty;
			}
			return encoding.GetString(tagBytes);
		}
		set
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			tagBytes = encoding.GetBytes(value);
		}
	}

	public bool IsTemporary
	{
		get
		{
			// True when the stored value's text ends in a backslash.
			return Info.Text.EndsWith(@"\");
		}
	}

	public DateTime Modified = DateTime.MinValue;

	public CatalogEntry(string name, StoredValue info)
	{
		Name = name;
		Info = info;
	}

	private CatalogEntry() { }


	public static CatalogEntry FromReader(JsonTextReader reader)
	{
		CatalogEntry entry = new CatalogEntry();

		// Stops at this entry's EndObject, leaving the reader there for Catalog.Load to continue.
		while (reader.Read() && JsonToken.EndObject != reader.TokenType)
		{
			object value = reader.Value;

			if (value == null) { continue; }

			switch ((String)reader.Value)
			{
				case "N":
					reader.Read();
					entry.Name = (String)reader.Value;
					break;

				case "D":
					try
					{
						reader.Read();
						// Json.NET may already have turned the text into a DateTime; otherwise the
						// string is parsed, and a failure leaves Modified unchanged.
						if (reader.Value is DateTime)
						{
							entry.Modified = (DateTime)reader.Value;
						}
						else
						{
							entry.Modified = DateTime.Parse((string)reader.Value);
						}
					}
					catch (Exception ex)
					{
						Logger.Instance.Error(string.Format("Error parsing date value: {0}: {1}", reader.Value, ex.ToString()));
					}
					break;

				case "S":
					reader.Read();
					// Json.NET gives JSON integers as long; a quoted number is parsed from its
					// string.
					if (reader.Value is long)
					{
						entry.Size = (long)reader.Value;
					}
					else
					{
						entry.Size = long.Parse((string)reader.Value);
					}
					break;

				case "H":
					reader.Read();
					entry.Tag = (string)reader.Value;
					break;

				case "T":
					reader.Read();
					string typeText = (string)reader.Value;
					try
					{
						// Info is replaced only if parsing succeeds. Save writes N before T, so
						// Name is already set when an empty text falls back to it.
						entry.Info = StoredValue.Parse(typeText);
						if (String.IsNullOrEmpty(entry.Info.Text))
						{
							entry.Info.Text = entry.Name;
						}
					}
					catch (Exception ex)
					{
						Logger.Instance.Error(string.Format("Error parsing type value: {0}:{1}", typeText, ex.ToString()));
					}
					break;
			}
		}

		return entry;
	}
}
