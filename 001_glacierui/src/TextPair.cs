/*
 * Holds two strings stored as UTF-8 bytes and compares pairs by value. Getters decode the bytes
 * and give an empty string when nothing is stored; setters ignore null and empty input, so a value
 * once set cannot be cleared through them. Equals, GetHashCode and the operators all work on the
 * decoded strings.
 */
using System;
using System.Text;

public class TextPair
{
    /// <summary>
    /// One shared encoder serves every instance.
    /// </summary>
    static UTF8Encoding encoding = new UTF8Encoding();
    private byte[] firstBytes;

    public string FirstValue
    {
        get { return ((firstBytes != null) && (firstBytes.Length > 0)) ? encoding.GetString(firstBytes) : ""; }

        set
        {
            // Skipping empty input means unset and empty both read back as an empty string.
            if (String.IsNullOrEmpty(value))
            {
                return;
            }

            firstBytes = encoding.GetBytes(value);
        }
    }

    private byte[] secondBytes;

    public string SecondValue
    {
        get { return ((secondBytes != null) && (secondBytes.Length > 0)) ? encoding.GetString(secondBytes) : String.Empty; }

        set
        {
            if (String.IsNullOrEmpty(value))
            {
                return;
            }

            secondBytes = encoding.GetBytes(value);
        }
    }

    // ********************************************************
    public TextPair(string first)
    {
        FirstValue = first;
    }

    // ********************************************************
    public TextPair(string first, string second)
    {
        FirstValue = first;
        SecondValue = second;
    }

    // ********************************************************
    public TextPair(EntryRecord record)
    {
        FirstValue = record.FirstValue;
        SecondValue = record.SecondValue;
    }

    // ********************************************************
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // The argument is cast directly, so it must be a TextPair or a subclass such as
        // EntryRecord.
        TextPair other = (TextPair)obj;
        bool sameFirst;
        if (FirstValue == other.FirstValue)
        {
            sameFirst = true;
        }
        else
        {
            sameFirst = false;
        }
        
        return sameFirst && (SecondValue == other.SecondValue);
    }

    // ********************************************************
    public override int GetHashCode()
    {
        // Pairs equal under Equals have equal strings and so equal hash codes; the getters never
        // return null, so both GetHashCode calls have a string.
        return FirstValue.GetHashCode() + SecondValue.GetHashCode();
    }

    // ********************************************************
    public static bool operator ==(TextPair set1, TextPair set2)
    {
        // Casting to object avoids calling this operator again; two nulls are equal, and a null
        // left side equals only a null right side.
        if ((object)set1 == null)
        {
            return (object)set2 == null;
        }

        return set1.Equals(set2);
    }

    // ********************************************************
    public static bool operator !=(TextPair set1, TextPair set2)
    {
        return !(set1 == set2);
    }

    // ********************************************************
    public override string ToString()
    {
        // The second value comes first in the formatted text.
        return String.Format(StringTable.a(9158), SecondValue, FirstValue);
    }
}
