using System;
using glacier_ui;

/// <summary>
/// This class implements the interpretation of filename filters.
/// </summary>
public class NameFilter : FileFilter
{
	/// <summary>
	/// A list with all comparison-types this filter type supports.
	/// </summary>
	public override FileFilterComparisonType[] SupportedComparisonTypes
	{
		get
		{
			// A new array is built on every call, so callers may modify the result without
			// affecting the filter.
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
			return this._pattern;
		}
	}

	/// <summary>
	/// A string representing the pattern readable to humans.
	/// </summary>
	public override string HumanReadablePattern
	{
		get
		{
			return Pattern;
		}
	}

	/// <summary>
	/// The pattern to test with.
	/// </summary>
	private string _pattern = "";

	/// <summary>
	/// The regular expression to compare the names with.
	/// </summary>
	private WildcardRegex _regex = new WildcardRegex("");

	/// <summary>
	/// Creates a new filter of this class.
	/// </summary>
	/// <param name="_comparison_type">The comparison to use when testing the filter - NotEquals reverses the filter.</param>
	/// <param name="_pattern">The pattern to test with.</param>
	public NameFilter(FileFilterComparisonType _comparison_type, string _pattern) : base(true, FileFilterType.Name, _comparison_type)
	{
		// The pattern is lower-cased once here and the path is lower-cased in IsMatch, so matching
		// ignores case; Pattern therefore returns the lower-cased form, not the text passed in.
		this._pattern = _pattern.ToLower();
		this._regex = new WildcardRegex(this._pattern);
	}

	/// <summary>
	/// Creates a new filter of this class.
	/// </summary>
	/// <param name="_enabled">If the filter should be enabled or not.</param>
	/// <param name="_comparison_type">The comparison to use when testing the filter - NotEquals reverses the filter.</param>
	/// <param name="_pattern">The pattern to test with.</param>
	public NameFilter(bool _enabled, FileFilterComparisonType _comparison_type, string _pattern) : base(_enabled, FileFilterType.Name, _comparison_type)
	{
		this._pattern = _pattern.ToLower();
		this._regex = new WildcardRegex(this._pattern);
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
				// Both sides must be lower-cased; comparing the raw path against the lower-cased
				// regex would make names with capitals fail to match.
				return this._regex.IsMatch(_file_path.ToLower());

			case FileFilterComparisonType.NotEquals:
				return !this._regex.IsMatch(_file_path.ToLower());

			// An unsupported comparison is logged and the file is treated as matching, so a bad
			// comparison includes files rather than excluding them.
			default:
				Diagnostics2.ErrorLogger.DebugLog("Comparison unknown:" + Comparison.ToString());
				break;
		}
		return true;
	}
}
