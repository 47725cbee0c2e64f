using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using System.Xml;

public static class SystemReporter
{
    private static string crashDumpFolder
    {
        get
        {
            // Logger.LogDirectory is used as a directory path here. Every read of this property
            // creates the folder if it is missing.
            var cdf = Logger.LogDirectory + Path.DirectorySeparatorChar + "crash-dumps";
            if (!FileSystemHelper.DirectoryExists(cdf))
                FileSystemHelper.CreateDirectoryTree(cdf);

            return cdf;
        }
    }

    public static string DailyLogPath
    {
        get
        {
            // Month and day are not zero-padded, so month 3, day 7 gives "-3-7.txt". These names
            // do not sort by date as text.
            return
                String.Format("{0}{1}{2}-{3}-{4}.txt", crashDumpFolder, System.IO.Path.DirectorySeparatorChar,
                              DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        }
    }

    static public string GetOsDetails()
    {
        StringBuilder sb = new StringBuilder();

        #region Generic Logging

        sb.AppendFormat("------ Generic Logging ------\r\n");
        // A WMI failure is swallowed, so the section still carries its header and the OS line.
        try
        {
            System.Management.ManagementObjectSearcher mosCompSystem =
                new System.Management.ManagementObjectSearcher(@"select * from Win32_ComputerSystem");
            foreach (System.Management.ManagementObject mo in mosCompSystem.Get())
            {
                sb.Append(mo.Properties["TotalPhysicalMemory"].Value.ToString().Trim());
                mo.Dispose();
            }
        }
        catch
        {
        }

        // "Service Pack 1" is shortened to "1".
        sb.AppendFormat("OSVersion = {0}.{1} Build {2}, {3} Service Pack = {4}", Environment.OSVersion.Version.Major,
                        Environment.OSVersion.Version.Minor, Environment.OSVersion.Version.Build,
                        Environment.OSVersion.ServicePack.Replace("Service Pack ", ""), UiText.Edition);
        sb.AppendFormat("CLR Version = {0}\r\n", Environment.Version);
        
        #endregion

        return sb.ToString();
    }

    public static string GetProcessDetails()
    {
        PropertyInfo[] pis = null;

        StringBuilder sb = new StringBuilder();

        pis = Process.GetCurrentProcess().GetType().GetProperties();

        for (int i = 0; i < pis.Length; i++)
        {
            try
            {
                // Skips a property when the one right after it ends in "64", so PagedMemorySize is
                // dropped in favour of PagedMemorySize64. This relies on GetProperties listing
                // each 64-bit variant directly after its 32-bit twin. The length check keeps a
                // name that is only "64" from counting.
                if ((i + 1 < pis.Length && pis[i + 1].Name.Length > 2 &&
                     pis[i + 1].Name.EndsWith("64")) || pis[i].Name == "WorkingSet") continue;

                Object val = pis[i].GetValue(Process.GetCurrentProcess(), null);
                if (val is Int64 && pis[i].Name.EndsWith("64"))
                    val = ((Int64)val / 1048576f) + "MB";
                if (val is ProcessModule)
                    val = String.Format("{0}, v{1}", ((ProcessModule)val).ModuleName,
                                        ((ProcessModule)val).FileVersionInfo.FileVersion);
                if (val is ProcessThreadCollection)
                    val = ((ProcessThreadCollection)val).Count;
                if (val is ProcessModuleCollection)
                {
                    StringBuilder sb2 = new StringBuilder("Loaded modules\r\n");
                    foreach (ProcessModule pm in (ProcessModuleCollection)val)
                    {
                        // Modules under the machine's Program Files folder are left out. Only
                        // modules loaded from elsewhere are listed.
                        string programFDir = Environment.GetEnvironmentVariable("ProgramFiles", EnvironmentVariableTarget.Machine);
                        if (pm.FileName.StartsWith(programFDir, StringComparison.InvariantCultureIgnoreCase) ==
                            false)
                            sb2.AppendFormat("\r\n{0}, v{1}", pm.FileName,
                                             pm.FileVersionInfo.FileVersion);
                    }
                    // If every module is under Program Files, the value is just the "Loaded
                    // modules" header.
                    val = sb2.ToString().TrimEnd('\r', '\n');
                }
                if (val is ProcessStartInfo)
                    continue;
                // A getter that throws, or a null value (val.ToString() throws), is dropped by the
                // catch below. Only that one property is lost.
                if (string.IsNullOrEmpty(val.ToString()) == false)
                    sb.AppendFormat("{0}: {1}<br />\r\n", pis[i].Name, val);
            }
            catch
            {
            }
        }

        return sb.ToString();
    }

    public static string GetHardwareDetails()
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendFormat("Number of processors: {0}<br />\r\n",
                                  Environment.ProcessorCount);
        // There is no try here, so a WMI error escapes to BuildReport, which writes the exception
        // text in place of this section.
        var mos1 = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");

        foreach (ManagementObject mo in mos1.Get())
        {
            sb.AppendFormat("Speed: {0} MHz\r\n",
                                      mo.Properties["Speed"].Value.ToString().Trim());
            sb.AppendFormat("Capacity: {0} Bytes\r\n",
                                      mo.Properties["Capacity"].Value.ToString().Trim());
            mo.Dispose();
        }

        var mos = new ManagementObjectSearcher("SELECT * FROM Win32_processor");

        foreach (ManagementObject mo in mos.Get())
        {
            sb.AppendFormat("FamilyType: {0}\r\n",
                                      mo.Properties["Family"].Value);
            sb.AppendFormat("ClockSpeed: {0}Mhz\r\n",
                                      mo.Properties["CurrentClockSpeed"].Value);
            mo.Dispose();
        }

        return sb.ToString();
    }

