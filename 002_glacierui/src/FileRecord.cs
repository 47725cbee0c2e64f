using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using Newtonsoft.Json;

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
	// The names the other parts call these by.
	public string Text { get { return this.Content; } set { this.Content = value; } }
	public string dh_ { get { return this.Content; } set { this.Content = value; } }
	public string cl_ { get { return this.Content; } set { this.Content = value; } }
	public ExpiryOptions Tag { get { return this.Options; } set { this.Options = value; } }
	public DateTime Timestamp { get { return this.Expiry; } set { this.Expiry = value; } }
	public string Name { get { return this.Content; } set { this.Content = value; } }
	public string Description { get { return this.Content; } }
	public string ArchiveName { get { return this.Content; } }
	public DateTime Version { get { return this.Expiry; } }
	public DateTime CreatedDate { get { return this.Expiry; } }
	public ExpiryOptions aeb { get { return this.Options; } set { this.Options = value; } }
	public DateTime ana { get { return this.Expiry; } set { this.Expiry = value; } }
	public string cm_ { get { return this.Content; } set { this.Content = value; } }
	public DateTime cyt { get { return this.Expiry; } set { this.Expiry = value; } }
	public ExpiryOptions anb { get { return this.Options; } set { this.Options = value; } }
	public string a() { return this.Serialize(); }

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
		if (this.Options.HasAnyFlag)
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
			desc.Options = ExpiryOptions.ParseId(xml.DocumentElement["checksum"].InnerText);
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
		// The form Serialize writes: the version, /filepath/ and the path in base64, /timestamp/,
		// an optional /checksum/, then /place_holder. Other text stays the path as it is.
		int path = urlFormat.IndexOf("/filepath/");
		int stamp = urlFormat.IndexOf("/timestamp/", path + 1);
		int end = urlFormat.LastIndexOf("/place_holder");
		if (path < 0 || stamp < 0 || end < stamp)
		{
			return desc;
		}
		int checksum = urlFormat.IndexOf("/checksum/", stamp);
		int stampEnd = checksum < 0 ? end : checksum;
		desc.Content = FileRecord.UTF8.GetString(System.Convert.FromBase64String(urlFormat.Substring(path + 10, stamp - path - 10)));
		desc.Expiry = TimeConverter.ParseCompactStamp(urlFormat.Substring(stamp + 11, stampEnd - stamp - 11));
		if (checksum >= 0)
		{
			desc.Options = ExpiryOptions.Parse(urlFormat.Substring(checksum + 10, end - checksum - 10));
		}

		return desc;
	}

	static FileRecord()
	{
		FileRecord.FORMATVERSION = "1.0";
		FileRecord.UTF7 = new UTF7Encoding();
	}
}
