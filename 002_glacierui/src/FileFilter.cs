/*
 * Defines an abstract file filter that each filter kind derives from, with shared id numbering,
 * display names for the filter type and comparison taken from StringTable2, and saving to and
 * loading from XML. FromXmlNode reads four attributes and dispatches on the type number to a
 * concrete subclass, and ToXmlString writes the same four values back. A subclass's Pattern is
 * what gets saved and is later parsed by its string constructor, so the two must agree. CodeMapper
 * compares a file's size against a stored long.
 */
using System.Windows.Forms;
using System.Xml;
using System.Threading;

using glacier_ui;

public abstract class FileFilter
{
  public int Id { get { return id; } }
  public void SetId ( int _id ) { id = _id; }

  public FileFilterType FileFilterType { get { return filterType; } }
  public string TypeName { get { return FormatFilterType( filterType ); } }
  /// <summary>
  /// An unknown type value does not throw: it logs an error and falls through to a fallback string
  /// from the table.
  /// </summary>
  public static string FormatFilterType ( FileFilterType _type )
  {
    switch ( _type )
    {
      case FileFilterType.Name: { return StringTable2.Get( 22128 ); }
      case FileFilterType.Size: { return StringTable2.Get( 22122 ); }
      case FileFilterType.Attributes: { return StringTable2.Get( 22116 ); }
      case FileFilterType.CreationTime: { return StringTable2.Get( 22164 ); }
      case FileFilterType.ModificationTime: { return StringTable2.Get( 22151 ); }
      default: { Diagnostics2.Instance.Error( StringTable2.Get( 22190 ) ); break; }
    }

    return StringTable2.Get( 22258 );
  }

  public FileFilterComparisonType ComparisonType { get { return comparisonType; } }
  public string ComparisonName { get { return FormatComparisonType( comparisonType ); } }
  /// <summary>
  /// Unknown comparison values are handled the same way as in FormatFilterType, with a logged error
  /// and the fallback string.
  /// </summary>
  public static string FormatComparisonType ( FileFilterComparisonType _comparison_type )
  {
    switch ( _comparison_type )
    {
      case FileFilterComparisonType.Equals: { return StringTable2.Get( 22250 ); }
      case FileFilterComparisonType.GreaterThan: { return StringTable2.Get( 22241 ); }
      case FileFilterComparisonType.LessThan: { return StringTable2.Get( 22302 ); }
      case FileFilterComparisonType.NotEquals: { return StringTable2.Get( 22280 ); }
      default: { Diagnostics2.Instance.Error( StringTable2.Get( 22190 ) ); break; }
    }

    return StringTable2.Get( 22258 );
  }

  /// <summary>
  /// The base constructor does not check its comparison argument against this list.
  /// </summary>
  public abstract FileFilterComparisonType[] SupportedComparisonTypes { get; }

  public abstract string Pattern { get; }
  public abstract string HumanReadablePattern { get; }

  public abstract bool IsMatch ( string _file_path );

  public bool isInverted = true;

  public FileFilter ( bool _is_inverted, FileFilterType _type, FileFilterComparisonType _comparison_type )
  {
    isInverted = _is_inverted;

    // Interlocked.Increment keeps ids unique even when filters are built on several threads, and
    // the first filter gets 1. Ids are not written by ToXmlString, so a loaded filter gets a fresh
    // id unless SetId replaces it.
    id = Interlocked.Increment( ref nextId );
    filterType = _type;
    comparisonType = _comparison_type;
  }

  public string ToXmlString ()
  {
    string ret_val = StringTable2.Get( 22275 );
    // The table string is used as a format with four arguments in this order. Escape turns XML
    // special characters in Pattern into entities, so a pattern containing a quote or a less-than
    // sign stays within its attribute.
    object [ ] format = { isInverted, ( int ) filterType, ( int ) comparisonType, System.Security.SecurityElement.Escape( Pattern ) };

    return string.Format( ret_val, format );
  }