    public static string GetEventLogs()
    {
        StringBuilder sb = new StringBuilder();

        // Each log is read in its own try, so an unreadable log does not lose the others.
        try
        {
            sb.Append("------ System Event Log in Inverse Order -------\r\n");
            sb.Append(EventLogsQuery("system"));
        }
        catch (Exception ex)
        {
            sb.AppendFormat("Exception trying to fetch system event logs: {0}\r\n", ex.Message);
        }

        try
        {
            sb.Append("------ Application Event Log in Inverse Order -------\r\n");
            sb.Append(EventLogsQuery("application"));
        }
        catch (Exception ex)
        {
            sb.AppendFormat("Exception trying to fetch system event logs: {0}\r\n", ex.Message);
        }

        try
        {
            sb.AppendFormat("{0}\r\n", EventLogWriter.EventSourceName);
            // For the app's own source, every entry with a description is kept. For the system and
            // application logs, only entries naming the product are kept.
            sb.Append(EventLogsQuery(EventLogWriter.EventSourceName));
        }
        catch (Exception ex)
        {
            sb.AppendFormat("Exception trying to fetch system event logs: {0}\r\n", ex.Message);
        }

        return sb.ToString();
    }

    private static string EventLogsQuery(string logName)
    {
        StringBuilder sb = new StringBuilder();
        using (var mslog = new System.Diagnostics.Eventing.Reader.EventLogReader(
            new System.Diagnostics.Eventing.Reader.EventLogQuery(logName, System.Diagnostics.Eventing.Reader.PathType.LogName, "*")))
        {
            System.Diagnostics.Eventing.Reader.EventRecord er = null;
            
            // ReadEvent returns null once the end of the log is reached.
            while ((er = mslog.ReadEvent()) != null)
            {
                string f;
                // Entries whose description cannot be formatted are skipped.
                if (string.IsNullOrEmpty(f = er.FormatDescription()) == false)
                    if (f.Contains(UiText.ProductName) == true || EventLogWriter.EventSourceName == logName)
                    {
                        sb.AppendFormat("{0} {1} {2}\r\n", er.LevelDisplayName, er.TimeCreated, er.FormatDescription());
                    }
            }
        }
        return sb.ToString();
    }

    static public String GetConfigSummary()
    {
        // Only the first attribute of each direct child of the root is reported. Children with no
        // attributes are skipped.
        String xml = AppConfig.DefaultEntry.ReadSettings();
        var settingsDoc = new XmlDocument();
        settingsDoc.LoadXml(xml);
        StringBuilder sb = new StringBuilder();
        foreach (XmlNode xn in settingsDoc.DocumentElement.ChildNodes)
        {
            // Secret entries are excluded by exact, case-sensitive element name. A new secret
            // setting must be added to this list.
            if ("Password" == xn.Name || "AccessKey" == xn.Name || "SecretKey" == xn.Name)
                continue;
            if (xn.Attributes.Count > 0)
                sb.AppendFormat("{0}: {1}<br />\r\n", xn.Name, xn.Attributes[0].Value);
        }
        return sb.ToString();
    }

