using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using Newtonsoft.Json;

public class FolderInfo
{
	private ASCIIEncoding Encoding = new ASCIIEncoding();
	private List<FileEntry> _Files = new List<FileEntry>();
	
	public string Title;
	public DateTime lastModified = DateTime.MinValue;

	public FileEntry[] Entries {
		get {
			FileEntry[] list;
			lock (this._Files) {
				list = this._Files.ToArray();
			}
			return list;
		}
	}

	public bool IsEmpty {
		get {
			bool isEmpty;
			lock (this._Files) {
				isEmpty = this._Files.Count < 1;
			}
			return isEmpty;
		}
	}

	public long TotalSize {
		get {
			long totalBytes = 0;

			lock (this._Files)
			{
				foreach (FileEntry file in this._Files)
				{
					totalBytes += file.Size;
				}
			}

			return totalBytes;
		}
	}

	public static FolderInfo Load(StreamReader sr)
	{
		bool opened = false;
		FolderInfo list = new FolderInfo();
		JsonTextReader jsonReader = null;

		try
		{
			jsonReader = new JsonTextReader(sr);

			while (jsonReader.Read())
			{
				if (false == opened)
				{
					if (null != jsonReader.Value)
					{
						if ("ID" == (string)jsonReader.Value)
						{
							jsonReader.Read();
							list.Title = (string)jsonReader.Value;
						}
						else if ("LastVaultInventoryRetrieval" == (string)jsonReader.Value)
						{
							jsonReader.Read();

							try
							{
								if (jsonReader.Value is DateTime)
								{
									list.lastModified = (DateTime)jsonReader.Value;
								}
								else
								{
									list.lastModified = DateTime.Parse((string)jsonReader.Value);
								}
							}
							catch
							{
								Diagnostics2.Instance.Error("Error loading upload queue, cannot understand date time: " + jsonReader.Value.ToString());
							}
						}
						else if ("Files" == (string)jsonReader.Value)
						{
							opened = true;
						}
					}
				}
				else if (JsonToken.StartObject == jsonReader.TokenType)
				{
					list.AddEntry(FileEntry.Load(jsonReader));
				}
			}
		}
		catch(Exception ex)
		{
			Diagnostics2.Instance.Error("Error loading upload list: " + ex.ToString());
		}
		finally
		{
			if (null != jsonReader)
			{
				jsonReader.Close();
				jsonReader = null;
			}
		}

		return list;
	}

	public void Save(string filePath)
	{
		string saveToFilePath = filePath + ".json";
		System.IO.Stream fs = File.Open(saveToFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read); // don't want it messed with in the middle of serializing it

		try
		{
			string output = string.Format("{0} \"ID\": \"{1}\", \"LastVaultInventoryRetrieval\": \"{2}\", \"Files\": [", "{", this.Title, TimeConverter.FormatUtcStamp(this.lastModified));
			fs.Write(this.Encoding.GetBytes(output), 0, this.Encoding.GetByteCount(output));

			lock (this._Files)
			{
				for (int i = 0; i < this._Files.Count; i++)
				{
					FileEntry file = this._Files[i];

					string objFormat = "{0} \"Filepath\": \"{1}\", \"Status\": \"{2}\", \"TimeStamp\": \"{3}\", \"Length\": {4}, \"Description\": \"{5}\" }}{6}";
					string obj = string.Format(objFormat,
									"{", file.Name, file.Payload.Serialize(),
									file.Timestamp, file.Size, file.Text,
									(i + 1) < this._Files.Count ? "," : string.Empty);

					fs.Write(this.Encoding.GetBytes(obj), 0, this.Encoding.GetByteCount(obj));
				}
			}

			const string end = "] }";
			fs.Write(this.Encoding.GetBytes(end), 0, this.Encoding.GetByteCount(end));
			fs.Close();
		}
		finally
		{
			if (null != fs)
			{
				((IDisposable)fs).Dispose();
			}
		}

		FileHelper.MoveFile(saveToFilePath, filePath);
	}

	public void RemoveEntry(string filePath)
	{
		FileEntry removeFile = null;

		lock (this._Files)
		{
			foreach (FileEntry file in this._Files)
			{
				if (file.Name == filePath)
				{
					removeFile = file;
					break;
				}
			}

			if (null != removeFile)
			{
				this._Files.Remove(removeFile);
			}
			else
			{
				Diagnostics2.Instance.Error("Could not find/remove pending upload: ");
			}
		}
	}

	public void AddEntry(FileEntry item)
	{
		lock (this._Files)
		{
			this._Files.Add(item);
		}
	}

	public void ClearEntries()
	{
		lock (this._Files)
		{
			this._Files.Clear();
		}
	}
}

public class FileEntry
{
	private static UTF8Encoding UTF8 = new UTF8Encoding();

