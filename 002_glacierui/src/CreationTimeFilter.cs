using System;
using System.Windows.Forms;
using glacier_ui;

/// <summary>
/// This class implements the interpretation of creation date filters.
/// </summary>
public class CreationTimeFilter : FileFilter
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
						FileFilterComparisonType.NotEquals,
						FileFilterComparisonType.GreaterThan,
						FileFilterComparisonType.LessThan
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
			// ToBinary keeps the DateTimeKind, so the value survives a save and reload through the
			// string constructor; HumanReadablePattern is culture-dependent and cannot be parsed
			// back.
			return this._date_time.ToBinary().ToString();
		}
	}

	/// <summary>
	/// A string representing the pattern readable to humans.
	/// </summary>
	public override string HumanReadablePattern
	{
		get
		{
			return this._date_time.ToString();
		}
	}

	/// <summary>
	/// The DateTime to test with.
	/// </summary>
	private System.DateTime _date_time = DateTime.MinValue;

	/// <summary>
	/// Creates a new filter of this class.
	/// </summary>
	/// <param name="_comparison_type">The comparison to use when testing the filter - NotEquals reverses the filter.</param>
	/// <param name="_date_time">The DateTime to test with.</param>
	public CreationTimeFilter(FileFilterComparisonType _comparison_type, System.DateTime _date_time)
		: base(true, FileFilterType.CreationTime, _comparison_type)
	{
		this._date_time = _date_time;
	}

	/// <summary>
	/// Creates a new filter of this class.
	/// </summary>
	/// <param name="_enabled">If the filter should be enabled or not.</param>
	/// <param name="_comparison_type">The comparison to use when testing the filter - NotEquals reverses the filter.</param>
	/// <param name="_pattern">The pattern to test with.</param>
	public CreationTimeFilter(bool _enabled, FileFilterComparisonType _comparison_type, string _pattern)
		: base(_enabled, FileFilterType.CreationTime, _comparison_type)
	{
		// Throws if the pattern is not a long written by Pattern.
		this._date_time = DateTime.FromBinary(long.Parse(_pattern));
	}

	/// <summary>
	/// Tests a value to match this filter.
	/// </summary>
	/// <param name="_file_path">The value to test.</param>
	/// <returns>If the value matched this filter.</returns>
	public override bool IsMatch(string _file_path)
	{
		DateTime c_time = FileHelper.GetCreationTime(_file_path);

		switch(Comparison)
		{
			case FileFilterComparisonType.GreaterThan:
				return (c_time > this._date_time);

			case FileFilterComparisonType.LessThan:
				return (c_time < this._date_time);

			case FileFilterComparisonType.Equals:
				// Equals compares exact ticks, so a file created at any other moment within the
				// same second does not match; the comparison also ignores DateTimeKind, so local
				// and UTC values are compared as raw ticks.
				return (c_time == this._date_time);

			case FileFilterComparisonType.NotEquals:
				return (c_time != this._date_time);

			// An unsupported comparison is logged and the file is treated as matching.
			default:
				Diagnostics2.ErrorLogger.DebugLog("Comparison unknown:" + Comparison.ToString());
				break;
		}
		return true;
	}
}
