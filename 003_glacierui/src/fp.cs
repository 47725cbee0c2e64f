using System;
using System.Text;
using System.Xml;
using System.IO;
using glacier_ui;

/// <summary>
/// Defines a file filter type
/// </summary>
public abstract class FileFilter
{
    /// <summary>
    /// Last assigned ID
    /// </summary>
    private static int lastId = 0;

    /// <summary>
    /// The unique identifier
    /// </summary>
    private int id = 0;

    /// <summary>
    /// The filter type.
    /// </summary>
    protected FileFilterType filterType;

    /// <summary>
    /// Gets the supported comparison types for this filter type.
    /// </summary>
    /// <value>The supported comparison types.</value>
    public abstract FileFilterComparisonType[] SupportedComparisonTypes { get; }

    /// <summary>
    /// Gets the pattern for this filter.
    /// </summary>
    /// <value>The pattern.</value>
    public abstract string Pattern { get; }

    /// <summary>
    /// Construct a user-readable pattern for this filter.
    /// </summary>
    public abstract string HumanReadablePattern { get; }

    /// <summary>
    /// Whether the specified file path is a match for the
    /// file pattern defined by this filter.
    /// </summary>
    public abstract bool IsMatch(string _file_path);

    /// <summary>
    /// Gets the unique identifier.
    /// </summary>
    /// <value>The unique identifier.</value>
    public int InstanceId
    {
        get
        {
            return id;
        }
    }

