using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The licence window from the Help menu, the free mode's notice under the transfers list, and
/// the licence's tie to the machine's network cards.
/// </summary>
public class LicenceTests
{

    [Fact]
    public void TheHelpMenusLicenceWindowRefusesATypedKeyAndOpensTheManualDialogAndTheProgramStaysFree()
    {
        Accounts.StoreWithVault("licence", "vault1", "us-east-1");
        string refusal = null, status = null;
        bool manualOpened = false;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                ActivationForm licence = null;
                Ui.Answer(typeof(ImportDialog), delegate(Form manual) { manualOpened = true; manual.DialogResult = DialogResult.Cancel; });
                Ui.Answer(Ui.MessageBoxForm, delegate(Form box)
                {
                    refusal = Ui.Field<string>(box, "msgbox_text");
                    status = Ui.Field<ToolStripStatusLabel>(licence, "toolStripStatusLabelPrint").Text;
                    box.Close();
                    // The manual dialog opens from a double click on the window's icon.
                    MethodInfo doubleClick = typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    doubleClick.Invoke(Ui.Field<PictureBox>(licence, "pictureBox1"), new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                    licence.Close();
                });
                Ui.Answer(typeof(ActivationForm), delegate(Form shown)
                {
                    licence = (ActivationForm)shown;
                    // A key of the shape the window asks for: 24 characters after its prefix.
                    Ui.Field<TextBox>(licence, "keyTextBox").Text = StringTable.a(31206).PadRight(24, '7');
                    Ui.Field<Button>(licence, "buttonregistersubmit").PerformClick();
                });
                Ui.MenuEntry(form, "Licence...").PerformClick();
                form.Close();
            });
        });

        // The activation job fails at the hidden server address: the window shows the job's error.
        Assert.NotNull(refusal);
        Assert.StartsWith(StringTable.a(31775), refusal);
        Assert.Equal(refusal.Replace('\r', ' ').Replace('\n', ' '), status);
        Assert.True(manualOpened);
        Assert.True(ActivationCheck.IsDefault);
        Assert.False(ActivationCheck.IsValid);
    }

    [Fact]
    public void AnUploadInFreeModeShowsTheLicenceBannerUnderTheTransfersList()
    {
        ProxyStore.Selected = Accounts.StoreWithVault("banner", "photos", "us-east-1");
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = "photos";
        FileCache.Save("banner", vault, new Catalog());
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        File.WriteAllText(file, "upload me");
        bool shown = false;
        string text = null;
        // The transfers list hears of the upload queue when the queue is made after the list, as
        // in the program, whose main window comes first; the console tools' tests may have made
        // it already in this process.
        typeof(EventHub).GetField("defaultQueue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(EventHub.Instance, null);

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                VaultTreeView tree = Ui.Find<VaultTreeView>(form);
                tree.RefreshItems(tree.Nodes[0].Name, new PageModel[] { vault }, null);
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                // As on a machine up for longer than the bar's interval: it was last shown before that.
                typeof(StatusBanner).GetField("lastShownTick", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ui.Find<StatusBanner>(Ui.Find<TaskListPage>(form)), Environment.TickCount - 120000);
                // A file dropped on the archive list is uploaded to the selected vault.
                DataObject data = new DataObject(DataFormats.FileDrop, new string[] { file });
                typeof(FileListView).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Find<FileListView>(form), new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                // The upload's request fails and its error shows: the timer closes such boxes until
                // the window has closed.
                Timer wait = new Timer();
                wait.Interval = 300;
                int ticks = 0;
                form.FormClosed += delegate { wait.Stop(); };
                wait.Tick += delegate
                {
                    foreach (Form box in new System.Collections.ArrayList(Application.OpenForms))
                    {
                        if (Ui.MessageBoxForm.IsInstanceOfType(box))
                        {
                            box.Close();
                            return;
                        }
                    }
                    StatusBanner banner = Ui.Find<StatusBanner>(Ui.Find<TaskListPage>(form));
                    // The window closes from its own loop, not from a box's.
                    if (text == null && Application.OpenForms.Count == 1 && (banner.Visible || ++ticks > 30))
                    {
                        shown = banner.Visible;
                        text = Ui.Find<Label>(banner).Text;
                        form.Close();
                    }
                };
                wait.Start();
            });
        });

        Assert.True(shown);
        Assert.Equal(StringTable.Get(41448), text);
    }

    [Fact]
    public void OpeningTheWindowWhereNoCardHasAStoredAddressResetsTheLicenceAndItsAddresses()
    {
        Accounts.StoreWithVault("macs", "vault1", "us-east-1");
        AppConfig.DefaultEntry.MacAddresses = new string[] { "another machine" };
        AppConfig.DefaultEntry.s.a = "before";

        Ui.Run(delegate { Ui.Show(new MainForm(), delegate(Form form) { form.Close(); }); });

        Assert.NotEqual("before", AppConfig.DefaultEntry.s.a);
        Assert.Null(AppConfig.DefaultEntry.MacAddresses);
        Assert.True(ActivationCheck.IsDefault);
    }
}
