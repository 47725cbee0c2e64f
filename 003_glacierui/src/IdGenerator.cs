/*
 * Makes an eight-character id from a new GUID.
 */
using System;

public static class IdGenerator
{
	public static string NewShortId()
	{
		// In the default GUID format, the first 8 characters are hex digits that come before the
		// first hyphen.
		return Guid.NewGuid().ToString().Substring(0, 8);
	}
}
