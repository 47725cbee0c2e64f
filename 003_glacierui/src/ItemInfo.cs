/*
 * Holds one record that is filled from a JSON object or an XML string, and writes it back out as
 * JSON or XML. The public fields carry the data, and the region of alias properties exposes the
 * same fields under other names. A numeric unit code maps to and from text through UnitToText and
 * UnitFromText. An optional byte range is kept as Start and Length, with -1 meaning no range, and
 * HasRange decides whether it is written. Each reader and writer handles a different subset of
 * fields. For example, ToJson writes only the unit, name, signature and range, so a JSON round
 * trip does not keep the other fields.
 */
using System;
using System.Security;
using System.Text;
using System.Xml;
using Jayrock.Json;

public class ItemInfo
{
	/// <summary>
	/// FromJson leaves this default of 1 in place when the unit text is present but matches neither
	/// known value.
	/// </summary>
	public int Unit = 1;

	/// <summary>
	/// This starts non-null so that ToXml, which calls Signature.ToXml without a null check, works
	/// on a fresh instance.
	/// </summary>
	public ConfigEntry Signature = new ConfigEntry(null, null, null);

	public string UnitName;

	public string Name;

	public long Defaults;

	public string ContentType;

	public bool IsPartial;

	public DateTime Updated = DateTime.MinValue;

	public long Revision;

	public string Path;

	public string RangeText;

	public string Provider;

	public string Category;

	public string Owner;

	/// <summary>
	/// Start and Length both default to -1, which HasRange treats as having no range.
	/// </summary>
	public long Start = -1L;

	public long Length = -1L;

	public string Tag;

	#region Names the callers use (the letters follow the original order of the fields)
	/// <summary>
	/// Each member of this region is a plain alias with no logic of its own, so writing through one
	/// changes every other alias of the same field. For example, setting Url also changes u,
	/// ByteRange and Provider, and Vault, Payload, k and Status all share Signature. Completed
	/// reads and writes IsPartial.
	/// </summary>
	public int j { get { return this.Unit; } set { this.Unit = value; } }
	public ConfigEntry k { get { return this.Signature; } set { this.Signature = value; } }
	public string m { get { return this.Name; } set { this.Name = value; } }
	public long n { get { return this.Defaults; } set { this.Defaults = value; } }
	public string o { get { return this.ContentType; } set { this.ContentType = value; } }
	public string s { get { return this.Path; } set { this.Path = value; } }
	public string u { get { return this.Provider; } set { this.Provider = value; } }
	public long y { get { return this.Start; } set { this.Start = value; } }
	public long z { get { return this.Length; } set { this.Length = value; } }
	public bool cg_ { get { return this.HasRange; } }
	public static ItemInfo a(JsonObject json) { return ItemInfo.FromJson(json); }
	public string b() { return this.ToJson(); }
	public static string c(int unit) { return ItemInfo.UnitToText(unit); }
	public string e() { return this.ToXml(); }
	public static ItemInfo f(string xml) { return ItemInfo.FromXml(xml); }
	public int Kind { get { return this.Unit; } set { this.Unit = value; } }
	public static string DescribeKind(int unit) { return ItemInfo.UnitToText(unit); }
	public long PartStart { get { return this.Start; } set { this.Start = value; } }
	public long PartLength { get { return this.Length; } set { this.Length = value; } }
	public long Size { get { return this.Defaults; } set { this.Defaults = value; } }
	public long OutputSize { get { return this.Revision; } set { this.Revision = value; } }
	public string JobId { get { return this.Path; } set { this.Path = value; } }
	public ConfigEntry Vault { get { return this.Signature; } set { this.Signature = value; } }
	public bool Completed { get { return this.IsPartial; } set { this.IsPartial = value; } }
	public DateTime CreationDate { get { return this.Updated; } set { this.Updated = value; } }
	public ConfigEntry Payload { get { return this.Signature; } set { this.Signature = value; } }
	public string Action { get { return this.UnitName; } }
	public string ArchiveId { get { return this.Name; } }
	public long ArchiveSize { get { return this.Defaults; } }
	public string ArchiveHash { get { return this.ContentType; } }
	public DateTime CompletionDate { get { return this.Updated; } }
	public string Description { get { return this.Path; } }
	public string ByteRange { get { return this.Provider; } }
	public string TreeHash { get { return this.Category; } }
	public string Topic { get { return this.Owner; } }
	public string StatusMessage { get { return this.Tag; } }
	public ConfigEntry Status { get { return this.Signature; } }
	public string Url { get { return this.Provider; } set { this.Provider = value; } }
	#endregion

	public bool HasRange
	{
		get
		{
			// Both conditions must hold. For example, Start 0 with Length 0 gives false, and so do
			// the -1 defaults.
			return this.Start >= 0L && this.Length > 0L;
		}
	}

