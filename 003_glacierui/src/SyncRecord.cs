/*
 * Holds created and modified times, a size, a revision and a location, keyed through the
 * AppContext base constructor. FromDictionary fills one from a deserialized JSON dictionary and
 * reads each key only when it is present and non-null. Absent keys leave their defaults, so
 * Created and Modified stay DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;

public class SyncRecord : AppContext
{
	public DateTime Created = DateTime.MinValue;
	public DateTime Modified = DateTime.MinValue;
	public long Size;
	public long Revision;
	public string Location;

	public SyncRecord(string key) : base( key )
	{
	}

	/// <summary>
	/// data must be a Dictionary&lt;string, object&gt;; otherwise the as-cast yields null and
	/// ContainsKey throws. The date and number parses throw on malformed text. The last key goes
	/// into the inherited field b, the same field ManifestEntry's constructor sets from its name.
	/// </summary>
	public static SyncRecord FromDictionary(string key, object data)
	{
		SyncRecord syncRecord = new SyncRecord( key );
		Dictionary<string, object> dictionary = data as Dictionary<string, object>;
		if ( dictionary.ContainsKey( StringResources.GetString( 20272 ) ) && dictionary[ StringResources.GetString( 20272 ) ] != null )
		{
			syncRecord.Created = DateTime.Parse( dictionary[ StringResources.GetString( 20272 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 20259 ) ) && dictionary[ StringResources.GetString( 20259 ) ] != null )
		{
			syncRecord.Modified = DateTime.Parse( dictionary[ StringResources.GetString( 20259 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 20241 ) ) && dictionary[ StringResources.GetString( 20241 ) ] != null )
		{
			syncRecord.Size = long.Parse( dictionary[ StringResources.GetString( 20241 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 20224 ) ) && dictionary[ StringResources.GetString( 20224 ) ] != null )
		{
			syncRecord.Revision = long.Parse( dictionary[ StringResources.GetString( 20224 ) ].ToString() );
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 20340 ) ) && dictionary[ StringResources.GetString( 20340 ) ] != null )
		{
			syncRecord.Location = dictionary[ StringResources.GetString( 20340 ) ].ToString();
		}
		if ( dictionary.ContainsKey( StringResources.GetString( 20347 ) ) && dictionary[ StringResources.GetString( 20347 ) ] != null )
		{
			syncRecord.b = dictionary[ StringResources.GetString( 20347 ) ].ToString();
		}
		return syncRecord;
	}
}
