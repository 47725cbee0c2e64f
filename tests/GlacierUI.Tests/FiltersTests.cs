using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using glacier_ui;
using Xunit;

/// <summary>
/// The file filters: their list opens from the main window's menu, its editor adds the rules, the
/// store keeps them, and the upload's preparation applies them.
/// </summary>
public class FiltersTests
{
    private static void Click(object owner, string button)
    {
        Ui.Field<Button>(owner, button).PerformClick();
    }

    /// <summary>
    /// The files that the upload's preparation hands on for upload from the folder.
    /// </summary>
    private static List<string> Prepare(string folder)
    {
        List<string> found = new List<string>();
        PrepareUploadTask task = new PrepareUploadTask(new TaskContext("us-east-1", "vault1"), "", new string[] { folder });
        task.FileFound += delegate(AppInfo prepared) { found.Add(Path.GetFileName(((PrepareUploadTask)prepared).SourcePath)); };
        Assert.True(task.Execute());
        found.Sort();
        return found;
    }

    [Fact]
    public void RulesAddedInTheListLeaveTheMatchingFilesOutOfAnUploadButAreNotReadBackAfterARestart()
    {
        ProxyStore.Selected = Accounts.StoreWithVault("filters", "vault1", "us-east-1");
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "kept");
        File.WriteAllText(Path.Combine(folder, "scratch.TMP"), "left out by name");
        File.WriteAllText(Path.Combine(folder, "large.bin"), new string('x', 2000));
        Assert.Equal(new[] { "large.bin", "notes.txt", "scratch.TMP" }, Prepare(folder));

        Ui.Run(delegate
        {
            Ui.Show(new MainForm(), delegate(Form form)
            {
                // The editor is answered twice: a name rule, then a size rule (more than 1 KB).
                Ui.Answer(typeof(FileFilterDialog), delegate(Form editor)
                {
                    Ui.Field<TextFilter>(editor, "fileFilterTypeName").Control.Text = "*.tmp";
                    Click(editor, "btnAction");
                }, delegate(Form editor)
                {
                    Ui.Field<ComboBox>(editor, "cbFilterType").Text = FileFilter.FormatFilterType(FileFilterType.Size);
                    Ui.Field<ComboBox>(editor, "cbComparison").Text = FileFilter.FormatComparisonType(FileFilterComparisonType.GreaterThan);
                    Control size = Ui.Field<SizeFilter>(editor, "fileFilterTypeSize").Control;
                    ((NumericUpDown)size.Controls[0]).Value = 1;
                    ((ComboBox)size.Controls[1]).SelectedIndex = 1;
                    Click(editor, "btnAction");
                });
                // The second tab holds the rules that leave files out.
                Ui.Answer(typeof(ListEditorForm), delegate(Form list)
                {
                    Ui.Field<TabControl>(list, "tabs").SelectedIndex = 1;
                    Click(list, "addButton");
                    Click(list, "addButton");
                    Click(list, "okButton");
                });
                Ui.MenuEntry(form, "File filters...").PerformClick();
                form.Close();
            });
        });

        try
        {
            Assert.Equal(2, PhoneNumberData.Instance.SecondaryEntries.Length);
            Assert.Equal(new[] { "notes.txt" }, Prepare(folder));
            // A restart reads the rules file anew: its text is the hidden format strings'
            // placeholders, not XML, so the load ends there and no rule comes back.
            string saved = Path.Combine(PersistentSettings.StorageFolder, StringTable2.a(21792));
            Assert.StartsWith(StringTable2.a(20280), File.ReadAllText(saved));
            PhoneNumberData restarted = (PhoneNumberData)Activator.CreateInstance(typeof(PhoneNumberData), true);
            Assert.Empty(restarted.SecondaryEntries);
        }
        finally
        {
            PhoneNumberData.Instance.ReplaceEntries(2, new FileFilter[0]);
        }
    }

    [Fact]
    public void AnEditedRuleTakesThePlaceOfItsRow()
    {
        PhoneNumberData.Instance.ReplaceEntries(2, new FileFilter[] { new NameFilter(FileFilterComparisonType.Equals, "*.tmp") });
        string comparison = null;
        try
        {
            Ui.Run(delegate
            {
                Ui.Show(new ListEditorForm(), delegate(Form list)
                {
                    Ui.Answer(typeof(FileFilterDialog), delegate(Form editor)
                    {
                        Ui.Field<ComboBox>(editor, "cbComparison").Text = FileFilter.FormatComparisonType(FileFilterComparisonType.NotEquals);
                        Click(editor, "btnAction");
                    });
                    Ui.Field<TabControl>(list, "tabs").SelectedIndex = 1;
                    ListView rules = Ui.Field<ListView>(list, "secondaryList");
                    rules.Items[0].Selected = true;
                    // The list raises its selection change (which enables Edit) a moment later.
                    Timer wait = new Timer();
                    wait.Interval = 500;
                    wait.Tick += delegate
                    {
                        wait.Stop();
                        Click(list, "editButton");
                        comparison = rules.Items[0].SubItems[2].Text;
                        Click(list, "okButton");
                    };
                    wait.Start();
                });
            });

            Assert.Equal(FileFilter.FormatComparisonType(FileFilterComparisonType.NotEquals), comparison);
            FileFilter rule = Assert.Single(PhoneNumberData.Instance.SecondaryEntries);
            Assert.Equal(FileFilterComparisonType.NotEquals, rule.ComparisonType);
            Assert.Equal("*.tmp", rule.Pattern);
        }
        finally
        {
            PhoneNumberData.Instance.ReplaceEntries(2, new FileFilter[0]);
        }
    }

    [Fact]
    public void RulesOfTheFirstListLetOnlyTheFilesTheyMatchThroughAndDisabledRulesCountForNothing()
    {
        PhoneNumberData.Instance.ReplaceEntries(1, new FileFilter[] { new NameFilter(FileFilterComparisonType.Equals, "*.txt"), new NameFilter(false, FileFilterComparisonType.Equals, "*.bin") });
        PhoneNumberData.Instance.ReplaceEntries(2, new FileFilter[] { new NameFilter(false, FileFilterComparisonType.Equals, "*.txt") });
        try
        {
            Assert.True(PathValidator.Default.IsValid("/data/notes.txt"));
            Assert.False(PathValidator.Default.IsValid("/data/large.bin"));
        }
        finally
        {
            PhoneNumberData.Instance.ReplaceEntries(1, new FileFilter[0]);
            PhoneNumberData.Instance.ReplaceEntries(2, new FileFilter[0]);
        }
    }
}