    /// <summary>
    /// Sets the unique identifier.
    /// </summary>
    /// <param name="_id">The unique identifier.</param>
    public void SetInstanceId(int _id)
    {
        id = _id;
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public FileFilterType FilterType
    {
        get
        {
            return filterType;
        }
    }

    /// <summary>
    /// Display human readable pattern name
    /// </summary>
    public string FilterTypeName
    {
        get
        {
            return FormatFilterType(filterType);
        }
    }

    /// <summary>
    /// Converts a FileFilterType to a human readable string.
    /// </summary>
    public static string FormatFilterType(FileFilterType _file_filter_type)
    {
        switch (_file_filter_type)
        {
            case FileFilterType.Name:
                return StringResources.GetString(32457);
            case FileFilterType.Size:
                return StringResources.GetString(32319);
            case FileFilterType.Attributes:
                return StringResources.GetString(32293);
            case FileFilterType.CreationTime:
                return StringResources.GetString(32277);
            case FileFilterType.ModificationTime:
                return StringResources.GetString(32258);
            default:
                {
                    // An unknown enum value is logged and a fallback string is returned, so
                    // display code never sees an exception from this method.
                    Logger.Logger.j(StringResources.GetString(32379));
                    return StringResources.GetString(32695);
                }
        }
    }

    /// <summary>
    /// Gets the comparison type.
    /// </summary>
    /// <value>The comparison type.</value>
    public FileFilterComparisonType ComparisonType
    {
        get
        {
            return comparison;
        }
    }

    /// <summary>
    /// Display human readable comparison name
    /// </summary>
    public string ComparisonTypeName
    {
        get { return FormatComparisonType(comparison); }
    }

    /// <summary>
    /// Converts a FileFilterComparisonType to a human readable string.
    /// </summary>
    public static string FormatComparisonType(FileFilterComparisonType _ff_comp_type)
    {
        switch (_ff_comp_type)
        {
            case FileFilterComparisonType.Equals: return StringResources.GetString(32703);
            case FileFilterComparisonType.GreaterThan: return StringResources.GetString(32696);
            case FileFilterComparisonType.LessThan: return StringResources.GetString(32683);
            case FileFilterComparisonType.NotEquals: return StringResources.GetString(32657);
            default:
                {
                    // An unknown comparison value is logged and a fallback string is returned
                    // instead of throwing.
                    Logger.Logger.j(StringResources.GetString(32379));
                    return StringResources.GetString(32695);
                }
        }
    }

    /// <summary>
    /// The comparison type.
    /// </summary>
    protected FileFilterComparisonType comparison = FileFilterComparisonType.Equals;

    /// <summary>
    /// Whether to match or exclude for this filter.
    /// </summary>
    public bool isEnabled = true;

    /// <summary>
    /// Instantiates a new FileFilter of the specified type.
    /// </summary>
    /// <param name="_type">The filter type.</param>
    public FileFilter(bool _bm, FileFilterType _type, FileFilterComparisonType _ctype)
    {
        // isEnabled is written by Serialize and read back as the first value in Deserialize.
        isEnabled = _bm;
        filterType = _type;
        comparison = _ctype;
        // Interlocked.Increment keeps ids unique and increasing from 1 even when filters are built
        // on several threads. SetInstanceId replaces the value without touching lastId.
        id = System.Threading.Interlocked.Increment(ref lastId);
    }

    /// <summary>
    /// Serializes this instance of a FileFilter class to serial XML.
    /// </summary>
    /// <returns>The serialized xml representation.</returns>
    public string Serialize()
    {
        // The arguments go in as {0} enabled, {1} type number, {2} comparison number and {3}
        // pattern, which is the order Deserialize reads back. The pattern is escaped so characters
        // such as < or & in a name pattern stay valid inside the XML.
        return string.Format(StringResources.GetString(32646), isEnabled, (int)filterType, (int)comparison, System.Security.SecurityElement.Escape(Pattern));
    }

    /// <summary>
    /// Converts serialized XML to the correct FileFilter instance.
    /// </summary>
    /// <param name="_node">The node.</param>
    /// <returns>A serialized FileFilter class.</returns>
    public static FileFilter Deserialize(XmlNode _node)
    {
        // bool.Parse accepts the "True"/"False" text that Serialize writes. A missing attribute
        // makes the indexer return null, and malformed text makes Parse throw; neither case is
        // caught here.
        bool is_enabled = bool.Parse(_node.Attributes[StringResources.GetString(31161)].InnerText);
        // Casting an int to an enum does not check it, so an unknown number reaches the default
        // branch below instead of failing here.
        FileFilterType filter_type = (FileFilterType)int.Parse(_node.Attributes[StringResources.GetString(32736)].InnerText);
        FileFilterComparisonType comp_type = (FileFilterComparisonType)int.Parse(_node.Attributes[StringResources.GetString(31141)].InnerText);
        // InnerText is already unescaped by the XML reader, so this is the same text Pattern
        // returned before Serialize escaped it.
        string pattern = _node.Attributes[StringResources.GetString(32750)].InnerText;

        // Each string constructor parses the pattern in the exact form its own Pattern property
        // writes. Changing one side without the other breaks reloading saved settings.
        switch (filter_type)
        {
            case FileFilterType.Name:
                return new NameFilter(is_enabled, comp_type, pattern);

            case FileFilterType.Size:
                return new SizeFilter(is_enabled, comp_type, pattern);

            case FileFilterType.Attributes:
                return new AttributesFilter(is_enabled, comp_type, pattern);

            case FileFilterType.CreationTime:
                return new CreationTimeFilter(is_enabled, comp_type, pattern);

            case FileFilterType.ModificationTime:
                return new ModificationTimeFilter(is_enabled, comp_type, pattern);

            default:
                {
                    // The numeric value is logged because an unknown enum value has no name to
                    // print.
                    Logger.Logger.j(StringResources.GetString(32748) +
                        ((int)filter_type).ToString());
                }
                break;
        }
        // An unrecognised filter type yields null, so callers must check the result before using
        // it.
        return null;
    }
}

/// <summary>
/// A filter to filter folders and files based on
/// their file name.
/// </summary>
public class NameFilter : FileFilter
{
    /// <summary>
    /// Gets the supported comparison types for this filter type.
    /// </summary>
    /// <value>The supported comparison types.</value>
    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            // Only Equals and NotEquals are offered for names. Any other comparison falls through
            // to the logging branch in IsMatch.
            return new FileFilterComparisonType[2] 
			{ FileFilterComparisonType.Equals, 
			  FileFilterComparisonType.NotEquals 
			};
        }
    }

    /// <summary>
    /// The file name to filter against.
    /// </summary>
    private string fileName = StringResources.GetString(32570);

    /// <summary>
    /// The filter pattern.
    /// </summary>
    private WildcardMatcher matcher = new WildcardMatcher(StringResources.GetString(32570));

    /// <summary>
    /// Instantiates a new NameFilter.
    /// </summary>
    public NameFilter(FileFilterComparisonType _comp_type, string _file_name)
        : base(true, FileFilterType.Name, _comp_type)
    {
        // The pattern is lowercased here and the path in IsMatch, which makes matching
        // case-insensitive. Pattern therefore returns and saves the lowercased text. A null name
        // throws here.
        fileName = _file_name.ToLower();
        matcher = new WildcardMatcher(fileName);
    }

    /// <summary>
    /// Instantiates a new NameFilter.
    /// </summary>
    public NameFilter(bool _bm, FileFilterComparisonType _comp_type, string _file_name)
        : base(_bm, FileFilterType.Name, _comp_type)
    {
        fileName = _file_name.ToLower();
        matcher = new WildcardMatcher(fileName);
    }

    /// <summary>
    /// Whether the specified file path is a match for the
    /// file pattern defined by this filter.
    /// </summary>
    /// <param name="_file_path">The file or folder path to test.</param>
    public override bool IsMatch(string _file_path)
    {
        if (FileFilterComparisonType.Equals == comparison)
        {
            return matcher.IsMatch(_file_path.ToLower());
        }
        else if (FileFilterComparisonType.NotEquals == comparison)
        {
            return !matcher.IsMatch(_file_path.ToLower());
        }
        else
        {
            // The comparison is logged as a number because an out-of-range enum value has no name.
            Logger.Logger.j(StringResources.GetString(32568) + ((int)comparison).ToString());
        }

        // An unsupported comparison is logged and the filter then counts as a match instead of
        // throwing.
        return true;
    }

    /// <summary>
    /// Gets the pattern for this filter.
    /// </summary>
    /// <value>The pattern.</value>
    public override string Pattern
    {
        get
        {
            return fileName;
        }
    }

    /// <summary>
    /// Construct a user-readable pattern for this filter.
    /// </summary>
    public override string HumanReadablePattern
    {
        get
        {
            return Pattern;
        }
    }
}

