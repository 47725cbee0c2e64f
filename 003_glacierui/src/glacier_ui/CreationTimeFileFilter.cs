/*
 * Filters files by creation time against one stored DateTime, using Equals, NotEquals, GreaterThan
 * or LessThan. The time round-trips through Pattern as the Int64 from DateTime.ToBinary, which the
 * string constructor reverses with FromBinary. IsMatch reads the file's creation time through
 * FileSystemHelper.
 */
using System;

namespace glacier_ui
{
	public class CreationTimeFileFilter : FileFilter
	{
		public override FileFilterComparisonType[] SupportedComparisonTypes
		{
			get
			{
				return new FileFilterComparisonType[] {
					FileFilterComparisonType.Equals,
					FileFilterComparisonType.NotEquals,
					FileFilterComparisonType.GreaterThan,
					FileFilterComparisonType.LessThan
				};
			}
		}

		public override string Pattern
		{
			get
			{
				return m_file_creation_time.ToBinary().ToString();
			}
		}

		public override string HumanReadablePattern
		{
			get
			{
				// Formatted with the current culture, so this text is for display only and is
				// never parsed back.
				return m_file_creation_time.ToString();
			}
		}

		private DateTime m_file_creation_time = DateTime.MinValue;

		public CreationTimeFileFilter(FileFilterComparisonType _FFCT, DateTime _file_creation_time)
		: base(       true,    FileFilterType.CreationTime,              _FFCT)
		{
			m_file_creation_time = _file_creation_time;
		}

		public CreationTimeFileFilter(bool _active, FileFilterComparisonType _FFCT, string _pattern)
		: base(_active,  FileFilterType.CreationTime,                   _FFCT)
		{
			m_file_creation_time = DateTime.FromBinary(long.Parse(_pattern));
		}

		public override bool IsMatch(string _file_path)
		{
			DateTime time = FileSystemHelper.GetCreationTime(_file_path);

			switch(comparisonType)
			{
				case FileFilterComparisonType.GreaterThan:
					// Strict comparisons: a file created at exactly the stored time matches
					// neither GreaterThan nor LessThan, only Equals.
					return (time > m_file_creation_time);
				case FileFilterComparisonType.LessThan:
					return (time < m_file_creation_time);
				case FileFilterComparisonType.Equals:
					return (time == m_file_creation_time);
				case FileFilterComparisonType.NotEquals:
					return (time != m_file_creation_time);
				// An unsupported comparison is logged and then returns true, so the file is kept.
				default:
					Log.ErrorLog.j("FileFilterComparisonType not supported: " + (int)comparisonType);
					break;
			}

			return true;
		}
	}
}
