using System;
using System.Security.Cryptography;

/// <summary>
/// Two flags, an id and a size, stored as a compact string
/// </summary>
public class ExpiryOptions
{
    /// <summary>
    /// Calculated in static constructor
    /// </summary>
    private static readonly int MinimumLength;
    /// <summary>
    /// Calculated in static constructor
    /// </summary>
    private static readonly int SizeOffset;

    public bool FirstFlag;
    public bool HasAnyFlag
    {
        get { return FirstFlag || SecondFlag; }
    }

    public bool SecondFlag;

    public string Id;

    // The names another part calls these by.
    public bool IsEnabled { get { return this.FirstFlag; } set { this.FirstFlag = value; } }
    public bool IsDeleted { get { return this.SecondFlag; } set { this.SecondFlag = value; } }
    public string Token { get { return this.Id; } set { this.Id = value; } }
    public bool Compressed { get { return this.FirstFlag; } }
    public bool Encrypted { get { return this.SecondFlag; } }
    public bool HasSource { get { return this.HasAnyFlag; } }
    public string SourcePath { get { return this.Id; } }
    public long SourceSize { get { return this.Size; } }
    public bool di_ { get { return this.HasAnyFlag; } }
    public string e { get { return this.Id; } set { this.Id = value; } }
    public long f { get { return this.Size; } set { this.Size = value; } }

    public long Size;

    public ExpiryOptions()
    {
    }

    public ExpiryOptions(bool firstFlag, bool secondFlag, string id, long size)
    {
        this.FirstFlag = firstFlag;
        this.SecondFlag = secondFlag;
        this.Id = id;
        this.Size = size;
    }

    public string Serialize()
    {
        // Flags are written as "1" or "0", then the id and size, each separated by one character; flags true and
        // false, id "ab" and size 5 give "1,0,ab,5".
        return String.Format("{0},{1},{2},{3}", (this.FirstFlag ? "1" : "0"), (this.SecondFlag ? "1" : "0"), this.Id, this.Size);
    }

    public static ExpiryOptions ParseId(string text)
    {
        // Null, empty or shorter than 36 characters yields default options instead of throwing; 36
        // is just enough for the 32-character id at index 4.
        if (string.IsNullOrEmpty(text) || text.Length < MinimumLength)
            return new ExpiryOptions();

        ExpiryOptions root = new ExpiryOptions();

        root.FirstFlag = ('1' == text[0]);
        // Flags are read from index 0 and index 2; any character other than '1' means false.
        root.SecondFlag = ('1' == text[2]);

        root.Id = text.Substring(4, 32);

        return root;
    }

    public static ExpiryOptions Parse(string text)
    {
        // At least 38 characters leaves one size digit at offset 37; shorter input yields default
        // options.
        if (string.IsNullOrEmpty(text) || text.Length < 38)
            return new ExpiryOptions();

        ExpiryOptions root = new ExpiryOptions();

        root.FirstFlag = ('1' == text[0]);
        root.SecondFlag = ('1' == text[2]);
        root.Id = text.Substring(4, 32);
        // Everything from offset 37 to the end must parse as a long, or this throws.
        root.Size = long.Parse(text.Substring(SizeOffset));

        return root;
    }

    // The name another part calls Clear by.
    public void Reset()
    {
        this.Clear();
    }

    public void d()
    {
        this.Clear();
    }

    public void Clear()
    {
        this.FirstFlag = false;
        SecondFlag = false;
        this.Id = null;
        this.Size = 0;
    }

    static ExpiryOptions()
    {
        // Calculate the constants the 'right' way,
        // since we only need to do it once.
        MinimumLength = 4 + 32;
        // The size starts one character after the 32-character id at index 4: 4 + 32 + 1 = 37.
        SizeOffset = 4 + 32 + 1;
    }
}
