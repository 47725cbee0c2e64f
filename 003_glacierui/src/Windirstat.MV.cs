using System;
using System.Windows.Forms;
using System.Management; 
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.Xsl;
using System.Threading;
#if MONO_CROSS
#endif
using glacier_ui;

public abstract class FileFilter
{
    private static int static_filter_id_counter = 0;
    private int filter_id;
    protected FileFilterType filterType;

    public abstract FileFilterComparisonType[] SupportedComparisonTypes
    {
        get;
    }

    public abstract string Pattern
    {
        get;
    }

    public abstract string HumanReadablePattern
    {
        get;
    }

    public abstract bool IsMatch(string _file_path);

    public int Id
    {
        get { return filter_id; }
    }

    public void SetId(int _id)
    {
        this.filter_id = _id;
    }

    public FileFilterType FilterType
    {
        get { return filterType; }
    }

    public string FilterTypeName
    {
        get
        {
            return FileFilter.FilterTypeToText(this.filterType);
        }
    }

    public static string FilterTypeToText(FileFilterType _filter_type)
    {
        switch (_filter_type) {
            case FileFilterType.Name:
                return "Name";

            case FileFilterType.Size:
                return "Size";

            case FileFilterType.Attributes:
                return "Attributes";

            case FileFilterType.CreationTime:
                return "Creation Time";

            case FileFilterType.ModificationTime:
                return "Modification Time";

            default:
                Log.ErrorLog.LogError("Invalid filter type");
                break;
        }

        return "Unknown";
    }


    protected FileFilterComparisonType comparisonType = FileFilterComparisonType.Equals;
    public bool IsEnabled = true;
    public FileFilter(bool _is_filter_enabled, FileFilterType _filter_type, FileFilterComparisonType _filter_comparison_type)
    {
        this.IsEnabled                       = _is_filter_enabled;
        this.comparisonType                  = _filter_comparison_type;
        this.filterType                      = _filter_type;

        this.filter_id                       = Interlocked.Increment(ref static_filter_id_counter);
    }


    public FileFilterComparisonType ComparisonType
    {
        get { return this.comparisonType; }
    }

    public string ComparisonTypeName
    {
        get
        {
            return FileFilter.ComparisonTypeToText(this.comparisonType);
        }
    }
    
    public static string ComparisonTypeToText(FileFilterComparisonType _fc_type)
    {
        switch (_fc_type) {
            case FileFilterComparisonType.Equals:
                return "Equals";

            case FileFilterComparisonType.GreaterThan:
                return "Greater than";

            case FileFilterComparisonType.LessThan:
                return "Less than";

            case FileFilterComparisonType.NotEquals:
                return "Does not equal";

            default:
                Log.ErrorLog.LogError("Invalid comparison type");
                break;
        }

        return "Unknown";
    }
    

    public string ToXml()
    {
        return string.Format("<FileFilter is_enabled=\"{0}\" filter_type=\"{1}\" operation_type=\"{2}\" pattern=\"{3}\" />"
            , this.IsEnabled
            , ((int)this.filterType)
            , ((int)this.comparisonType)
            , System.Security.SecurityElement.Escape(this.Pattern)
            );
    }



    public static FileFilter FromXml(XmlNode _xml_node)
    {
        bool is_enb = Boolean.Parse(_xml_node.Attributes["is_enabled"].InnerText);
        FileFilterType filter_type = (FileFilterType)Int32.Parse(_xml_node.Attributes["filter_type"].InnerText);
        FileFilterComparisonType fc_type = (FileFilterComparisonType)Int32.Parse(_xml_node.Attributes["operation_type"].InnerText);
        string pattern = _xml_node.Attributes["pattern"].InnerText;

        switch (filter_type) {
             case FileFilterType.Name:
                return new NameFileFilter(is_enb, fc_type, pattern);

            case FileFilterType.Size:
                return new SizeFilter(is_enb, fc_type, pattern);

            case FileFilterType.Attributes:
                return new AttributeFileFilter(is_enb, fc_type, pattern);

            case FileFilterType.CreationTime:
                return new CreationTimeFileFilter(is_enb, fc_type, pattern);

            case FileFilterType.ModificationTime:
                return new ModificationTimeFileFilter(is_enb, fc_type, pattern);

            default:
                Log.ErrorLog.LogError("Invalid filter type: " + ((int)filter_type).ToString());
                break;
        }

        return null;
    }


}



public class SizeFilter : FileFilter
{
    private long value;

    public override FileFilterComparisonType[] SupportedComparisonTypes
    {
        get {
            FileFilterComparisonType[] rv = new FileFilterComparisonType[4];
            rv[0] = FileFilterComparisonType.Equals;
            rv[1] = FileFilterComparisonType.NotEquals;
            rv[2] = FileFilterComparisonType.GreaterThan;
            rv[3] = FileFilterComparisonType.LessThan;
            return rv;
        }
    }

    public override string Pattern
    {
        get
        {
            return this.value.ToString();
        }
    }

    public override string HumanReadablePattern
    {
        get {
            return FormatHelper.BytesToString(this.value, true);
        }
    }


    public SizeFilter(FileFilterComparisonType _fc_type, long _val)
        : base(true, FileFilterType.Size, _fc_type)
    {
        this.value = _val;
    }


    public SizeFilter(bool _is_filter_enabled, FileFilterComparisonType _fc_type, string _val_str)
        : base(_is_filter_enabled, FileFilterType.Size, _fc_type)
    {
        this.value = long.Parse(_val_str);
    }


    public override bool IsMatch(string _file_path)
    {
        long file_size = FileSystemHelper.GetFileSize(_file_path);
        switch (this.ComparisonType) {
            case FileFilterComparisonType.GreaterThan:
                return file_size > this.value;

            case FileFilterComparisonType.LessThan:
                return file_size < this.value;

            case FileFilterComparisonType.Equals:
                return file_size == this.value;

            case FileFilterComparisonType.NotEquals:
                return !(file_size == this.value);

            default:
                Log.ErrorLog.LogError("Invalid FilterComparisonType: " + ((int)ComparisonType).ToString());
                break;
        }
        return true;
    }
}
