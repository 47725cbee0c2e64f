/*
 * Holds a fixed table of string settings keyed by ActivationResult, filled once by the
 * constructor. Get reads by key, and FindKey does the reverse lookup by value.
 */
using System;
using System.Collections.Generic;

public class ConfigStore
{
	private Dictionary<ActivationResult, string> settings = new Dictionary<ActivationResult, string>();

	public ConfigStore(string setDir)
	{
		settings.Add(ActivationResult.SetDir, setDir);
		settings.Add(ActivationResult.Endpoint, "https://glacier.eu-west-1.amazonaws.com");
		settings.Add(ActivationResult.SimpDB, "https://sdb.amazonaws.com");
		settings.Add(ActivationResult.Region, "eu-west-1");
		settings.Add(ActivationResult.IsCulture, false.ToString());
		// Computed once at construction, so this value stays fixed for the store's lifetime.
		settings.Add(ActivationResult.Date, HashHelper.ComputeHexHash(DateTime.Now.ToString()));
		settings.Add(ActivationResult.FileDetails, true.ToString());
		settings.Add(ActivationResult.IsJamon, false.ToString());
		settings.Add(ActivationResult.Reserved, "");
	}

	public string Get(ActivationResult st)
	{
		// Throws KeyNotFoundException for any key the constructor did not add, such as Invalid.
		return settings[st];
	}

	public ActivationResult FindKey(string str)
	{
		foreach (ActivationResult st in settings.Keys)
		{
			// Values can repeat: "False" is stored under both IsCulture and IsJamon, so which key
			// is returned depends on dictionary enumeration order.
			if (str == settings[st])
			{
				return st;
			}
		}
		return ActivationResult.Invalid;
	}
}
