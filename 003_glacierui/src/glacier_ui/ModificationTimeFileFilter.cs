/*
 * Filters files by last write time, in the same way as the creation-time filter but reading
 * FileSystemHelper.GetLastWriteTime. The stored DateTime is serialized with ToBinary so that its
 * Kind survives. The string constructor restores it with FromBinary after long.Parse, which throws
 * on non-numeric input.
 */
using System;

namespace glacier_ui
{
	public class ModificationTimeFileFilter : FileFilter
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
				return m_file_modification_time.ToBinary().ToString();
			}
		}

		public override string HumanReadablePattern
		{
			get
			{
				return m_file_modification_time.ToString();
			}
		}

		/// <summary>
		/// MinValue only until a constructor assigns the real threshold.
		/// </summary>
		private DateTime m_file_modification_time = DateTime.MinValue;

		public ModificationTimeFileFilter(FileFilterComparisonType _FFCT, DateTime _file_modification_time)
		: base(       true,    FileFilterType.ModificationTime,              _FFCT)
		{
			m_file_modification_time = _file_modification_time;
		}

		public ModificationTimeFileFilter(bool _active, FileFilterComparisonType _FFCT, string _pattern)
		: base(_active,  FileFilterType.ModificationTime,                   _FFCT)
		{
			m_file_modification_time = DateTime.FromBinary(long.Parse(_pattern));
		}

		public override bool IsMatch(string _file_path)
		{
			DateTime time = FileSystemHelper.GetLastWriteTime(_file_path);

			switch(comparisonType)
			{
				// GreaterThan keeps files written strictly after the threshold. DateTime operators
				// compare ticks only and ignore Kind, so a Local value and a Utc value with equal
				// ticks compare as equal.
				case FileFilterComparisonType.GreaterThan:
					return (time > m_file_modification_time);
				case FileFilterComparisonType.LessThan:
					return (time < m_file_modification_time);
				case FileFilterComparisonType.Equals:
					return (time == m_file_modification_time);
				case FileFilterComparisonType.NotEquals:
					return (time != m_file_modification_time);
				default:
					// Logs the unknown comparison and returns true, so the file is kept.
					Log.ErrorLog.j("FileFilterComparisonType not supported: " + (int)comparisonType);
					break;
			}

			return true;
		}
	}
}
