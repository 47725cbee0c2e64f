using System.IO;
using System.Windows.Forms;
using Xunit;

public class MainWindowTests
{
    [Fact]
    public void ClosingTheMainWindowGoesThroughTheExitWaitWindowWhichSavesTheSettings()
    {
        string settingsFile = Path.Combine(PersistentSettings.SettingsFolder, "settings.dat");
        File.Delete(settingsFile);
        Accounts.StoreWithVault("closing", "vault1", "us-east-1");
        bool waitWindowShown = false;

        Ui.Run(delegate
        {
            MainForm main = new MainForm();
            Ui.Show(main, delegate(Form form)
            {
                form.Close();
            });
            waitWindowShown = File.Exists(settingsFile);
        });

        Assert.True(waitWindowShown);
    }
}
