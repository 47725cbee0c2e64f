/*
 * Filters files by their attribute flags, keeping the wanted flags as a FileAttributes value that
 * round-trips through Pattern as a decimal uint string. IsMatch reads the file's attributes
 * through FileSystemHelper. For Equals it accepts a file only if the file carries every checked
 * flag that is set in the filter, and NotEquals inverts that result. HumanReadablePattern turns
 * the same flags into a comma-separated list of labels.
 */
using System;
using System.IO;

namespace glacier_ui
{
	public class AttributeFileFilter : FileFilter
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
				// Decimal form of the flag bits. The string constructor parses it back with
				// uint.Parse, so the two forms must stay in step.
				return ((uint)m_file_attributes).ToString();
			}
		}

		public override string HumanReadablePattern
		{
			get
			{
				System.Text.StringBuilder str_builder = new System.Text.StringBuilder();

				if((uint)(FileAttributes.Normal & m_file_attributes) > 0)
					str_builder.Append("Normal,");
				if((uint)(FileAttributes.Directory & m_file_attributes) > 0)
					str_builder.Append("Directory,");

				// These checks test raw bit values rather than named members, and each set bit
				// appends the label written beside it.
				if((1 & (uint)m_file_attributes) > 0)
					str_builder.Append("ReadOnly,");
				if((2 & (uint)m_file_attributes) > 0)
					str_builder.Append("Hidden,");
				if((4 & (uint)m_file_attributes) > 0)
					str_builder.Append("System,");
				if((32 & (uint)m_file_attributes) > 0)
					str_builder.Append("Archive,");
				if((2048 & (uint)m_file_attributes) > 0)
					str_builder.Append("Compressed,");
				if((16384 & (uint)m_file_attributes) > 0)
					str_builder.Append("Encrypted,");

				// Drops the trailing comma, and yields an empty string when none of the listed
				// bits are set.
				return str_builder.ToString().Trim().Trim(new char[]{','});
			}
		}

		private FileAttributes m_file_attributes = FileAttributes.Normal;

		public AttributeFileFilter(FileFilterComparisonType _FFCT, FileAttributes _file_attributes_pattern)
		: base(       true,    FileFilterType.Attributes,              _FFCT)
		{
			m_file_attributes = _file_attributes_pattern;
		}

		public AttributeFileFilter(bool _active, FileFilterComparisonType _FFCT, string _pattern)
		: base(_active,  FileFilterType.Attributes,                   _FFCT)
		{
			// Throws if the pattern is not a decimal number that fits in a uint.
			m_file_attributes = (FileAttributes)uint.Parse(_pattern);
		}

		public override bool IsMatch(string _file_path)
		{
			switch(comparisonType)
			{
				case FileFilterComparisonType.Equals:
					return is_file_attributes_equal(_file_path);
				case FileFilterComparisonType.NotEquals:
					return !is_file_attributes_equal(_file_path);
				// An unsupported comparison is logged and then falls through to return true, so
				// the file is not excluded.
				default:
					Log.ErrorLog.j("FileFilterComparisonType not supported: " + (int)comparisonType);
					break;
			}

			return true;
		}

		/// <summary>
		/// Checks containment rather than exact equality: each of the eight checked flags that is
		/// set in the filter must also be set on the file, and any extra file flags are ignored.
		/// For example, a Hidden|ReadOnly filter gives true for a Hidden|ReadOnly|Archive file and
		/// false for a Hidden-only file. A filter with none of these flags matches every file.
		/// </summary>
		private bool is_file_attributes_equal(string _file_path)
		{
			bool are_equal = true;

			FileAttributes f_attr = FileSystemHelper.GetFileAttributes(_file_path);
			

			if((FileAttributes.Normal   & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.Normal & f_attr) > 0);
			if((FileAttributes.Directory & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.Directory & f_attr) > 0);

			if((FileAttributes.ReadOnly & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.ReadOnly & f_attr) > 0);
			if((FileAttributes.Hidden & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.Hidden & f_attr) > 0);
			if((FileAttributes.System & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.System & f_attr) > 0);
			if((FileAttributes.Archive & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.Archive & f_attr) > 0);
			if((FileAttributes.Compressed & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.Compressed & f_attr) > 0);
			if((FileAttributes.Encrypted & m_file_attributes) > 0)
				are_equal = are_equal && ((FileAttributes.Encrypted & f_attr) > 0);

			return are_equal;
		}
	}
}