/// <summary>
/// A filter to filter filles and folders based on
/// their file size.
/// </summary>
public class SizeFilter : FileFilter
{
    /// <summary>
    /// Gets the supported comparison types for this filter type.
    /// </summary>
    /// <value>The supported comparison types.</value>
    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new FileFilterComparisonType[] 
			{ FileFilterComparisonType.Equals, FileFilterComparisonType.NotEquals,
			  FileFilterComparisonType.GreaterThan, FileFilterComparisonType.LessThan
			};
        }
    }

    /// <summary>
    /// Size to filter on.
    /// </summary>
    private long fileSize = 0;

    /// <summary>
    /// Instantiates a new Size Filter.
    /// </summary>
    public SizeFilter(FileFilterComparisonType _comp_type, long _file_size)
        : base(true, FileFilterType.Size, _comp_type)
    {
        fileSize = _file_size;
    }

    /// <summary>
    /// Instantiates a new Size Filter.
    /// </summary>
    public SizeFilter(bool _bm, FileFilterComparisonType _comp_type, string _file_size)
        : base(_bm, FileFilterType.Size, _comp_type)
    {
        // Reads the decimal text written by Pattern. Non-numeric text or a value beyond the long
        // range makes long.Parse throw.
        fileSize = long.Parse(_file_size);
    }

    /// <summary>
    /// Whether the specified file path is a match for the
    /// file pattern defined by this filter.
    /// </summary>
    /// <param name="_file_path">The file or folder path to test.</param>
    public override bool IsMatch(string _file_path)
    {
        // The size is compared as a raw value, in the same unit that is stored by Pattern.
        long file_size = FileSystemUtil.GetFileSize(_file_path);

        if (FileFilterComparisonType.Equals == comparison)
        {
            return file_size == fileSize;
        }
        else if (FileFilterComparisonType.NotEquals == comparison)
        {
            return file_size != fileSize;
        }
        else if (FileFilterComparisonType.GreaterThan == comparison)
        {
            return file_size > fileSize;
        }
        else if (FileFilterComparisonType.LessThan == comparison)
        {
            return file_size < fileSize;
        }
        else
        {
            // The comparison is logged as a number because an out-of-range enum value has no name.
            Logger.Logger.j(StringResources.GetString(32631) + ((int)comparison).ToString());
        }

        // An unsupported comparison is logged and treated as a match.
        return true;
    }

    /// <summary>
    /// Gets the pattern for this filter.
    /// </summary>
    /// <value>The pattern.</value>
    public override string Pattern
    {
        get
        {
            // Written as plain decimal text for the string constructor to parse with long.Parse.
            return fileSize.ToString();
        }
    }

    /// <summary>
    /// Construct a user-readable pattern for this filter.
    /// </summary>
    public override string HumanReadablePattern
    {
        get
        {
            // This text is for display only. Pattern keeps the raw number so that saving and
            // reloading round-trip exactly.
            return SizeFormatter.e(fileSize, true);
        }
    }
}

