using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using Newtonsoft.Json;

public class FolderInfo
{
	private UTF8Encoding Encoding = new UTF8Encoding();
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