  /// <summary>
  /// A missing attribute makes the indexer return null, so reading InnerText throws. Non-numeric
  /// text makes Parse throw. The enum cast does not validate, so an unknown type number reaches the
  /// switch and ends in a logged error and a null result.
  /// </summary>
  public static FileFilter FromXmlNode ( XmlNode _node )
  {
    bool _enabled = bool.Parse( _node.Attributes[ StringTable2.Get( 20263 ) ].InnerText );
    FileFilterType _type;
    FileFilterComparisonType _comparison_type = ( FileFilterComparisonType ) int.Parse( _node.Attributes[ StringTable2.Get( 20305 ) ].InnerText );
    string _pattern = _node.Attributes[ StringTable2.Get( 22361 ) ].InnerText;

    _type = ( FileFilterType ) int.Parse( _node.Attributes[ StringTable2.Get( 22363 ) ].InnerText );
    switch ( _type )
    {
      case FileFilterType.Name: { return new NameFilter( _enabled, _comparison_type, _pattern ); }
      case FileFilterType.Size: { return new CodeMapper( _enabled, _comparison_type, _pattern ); }
      case FileFilterType.Attributes: { return new AttributeFilter( _enabled, _comparison_type, _pattern ); }
      case FileFilterType.CreationTime: { return new CreationTimeFilter( _enabled, _comparison_type, _pattern ); }
      case FileFilterType.ModificationTime: { return new ModificationTimeFilter( _enabled, _comparison_type, _pattern ); }
    }

    Diagnostics2.Instance.Error( StringTable2.Get( 22365 ) + ( ( int ) _type ).ToString() );
    return null;
  }

  protected FileFilterComparisonType comparisonType = FileFilterComparisonType.Equals;

  // The names the other parts call these by.
  protected FileFilterComparisonType Comparison { get { return comparisonType; } }
  /// <summary>
  /// Enabled returns isInverted, UseSecurity returns TypeName and Name returns ComparisonName.
  /// </summary>
  public bool Enabled { get { return isInverted; } }
  public string UseSecurity { get { return TypeName; } }
  public string Name { get { return ComparisonName; } }

  /// <summary>
  /// A single counter shared by every instance of every subclass.
  /// </summary>
  private static int nextId;
  private int id;
  protected FileFilterType filterType;
}


/*
 * HELPER FOR FILTERS
 */

// inherits file filter to specialize to file sizes
public class CodeMapper : FileFilter
{
  /// <summary>
  /// This constructor always passes true for the base flag.
  /// </summary>
  public CodeMapper ( FileFilterComparisonType comparison_type, long _value )
    : base( true, FileFilterType.Size, comparison_type )
  {
    sizeValue = _value;
  }

  /// <summary>
  /// Used by FromXmlNode. A pattern that is not a valid long throws FormatException. Pattern writes
  /// the value back with ToString, so 1024 is saved as "1024" and reloads as 1024.
  /// </summary>
  public CodeMapper ( bool _is_inverted, FileFilterComparisonType comparison_type, string _pattern )
    : base( _is_inverted, FileFilterType.Size, comparison_type )
  {
    sizeValue = long.Parse( _pattern );
  }

  // checks whether a path is a match for this comparison rule
  public override bool IsMatch ( string _file_path )
  {
    // For example, with GreaterThan and a sizeValue of 1024, a size of 2048 matches and a size of
    // 1024 does not.
    long size = FileHelper.GetFileSize( _file_path );

    switch ( comparisonType )
    {
      case FileFilterComparisonType.Equals:       { return size == sizeValue; }
      case FileFilterComparisonType.GreaterThan:  { return size > sizeValue; }
      case FileFilterComparisonType.LessThan:     { return size < sizeValue; }
      case FileFilterComparisonType.NotEquals:    { return size != sizeValue; }

      default: { Diagnostics2.Instance.Error( StringTable2.Get( 22450 ) + ( ( int ) comparisonType ).ToString() ); break; }
    }

    // Reached only for a comparison outside the four cases, after the error is logged, so such a
    // filter matches every file.
    return true;
  }

  public override FileFilterComparisonType[] SupportedComparisonTypes
  {
    get
    {
      // A new array is built on each call, so a caller can change it without affecting other
      // callers.
      FileFilterComparisonType[] ret_val = new FileFilterComparisonType[ 4 ];

      ret_val[ 0 ] = FileFilterComparisonType.Equals;
      ret_val[ 1 ] = FileFilterComparisonType.NotEquals;
      ret_val[ 2 ] = FileFilterComparisonType.GreaterThan;
      ret_val[ 3 ] = FileFilterComparisonType.LessThan;

      return ret_val;
    }
  }

  public override string Pattern { get { return sizeValue.ToString(); } }
  /// <summary>
  /// This is the display form, while Pattern keeps the raw number for saving.
  /// </summary>
  public override string HumanReadablePattern { get { return ByteSizeFormatter.FormatSize( sizeValue, true ); } }

  long sizeValue;
}
