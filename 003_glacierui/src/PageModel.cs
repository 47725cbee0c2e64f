/*
 * Extends TaskContext with two offsets, a tag string and two timestamps, all filled from a JSON
 * object by FromJson. Each key is optional, and an absent key leaves the field at 0, null or
 * DateTime.MinValue. The parse calls throw on malformed values.
 */
using System;
using Jayrock.Json;

public class PageModel : TaskContext
{
	public long StartOffset;

	public long EndOffset;

	public string Etag;

	public DateTime Modified = DateTime.MinValue;

	public DateTime Created = DateTime.MinValue;

	public PageModel(string primary) : base(primary)
	{
	}

	public static PageModel FromJson(string primary, JsonObject json)
	{
		PageModel pageModel = new PageModel(primary);
		if (json[StringTable.a(177)] != null)
		{
			pageModel.Modified = DateTime.Parse(json[StringTable.a(177)].ToString());
		}
		if (json[StringTable.a(172)] != null)
		{
			pageModel.Created = DateTime.Parse(json[StringTable.a(172)].ToString());
		}
		if (json[StringTable.a(338)] != null)
		{
			pageModel.StartOffset = long.Parse(json[StringTable.a(338)].ToString());
		}
		if (json[StringTable.a(321)] != null)
		{
			pageModel.EndOffset = long.Parse(json[StringTable.a(321)].ToString());
		}
		if (json[StringTable.a(381)] != null)
		{
			pageModel.Etag = json[StringTable.a(381)].ToString();
		}
		if (json[StringTable.a(372)] != null)
		{
			// This goes through the TaskContext setter, so an empty JSON value leaves Secondary as
			// string.Empty.
			pageModel.Secondary = json[StringTable.a(372)].ToString();
		}
		return pageModel;
	}
}