	/// <summary>
	/// Every key is optional, and an absent key leaves the field at its default. The long.Parse,
	/// bool.Parse and DateTime.Parse calls throw on malformed values, and only the signature parse
	/// is caught.
	/// </summary>
	public static ItemInfo FromJson(JsonObject json)
	{
		ItemInfo itemInfo = new ItemInfo();
		if (json[StringTable.a(9499)] != null)
		{
			itemInfo.UnitName = json[StringTable.a(9499)].ToString();
			if (StringTable.a(354) == itemInfo.UnitName)
			{
				itemInfo.Unit = 0;
			}
			else if (StringTable.a(273) == itemInfo.UnitName)
			{
				itemInfo.Unit = 1;
			}
			else
			{
				// An unrecognized unit is logged, and Unit keeps its default.
				Log.ErrorLog.j(string.Format(StringTable.a(262), itemInfo.UnitName));
			}
		}
		if (json[StringTable.a(477)] != null)
		{
			itemInfo.Name = json[StringTable.a(477)].ToString();
		}
		if (json[StringTable.a(459)] != null)
		{
			itemInfo.Defaults = long.Parse(json[StringTable.a(459)].ToString());
		}
		if (json[StringTable.a(504)] != null)
		{
			itemInfo.ContentType = json[StringTable.a(504)].ToString();
		}
		if (json[StringTable.a(1796)] != null)
		{
			itemInfo.IsPartial = bool.Parse(json[StringTable.a(1796)].ToString());
		}
		if (json[StringTable.a(177)] != null)
		{
			itemInfo.Updated = DateTime.Parse(json[StringTable.a(177)].ToString());
		}
		if (json[StringTable.a(482)] != null)
		{
			itemInfo.Revision = long.Parse(json[StringTable.a(482)].ToString());
		}
		if (json[StringTable.a(405)] != null)
		{
			string text = json[StringTable.a(405)].ToString();
			try
			{
				itemInfo.Signature = ConfigEntry.FromXml(text);
			}
			catch (Exception cause)
			{
				// A signature that fails to parse is logged, and Signature keeps its default empty
				// ConfigEntry.
				Log.ErrorLog.j(string.Format(StringTable.a(390), text, cause.ToString()));
			}
		}
		if (json[StringTable.a(32376)] != null)
		{
			itemInfo.Path = json[StringTable.a(32376)].ToString();
		}
		if (json[StringTable.a(32370)] != null)
		{
			// The text is split on '-' into two numbers and treated as an inclusive start-end
			// pair. For example, "100-149" gives Start 100 and Length 149 - 100 + 1 = 50. Text
			// without a '-' makes array[1] throw IndexOutOfRangeException.
			itemInfo.RangeText = json[StringTable.a(32370)].ToString();
			string[] array = itemInfo.RangeText.Split(new char[]
			{
				'-'
			});
			itemInfo.Start = long.Parse(array[0]);
			itemInfo.Length = long.Parse(array[1]) - itemInfo.Start + 1L;
			// A range covering the whole item is stored as no range. For example, "0-1023" with
			// Defaults 1024 gives Start 0 and Length 1024, and both are reset to -1. This check
			// depends on Defaults having been read earlier in this method.
			if (0L == itemInfo.Start && itemInfo.Length == itemInfo.Defaults)
			{
				itemInfo.Start = (itemInfo.Length = -1L);
			}
		}
		if (json[StringTable.a(32359)] != null)
		{
			itemInfo.Provider = json[StringTable.a(32359)].ToString();
		}
		if (json[StringTable.a(32272)] != null)
		{
			itemInfo.Category = json[StringTable.a(32272)].ToString();
		}
		if (json[StringTable.a(32269)] != null)
		{
			itemInfo.Owner = json[StringTable.a(32269)].ToString();
		}
		if (json[StringTable.a(381)] != null)
		{
			itemInfo.Tag = json[StringTable.a(381)].ToString();
		}
		return itemInfo;
	}

	public string ToJson()
	{
		JsonObject jsonObject = new JsonObject();
		jsonObject.Add(StringTable.a(15670), ItemInfo.UnitToText(this.Unit));
		if (!string.IsNullOrEmpty(this.Name))
		{
			jsonObject.Add(StringTable.a(477), this.Name);
		}
		if (this.Signature != null)
		{
			// The signature is embedded as an XML string inside the JSON value.
			jsonObject.Add(StringTable.a(32319), this.Signature.ToXml());
		}
		if (this.HasRange)
		{
			// This converts back to an inclusive end. For example, Start 100 and Length 50 give
			// 100 and 149, the reverse of the parse in FromJson.
			jsonObject.Add(StringTable.a(32370), string.Format(StringTable.a(32299), this.Start, this.Start + this.Length - 1L));
		}
		return jsonObject.ToString();
	}