    static public String GetPatternSummary()
    {
        var sb = new StringBuilder();

        sb.Append("------ Patterns ------\r\n");

        // The cast throws if LocalStore.Instance is not a PatternHost. BuildReport catches that.
        var selections = ((PatternHost)LocalStore.Instance).Selections;
        foreach (var selection in selections)
        {
            sb.AppendFormat("{0} Use security: {1}\r\n{2}\r\n{3}\r\n", (selection.Enabled ? "enabled" : "disabled"), selection.UseSecurity, selection.Name, selection.HumanReadablePattern);
        }
        // The "-" line separates stored selections from temporary ones.
        sb.Append("-\r\n");

        selections = LocalStore.Instance.TemporarySelections;
        foreach (var selection in selections)
        {
            sb.AppendFormat("{0} Use security: {1}\r\n{2}\r\n{3}\r\n", (selection.Enabled ? "enabled" : "disabled"), selection.UseSecurity, selection.Name, selection.HumanReadablePattern);
        }

        return sb.ToString();
    }

    static public String GetLogFiles()
    {
        var sb = new StringBuilder();

        // This lists only the top-level files, as full paths. It throws if the directory does not
        // exist.
        var fiOutput = Directory.GetFiles(Logger.LogDirectory);
        foreach (var fi in fiOutput)
            sb.AppendFormat("{0}\r\n", fi);

        return sb.ToString();
    }

    static public String GetAdapterSummary()
    {
        var sb = new StringBuilder();

        var profiles = CompressionRules.Load();
        foreach (var profile in profiles)
        {
            sb.AppendFormat("{0}\r\n", profile.ToString());
        }

        return sb.ToString();
    }

    static public String GetFullReport()
    {
        return BuildReport(true);
    }

    /// <summary>
    /// Each section has its own try, so a failing section leaves its exception text and the rest
    /// still follow. i_IncludeLogs gates only the event logs and the file list. The log tail is
    /// always added.
    /// </summary>
    static public String BuildReport(bool i_IncludeLogs)
    {
        var sb = new StringBuilder();

        #region Generic Logging

        try
        {
            sb.AppendFormat("<hr />\r\n{0}\r\n", GetOsDetails());
        }
        catch (Exception ex)
        {
            sb.Append(ex.ToString());
        }

        try
        {
            sb.AppendFormat("<hr />\r\n{0}\r\n", GetProcessDetails());
        }
        catch (Exception ex)
        {
            sb.Append(ex.ToString());
        }

        try
        {
            sb.AppendFormat("<hr />\r\n{0}\r\n", GetHardwareDetails());
        }
        catch (Exception ex)
        {
            sb.Append(ex.ToString());
        }

        try
        {
            sb.AppendFormat("<hr />\r\n{0}\r\n", GetConfigSummary());
        }
        catch (Exception ex)
        {
            sb.Append(ex.ToString());
        }

        try
        {
            sb.AppendFormat("<hr />\r\n{0}\r\n", GetPatternSummary());
        }
        catch (Exception ex)
        {
            sb.Append(ex.ToString());
        }

        try
        {
            sb.AppendFormat("<hr />\r\n{0}\r\n", GetAdapterSummary());
        }
        catch (Exception ex)
        {
            sb.Append(ex.ToString());
        }

        if (i_IncludeLogs)
        {
            try
            {
                sb.AppendFormat("<hr />\r\n{0}\r\n", GetEventLogs());
            }
            catch (Exception ex)
            {
                sb.Append(ex.ToString());
            }

            try
            {
                sb.AppendFormat("<hr />\r\n{0}\r\n", GetLogFiles());
            }
            catch (Exception ex)
            {
                sb.Append(ex.ToString());
            }
        }

        try
        {
            sb.Append(string.Format("<hr />\r\nRegistry\r\n{0}\r\n", Logger.Instance.ReadTail()));
        }
        catch (Exception ex)
        {
            sb.Append(ex.ToString());
        }

        #endregion

        return (sb.ToString());
    }

}
