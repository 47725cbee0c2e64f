/*
 * Builds a plain-text diagnostic report from several independent sections: system summary, current
 * process properties, hardware details from WMI queries, selected XML configuration entries,
 * allowed and blocked file filter rules, list entries, and optionally event log records and a
 * directory listing. Each Get method fills its own StringBuilder and returns a string, with every
 * format string and query text drawn from StringResources by numeric id. BuildReport calls them in
 * a fixed order and wraps each in its own try block, so one failing section does not stop the
 * rest. ReportDirectory and ReportFilePath are separate from this flow and only compute where a
 * report file would be placed.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Management;
using System.Text;
using System.Xml;

public static class SystemReport
{
    /// <summary>
    /// Recomputed on every access: joins Logger.a, the platform separator and a resource-named
    /// subfolder, and calls FileSystemUtil.CanCreateDirectory only when the folder is not already
    /// present.
    /// </summary>
    private static string ReportDirectory
    {
        get
        {
            string directory = string.Concat(Logger.a, Path.DirectorySeparatorChar.ToString(), StringResources.GetString(14911));
            if (!FileSystemUtil.DirectoryExists(directory))
            {
                FileSystemUtil.CanCreateDirectory(directory);
            }
            return directory;
        }
    }

    /// <summary>
    /// Formats the directory, separator and today's year, month and day into resource format 14883,
    /// so the path changes with each calendar day and repeats within a day.
    /// </summary>
    public static string ReportFilePath
    {
        get { return String.Format(StringResources.GetString(14883), ReportDirectory, Path.DirectorySeparatorChar, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); }
    }

    /// <summary>
    /// The WMI section is optional: any exception while querying or reading it is swallowed, and
    /// the OS and runtime lines below are still appended.
    /// </summary>
    public static string GetSystemSummary()
    {
        var summary = new StringBuilder();
        summary.AppendFormat(StringResources.GetString(14855));
        try
        {
            var searcher = new ManagementObjectSearcher(StringResources.GetString(14848));
            using (var enumerator = searcher.Get().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Each result contributes one trimmed property value; multiple results are
                    // appended back to back with no separator added here.
                    using (var item = (ManagementObject)enumerator.Current)
                    {
                        summary.Append(item.Properties[StringResources.GetString(19626)].Value.ToString().Trim());
                    }
                }
            }
        }
        catch
        {
        }
        // Service pack text has one resource substring replaced before formatting, and
        // ReportTexts.ModeLabel is passed as the fifth argument.
        summary.AppendFormat(StringResources.GetString(14934), Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor,
            Environment.OSVersion.Version.Build,
            (Environment.OSVersion.ServicePack).Replace(StringResources.GetString(14925), StringResources.GetString(15295)), ReportTexts.ModeLabel);
        summary.AppendFormat(StringResources.GetString(15292), Environment.Version);
        return summary.ToString();
    }

    /// <summary>
    /// Reflects over every public property of the Process type and writes "name, value" lines for
    /// the current process, converting a few value types into readable text.
    /// </summary>
    public static string GetProcessInfo()
    {
        var properties = Process.GetCurrentProcess().GetType().GetProperties();
        var info = new StringBuilder();
        for (var index = 0; index < properties.Length; index++)
        {
            try
            {
                // A property is dropped when the next property's name is longer than two
                // characters and ends with the resource 15249 suffix, so the pair that follows is
                // reported rather than the current one.
                if (index + 1 < properties.Length && properties[index + 1].Name.Length > 2
                    && properties[index + 1].Name.EndsWith(StringResources.GetString(15249)))
                    continue;
                if (StringResources.GetString(15262) == properties[index].Name)
                    continue;
                // Reads the value from a fresh Process.GetCurrentProcess() call; a property that
                // throws is skipped by the empty catch below.
                var value = properties[index].GetValue(Process.GetCurrentProcess(), null);
                // Long values whose name ends with the same suffix are divided by 1048576 and
                // given the unit text from 15235, e.g. 104857600 becomes 100 followed by that
                // text.
                if (value is long && properties[index].Name.EndsWith(StringResources.GetString(15249)))
                    value = ((long)value) / 1048576f + StringResources.GetString(15235);
                if (value is ProcessModule)
                    value = string.Format(StringResources.GetString(15247), ((ProcessModule)value).ModuleName,
                        ((ProcessModule)value).FileVersionInfo.FileVersion);
                if (value is ProcessThreadCollection)
                    value = ((ProcessThreadCollection)value).Count;
                // The module collection is reduced to modules whose file path does not start with
                // the value of a machine-level environment variable; if that variable is unset,
                // StartsWith receives null and throws, and the catch drops the whole entry.
                if (value is ProcessModuleCollection)
                {
                    var modules = new StringBuilder(StringResources.GetString(31572));
                    foreach (ProcessModule module in (ProcessModuleCollection)value)
                    {
                        var systemDirectory =
                            Environment.GetEnvironmentVariable(StringResources.GetString(15349),
                                EnvironmentVariableTarget.Machine);
                        if (!module.FileName.StartsWith(systemDirectory, StringComparison.InvariantCultureIgnoreCase))
                            modules.AppendFormat(StringResources.GetString(15358), module.FileName,
                                module.FileVersionInfo.FileVersion);
                    }

                    // Trailing line breaks are trimmed so the module list does not leave a blank
                    // line before the next entry.
                    value = modules.ToString().TrimEnd('\r', '\n');
                }
                if (value is ProcessStartInfo)
                    continue;
                // Null values throw on ToString and are skipped by the catch; empty strings are
                // skipped here.
                if (!string.IsNullOrEmpty(value.ToString()))
                    info.AppendFormat(StringResources.GetString(15342), properties[index].Name, value);
            }
            catch
            {
            }
        }

        return info.ToString();
    }

    /// <summary>
    /// Has no try block of its own, so a WMI failure propagates to BuildReport, which writes the
    /// exception text in place of this section.
    /// </summary>
    public static string GetHardwareDetails()
    {
        var details = new StringBuilder();
        var processorSearcher = new ManagementObjectSearcher(StringResources.GetString(15313));
        details.AppendFormat(StringResources.GetString(15155), Environment.ProcessorCount);
        using (var enumerator = processorSearcher.Get().GetEnumerator())
        {
            // Only the first processor result is read, while the logical processor count above
            // comes from Environment.ProcessorCount.
            if (enumerator.MoveNext())
            {
                var processor = (ManagementObject)enumerator.Current;
                details.AppendFormat(StringResources.GetString(15119),
                    processor.Properties[StringResources.GetString(29263)].Value.ToString().Trim());
                details.AppendFormat(StringResources.GetString(15145),
                    processor.Properties[StringResources.GetString(19626)].Value.ToString().Trim());
                processor.Dispose();
            }
        }

        var memorySearcher = new ManagementObjectSearcher(StringResources.GetString(15206));
        using (var enumerator = memorySearcher.Get().GetEnumerator())
        {
            // Every memory result adds two lines, one per property read.
            while (enumerator.MoveNext())
            {
                var item = (ManagementObject)enumerator.Current;
                details.AppendFormat(StringResources.GetString(15170), item.Properties[StringResources.GetString(15545)].Value);
                details.AppendFormat(StringResources.GetString(15506), item.Properties[StringResources.GetString(15498)].Value);
                item.Dispose();
            }
        }

        return details.ToString();
    }

    /// <summary>
    /// Three logs are read in separate try blocks so a missing or unreadable log writes its error
    /// message with format 15559 and the next log is still attempted.
    /// </summary>
    public static string GetEventLogs()
    {
        var logs = new StringBuilder();
        try
        {
            logs.Append(StringResources.GetString(15587));
            logs.Append(ReadEventLog(StringResources.GetString(15571)));
        }
        catch (Exception applicationError)
        {
            logs.AppendFormat(StringResources.GetString(15559), applicationError.Message);
        }
        try
        {
            logs.Append(StringResources.GetString(15565));
            logs.Append(ReadEventLog(StringResources.GetString(23498)));
        }
        catch (Exception systemError)
        {
            logs.AppendFormat(StringResources.GetString(15559), systemError.Message);
        }
        try
        {
            logs.AppendFormat(StringResources.GetString(15410), gu.dij);
            logs.Append(ReadEventLog(gu.dij));
        }
        catch (Exception ownLogError)
        {
            logs.AppendFormat(StringResources.GetString(15559), ownLogError.Message);
        }
        return logs.ToString();
    }

    /// <summary>
    /// Reads every record matching the resource query in order until ReadEvent returns null.
    /// </summary>
    private static string ReadEventLog(string logName)
    {
        var entries = new StringBuilder();
        using (var reader = new EventLogReader(new EventLogQuery(logName, PathType.LogName,
            StringResources.GetString(15418))))
        {
            for (EventRecord record; (record = reader.ReadEvent()) != null;)
            {
                var description = record.FormatDescription();
                // Records whose description cannot be formatted or is empty are skipped.
                if (string.IsNullOrEmpty(description))
                    continue;
                // For any log other than gu.dij, only records whose description contains
                // ReportTexts.CompanyName are kept; records from gu.dij are all kept.
                if (!description.Contains(ReportTexts.CompanyName) && gu.dij != logName)
                    continue;
                entries.AppendFormat(StringResources.GetString(15450), record.LevelDisplayName, record.TimeCreated, record.FormatDescription());
            }
        }

        return entries.ToString();
    }

    /// <summary>
    /// Lists only files directly inside Logger.a, not subfolders, one per line using the paths
    /// Directory.GetFiles returns.
    /// </summary>
    public static string GetDirectoryFiles()
    {
        var files = new StringBuilder();
        foreach (var file in Directory.GetFiles(Logger.a))
        {
            files.AppendFormat(StringResources.GetString(15410), file);
        }

        return files.ToString();
    }

    /// <summary>
    /// Parses the XML string and reports each direct child of the root element as its name plus the
    /// value of its first attribute.
    /// </summary>
    public static string GetXmlConfiguration()
    {
        var document = new XmlDocument();
        document.LoadXml(AppContext3.ey_.b());
        var configuration = new StringBuilder();
        foreach (XmlNode node in document.DocumentElement.ChildNodes)
        {
            // Three node names from resources are excluded, and nodes without attributes are
            // skipped, so only attributed, non-excluded children appear.
            if (StringResources.GetString(15799) == node.Name)
                continue;
            if (StringResources.GetString(15804) == node.Name || StringResources.GetString(15789) == node.Name)
                continue;
            if (node.Attributes.Count <= 0)
                continue;
            configuration.AppendFormat(StringResources.GetString(15342), node.Name, node.Attributes[0].Value);
        }

        return configuration.ToString();
    }

    /// <summary>
    /// Allowed rules are written first, then blocked rules, each under its own heading and with the
    /// same four-field line format.
    /// </summary>
    public static string GetPatternReport()
    {
        var patterns = new StringBuilder();
        patterns.Append(StringResources.GetString(15760));
        // AllowedRules is read through a cast of DefaultRuleStore.Instance to RuleStore, while
        // BlockedRules below is read without the cast.
        foreach (FileFilter rule in ((RuleStore)DefaultRuleStore.Instance).AllowedRules)
        {
            patterns.AppendFormat(StringResources.GetString(15753),
                new object[]
                {
                    rule.isEnabled ? StringResources.GetString(31309) : StringResources.GetString(31302),
                    rule.FilterTypeName, rule.ComparisonTypeName, rule.HumanReadablePattern
                });
        }

        patterns.Append(StringResources.GetString(15851));
        foreach (FileFilter rule in DefaultRuleStore.Instance.BlockedRules)
        {
            patterns.AppendFormat(StringResources.GetString(15753),
                new object[]
                {
                    rule.isEnabled ? StringResources.GetString(31309) : StringResources.GetString(31302),
                    rule.FilterTypeName, rule.ComparisonTypeName, rule.HumanReadablePattern
                });
        }

        return patterns.ToString();
    }

    /// <summary>
    /// Writes one line per entry from p.c(), using each entry's ToString text.
    /// </summary>
    public static string GetItemReport()
    {
        var items = new StringBuilder();
        ListEntry[] entries = p.c();
        foreach (var entry in entries)
        {
            items.AppendFormat(StringResources.GetString(15410), entry.ToString());
        }

        return items.ToString();
    }

    public static string GetFullReport()
    {
        return BuildReport(true);
    }

    /// <summary>
    /// Section order is fixed; a failing section appends the full exception ToString, including
    /// stack trace, instead of its formatted block and the next section continues.
    /// </summary>
    public static string BuildReport(bool includeLogs)
    {
        var report = new StringBuilder();
        try
        {
            report.AppendFormat(StringResources.GetString(15812), GetSystemSummary());
        }
        catch (Exception summaryError)
        {
            report.Append(summaryError.ToString());
        }
        try
        {
            report.AppendFormat(StringResources.GetString(15673), GetProcessInfo());
        }
        catch (Exception processError)
        {
            report.Append(processError.ToString());
        }
        try
        {
            report.AppendFormat(StringResources.GetString(15645), GetHardwareDetails());
        }
        catch (Exception hardwareError)
        {
            report.Append(hardwareError.ToString());
        }
        try
        {
            report.AppendFormat(StringResources.GetString(15742), GetXmlConfiguration());
        }
        catch (Exception configurationError)
        {
            report.Append(configurationError.ToString());
        }
        try
        {
            report.AppendFormat(StringResources.GetString(15725), GetPatternReport());
        }
        catch (Exception patternError)
        {
            report.Append(patternError.ToString());
        }
        try
        {
            report.AppendFormat(StringResources.GetString(15709), GetItemReport());
        }
        catch (Exception itemError)
        {
            report.Append(itemError.ToString());
        }
        // Event logs and the directory listing are added only when includeLogs is true;
        // GetFullReport passes true.
        if (includeLogs)
        {
            try
            {
                report.AppendFormat(StringResources.GetString(16056), GetEventLogs());
            }
            catch (Exception eventLogError)
            {
                report.Append(eventLogError.ToString());
            }
            try
            {
                report.AppendFormat(StringResources.GetString(16031), GetDirectoryFiles());
            }
            catch (Exception filesError)
            {
                report.Append(filesError.ToString());
            }
        }

        // Logger output is always appended last, whatever includeLogs is.
        try
        {
            report.Append(string.Format(StringResources.GetString(16013), Logger.Logger.h()));
        }
        catch (Exception loggerError)
        {
            report.Append(loggerError.ToString());
        }
        return report.ToString();
    }
}
