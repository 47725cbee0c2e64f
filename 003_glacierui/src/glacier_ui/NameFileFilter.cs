/*
 * Filters files by testing the path string against a PatternMatcher built from the filter's
 * pattern. Equals keeps the paths that match, and NotEquals keeps the paths that don't.
 */
using System;

namespace glacier_ui
{
	public class NameFileFilter : FileFilter
	{
		public override FileFilterComparisonType[] SupportedComparisonTypes
		{
			get
			{
				return new FileFilterComparisonType[] {
					FileFilterComparisonType.Equals,
					FileFilterComparisonType.NotEquals
				};
			}
		}

		public override string Pattern
		{
			get
			{
				return m_pattern;
			}
		}

		public override string HumanReadablePattern
		{
			get
			{
				return Pattern;
			}
		}

		private string m_pattern = "";
        /// <summary>
        /// Built once in each constructor from the lowercased pattern. It must be rebuilt whenever
        /// m_pattern changes, or the two will disagree.
        /// </summary>
        private PatternMatcher m_compiled_pattern = new PatternMatcher("");

		public NameFileFilter(FileFilterComparisonType _FFCT, string _pattern)
		: base(       true,    FileFilterType.Name,              _FFCT)
		{
			// Lowercasing the pattern here and the path in IsMatch makes the test
			// case-insensitive. Because of this, Pattern returns the lowercased text rather than
			// the text that was given.
			m_pattern = _pattern.ToLower();
			m_compiled_pattern = new PatternMatcher(m_pattern);
		}

		public NameFileFilter(bool _active, FileFilterComparisonType _FFCT, string _pattern)
		: base(_active,  FileFilterType.Name,                   _FFCT)
		{
			m_pattern = _pattern.ToLower();
			m_compiled_pattern = new PatternMatcher(m_pattern);
		}

		public override bool IsMatch(string _file_path)
		{
			switch(comparisonType)
			{
				case FileFilterComparisonType.Equals:
					// The whole string passed in is tested, not just its file-name part.
					return m_compiled_pattern.IsMatch(_file_path.ToLower());
				case FileFilterComparisonType.NotEquals:
					return !m_compiled_pattern.IsMatch(_file_path.ToLower());
				// An unsupported comparison is logged and then returns true, so the file is not
				// excluded.
				default:
					Log.ErrorLog.j("FileFilterComparisonType not supported: " + (int)comparisonType);
					break;
			}

			return true;
		}
	}
}