/// <summary>
/// A filter to filter filles and folders based on
/// their file attributes (hidden, readonly, etc..).
/// </summary>
public class AttributesFilter : FileFilter
{
    /// <summary>
    /// Gets the supported comparison types for this filter type.
    /// </summary>
    /// <value>The supported comparison types.</value>
    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new FileFilterComparisonType[2] 
			{ FileFilterComparisonType.Equals, FileFilterComparisonType.NotEquals 
			};
        }
    }

    /// <summary>
    /// The file attributes to match against.
    /// </summary>
    private System.IO.FileAttributes attributes = System.IO.FileAttributes.Normal;

    /// <summary>
    /// Instantiates a new Attribute Filter.
    /// </summary>
    public AttributesFilter(FileFilterComparisonType _comp_type, System.IO.FileAttributes _attribs)
        : base(true, FileFilterType.Attributes, _comp_type)
    {
        attributes = _attribs;
    }

    /// <summary>
    /// Instantiates a new Attribute Filter.
    /// </summary>
    public AttributesFilter(bool _bm, FileFilterComparisonType _comp_type, string _attribs)
        : base(_bm, FileFilterType.Attributes, _comp_type)
    {
        // Pattern writes the flags as an unsigned decimal, so they are parsed back as uint.
        // Negative or non-numeric text throws.
        attributes = (System.IO.FileAttributes)uint.Parse(_attribs);
    }

    /// <summary>
    /// Whether the specified file path is a match for the
    /// file pattern defined by this filter.
    /// </summary>
    /// <param name="_file_path">The file or folder path to test.</param>
    public override bool IsMatch(string _file_path)
    {
        if (FileFilterComparisonType.Equals == comparison)
        {
            return IsAttributeMatch(_file_path);
        }
        else if (FileFilterComparisonType.NotEquals == comparison)
        {
            // NotEquals is true whenever any required flag is missing from the file, not only when
            // none are present.
            return !IsAttributeMatch(_file_path);
        }
        else
        {
            // Attributes only support Equals and NotEquals, so any other comparison ends up here.
            Logger.Logger.j(StringResources.GetString(24822) + ((int)comparison).ToString());
        }

        // An unsupported comparison is logged and treated as a match.
        return true;
    }

    /// <summary>
    /// Whether the specified file path has the same file
    /// attributes.
    /// </summary>
    private bool IsAttributeMatch(string _path)
    {
        // Starts true, so only the flags set in this filter are required and extra flags on the
        // file are ignored. A filter of Hidden|ReadOnly matches a file with
        // Hidden|ReadOnly|Archive but not one with Hidden alone. A filter holding none of the
        // eight checked flags matches every path.
        bool is_attrib_match = true;
        System.IO.FileAttributes file_attr = FileSystemUtil.GetFileAttributes(_path);

        if ((System.IO.FileAttributes.Normal & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.Normal & file_attr) > 0;
        }

        if ((System.IO.FileAttributes.Directory & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.Directory & file_attr) > 0;
        }

        if ((System.IO.FileAttributes.ReadOnly & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.ReadOnly & file_attr) > 0;
        }

        if ((System.IO.FileAttributes.Hidden & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.Hidden & file_attr) > 0;
        }

        if ((System.IO.FileAttributes.System & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.System & file_attr) > 0;
        }

        if ((System.IO.FileAttributes.Archive & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.Archive & file_attr) > 0;
        }

        if ((System.IO.FileAttributes.Compressed & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.Compressed & file_attr) > 0;
        }

        if ((System.IO.FileAttributes.Encrypted & attributes) > 0)
        {
            is_attrib_match &= (System.IO.FileAttributes.Encrypted & file_attr) > 0;
        }

        return is_attrib_match;
    }

    /// <summary>
    /// Gets the pattern for this filter.
    /// </summary>
    /// <value>The pattern.</value>
    public override string Pattern
    {
        get
        {
            // The flags are stored as one unsigned number so any combination survives a round trip
            // through the constructor that takes a string.
            return ((uint)attributes).ToString();
        }
    }

    /// <summary>
    /// Construct a user-readable pattern for this filter.
    /// </summary>
    public override string HumanReadablePattern
    {
        get
        {
            System.Text.StringBuilder human_readable_pattern = new System.Text.StringBuilder();

            if ((System.IO.FileAttributes.Normal & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(32582));
            }

            if ((System.IO.FileAttributes.Directory & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(32591));
            }

            if ((System.IO.FileAttributes.ReadOnly & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(24758));
            }

            if ((System.IO.FileAttributes.Hidden & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(24763));
            }

            if ((System.IO.FileAttributes.System & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(24738));
            }

            if ((System.IO.FileAttributes.Archive & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(24745));
            }

            if ((System.IO.FileAttributes.Compressed & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(24735));
            }

            if ((System.IO.FileAttributes.Encrypted & attributes) > 0)
            {
                human_readable_pattern.Append(StringResources.GetString(24706));
            }

            // Whitespace is trimmed before commas, so a trailing ", " is removed completely. The
            // result is empty when none of the listed flags is set.
            return human_readable_pattern.ToString().Trim().Trim(',');
        }
    }
}