	private byte[] _FilePath;
	private byte[] _Description;

	public long Size;
	public DateTime Timestamp = DateTime.MinValue;

	public string Name {
		get {
			if (this._FilePath != null && this._FilePath.Length > 0)
			{
				return FileEntry.UTF8.GetString(this._FilePath);
			}

			return string.Empty;
		}
		set {
			if (string.IsNullOrEmpty(value))
			{
				return;
			}

			this._FilePath = FileEntry.UTF8.GetBytes(value);
		}
	}

	public string Text {
		get {
			if (this._Description != null && this._Description.Length > 0)
			{
				return FileEntry.UTF8.GetString(this._Description);
			}

			return string.Empty;
		}
		set {
			if (string.IsNullOrEmpty(value))
			{
				return;
			}

			this._Description = FileEntry.UTF8.GetBytes(value);
		}
	}

	public bool HasMarker {
		get {
			return this.Payload.Content.EndsWith("uploadfolder");
		}
	}

	public FileRecord Payload = new FileRecord((string)null);

	public FileEntry(string filePath, FileRecord description)
	{
		this.Name = filePath;
		this.Payload = description;
	}
	
	private FileEntry() {}

	public static FileEntry Load(JsonTextReader jsonObjectReader)
	{
		FileEntry file = new FileEntry();
		
		while (jsonObjectReader.Read())
		{
			if (JsonToken.EndObject == jsonObjectReader.TokenType)
			{
				break;
			}

			object value = jsonObjectReader.Value;

			if (null != value)
			{
				string name = (string)jsonObjectReader.Value;
				if (null != name)
				{
					switch (name)
					{
						case "Filepath":
							jsonObjectReader.Read();
							file.Name = (string)jsonObjectReader.Value;
							break;
						case "TimeStamp":
							try
							{
								jsonObjectReader.Read();
								if (jsonObjectReader.Value is DateTime)
								{
									file.Timestamp = (DateTime)jsonObjectReader.Value;
								}
								else
								{
									file.Timestamp = DateTime.Parse((string)jsonObjectReader.Value);
								}
							}
							catch(Exception ex)
							{
								Diagnostics2.Instance.Error(string.Format("Error parsing file TimeStamp {0}: {1}", jsonObjectReader.Value, ex.ToString()));
							}
							break;
						case "Length":
							jsonObjectReader.Read();
							if (jsonObjectReader.Value is long)
							{
								file.Size = (long)jsonObjectReader.Value;
							}
							else
							{
								file.Size = long.Parse((string)jsonObjectReader.Value);
							}
							break;
						case "Description":
							jsonObjectReader.Read();
							file.Text = (string)jsonObjectReader.Value;
							break;
						case "Status":
							jsonObjectReader.Read();
							string description = (string)jsonObjectReader.Value;
							try
							{
								file.Payload = FileRecord.Parse(description);
								
								if (string.IsNullOrEmpty(file.Payload.Content))
								{
									file.Payload.Content = file.Name;
								}
							}
							catch (Exception ex)
							{
								Diagnostics2.Instance.Error(string.Format("Error parsing file Status {0}: {1}", description, ex.ToString()));
							}
							break;
					}
				}
			}
		}

		return file;
	}
}

public class FileRecord
{
	private static System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
	private static readonly string FORMATVERSION;
	private static System.Text.UTF7Encoding UTF7;

	private string _FilePath;

	public string Content {
		get {
			return this._FilePath;
		}
		set {
			this._FilePath = value;
		}
	}
	public DateTime Expiry = DateTime.MinValue;
	public ExpiryOptions Options = new ExpiryOptions();

	private FileRecord() {}

	public FileRecord(string filePath, DateTime modificationTS, ExpiryOptions checksum)
	{
		this.Content = (null == filePath) ? string.Empty : filePath;
		this.Expiry = modificationTS;
		this.Options = checksum;
	}

	public FileRecord(string filePath, DateTime modificationTS)
	{
		this.Content = (null == filePath) ? string.Empty : filePath;
		this.Expiry = modificationTS;
	}

	public FileRecord(string filePath)
	{
		this.Content = (null == filePath) ? string.Empty : filePath;
		this.Expiry = DateTime.MinValue;
	}

