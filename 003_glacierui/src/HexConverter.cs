/*
 * Turns bytes into lowercase hex by removing a string-table separator from BitConverter output.
 */
using System;

public static class HexConverter
{
	public static string ToHexString(byte[] bytes)
	{
		return BitConverter.ToString(bytes).Replace(StringTable.a(11312), string.Empty).ToLower();
	}
}