/// <summary>
/// A filter to filter filles and folders based on
/// their creation date.
/// </summary>
public class CreationTimeFilter : FileFilter
{
    /// <summary>
    /// Gets the supported comparison types for this filter type.
    /// </summary>
    /// <value>The supported comparison types.</value>
    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new FileFilterComparisonType[4] { 
			FileFilterComparisonType.Equals, 
			FileFilterComparisonType.NotEquals,
			FileFilterComparisonType.GreaterThan, 
			FileFilterComparisonType.LessThan 
};
        }
    }

    /// <summary>
    /// The creation date to filter on.
    /// </summary>
    private DateTime date = DateTime.MinValue;

    /// <summary>
    /// Instantiates a new Creation Time Filter.
    /// </summary>
    public CreationTimeFilter(FileFilterComparisonType _comp_type, DateTime _creat_date)
        : base(true, FileFilterType.CreationTime, _comp_type)
    {
        date = _creat_date;
    }

    /// <summary>
    /// Instantiates a new Creation Time Filter.
    /// </summary>
    public CreationTimeFilter(bool _bm, FileFilterComparisonType _comp_type, string _creat_date)
        : base(_bm, FileFilterType.CreationTime, _comp_type)
    {
        // FromBinary reverses the ToBinary value written by Pattern and restores both the ticks
        // and the Kind. A Local value is rebuilt in the current local time zone.
        date = DateTime.FromBinary(long.Parse(_creat_date));
    }

    /// <summary>
    /// Whether the specified file path is a match for the
    /// file pattern defined by this filter.
    /// </summary>
    /// <param name="_file_path">The file or folder path to test.</param>
    public override bool IsMatch(string _file_path)
    {
        // The creation time is compared against the stored date in ticks only, and Kind plays no
        // part.
        DateTime creat_time = FileSystemUtil.GetCreationTime(_file_path);

        if (FileFilterComparisonType.Equals == comparison)
        {
            // DateTime equality compares ticks only and ignores Kind, so the stored date and the
            // file time must use the same time base. Equals needs an exact tick match.
            return creat_time == date;
        }
        else if (FileFilterComparisonType.NotEquals == comparison)
        {
            return creat_time != date;
        }
        else if (FileFilterComparisonType.GreaterThan == comparison)
        {
            return creat_time > date;
        }
        else if (FileFilterComparisonType.LessThan == comparison)
        {
            return creat_time < date;
        }
        else
        {
            Logger.Logger.j(StringResources.GetString(24783) + ((int)comparison).ToString());
        }

        // An unsupported comparison is logged and treated as a match.
        return true;
    }

    /// <summary>
    /// Gets the pattern for this filter.
    /// </summary>
    /// <value>The pattern.</value>
    public override string Pattern
    {
        get
        {
            // ToBinary is used instead of a formatted date so that the value does not depend on
            // culture and keeps its Kind.
            return date.ToBinary().ToString();
        }
    }

    /// <summary>
    /// Construct a user-readable pattern for this filter.
    /// </summary>
    public override string HumanReadablePattern
    {
        get
        {
            // Formatted with the current culture and used for display only. Saving goes through
            // Pattern.
            return date.ToString();
        }
    }
}