	public string Serialize()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("{0}/", FileRecord.FORMATVERSION);
		sb.AppendFormat("/filepath/{0}", System.Convert.ToBase64String(FileRecord.UTF8.GetBytes(this.Content)));
		sb.AppendFormat("/timestamp/{0}", TimeConverter.FormatUtcCompact(this.Expiry));
		if (this.Options.IsSet)
		{
			sb.AppendFormat("/checksum/{0}", this.Options.Serialize());
		}
		sb.Append("/place_holder");
		return sb.ToString();
	}

	public static FileRecord Parse(string json)
	{
		bool IsXml = json.StartsWith("<?xml");
		
		if (false == IsXml)
		{
			if (json.StartsWith("{"))
			{
				return FileRecord.LoadFromJSON(json);
			}
			
			return FileRecord.LoadFromURLFormat(json);
		}

		return FileRecord.LoadFromXml(json);
	}

	private static FileRecord LoadFromXml(string json)
	{
		XmlDocument xml = new XmlDocument();
		xml.XmlResolver = null;
		xml.LoadXml(json);

		if (null == xml.DocumentElement["GlacierDescriptions"])
		{
			return LoadFromXml_OldSchoolA(xml);
		}

		if ("1.0" == xml.DocumentElement["GlacierDescriptions"].InnerText)
		{
			return LoadFromXml_Ver10(xml);
		}

		if ("2.0" == xml.DocumentElement["GlacierDescriptions"].InnerText)
		{
			return LoadFromXml_Ver20(xml);
		}

		if ("3.0" == xml.DocumentElement["GlacierDescriptions"].InnerText)
		{
			return LoadFromXml_Ver30(xml);
		}

		return LoadFromURLFormat("unknown");
	}

	private static FileRecord LoadFromXml_Ver10(XmlDocument xml)
	{
		FileRecord desc = new FileRecord((string)null);

		if (null != xml.DocumentElement["filepath"])
		{
			desc.Content = UTF8.GetString(Convert.FromBase64String(xml.DocumentElement["filepath"].InnerText));
		}

		if (null != xml.DocumentElement["modificationTS"])
		{
			desc.Expiry = TimeConverter.ParseCompactStamp(xml.DocumentElement["modificationTS"].InnerText);
		}

		if (null != xml.DocumentElement["checksum"])
		{
			desc.Options = ExpiryOptions.ParseCompact(xml.DocumentElement["checksum"].InnerText);
		}
		
		return desc;
	}

	private static FileRecord LoadFromXml_Ver20(XmlDocument xml)
	{
		FileRecord desc = new FileRecord((string)null);

		if (null != xml.DocumentElement["filepath"])
		{
			desc.Content = UTF8.GetString(Convert.FromBase64String(xml.DocumentElement["filepath"].InnerText));
		}

		if (null != xml.DocumentElement["modificationTS"])
		{
			desc.Expiry = TimeConverter.ParseCompactStamp(xml.DocumentElement["modificationTS"].InnerText);
		}

		if (null != xml.DocumentElement["checksum"])
		{
			desc.Options = ExpiryOptions.Parse(xml.DocumentElement["checksum"].InnerText);
		}
		
		return desc;
	}

	private static FileRecord LoadFromXml_Ver30(XmlDocument xml)
	{
		FileRecord desc = new FileRecord((string)null);

		if (null != xml.DocumentElement["filepath"])
		{
			desc.Content = UTF8.GetString(Convert.FromBase64String(xml.DocumentElement["filepath"].InnerText));
		}

		if (null != xml.DocumentElement["modificationTS"])
		{
			desc.Expiry = TimeConverter.ParseCompactStamp(xml.DocumentElement["modificationTS"].InnerText);
		}

		return desc;
	}

	private static FileRecord LoadFromXml_OldSchoolA(XmlDocument xml)
	{
		FileRecord desc = new FileRecord((string)null);

		if (null != xml.DocumentElement["filepath"])
		{
			desc.Content = UTF8.GetString(Convert.FromBase64String(xml.DocumentElement["filepath"].InnerText));
		}

		if (null != xml.DocumentElement["modificationTS"])
		{
			desc.Expiry = DateTime.Parse(xml.DocumentElement["modificationTS"].InnerText);
		}

		return desc;
	}

	private static FileRecord LoadFromJSON(string json)
	{
		FileRecord desc = new FileRecord((string)null);

		Jayrock.Json.JsonObject obj = (Jayrock.Json.JsonObject)Jayrock.Json.Conversion.JsonConvert.Import(json);
		
		if (null != obj["filepath"])
		{
			desc.Content = UTF7.GetString((new ASCIIEncoding()).GetBytes(obj["filepath"].ToString()));
		}

		if (null != obj["modificationTS"])
		{
			desc.Expiry = TimeConverter.ParseCompactStamp(obj["modificationTS"].ToString());
		}
	
		return desc;
	}

	private static FileRecord LoadFromURLFormat(string urlFormat)
	{
		FileRecord desc = new FileRecord((string)null);
		desc.Content = urlFormat;

		return desc;
	}

	static FileRecord()
	{
		FileRecord.FORMATVERSION = "1.0";
		FileRecord.UTF7 = new UTF7Encoding();
	}
}
