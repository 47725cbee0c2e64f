using System;

using System.Windows.Forms;

public static class ShortIdGenerator
{
    /// <summary>
    /// Returns a 32-bit Guid to act as an identifier. This is a standard 128-bit Guid with part discarded.
    /// </summary>
    public static string Generate()
    {
        // Returns the first 8 hex characters of a new Guid, so collisions are possible.
        return Guid.NewGuid().ToString().Substring(0, 8);
    }
}
