/*
 * Turns a byte array into lowercase hex with no separators, e.g. {0x0A, 0xFF} gives "0aff".
 */
using System;

using System.Windows.Forms;

public static class HexConverter
{
    public static string ToHexString(byte[] bytes)
    {
        return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLower();
    }
}
