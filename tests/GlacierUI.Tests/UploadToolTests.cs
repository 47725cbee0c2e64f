using System;
using System.IO;
using Xunit;

/// <summary>
/// The console upload tool: account[:passphrase] path vault region[:folder].
/// </summary>
public class UploadToolTests
{
    [Fact]
    public void TooFewArgumentsPrintTheUsageAndExit31()
    {
        string output;

        int exitCode = Apps.Main(Apps.Upload, out output, "account", "path", "vault");

        Assert.Equal(31, exitCode);
        Assert.Contains(StringTable.Get(21878), output);
    }

    [Fact]
    public void WithNoUsableAccountTheToolLogsTheErrorAndExits31()
    {
        ProxyStore.ReplaceProfiles(new GlacierAccount[0]);
        string output = null;
        int exitCode = 0;

        // With no account at all, the store asks for one; the dialog is cancelled.
        var handed = Apps.HandedOn(() => Ui.Run(delegate
        {
            Ui.CloseWhenShown(typeof(AccountSettingsForm));
            exitCode = Apps.Main(Apps.Upload, out output, "nobody:topsecret", Path.GetTempPath(), "vault", "us-east-1");
        }));

        Assert.Equal(31, exitCode);
        // The error is printed before the tool ends (its format is hidden, so the line is the format's placeholder).
        Diagnostics2.LogEntry error = Assert.Single(handed, e => e.Level == 3 && e.Message == StringTable.Get(22484));
        Assert.Contains(Diagnostics2.FormatEntry(error), output);
        Assert.DoesNotContain(StringTable.Get(21878), output);
        // The logged arguments name the account without its passphrase.
        Assert.DoesNotContain("topsecret", output);
        Assert.DoesNotContain(handed, e => e.Message.Contains("topsecret"));
    }

    [Fact]
    public void AStoredAccountAndVaultUploadTheListedFilesAndReportTheFailedOnes()
    {
        Accounts.StoreWithVault("uploader", "vault1", "us-east-1");
        // The tool splits the path argument at the separator, which is a hidden string: with its
        // placeholder the argument names the folder ".../s" and the pattern "22294*".
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "s");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "22294a.txt"), "first archive");
        File.WriteAllText(Path.Combine(folder, "22294b.txt"), "second archive");
        string output;

        int exitCode = Apps.Main(Apps.Upload, out output, "uploader", folder + StringTable.Get(22294).Substring(1) + "*", "vault1", "us-east-1");

        // The storage service isn't here, so the upload fails and is reported.
        Assert.Equal(31, exitCode);
        Assert.Contains(StringTable.Get(22106), output);
        Assert.DoesNotContain(StringTable.Get(22367), output);
        Assert.True(File.Exists(FileCache.GetFilePath("uploader", new TextPair("us-east-1", "vault1"))));
    }
}
