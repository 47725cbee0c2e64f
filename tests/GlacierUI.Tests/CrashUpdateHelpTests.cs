using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The crash report, the daily update check and the help links, as the window program runs them.
/// </summary>
public class CrashUpdateHelpTests
{

    [Fact]
    public void AnUnhandledErrorIsLoggedAndWrittenAsAReportWhoseWindowShowsItAndWhoseSendEndsInTheAddressError()
    {
        Accounts.StoreWithVault("crash", "vault1", "us-east-1");
        File.Delete(CrashReporter.LogFilePath);
        string report = null, shown = null;
        Exception sent = null;

        var handed = Apps.HandedOn(delegate
        {
            Ui.Run(delegate
            {
                // As the window program's Main.
                CrashReporter.RegisterHandlers();
                Ui.Show(new MainForm(), delegate(Form form)
                {
                    // The window's message loop hands an error that nothing caught to this call.
                    Application.OnThreadException(new InvalidOperationException("job failed"));
                    report = File.ReadAllText(CrashReporter.LogFilePath);
                    // Under Mono Environment.UserInteractive is always false, so the reporter
                    // skips its window; its window step is called as it would be.
                    Ui.Answer(typeof(ErrorDialog), delegate(Form dialog)
                    {
                        shown = dialog.Controls.OfType<TextBox>().Single().Text;
                        dialog.DialogResult = DialogResult.OK;
                    });
                    sent = Xunit.Record.Exception(delegate
                    {
                        typeof(CrashReporter).GetMethod("ShowErrorWindow", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { report });
                    });
                    // The logger hands its entries on about once a second.
                    DateTime logged = DateTime.Now.AddSeconds(2);
                    Ui.When(() => DateTime.Now > logged, form.Close);
                });
            });
        });

        // The log gets the report's first part; the file and the window also get the system report.
        Assert.Contains(handed, entry => entry.Level == 3 && report.StartsWith(entry.Message) && report != entry.Message);
        Assert.Equal(report, shown);
        // The report's address is a hidden string.
        Assert.IsType<UriFormatException>(sent.InnerException);
    }

    [Fact]
    public void TheDailyUpdateCheckRunsWhenTheMainWindowOpensAndItsFailureIsLogged()
    {
        Accounts.StoreWithVault("update", "vault1", "us-east-1");
        // Not checked yet today.
        AppSettings2.AppContext.LastCheckDay.Value = 0;
        AppInfo check = null;
        Display.TaskHandler done = delegate(AppInfo task) { if (task is UpdateCheckTask) check = task; };
        ChannelHub.Instance.ReserveChannel.JobCompleted += done;

        var handed = Apps.HandedOn(delegate
        {
            Ui.Run(delegate
            {
                Ui.Show(new MainForm(), delegate(Form form)
                {
                    // The check's end is waited for at most 20 s, then the logger's next hand-on.
                    DateTime logged = DateTime.Now.AddSeconds(20);
                    Ui.When(delegate
                    {
                        if (check != null && logged > DateTime.Now.AddSeconds(2))
                        {
                            logged = DateTime.Now.AddSeconds(2);
                        }
                        return DateTime.Now > logged;
                    }, form.Close);
                });
            });
        });
        ChannelHub.Instance.ReserveChannel.JobCompleted -= done;

        // The check's address is a hidden string: each attempt fails and is logged, then the job.
        Assert.NotNull(check);
        Assert.Equal(6, check.State);
        Assert.Equal(typeof(UriFormatException).FullName, check.Label);
        Assert.Contains(handed, entry => entry.Level == 2 && entry.Message.StartsWith(typeof(UriFormatException).FullName) && entry.Message.EndsWith(StringTable2.a(30963) + check.Id));
        Assert.Equal(DateTime.Now.Day, AppSettings2.AppContext.LastCheckDay.Value);
    }

    [Fact]
    public void AHelpLinkHandsItsAddressToTheSystemsHelpViewer()
    {
        Accounts.StoreWithVault("help", "vault1", "us-east-1");
        string message = null;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                Ui.Answer(Ui.MessageBoxForm, delegate(Form box)
                {
                    message = Ui.Field<string>(box, "msgbox_text");
                    box.DialogResult = DialogResult.OK;
                });
                Ui.Answer(typeof(AboutDialog), delegate(Form about)
                {
                    LinkLabel link = about.Controls.OfType<HoverLinkLabel>().First();
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    about.DialogResult = DialogResult.Cancel;
                });
                ToolStripMenuItem help = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == "Help");
                help.DropDownItems.OfType<ToolStripMenuItem>().Single(item => item.Text == "About...").PerformClick();
                form.Close();
            });
        });

        // Mono hands the address to its help viewer (MONO_HELP_VIEWER, else chmsee); none is
        // there, and it says so with the command line it tried.
        Assert.Contains("\"" + ReportTexts.Import + "\"", message);
    }
}
