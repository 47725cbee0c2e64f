using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using glacier_ui;

/// <summary>
/// A filter filtering for filesystem-attributes.
/// </summary>
public class AttributeFilter : FileFilter
{
	/// <summary>
	/// A list with all comparison-types this filter type supports.
	/// </summary>
	public override FileFilterComparisonType[] SupportedComparisonTypes
	{
		get
		{
			return new FileFilterComparisonType[]
				       {
					       FileFilterComparisonType.Equals,
					       FileFilterComparisonType.NotEquals
				       };
		}
	}

	/// <summary>
	/// A string representing the pattern.
	/// </summary>
	public override string Pattern
	{
		get
		{
			// Stored as the unsigned numeric value of the flags, e.g. Readonly|Hidden gives "3";
			// the string constructor parses this back with uint.Parse.
			return ((uint)this._file_attributes).ToString();
		}
	}

	/// <summary>
	/// A string representing the pattern readable to humans.
	/// </summary>
	public override string HumanReadablePattern
	{
		get
		{
			StringBuilder ret = new StringBuilder();
			
			if((128 & (int)_file_attributes) > 0)
				ret.Append("Normal, ");
			
			// This loop runs at most once because of the break, so it acts as an if on the
			// directory bit.
			for(int a = 16 & (int)_file_attributes; a > 0; a/=2 )
			{
				ret.Append("Directory, ");
				break;
			}

			if((1 & (int)_file_attributes) > 0)
				ret.Append("Readonly, ");
			if((2 & (int)_file_attributes) > 0)
				ret.Append("Hidden, ");
			if((4 & (int)_file_attributes) > 0)
				ret.Append("System, ");
			if((32 & (int)_file_attributes) > 0)
				ret.Append("Archive, ");
			if((2048 & (int)_file_attributes) > 0)
				ret.Append("Compressed, ");
			if((16384 & (int)_file_attributes) > 0)
				ret.Append("Encrypted, ");

			// Trailing spaces and commas are removed, e.g. Hidden and Archive give "Hidden,
			// Archive". With no known bits set the result is an empty string.
			return ret.ToString().Trim().Trim(',');
		}
	}

	/// <summary>
	/// The attributes to test with.
	/// </summary>
	private System.IO.FileAttributes _file_attributes = System.IO.FileAttributes.Normal;

	/// <summary>
	/// Creates a new filter of this class.
	/// </summary>
	/// <param name="_comparison_type">The comparison to use when testing the filter - NotEquals reverses the filter.</param>
	/// <param name="_file_attributes">The file_attributes to test with.</param>
	public AttributeFilter(FileFilterComparisonType _comparison_type, System.IO.FileAttributes _file_attributes)
		: base(true, FileFilterType.Attributes, _comparison_type)
	{
		this._file_attributes = _file_attributes;
	}

	/// <summary>
	/// Creates a new filter of this class.
	/// </summary>
	/// <param name="_enabled">If the filter should be enabled or not.</param>
	/// <param name="_comparison_type">The comparison to use when testing the filter - NotEquals reverses the filter.</param>
	/// <param name="_pattern">The pattern to test with.</param>
	public AttributeFilter(bool _enabled, FileFilterComparisonType _comparison_type, string _pattern)
		: base(_enabled, FileFilterType.Attributes, _comparison_type)
	{
		// Throws if the pattern is not an unsigned integer; any bits outside the checked set are
		// kept but ignored by filter and HumanReadablePattern.
		this._file_attributes = (FileAttributes)uint.Parse(_pattern);
	}

	/// <summary>
	/// Tests a value to match this filter.
	/// </summary>
	/// <param name="_file_path">The value to test.</param>
	/// <returns>If the value matched this filter.</returns>
	public override bool IsMatch(string _file_path)
	{
		switch(Comparison)
		{
			case FileFilterComparisonType.Equals:
				return filter(_file_path);

			case FileFilterComparisonType.NotEquals:
				return !filter(_file_path);

			// An unsupported comparison is logged and the file is treated as matching.
			default:
				Diagnostics2.ErrorLogger.DebugLog("Comparison unknown:" + Comparison.ToString());
				break;
		}
		return true;
	}

	/// <summary>
	/// Tests if the file has the desired file-attributes.
	/// </summary>
	/// <param name="_path">The filepath of the file</param>
	/// <returns>A boolean if the file contains all of the required file-attributes.</returns>
	private bool filter(string _path)
	{
		// Starts true so that requesting no attributes matches every file; each requested bit must
		// also be set on the file, while extra bits on the file are allowed.
		bool filtered = true;
		System.IO.FileAttributes file_attributes = FileHelper.GetAttributes(_path);

		// This loop runs once when the normal bit is requested (128 halves to 64, 32 and so on,
		// rechecking the same bit), so it behaves like the if statements below.
		for(int a = 128 & (int)_file_attributes; a > 0; a/=2 )
		{
			filtered &= (128 & (int)file_attributes) > 0;
		}

		if((16 & (int)_file_attributes) > 0)
			filtered &= (16 & (int)file_attributes) > 0;

		if((1 & (int)_file_attributes) > 0)
			filtered &= (1 & (int)file_attributes) > 0;
		if((2 & (int)_file_attributes) > 0)
			filtered &= (2 & (int)file_attributes) > 0;
		if((4 & (int)_file_attributes) > 0)
			filtered &= (4 & (int)file_attributes) > 0;
		if((32 & (int)_file_attributes) > 0)
			filtered &= (32 & (int)file_attributes) > 0;
		if((2048 & (int)_file_attributes) > 0)
			filtered &= (2048 & (int)file_attributes) > 0;
		if((16384 & (int)_file_attributes) > 0)
			filtered &= (16384 & (int)file_attributes) > 0;

		return filtered;
	}
}
