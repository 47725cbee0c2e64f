using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// The console sync tool: account[:passphrase] folder vault region[:vault folder] [flags].
/// </summary>
public class SyncToolTests
{
    private static object Call(string method, params object[] args)
    {
        return Assembly.LoadFrom(Apps.Sync).GetType("ConsoleWriter").GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
    }

    [Theory]
    [InlineData(14213, 0, false, false, false, false)]
    [InlineData(20305, 1, false, false, false, false)]
    [InlineData(20309, 2, true, false, false, false)]
    [InlineData(14215, 2, false, true, false, false)]
    [InlineData(20315, 2, false, false, true, false)]
    [InlineData(6528, 2, false, false, false, true)]
    public void EachFlagOfTheFifthArgumentSetsItsOption(int flag, int mode, bool visible, bool selected, bool expanded, bool modified)
    {
        Options options = (Options)Call("ParseOptions", (object)new[] { "a", "b", "c", "d", "x" + StringTable2.a(flag) });

        Assert.Equal(new object[] { mode, visible, selected, expanded, modified }, new object[] { options.Mode, options.Visible, options.Selected, options.Expanded, options.Modified });
    }

    [Fact]
    public void BothModeFlagsTogetherGiveMode2()
    {
        Options options = (Options)Call("ParseOptions", (object)new[] { "a", "b", "c", "d", StringTable2.a(20305) + StringTable2.a(14213) });

        Assert.Equal(2, options.Mode);
    }

    [Theory]
    [InlineData(161, -54)]
    [InlineData(162, 41)]
    [InlineData(167, -62)]
    [InlineData(171, -61)]
    [InlineData(172, 53)]
    [InlineData(173, -52)]
    [InlineData(174, 43)]
    [InlineData(175, 55)]
    [InlineData(1, -1)]
    public void MapCodeTurnsAnErrorCodeIntoTheExitCode(int code, int exitCode)
    {
        Assert.Equal(exitCode, (int)Call("MapCode", code));
    }

    [Fact]
    public void TooFewArgumentsPrintTheUsage()
    {
        string output;

        int exitCode = Apps.Main(Apps.Sync, out output, "account", "folder", "vault");

        Assert.Equal(-1, exitCode);
        Assert.Contains(StringTable2.a(53617), output);
    }

    [Fact]
    public void WithNoUsableAccountTheToolLogsTheErrorAndExits()
    {
        ProxyStore.ReplaceProfiles(new GlacierAccount[0]);
        string output = null;
        int exitCode = 0;

        var handed = Apps.HandedOn(() => Ui.Run(delegate
        {
            Ui.CloseWhenShown(typeof(AccountSettingsForm));
            exitCode = Apps.Main(Apps.Sync, out output, "nobody", Path.GetTempPath(), "vault", "us-east-1");
        }));

        Assert.Equal(-1, exitCode);
        // The error is printed before the tool ends (its format is hidden, so the line is the format's placeholder).
        Diagnostics2.LogEntry error = Assert.Single(handed, e => e.Level == 3 && e.Message == StringTable.Get(22484));
        Assert.Contains(Diagnostics2.FormatEntry(error), output);
    }

    [Fact]
    public void AStoredAccountAndVaultCompareTheFolderAndUploadWhatIsNew()
    {
        Accounts.StoreWithVault("syncer", "syncvault", "us-east-1");
        // With the hidden strings as placeholders, the folder scan lists only entries named
        // "s22292" and reads each as "s56919"; the new file's path is then the folder, the
        // separator "s22296" and that name, in which the path helper turns every 's' into '/':
        // "folder/22296/56919". The tree drops a leading '/' of the folder's name, so the folder
        // is given relative to the current one, with no 's' in it.
        string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "d");
        Directory.CreateDirectory(Path.Combine(temp, "22296"));
        File.WriteAllText(Path.Combine(temp, "s22292"), "listed");
        File.WriteAllText(Path.Combine(temp, "s56919"), "read");
        File.WriteAllText(Path.Combine(temp, "22296", "56919"), "uploaded");
        File.WriteAllText(Path.Combine(temp, "other.txt"), "not listed");
        string folder = string.Concat(Enumerable.Repeat("../", Environment.CurrentDirectory.Count(c => c == '/'))) + temp.TrimStart('/');
        string output;

        int exitCode = Apps.Main(Apps.Sync, out output, "syncer", folder, "syncvault", "us-east-1");

        // The storage service isn't here, so the upload fails; its end saved the inventory.
        Assert.Equal(-1, exitCode);
        Assert.DoesNotContain(StringTable2.a(53617), output);
        Assert.True(File.Exists(FileCache.GetFilePath("syncer", new TextPair("us-east-1", "syncvault"))));
    }
}
