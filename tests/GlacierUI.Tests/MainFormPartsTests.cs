using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

public class MainFormPartsTests
{
    [Fact]
    public void SelectingAVaultSelectsItAndListsItsCachedInventoryWhichTheFilterNarrows()
    {
        ProxyStore.Selected = Accounts.StoreWithVault("main-window", "photos", "us-east-1");
        PageModel vault = new PageModel("us-east-1");
        vault.SecondValue = "photos";
        // Two-digit seconds: the hidden date format reads back only those.
        DateTime uploaded = new DateTime(2026, 1, 2, 3, 4, 15);
        Catalog inventory = new Catalog();
        inventory.Label = "Fotos – Sommer, Zürich";
        inventory.Add(new CatalogEntry("id-a", new FileRecord("alpha.txt", uploaded)));
        inventory.Add(new CatalogEntry("id-b", new FileRecord("beta.log", uploaded)));
        FileCache.Save("main-window", vault, inventory);
        int listed = -1, filtered = -1;
        bool uploadEnabled = false;

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                VaultTreeView tree = Ui.Find<VaultTreeView>(form);
                tree.RefreshItems(tree.Nodes[0].Name, new PageModel[] { vault }, null);
                // The tree raises the selection through MainForm's handlers.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                FileListView list = Ui.Find<FileListView>(form);
                listed = list.Items.Count;
                uploadEnabled = Ui.Find<BottomToolStrip>(form).Items[0].Enabled;
                Ui.Find<MainToolStrip>(form).FilterRequested("A*");
                filtered = list.Items.Count;
                list.SelectAll();
                form.Close();
            });
        });

        Assert.Same(vault, PathHelper.Root);
        Assert.Equal("photos", PathHelper.Root.b);
        Assert.Equal(string.Empty, PathHelper.BasePath);
        Assert.Equal(2, listed);
        Assert.True(uploadEnabled);
        Assert.Equal(1, filtered);
        Assert.Equal("alpha.txt", PathHelper.FirstSelected.Info.ArchiveName);
        Assert.Equal("Fotos – Sommer, Zürich", FileCache.Load("main-window", vault).Label);
    }

    [Fact]
    public void ThePathBarOfANarrowWindowShowsALongPathWithoutHanging()
    {
        // The path separator is a hidden string, so its placeholder's first letter splits the path.
        string path = string.Join(StringTable.a(14154).Substring(0, 1), new string[] { "aaaa", "bbbb", "cccc", "dddd" });
        bool shown = false;
        // A background thread of its own, so that a hang fails the test instead of holding up the run.
        System.Threading.Thread window = new System.Threading.Thread(delegate()
        {
            MainToolStrip bar = new MainToolStrip();
            Form form = new Form { Width = 100 };
            form.Controls.Add(bar);
            Ui.Show(form, delegate
            {
                bar.ApplyFilter(path);
                shown = true;
                form.Close();
            });
        });
        window.IsBackground = true;
        window.SetApartmentState(System.Threading.ApartmentState.STA);
        window.Start();

        Assert.True(window.Join(30000));
        Assert.True(shown);
    }

    [Fact]
    public void TheLogTabShowsTheProgramsLogLines()
    {
        string shown = null;
        Accounts.StoreWithVault("log-tab", "vault1", "us-east-1");

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                int before = Ui.Find<LogTabPage>(form).GetAllText().Length;
                Log.ErrorLog.Write("log tab line");
                // The logger hands its lines on about every second; the tab takes them on its timer.
                Timer wait = new Timer();
                wait.Interval = 3000;
                wait.Tick += delegate
                {
                    wait.Stop();
                    shown = Ui.Find<LogTabPage>(form).GetAllText().Substring(before);
                    form.Close();
                };
                wait.Start();
            });
        });

        // Each line shows through the hidden format string of the log's lines.
        Assert.NotEmpty(shown.Trim());
    }

    [Fact]
    public void EachMenuEntryOpensItsScreen()
    {
        Accounts.StoreWithVault("menu", "vault1", "us-east-1");
        Dictionary<string, Type> screens = new Dictionary<string, Type>();
        screens.Add("Edit account...", typeof(AccountSettingsForm));
        screens.Add("Create vault...", typeof(ProfileForm));
        screens.Add("About...", typeof(AboutDialog));
        screens.Add("Licence...", typeof(ActivationForm));
        List<Type> opened = new List<Type>();

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                foreach (ToolStripMenuItem group in form.MainMenuStrip.Items)
                {
                    foreach (ToolStripItem item in group.DropDownItems)
                    {
                        if (screens.ContainsKey(item.Text))
                        {
                            Ui.Answer(screens[item.Text], delegate(Form screen) { opened.Add(screen.GetType()); screen.DialogResult = DialogResult.Cancel; });
                            item.PerformClick();
                        }
                    }
                }
                form.Close();
            });
        });

        Assert.Equal(screens.Values, opened);
    }
}
