/*
 * Gathers diagnostic text about the running machine and application into one report string. Each
 * section method builds its own text with a StringBuilder from the OS, the current process, WMI
 * queries, event logs, the data directory, the XML settings and the phone number filter lists.
 * BuildReport calls them in a fixed order and wraps each one so that a failing section adds its
 * exception text in place of its output. LogDirectory and LogFileName separately work out a
 * per-date path under the data directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

public static class DiagnosticReport
{
	private static string LogDirectory
	{
		get
		{
			String path = Diagnostics2.a + Path.DirectorySeparatorChar + StringTable2.a(23581);
			if (!FileHelper.DirectoryExists(path))
			{
				FileHelper.IsValidDirectoryPath(path);
			}
			return path;
		}
	}

	public static String LogFileName
	{
		get
		{
			// The name is formatted from the log directory, the separator and the current year,
			// month and day, so calls on the same date give the same path.
			return String.Format(StringTable2.a(23561), LogDirectory, Path.DirectorySeparatorChar, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		}
	}

	public static String SystemInfo()
	{
		StringBuilder builder = new StringBuilder();
		// Adds the OS version and the configured build mode, then the runtime version.
		builder.AppendFormat(StringTable2.a(23632), Environment.OSVersion, ReportStrings.BuildMode);
		builder.AppendFormat(StringTable2.a(23605), Environment.Version);
		return builder.ToString();
	} //gets system info

	public static String ProcessInfo()
	{
		StringBuilder builder = new StringBuilder();
		PropertyInfo[] properties = Process.GetCurrentProcess().GetType().GetProperties();
		for (Int32 index = 0; index < properties.Length; index++)
		{
			try
			{
				// A property is skipped when the next property's name is longer than two
				// characters and ends with the table suffix, so only the following, suffixed
				// property of such a pair is reported.
				if (index + 1 < properties.Length && properties[(index + 1)].Name.Length > 2 && properties[(index + 1)].Name.EndsWith(StringTable2.a(23664)))
				{
					continue;
				}

				// Any exception thrown by a getter is swallowed by the catch below, so one
				// unreadable property drops only its own line.
				Object value = properties[index].GetValue(Process.GetCurrentProcess(), null);

				if (value is Int64 && properties[index].Name.EndsWith(StringTable2.a(23664)))
				{
					// Dividing by 1048576 (2^20) turns a byte count into megabytes; for example,
					// 52428800 becomes 50.
					Single megabytes = ((Int64)value/1048576f);
					value = megabytes + StringTable2.a(23667);
				}
				if (value is ProcessModule)
				{
					value = String.Format(StringTable2.a(23671), ((ProcessModule)value).ModuleName, ((ProcessModule)value).FileVersionInfo.FileVersion);
				}
				if (value is ProcessThreadCollection)
				{
					value = ((ProcessThreadCollection)value).Count;
				}
				// Values whose text is empty are left out.
				if (!String.IsNullOrEmpty(value + ""))
				{
					builder.AppendFormat(StringTable2.a(23649), properties[index].Name, value);
				}
				if (value is ProcessModuleCollection)
				{
					// The module collection itself is first printed through its ToString above,
					// then each module is listed unless its path starts with the machine-level
					// environment variable's value.
					foreach (ProcessModule proc in (ProcessModuleCollection)value)
					{
						String dirWin = Environment.GetEnvironmentVariable(StringTable2.a(23710), EnvironmentVariableTarget.Machine);
						if(!proc.FileName.StartsWith(dirWin, StringComparison.InvariantCultureIgnoreCase)) //Include application-specific modules only
							builder.AppendFormat(StringTable2.a(23701), proc.FileName, proc.FileVersionInfo.FileVersion);
					}
				}
			}
			catch
			{
				;
			}
		}
		return builder.ToString();

	}

	public static String HardwareInfo()
	{
		System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(StringTable2.a(23727));
		StringBuilder builder = new StringBuilder();
		builder.AppendFormat(StringTable2.a(23685), Environment.ProcessorCount);
		// Only the first result of this query is used; the break stops after it.
		foreach (System.Management.ManagementObject item in searcher.Get())
		{
			builder.AppendFormat(StringTable2.a(23757), item.Properties[StringTable2.a(19902)].Value.ToString().Trim());
			builder.AppendFormat(StringTable2.a(23798), item.Properties[StringTable2.a(23824)].Value.ToString().Trim());

			item.Dispose();
			break;
		}
		searcher = new System.Management.ManagementObjectSearcher(StringTable2.a(23816));
		// Unlike the first query, every result of this one is appended.
		foreach (System.Management.ManagementObject item in searcher.Get())
		{
			builder.AppendFormat(StringTable2.a(23931), item.Properties[StringTable2.a(23908)].Value);
			builder.AppendFormat(StringTable2.a(23852), item.Properties[StringTable2.a(23892)].Value);
			item.Dispose();
		}
		return builder.ToString();
	}

	public static String EventLogReport()
	{
		StringBuilder builder = new StringBuilder();
		foreach (EventLog log in EventLog.GetEventLogs())
		{
			// Only logs matching one of two fixed names, or whose name contains the product name,
			// are read.
			if (StringTable2.a(23947) == log.Log || StringTable2.a(23943) == log.Log || log.Log.Contains(ReportStrings.ProductName))
			{
				builder.AppendFormat(StringTable2.a(23998), log.Log);
				foreach (EventLogEntry entry in log.Entries)
				{
					// Entries outside the current month and year are skipped.
					if (entry.TimeGenerated.Month != DateTime.Now.Month || entry.TimeGenerated.Year != DateTime.Now.Year)
					{
						continue;
					}
					// Information entries must also be from today, while other entry types are
					// kept for the whole month.
					if (System.Diagnostics.EventLogEntryType.Information == entry.EntryType && entry.TimeGenerated.Day != DateTime.Now.Day)
					{
						continue;
					}
					// An entry is reported only when its source or its message mentions the
					// product name.
					if (entry.Source.Contains(ReportStrings.ProductName) || entry.Message.Contains(ReportStrings.ProductName))
					{
						builder.AppendFormat(StringTable2.a(23990), entry.EntryType, entry.TimeGenerated, entry.Message.Replace(StringTable2.a(20260), StringTable2.a(24025)));
					}
				}
				builder.AppendLine();
			}
		}
		return builder.ToString();

	}

	public static String FileListing()
	{
		StringBuilder builder = new StringBuilder();
		// Directory.GetFiles without a search option lists only files at the top level of the data
		// directory.
		foreach (String file in System.IO.Directory.GetFiles(Diagnostics2.a))
		{
			builder.AppendFormat(StringTable2.a(23998), file);
		}
		return builder.ToString();
	}

	public static String ConfigInfo()
	{
		StringBuilder builder = new StringBuilder();
		XmlDocument document = new XmlDocument();
		// LoadXml throws on malformed settings text; BuildReport turns that exception into the
		// section's output.
		document.LoadXml(AppSettings.gd_.b());
		foreach (XmlNode node in document.DocumentElement.ChildNodes)
		{
			// Three node names are excluded, and a node must have at least one attribute, because
			// only its first attribute's value is printed.
			if ((StringTable2.a(24027) != node.Name) && (StringTable2.a(24022) != node.Name) && (StringTable2.a(24005) != node.Name) && node.Attributes.Count > 0)
			{
				builder.AppendFormat(StringTable2.a(23649), node.Name, node.Attributes[0].Value);
			}
		}
		return builder.ToString();

	}

	public static String PhoneNumberInfo()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(StringTable2.a(24050));
		// The same line format is used for both filter lists, and each filter's flag picks one of
		// two labels.
		foreach (FileFilter filter in ((PhoneNumberFormats)PhoneNumberData.a).ai_)
		{
			builder.AppendFormat(StringTable2.a(23065), filter.np ? StringTable2.a(24513) : StringTable2.a(24520), filter.af_, filter.ah_, filter.HumanReadablePattern);
		}
		builder.Append(StringTable2.a(23047));
		foreach (FileFilter filter in PhoneNumberData.a.aj_)
		{
			builder.AppendFormat(StringTable2.a(23065), filter.np ? StringTable2.a(24513) : StringTable2.a(24520), filter.af_, filter.ah_, filter.HumanReadablePattern);
		}
		return builder.ToString();

	}

	public static String ItemList()
	{
		StringBuilder builder = new StringBuilder();
		foreach (PhoneNumberMatch item in RuleStore.Load())
		{
			builder.AppendFormat(StringTable2.a(23998), item.ToString());
		}
		return builder.ToString();

	}

	public static String CreateReport()
	{
		// Always includes the event log and file listing sections.
		return BuildReport(true);
	}

	public static String BuildReport(Boolean includeLogs)
	{
		StringBuilder report = new StringBuilder();
		// Each section has its own try block, so one failure leaves the later sections unaffected.
		try
		{
			report.AppendFormat(StringTable2.a(23086), DiagnosticReport.SystemInfo());
		}
		catch (Exception ex1)
		{
			report.Append(ex1.ToString());
		}
		try
		{
			report.AppendFormat(StringTable2.a(23113), DiagnosticReport.ProcessInfo());
		}
		catch (Exception ex2)
		{
			report.Append(ex2.ToString());
		}
		try
		{
			report.AppendFormat(StringTable2.a(23157), DiagnosticReport.HardwareInfo());
		}
		catch (Exception ex3)
		{
			report.Append(ex3.ToString());
		}
		try
		{
			report.AppendFormat(StringTable2.a(23188), DiagnosticReport.ConfigInfo());
		}
		catch (Exception ex4)
		{
			report.Append(ex4.ToString());
		}
		try
		{
			report.AppendFormat(StringTable2.a(23173), DiagnosticReport.PhoneNumberInfo());
		}
		catch (Exception ex5)
		{
			report.Append(ex5.ToString());
		}
		try
		{
			report.AppendFormat(StringTable2.a(23221), DiagnosticReport.ItemList());
		}
		catch (Exception ex6)
		{
			report.Append(ex6.ToString());
		}
		// The event log and file listing sections are only added when includeLogs is true; the
		// error logger section below is added either way.
		if (includeLogs)
		{
			try
			{
				report.AppendFormat(StringTable2.a(23242), DiagnosticReport.EventLogReport());
			}
			catch (Exception ex7)
			{
				report.Append(ex7.ToString());
			}
			try
			{
				report.AppendFormat(StringTable2.a(23283), DiagnosticReport.FileListing());
			}
			catch (Exception ex8)
			{
				report.Append(ex8.ToString());
			}
		}
		try
		{
			report.Append(String.Format(StringTable2.a(23269), Diagnostics2.ErrorLogger.h()));
		}
		catch (Exception ex9)
		{
			report.Append(ex9.ToString());
		}
		return report.ToString();
	}
}
