using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The window program's start: its command-line commands run and end the process.
/// </summary>
public class WindowProgramTests
{
    [Fact]
    public void InstallIdCommandWritesTheIdToTheFile()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        string installId = ActivationCheck.InstallId;
        AppConfig.DefaultEntry.WriteToDisk();

        int exitCode = Apps.Run(Apps.Window, StringTable.a(18880), file);

        Assert.Equal(0, exitCode);
        Assert.Equal(installId, File.ReadAllText(file));
    }
}
