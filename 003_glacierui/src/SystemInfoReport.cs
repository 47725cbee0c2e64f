/*
 * Builds a plain-text diagnostic report from separate sections: OS and runtime, the current
 * process, hardware queried through WMI, module settings XML, include and exclude file filters,
 * report items, recent event log entries, the data folder's file list and the error log. Each Get
 * method fills its own StringBuilder and returns a string. BuildReport calls them in a fixed order
 * and wraps each call in its own try/catch, so a section that fails adds its exception text and
 * the later sections still run. VMSCreateFolder and ReportFileName give a dated path under a
 * Diagnostics folder inside Log.DataFolder.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Management;

public static class SystemInfoReport
{
    /// <summary>
    /// Creates the Diagnostics subfolder under Log.DataFolder on every read if it is missing, so
    /// callers can write to the returned path without checking it first.
    /// </summary>
    private static string VMSCreateFolder
    {
        get 
        { 
            string diagPath = Log.DataFolder + System.IO.Path.DirectorySeparatorChar + "Diagnostics";

            if(!System.IO.Directory.Exists(diagPath))
                System.IO.Directory.CreateDirectory(diagPath);

            return diagPath; 
        }
    }

    public static string ReportFileName
    {
        // Joins the folder to a name of four-digit year, two-digit month and two-digit day, with
        // no extension; month 3 is written as "03".
        get { return string.Format("{0}{1}{2:0000}{3:00}{4:00}", VMSCreateFolder, System.IO.Path.DirectorySeparatorChar, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); }
    }

    public static string GetOsAndRuntimeInfo()
    {
        StringBuilder value = new StringBuilder();

        value.AppendFormat("=== OS Version ===\r\n{0}\r\n", Environment.OSVersion, MessageTexts.DefaultLabel);
        value.AppendFormat(  "=== .Net Version(s) ===\r\n{0}\r\n", Environment.Version);

        return value.ToString();
    }

    public static string GetProcessInfo()
    {
        StringBuilder value = new StringBuilder();

        // Reads every public property of Process by reflection, so the output follows whatever
        // properties the runtime type exposes.
        System.Reflection.PropertyInfo[] processProperties = Process.GetCurrentProcess().GetType().GetProperties();

        for (int i = 0; i < processProperties.Length; i++)
        {
            try
            {
                // A property is skipped when the next one in the array has a name longer than two
                // characters ending in "64", so a pair such as X followed by X64 reports only X64.
                if ((i + 1) < processProperties.Length)
                {
                    if (processProperties[i + 1].Name.Length > 2 && processProperties[i + 1].Name.EndsWith("64")) // we have a 64bit value, skip the 32bit one
                        continue;
                }

                object pValue = processProperties[i].GetValue(Process.GetCurrentProcess(), null);

                if (pValue is long && processProperties[i].Name.EndsWith("64"))
                {
                    // Byte counts from "64" properties become megabytes, e.g. 52428800 / 1024 /
                    // 1024 = 50, shown as "50 MB".
                    float pValueMB = (long)pValue / 1024.0f / 1024.0f;
                    pValue = pValueMB + " MB";
                }

                if (pValue is ProcessModule)
                {
                    pValue = string.Format("{0} ({1})", ((ProcessModule)pValue).ModuleName, ((ProcessModule)pValue).FileVersionInfo.FileVersion);
                }

                if (pValue is ProcessThreadCollection)
                {
                    pValue = ((ProcessThreadCollection)pValue).Count;
                }

                // A null property value throws here, and the empty catch below drops that property
                // without stopping the loop.
                if (!string.IsNullOrEmpty(pValue.ToString()))
                    value.AppendFormat("{0} = {1}\r\n", processProperties[i].Name, pValue);

                if (pValue is ProcessModuleCollection)
                {
                    // Module paths that start with the machine-level windir folder
                    // (case-insensitive) are left out, so the list holds only non-system modules
                    // with their file versions.
                    foreach (ProcessModule process in ((ProcessModuleCollection)pValue))
                    {
                        string windowsDir = Environment.GetEnvironmentVariable("windir", EnvironmentVariableTarget.Machine);

                        if (!process.FileName.StartsWith(windowsDir, StringComparison.InvariantCultureIgnoreCase))
                            value.AppendFormat("\t{0} : {1}\r\n", process.FileName, process.FileVersionInfo.FileVersion);
                    }
                }
            }
            catch { }
        }

        return value.ToString();
    }

    public static string GetHardwareInfo()
    {
        StringBuilder value = new StringBuilder();

        value.AppendFormat("=== Processor Count ===\r\n{0}\r\n", Environment.ProcessorCount);

        // Network Card Information
        ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_NetworkAdapterConfiguration");
        // The break after the first result means only the first adapter configuration WMI returns
        // is reported.
        foreach (ManagementObject nic in searcher.Get())
        {
            value.AppendFormat(  "=== Network Adaptor (Desc/MAC) ===\r\n{0}\r\n", nic.Properties["Description"].Value.ToString().Trim());
            // Convert.ToString turns a null MacAddress into an empty string, unlike Description
            // above, where null would throw into BuildReport's handler.
            value.AppendFormat(  "{0}\r\n", Convert.ToString(nic.Properties["MacAddress"].Value).Trim());
            nic.Dispose();
            break;
        }

        // Video Card Information
        ManagementObjectSearcher vidsearcher = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
        // All video controllers are listed, each with its caption and driver version.
        foreach (ManagementObject vidcard in vidsearcher.Get())
        {
            value.AppendFormat(  "=== Video Adapter ===\r\n{0}\r\n", vidcard.Properties["Caption"].Value);
            value.AppendFormat(  "=== Video Driver ===\r\n{0}\r\n", vidcard.Properties["DriverVersion"].Value);
            vidcard.Dispose();
        }

        return value.ToString();
    }

    public static string GetEventLogReport()
    {
        StringBuilder value = new StringBuilder();

        EventLog[] eventLog = EventLog.GetEventLogs();

        for (int i = 0; i < eventLog.Length; i++)
        {
            // Keeps only the Application log, the CaseSensor log and any log whose name contains
            // MessageTexts.edition.
            if ("Application" != eventLog[i].Log &&
                "CaseSensor" != eventLog[i].Log &&
                !eventLog[i].Log.Contains(MessageTexts.edition))
                continue;

            value.AppendFormat("\r\n**************************\r\n[{0}]\r\n", eventLog[i].Log);

            foreach (EventLogEntry entry in eventLog[i].Entries)
            {
                // Entries must fall in the current month and year. Information entries must also
                // be from today, while other entry types cover the whole month.
                DateTime thisMonth = entry.TimeGenerated;
                if (thisMonth.Month != DateTime.Now.Month)
                    continue;

                DateTime thisYear = entry.TimeGenerated;
                if (thisYear.Year != DateTime.Now.Year)
                    continue;

                if (EventLogEntryType.Information == entry.EntryType)
                {
                    DateTime recent = entry.TimeGenerated;
                    if (recent.Day != DateTime.Now.Day)
                        continue;
                }

                // An entry is kept only if its source or its message contains
                // MessageTexts.edition.
                if (!entry.Source.Contains(MessageTexts.edition)
                && !entry.Message.Contains(MessageTexts.edition))
                    continue;

                value.AppendFormat("\r\n[{0}] {1}: {2}", entry.EntryType, entry.TimeGenerated, entry.Message.Replace("\n", "\r\n") );
            }
            value.AppendLine();
        }

        return value.ToString();
    }

    public static string GetFileListing()
    {
        StringBuilder value = new StringBuilder();

        // Lists only the top-level files of Log.DataFolder, not subfolders.
        string[] files = System.IO.Directory.GetFiles(Log.DataFolder);

        for (int i = 0; i < files.Length; i++)
        {
            string file = files[i];
            // The header is written before the first file, so an empty folder yields an empty
            // string with no header.
            if(0 == i)
                value.AppendFormat(  "=== List of Files in {0} ===\r\n", Log.DataFolder);

            value.AppendLine(file);
        }

        return value.ToString();
    }

    public static string GetXmlSettingsInfo()
    {
        XmlDocument xml = new XmlDocument();
        // Expects GetModulesXml to return a well-formed XML string; LoadXml throws otherwise, and
        // BuildReport records that exception.
        xml.LoadXml(AppSettings2.AppContext.GetModulesXml());
        StringBuilder value = new StringBuilder();

        foreach (System.Xml.XmlNode module in xml.DocumentElement.ChildNodes)
        {
            // Child elements named Name, Recording or Status are excluded from the settings list.
            if ("Name" == module.Name || // lets skip these fields
                "Recording" == module.Name ||
                "Status" == module.Name)
                continue;

            if (module.Attributes.Count == 0)
                continue;

            // Only the value of each element's first attribute is reported.
            value.AppendFormat("{0} = {1}\r\n", module.Name, module.Attributes[0].Value);
        }

        return value.ToString();
    }

    public static string GetEntryTable()
    {
        StringBuilder value = new StringBuilder();

        // A "{code}" marker line comes before the include filters and another before the exclude
        // filters.
        value.Append("{code}\r\n");

        foreach (FileFilter filter in FilterSettings.Active.IncludeFilters)
        {
            // With this format string, each filter prints an Enabled or Disabled tag pair around
            // its FilterTypeName.
            value.AppendFormat("<{0}>\r\n{1}</{0}>\r\n",
                filter.IsEnabled ? "Enabled" : "Disabled",
                filter.FilterTypeName,
                filter.ComparisonTypeName,
                filter.HumanReadablePattern);
        }

        value.Append("{code}\r\n");

        foreach (FileFilter filter in FilterSettings.Active.ExcludeFilters)
        {
            value.AppendFormat("<{0}>\r\n{1}</{0}>\r\n",
                filter.IsEnabled ? "Enabled" : "Disabled",
                filter.FilterTypeName,
                filter.ComparisonTypeName,
                filter.HumanReadablePattern);
        }

        return value.ToString();
    }

    public static string GetDeviceList()
    {
        StringBuilder value = new StringBuilder();

        ReportItem[] items = ReportItems.GetAll();

        for (int i = 0; i < items.Length; i++)
        {
            ReportItem item = items[i];
            // Each report item is printed inside a starred banner using its ToString text.
            value.AppendFormat("\r\n**************************\r\n[{0}]\r\n", item.ToString());
        }

        return value.ToString();
    }

    public static string GetFullReport()
    {
        // Passing true makes the report include the event log and file listing sections.
        return BuildReport(true);
    }

    /// <summary>
    /// Sections are appended in a fixed order, each followed by a line break; a section that throws
    /// leaves its exception text in its place.
    /// </summary>
    public static string BuildReport(bool eventInfo)
    {
        StringBuilder value = new StringBuilder();

        try
        {
            value.AppendFormat("{0}\r\n", GetOsAndRuntimeInfo());
        }
        catch (Exception ex)
        {
            value.Append(ex.ToString());
        }

        try
        {
            value.AppendFormat("{0}\r\n", GetProcessInfo());
        }
        catch (Exception ex)
        {
            value.Append(ex.ToString());
        }

        try
        {
            value.AppendFormat("{0}\r\n", GetHardwareInfo());
        }
        catch (Exception ex)
        {
            value.Append(ex.ToString());
        }

        try
        {
            value.AppendFormat("{0}\r\n", GetXmlSettingsInfo());
        }
        catch (Exception ex)
        {
            value.Append(ex.ToString());
        }

        try
        {
            value.AppendFormat("{0}\r\n", GetEntryTable());
        }
        catch (Exception ex)
        {
            value.Append(ex.ToString());
        }

        try
        {
            value.AppendFormat("{0}\r\n", GetDeviceList());
        }
        catch (Exception ex)
        {
            value.Append(ex.ToString());
        }

        // eventInfo false skips the event log and file listing sections, which are the only
        // optional ones.
        if (eventInfo)
        {
            try
            {
                value.AppendFormat("{0}\r\n", GetEventLogReport());
            }
            catch (Exception ex)
            {
                value.Append(ex.ToString());
            }

            try
            {
                value.AppendFormat("{0}\r\n", GetFileListing());
            }
            catch (Exception ex)
            {
                value.Append(ex.ToString());
            }
        }

        try
        {
            // The error log is always appended last, whatever eventInfo is.
            value.Append(string.Format("{0}\r\n", Log.ErrorLog.GetLogAsString()));
        }
        catch (Exception ex)
        {
            value.Append(ex.ToString());
        }

        return value.ToString();
    }
}
