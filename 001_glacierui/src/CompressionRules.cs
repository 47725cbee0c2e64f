/*
 * Stores a list of ServerProfile rules as XML in a settings file, caching them in memory after the
 * first Load and replacing the cache on Save. ResolveOptions walks the enabled rules in order,
 * matching a file by host, a wildcard on its second value and a wildcard on the full file name.
 * ShouldCompress reduces that match to a yes or no.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;

public static class CompressionRules
{
	/// <summary>
	/// Null until the first Load; after Save, Loads return copies of the saved list without
	/// rereading the file.
	/// </summary>
	static List<ServerProfile> cached_policies = null;

	static string config_file { get { return FileSystemHelper.CombinePaths(PersistentSettings.SettingsFolder, "filepolicies.xml"); } }

	public static string ToXml(ServerProfile[] policies)
	{
		StringBuilder xml = new StringBuilder();

		xml.Append("<list>");
		foreach (ServerProfile p in policies)
			xml.Append(p.ToXml());
		xml.Append("</list>");

		return xml.ToString();
	}

	public static ServerProfile[] FromXml(string data)
	{
		List<ServerProfile> policies;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(data);

		// A root with no children yields an empty array.
		if (doc.DocumentElement.HasChildNodes)
		{
			policies = new List<ServerProfile>();

			foreach (XmlNode node in doc.DocumentElement)
				policies.Add(ServerProfile.FromXml(node));

			return policies.ToArray();
		}

		return new ServerProfile[] { };
	}

	public static ServerProfile[] Load()
	{
		if (cached_policies == null)
		{
			if (File.Exists(config_file))
				cached_policies = new List<ServerProfile>(CompressionRules.FromXml(File.ReadAllText(config_file)));
			else
				cached_policies = new List<ServerProfile>();
		}

		return cached_policies.ToArray();
	}

	public static void Save(ServerProfile[] policies)
	{
		cached_policies = new List<ServerProfile>(policies);

		File.WriteAllText(config_file, CompressionRules.ToXml(policies));
	}

	public static void ResolveOptions(TextPair file, string fullfilename, out bool store, out bool skip, out Ionic.Zlib.CompressionLevel level, out string encryption_key)
	{
		store = false;
		skip = false;
		encryption_key = null;
		level = Ionic.Zlib.CompressionLevel.None;

		foreach (ServerProfile p in CompressionRules.Load())
		{
			if (!p.Enabled)
				continue;

			// Once both flags are set no later rule can change them, so scanning stops.
			if (store && skip)
				break;

			// An empty Host, UserName or Password matches anything; the wildcard tests compare
			// lowercased text on both sides.
			if (!String.IsNullOrEmpty(p.Host) && file.FirstValue != p.Host)
				continue;

			if (!String.IsNullOrEmpty(p.UserName) && !new WildcardRegex(p.UserName.ToLower()).IsMatch(file.SecondValue.ToLower()))
				continue;

			if (!String.IsNullOrEmpty(p.Password) && !new WildcardRegex(p.Password.ToLower()).IsMatch(fullfilename.ToLower()))
				continue;

			// We've got a match - check more options

			if (p.Compression > Ionic.Zlib.CompressionLevel.None)
			{
				// A later matching rule above None overwrites level, so the last such match wins.
				store = true;
				level = p.Compression;
			}

			// With an empty RemotePath a matching rule contributes only its compression; otherwise
			// RemotePath becomes encryption_key, last match winning.
			if (String.IsNullOrEmpty(p.RemotePath))
				continue;

			skip = true;
			encryption_key = p.RemotePath;
		}
	}

	public static bool ShouldCompress(TextPair file, string fullfilename)
	{
		bool skip = false;
		bool store = false;

		Ionic.Zlib.CompressionLevel level;
		string key;

		ResolveOptions(file, fullfilename, out store, out skip, out level, out key);

		// Level and key are discarded; any match with compression or a RemotePath yields true.
		return store | skip;
	}
}
