/*
 * Holds a key and a value as UTF-8 byte arrays, exposes them as strings and compares instances by
 * both. Many alias properties forward to the same two strings, so setting any alias changes Key or
 * Value for every other name.
 */
using System;
using System.Text;

public class TaskContext
{
    public TaskContext(string key)
    {
        this.Key = key;
    }

    public TaskContext(string key, string value)
    {
        this.Key = key;
        this.Value = value;
    }

    public TaskContext(Result result)
    {
        this.Key = result.Key;
        this.Value = result.Value;
    }

    public string Key
    {
        get
        {
            // An unset or empty key falls back to NameFormatter.SelectedAccount.DefaultRegionCode,
            // read at each call, so the result follows whichever account is selected then.
            if (this.keyBytes == null || this.keyBytes.Length == 0)
            {
                return NameFormatter.SelectedAccount.DefaultRegionCode;
            }
            return TaskContext.encoding.GetString(this.keyBytes);
        }
        set
        {
            // Null or empty input is ignored, keeping the previous key instead of clearing it.
            if (!string.IsNullOrEmpty(value))
            {
                this.keyBytes = TaskContext.encoding.GetBytes(value);
            }
        }
    }

    public string Value
    {
        get
        {
            // An unset value reads as string.Empty rather than null.
            if (this.valueBytes == null || this.valueBytes.Length == 0)
            {
                return string.Empty;
            }
            return TaskContext.encoding.GetString(this.valueBytes);
        }
        set
        {
            // As with Key, an empty assignment is ignored, so a value once set cannot be cleared
            // through this setter.
            if (!string.IsNullOrEmpty(value))
            {
                this.valueBytes = TaskContext.encoding.GetBytes(value);
            }
        }
    }

    /// <summary>
    /// Compares the decoded strings, so two instances without a key both use the account default
    /// and match on key.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        TaskContext context = (TaskContext)obj;
        return this.Key == context.Key && this.Value == context.Value;
    }

    public override int GetHashCode()
    {
        // Sums the two string hashes, matching Equals since both rely on the same Key and Value.
        return this.Key.GetHashCode() + this.Value.GetHashCode();
    }

    public static bool operator ==(TaskContext set1, TaskContext set2)
    {
        // A null left operand equals only a null right operand; otherwise Equals decides and
        // returns false for a null right.
        if (object.ReferenceEquals(set1, null))
        {
            return object.ReferenceEquals(set2, null);
        }
        return set1.Equals(set2);
    }

    public static bool operator !=(TaskContext set1, TaskContext set2)
    {
        return !(set1 == set2);
    }

    public override string ToString()
    {
        return string.Format(StringTable2.a(9307), this.Value, this.Key);
    }

    // The names the other parts call the pair by: 001 (TextPair) FirstValue/SecondValue, 003 Primary/Secondary,
    // and the short names a (the region) and b (the vault).
    public string FirstValue { get { return this.Key; } set { this.Key = value; } }

    public string SecondValue { get { return this.Value; } set { this.Value = value; } }

    public string a { get { return this.Key; } set { this.Key = value; } }

    public string b { get { return this.Value; } set { this.Value = value; } }

    public string Label { get { return this.Value; } set { this.Value = value; } }

    public string VaultName { get { return this.Value; } set { this.Value = value; } }

    public string Region { get { return this.Key; } set { this.Key = value; } }

    public string Primary { get { return this.Key; } set { this.Key = value; } }

    public string Secondary { get { return this.Value; } set { this.Value = value; } }

    private byte[] keyBytes;

    private byte[] valueBytes;

    private static UTF8Encoding encoding = new UTF8Encoding();
}
