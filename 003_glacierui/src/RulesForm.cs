/*
 * Edits two rule lists loaded from DefaultRuleStore: allowed rules in the Preview tab and blocked
 * rules in the RetailManager tab. Each row's Tag holds its FileFilter, and Current returns the
 * list on the selected tab, so add, edit and delete act on the visible tab. Save writes both lists
 * back to the store; Cancel closes without writing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;



public partial class RulesForm : BaseForm
{


    public RulesForm()
        : base(new Size(700, 500))
    {
        // Controls must exist before the size is restored, events are wired or rows are added.
        InitializeComponent();
        RestoreSizeAndPosition();
        AddEvents();
        PopulateExistingPacks();
    }

    void PopulateExistingPacks()
    {
        foreach (FileFilter p in DefaultRuleStore.Instance.AllowedRules)
        {
            AddPatchRow(Preview, p);
        }

        foreach (FileFilter p in DefaultRuleStore.Instance.BlockedRules)
        {
            AddPatchRow(RetailManager, p);
        }
    }


    /// <summary>
    /// Logs an error and returns null when the selected tab matches neither page.
    /// </summary>
    CustomListView Current
    {
        get
        {
            if (tabControl.SelectedTab == this.tabPagePreviewPack) return Preview;
            if (tabControl.SelectedTab == this.tabPageRetailPack) return RetailManager;
            Logger.Logger.Error("Error in PltMdxProfilesManager:: SelectedTab is neither Preview nor Retail");
            return null;
        }
    }


    void AddEvents()
    {
        this.helpLink.Click += delegate
        {
            HelpLauncher.Open(ReportTexts.Failure);
        };

        this.buttonSave.Click += delegate
        {
            SaveRules();
            DialogResult = DialogResult.OK;
            Close();
        };

        this.buttonCancel.Click += delegate
        {
            DialogResult = DialogResult.Cancel;
            Close();
        };

        this.buttonAdd.Click += ButtonAdd_Click;

        this.buttonRemove.Click += delegate
        {
            DeleteFromList();
        };


        Preview.SelectedIndexChanged += delegate
        {
            UpdateButtons();
        };

        RetailManager.SelectedIndexChanged += delegate
        {
            UpdateButtons();
        };

        // Both lists share these handlers; add, edit and delete use Current rather than the
        // sender.
        Preview.ItemChecked += delegate (object sender, ItemCheckedEventArgs args) { ProcesscheckBox(args.Item); };
        RetailManager.ItemChecked += delegate (object sender, ItemCheckedEventArgs args) { ProcesscheckBox(args.Item); };
        Preview.SizeChanged += delegate { ResizeList(Preview); };
        RetailManager.SizeChanged += delegate { ResizeList(RetailManager); };

        // Shortcuts go through PerformClick, which does nothing on a disabled button, so Edit and
        // Delete keys follow the same selection rules as the buttons.
        Preview.KeyUp += delegate (object sender, KeyEventArgs args) { KeyPressActions(args.KeyCode); };
        RetailManager.KeyUp += delegate (object sender, KeyEventArgs args) { KeyPressActions(args.KeyCode); };
        Preview.MouseDoubleClick += delegate { ButtonEdit_Click(); };
        RetailManager.MouseDoubleClick += delegate { ButtonEdit_Click(); };

        buttonEdit.Click += delegate
        {
            ButtonEdit_Click();
        };


    }

    void ButtonAdd_Click(object sender, EventArgs e)
    {
        // A null filter opens the editor for a new rule; the result is appended to the visible
        // tab's list.
        RuleEditorDialog dialog = new RuleEditorDialog(null);
        if (DialogResult.OK == dialog.ShowDialog())
        {
            AddPatchRow(Current, dialog.Filter);
        }
    }

    void ButtonEdit_Click()
    {
        // Double-click also lands here, so an empty selection is ignored; only the first selected
        // row is edited.
        if (!Current.HasSelection) return;
        RuleEditorDialog dialog = new RuleEditorDialog(Current.SelectedItems[0].Tag as FileFilter);
        if (DialogResult.OK == dialog.ShowDialog())
        {
            ModifyPatchRow(Current, dialog.Filter);
        }
    }

    void DeleteFromList()
    {
        // Selected items are copied first because removing them shrinks SelectedItems while it is
        // being enumerated.
        List<ListViewItem> selected = new List<ListViewItem>();
        foreach (ListViewItem i in Current.SelectedItems) selected.Add(i);
        foreach (ListViewItem i in selected) i.Remove();
    }

    void SaveRules()
    {
        // Rows are read in display order, so the stored order matches the list.
        List<FileFilter> allowed = new List<FileFilter>();
        foreach (ListViewItem i in Preview.Items) allowed.Add(i.Tag as FileFilter);
        DefaultRuleStore.Instance.UpdateRules(RuleStore.RuleKind.Allow, allowed.ToArray());

        List<FileFilter> blocked = new List<FileFilter>();
        foreach (ListViewItem i in RetailManager.Items) blocked.Add(i.Tag as FileFilter);
        DefaultRuleStore.Instance.UpdateRules(RuleStore.RuleKind.Block, blocked.ToArray());
    }



    void UpdateButtons()
    {
        buttonEdit.Enabled = Current.HasSingleSelection;
        buttonRemove.Enabled = Current.HasSelection;
    }



    void ResizeList(ListView lv)
    {
        Rectangle r = lv.ClientRectangle;
        // For example, a 741-pixel client width minus a 17-pixel scroll bar and the 25-pixel check
        // column leaves 699, so each of the three data columns gets 233; integer division drops
        // any remainder.
        int w = r.Width - SystemInformation.VerticalScrollBarWidth - lv.Columns[0].Width;
        for (int i = 1; i < lv.Columns.Count; i++)
            lv.Columns[i].Width = w / (lv.Columns.Count - 1);
    }

    void ProcesscheckBox(ListViewItem lvi)
    {
        FileFilter pathInfo = lvi.Tag as FileFilter;
        // Checking a row changes the FileFilter object itself, before Save is pressed; greyed text
        // marks a disabled rule.
        pathInfo.isEnabled = lvi.Checked;
        lvi.ForeColor = (lvi.Checked) ? SystemColors.WindowText : SystemColors.GrayText;
    }

    void KeyPressActions(Keys key)
    {
        if (Keys.Insert == key) { buttonAdd.PerformClick(); return; }
        if (Keys.F2 == key) { buttonEdit.PerformClick(); return; }
        if (Keys.Delete == key) { buttonRemove.PerformClick(); return; }
    }


    void AddPatchRow(ListView lv, FileFilter pathInfo)
    {
        ListViewItem lvi = new ListViewItem();
        lvi.Checked = pathInfo.isEnabled;
        lvi.Tag = pathInfo;
        lv.Items.Add(lvi);
        // Sub-item 0 is the checkbox cell, so these become sub-items 1 to 3, the indices
        // ModifyPatchRow writes to.
        lvi.SubItems.Add(pathInfo.FilterTypeName);
        lvi.SubItems.Add(pathInfo.ComparisonTypeName);
        lvi.SubItems.Add(pathInfo.HumanReadablePattern);
    }

    void ModifyPatchRow(ListView lv, FileFilter p)
    {
        ListViewItem lvi = null;

        foreach (ListViewItem i in lv.Items)
        {
            // Rows are matched by InstanceId, so the row is found even when the editor returns a
            // different object.
            if ((i.Tag as FileFilter).InstanceId == p.InstanceId)
            {
                lvi = i;
                break;
            }
        }
        lvi.SubItems[1].Text = p.FilterTypeName;
        lvi.SubItems[2].Text = p.ComparisonTypeName;
        lvi.SubItems[3].Text = p.HumanReadablePattern;
        lvi.Checked = p.isEnabled;
        // The Tag is replaced so Save and the checkbox handler use the edited filter.
        lvi.Tag = p;

    }
}