/// <summary>
/// A filter to filter filles and folders based on their last
/// modified date.
/// </summary>
public class ModificationTimeFilter : FileFilter
{
    /// <summary>
    /// Gets the supported comparison types for this filter type.
    /// </summary>
    /// <value>The supported comparison types.</value>
    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get
        {
            return new FileFilterComparisonType[4] { 
			FileFilterComparisonType.Equals, 
			FileFilterComparisonType.NotEquals,
			FileFilterComparisonType.GreaterThan, 
			FileFilterComparisonType.LessThan 
};
        }
    }

    /// <summary>
    /// The modification date to filter on.
    /// </summary>
    private DateTime date = DateTime.MinValue;

    /// <summary>
    /// Instantiates a new Modification Time Filter.
    /// </summary>
    public ModificationTimeFilter(FileFilterComparisonType _comp_type, DateTime _creat_date)
        : base(true, FileFilterType.ModificationTime, _comp_type)
    {
        date = _creat_date;
    }

    /// <summary>
    /// Instantiates a new Modification Time Filter.
    /// </summary>
    public ModificationTimeFilter(bool _bm, FileFilterComparisonType _comp_type, string _creat_date)
        : base(_bm, FileFilterType.ModificationTime, _comp_type)
    {
        // Parsed in the same ToBinary form as the creation-time filter, and the same Kind rules
        // apply.
        date = DateTime.FromBinary(long.Parse(_creat_date));
    }

    /// <summary>
    /// Whether the specified file path is a match for the
    /// file pattern defined by this filter.
    /// </summary>
    /// <param name="_file_path">The file or folder path to test.</param>
    public override bool IsMatch(string _file_path)
    {
        // The modification time here is the last write time, and it is compared to the stored date
        // in ticks with Kind ignored.
        DateTime mod_time = FileSystemUtil.GetLastWriteTime(_file_path);

        if (FileFilterComparisonType.Equals == comparison)
        {
            return mod_time == date;
        }
        else if (FileFilterComparisonType.NotEquals == comparison)
        {
            return mod_time != date;
        }
        else if (FileFilterComparisonType.GreaterThan == comparison)
        {
            return mod_time > date;
        }
        else if (FileFilterComparisonType.LessThan == comparison)
        {
            return mod_time < date;
        }
        else
        {
            Logger.Logger.j(StringResources.GetString(24582) + ((int)comparison).ToString());
        }

        // An unsupported comparison is logged and treated as a match.
        return true;
    }

    /// <summary>
    /// Gets the pattern for this filter.
    /// </summary>
    /// <value>The pattern.</value>
    public override string Pattern
    {
        get
        {
            // Stored as the ToBinary value so that the date round-trips exactly, independent of
            // culture.
            return date.ToBinary().ToString();
        }
    }

    /// <summary>
    /// Construct a user-readable pattern for this filter.
    /// </summary>
    public override string HumanReadablePattern
    {
        get
        {
            return date.ToString();
        }
    }
}