	public static string UnitToText(int unit)
	{
		if (unit == 0)
		{
			return StringTable.a(32291);
		}
		if (1 == unit)
		{
			return StringTable.a(32465);
		}
		Log.ErrorLog.j(StringTable.a(32453));
		// For any code other than 0 or 1, this logs and returns null. That includes the 2 returned
		// by UnitFromText, so such a value does not survive a round trip.
		return null;
	}

	public static int UnitFromText(string text)
	{
		if (StringTable.a(32291) == text)
		{
			return 0;
		}
		if (StringTable.a(32465) == text)
		{
			return 1;
		}
		Log.ErrorLog.j(StringTable.a(32411));
		// Unrecognized text maps to 2, a code that UnitToText has no text for.
		return 2;
	}

	/// <summary>
	/// Optional fields are written only when set. Zero Defaults, empty strings and an absent range
	/// are skipped, and FromXml then leaves those fields at their defaults. IsPartial, Updated,
	/// Revision, Category, Owner and Tag are never written here.
	/// </summary>
	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat(StringTable.a(16204), StringTable.a(16237));
		stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16159), ItemInfo.UnitToText(this.Unit));
		// The signature's own XML is inserted as-is, without escaping.
		stringBuilder.Append(this.Signature.ToXml());
		if (!string.IsNullOrEmpty(this.Name))
		{
			stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16155), SecurityElement.Escape(this.Name));
		}
		if (0L != this.Defaults)
		{
			stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16229), this.Defaults.ToString());
		}
		if (!string.IsNullOrEmpty(this.ContentType))
		{
			stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16153), this.ContentType);
		}
		if (!string.IsNullOrEmpty(this.Path))
		{
			stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16225), SecurityElement.Escape(this.Path));
		}
		if (!string.IsNullOrEmpty(this.Provider))
		{
			stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16227), SecurityElement.Escape(this.Provider));
		}
		if (this.HasRange)
		{
			stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(16231), this.Start);
			stringBuilder.AppendFormat(StringTable.a(16198), StringTable.a(12657), this.Length);
		}
		stringBuilder.AppendFormat(StringTable.a(16247), StringTable.a(16237));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// The unit element is required: if it is missing, the InnerText access throws
	/// NullReferenceException. Every other element is optional.
	/// </summary>
	public static ItemInfo FromXml(string xml)
	{
		XmlDocument xmlDocument = new XmlDocument();
		// A null resolver stops LoadXml from fetching external DTDs or entities.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(xml);
		ItemInfo itemInfo = new ItemInfo();
		itemInfo.Unit = ItemInfo.UnitFromText(xmlDocument.DocumentElement[StringTable.a(16159)].InnerText);
		if (xmlDocument.DocumentElement[ConfigEntry.Prefix] != null)
		{
			// OuterXml is passed so that ConfigEntry.FromXml receives its own root element, not
			// just the contents.
			itemInfo.Signature = ConfigEntry.FromXml(xmlDocument.DocumentElement[ConfigEntry.Prefix].OuterXml);
		}
		if (xmlDocument.DocumentElement[StringTable.a(16155)] != null)
		{
			itemInfo.Name = xmlDocument.DocumentElement[StringTable.a(16155)].InnerText;
		}
		if (xmlDocument.DocumentElement[StringTable.a(16229)] != null)
		{
			itemInfo.Defaults = long.Parse(xmlDocument.DocumentElement[StringTable.a(16229)].InnerText);
		}
		if (xmlDocument.DocumentElement[StringTable.a(16153)] != null)
		{
			itemInfo.ContentType = xmlDocument.DocumentElement[StringTable.a(16153)].InnerText;
		}
		if (xmlDocument.DocumentElement[StringTable.a(16225)] != null)
		{
			itemInfo.Path = xmlDocument.DocumentElement[StringTable.a(16225)].InnerText;
		}
		if (xmlDocument.DocumentElement[StringTable.a(16227)] != null)
		{
			itemInfo.Provider = xmlDocument.DocumentElement[StringTable.a(16227)].InnerText;
		}
		if (xmlDocument.DocumentElement[StringTable.a(16231)] != null)
		{
			// Start and Length are read as raw values here, without the whole-item reset that
			// FromJson applies. HasRange still ignores a range unless Start is at least 0 and
			// Length is positive.
			itemInfo.Start = long.Parse(xmlDocument.DocumentElement[StringTable.a(16231)].InnerText);
		}
		if (xmlDocument.DocumentElement[StringTable.a(12657)] != null)
		{
			itemInfo.Length = long.Parse(xmlDocument.DocumentElement[StringTable.a(12657)].InnerText);
		}
		return itemInfo;
	}
}
