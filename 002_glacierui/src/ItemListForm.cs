/*
 * Shows a dialog that lists the PhoneNumberMatch entries returned by CompressionRules.Load, one
 * checkable row each, and lets the user add, edit and delete them through SettingsForm3 dialogs.
 * Each row keeps its entry object in Tag, and UpdateListViewItemViewData rebuilds the row's cells
 * from that object. Changes stay in the list only until OK, which gathers every row's Tag and
 * passes them to CompressionRules.Save; Cancel closes without saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ItemListForm : SettingsForm
{
    private IContainer components_;
    private PictureBox iconPictureBox_;
    private Label descriptionLabel_;
    private Label titleLabel_;
    private DividerLine dividerLine_;
    private PictureBox markerPictureBox_;
    private ColumnHeader columnHeader4_;
    private Button deleteButton_;
    private Button editButton_;
    private Button addButton_;
    private Button okButton_;
    private Button cancelButton_;
    private ActionHost urlView_;
    private NoDoubleClickListView listView_;
    private ColumnHeader columnHeader1_;
    private ColumnHeader columnHeader3_;
    private ColumnHeader columnHeader5_;
    private ColumnHeader columnHeader2_;

    /// <summary>
    /// Rows are filled before InitializeEvents runs, so adding the loaded rows and setting their
    /// Checked state does not run the ItemChecked or SelectedIndexChanged handlers.
    /// </summary>
    public ItemListForm() : base(new Size(640, 480))
    {
        InitializeComponent();
        UpdateViewFromDataBindingSource();
        InitializeEvents();
        RestoreSizeAndPosition();
    }

    private void UpdateViewFromDataBindingSource()
    {
        foreach (var p in CompressionRules.Load())
        {
            AddListViewItem(p);
        }
    }

    /// <summary>
    /// Opens SettingsForm3 with null for a new entry; a row is added only when that dialog returns
    /// OK.
    /// </summary>
    private void AddExcludePath()
    {
        using (var form = new SettingsForm3(null))
        {
            if (DialogResult.OK != form.ShowDialog()) return;
            AddListViewItem(form.ConnectionSettings);
        }
    }

    /// <summary>
    /// Removes every selected row; nothing is saved until OK is pressed.
    /// </summary>
    private void RemoveSelectedExclude()
    {
        if (!listView_.HasSelection) return;
        foreach (ListViewItem t in listView_.SelectedItems)
        {
            t.Remove();
        }
    }

    /// <summary>
    /// Acts only on the first selected row. On OK its Tag is replaced by the dialog's
    /// ConnectionSettings object and the cells are redrawn; on any other result the row keeps its
    /// old entry.
    /// </summary>
    private void EditExclude()
    {
        if (!listView_.HasSelection) return;

        var l = listView_.SelectedItems[0];
        PhoneNumberMatch viewData = l.Tag as PhoneNumberMatch;
        using (var form = new SettingsForm3(viewData))
        {
            if (DialogResult.OK != form.ShowDialog()) return;
            l.Tag = form.ConnectionSettings;
        }
        UpdateListViewItemViewData(l);
    }

    /// <summary>
    /// Tag must be set before UpdateListViewItemViewData, because that method reads the entry back
    /// from Tag.
    /// </summary>
    private void AddListViewItem(PhoneNumberMatch a)
    {
        var item = new ListViewItem();
        item.Tag = a;
        listView_.Items.Add(item);
        UpdateListViewItemViewData(item);
    }

    private void InitializeEvents()
    {
        listView_.SelectedIndexChanged += OnSelectedIndexChanged_;
        listView_.ItemChecked += OnItemChecked_;
        listView_.MouseDoubleClick += OnMouseDoubleClick_;
        addButton_.Click += OnAddButtonClick_;
        editButton_.Click += OnEditButtonClick_;
        deleteButton_.Click += OnDeleteButtonClick_;
        okButton_.Click += OnOkButtonClick_;
        cancelButton_.Click += OnCancelButtonClick_;
        listView_.KeyUp += OnKeyUp_;

        urlView_.Click += OnUrlViewClick_;
    }

    /// <summary>
    /// Edit needs exactly one selected row, while delete works on one or more.
    /// </summary>
    private void UpdateButtonStatus()
    {
        editButton_.Enabled = listView_.HasSingleSelection;
        deleteButton_.Enabled = listView_.HasSelection;
    }

    /// <summary>
    /// Clears the row's cells and adds four texts in order: host (shown through GetRegionName),
    /// user name, password and summary. An empty host, user name or password, or one equal to
    /// StringTable2.Get(22383), is shown as a fixed replacement string instead. The check box
    /// follows Enabled.
    /// </summary>
    private void UpdateListViewItemViewData(ListViewItem item)
    {
        var viewData = item.Tag as PhoneNumberMatch;
        item.SubItems.Clear();

        if (string.IsNullOrEmpty(viewData.Host) || StringTable2.Get(22383) == viewData.Host)
            item.SubItems.Add(StringTable2.Get(30396));
        else
            item.SubItems.Add(NameFormatter.ValueFormatter.GetRegionName(viewData.Host));

        if (string.IsNullOrEmpty(viewData.UserName) || StringTable2.Get(22383) == viewData.UserName)
            item.SubItems.Add(StringTable2.Get(30376));
        else
            item.SubItems.Add(viewData.UserName);

        if (string.IsNullOrEmpty(viewData.Password) || StringTable2.Get(22383) == viewData.Password)
            item.SubItems.Add(StringTable2.Get(30373));
        else
            item.SubItems.Add(viewData.Password);

        item.SubItems.Add(viewData.Summary);
        item.Checked = viewData.Enabled;
    }

    /// <summary>
    /// Writes the check state back into the entry's Enabled and greys the row text when unchecked.
    /// </summary>
    private static void OnItemChecked_(object o, ItemCheckedEventArgs e)
    {
        (e.Item.Tag as PhoneNumberMatch).Enabled = e.Item.Checked;
        e.Item.ForeColor = e.Item.Checked ? SystemColors.WindowText : SystemColors.GrayText;
    }

    private void OnSelectedIndexChanged_(object o, EventArgs e)
    {
        UpdateButtonStatus();
    }

    private void OnMouseDoubleClick_(object o, MouseEventArgs e)
    {
        EditExclude();
    }

    private void OnAddButtonClick_(object o, EventArgs e)
    {
        AddExcludePath();
    }

    private void OnEditButtonClick_(object o, EventArgs e)
    {
        EditExclude();
    }

    private void OnDeleteButtonClick_(object o, EventArgs e)
    {
        RemoveSelectedExclude();
    }

    /// <summary>
    /// Saves the entries in the list's current display order.
    /// </summary>
    private void OnOkButtonClick_(object o, EventArgs e)
    {
        var list = new List<PhoneNumberMatch>();
        foreach (ListViewItem x in listView_.Items)
        {
            list.Add(x.Tag as PhoneNumberMatch);
        }
        CompressionRules.Save(list.ToArray());

        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnCancelButtonClick_(object o, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Delete, Insert and F2 go through PerformClick, so each key does nothing while its button is
    /// disabled.
    /// </summary>
    private void OnKeyUp_(object o, KeyEventArgs e)
    {
        if (Keys.Delete == e.KeyCode)
        {
            deleteButton_.PerformClick();
        }
        else if (Keys.Insert == e.KeyCode)
        {
            addButton_.PerformClick();
        }

        if (Keys.F2 == e.KeyCode)
            editButton_.PerformClick();
    }

    private static void OnUrlViewClick_(object o, EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Link17);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components_ != null)
        {
            components_.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Columns are added to the list in order 1 to 5, though column 2 is created and set up last.
    /// Edit and delete start disabled until a row is selected, and the marker image starts hidden.
    /// </summary>
    private void InitializeComponent()
    {
        iconPictureBox_ = new PictureBox();
        descriptionLabel_ = new Label();
        titleLabel_ = new Label();
        dividerLine_ = new DividerLine();
        markerPictureBox_ = new PictureBox();
        listView_ = new NoDoubleClickListView();
        columnHeader1_ = new ColumnHeader();
        columnHeader3_ = new ColumnHeader();
        columnHeader4_ = new ColumnHeader();
        columnHeader5_ = new ColumnHeader();
        deleteButton_ = new Button();
        editButton_ = new Button();
        addButton_ = new Button();
        okButton_ = new Button();
        cancelButton_ = new Button();
        urlView_ = new ActionHost();
        columnHeader2_ = new ColumnHeader();
        ((ISupportInitialize)iconPictureBox_).BeginInit();
        ((ISupportInitialize)markerPictureBox_).BeginInit();
        SuspendLayout();

        iconPictureBox_.Image = glacier_ui.Properties.Resources.ImageU;
        iconPictureBox_.Location = new Point(16, 15);
        iconPictureBox_.Margin = new Padding(4);
        iconPictureBox_.Name = StringTable2.Get(30672);
        iconPictureBox_.Size = new Size(48, 48);
        iconPictureBox_.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox_.TabIndex = 0;
        iconPictureBox_.TabStop = false;

        descriptionLabel_.AutoSize = true;
        descriptionLabel_.Location = new Point(79, 47);
        descriptionLabel_.Margin = new Padding(4, 0, 4, 0);
        descriptionLabel_.Name = StringTable2.Get(30568);
        descriptionLabel_.Size = new Size(390, 16);
        descriptionLabel_.TabIndex = 4;
        descriptionLabel_.Text = StringTable2.Get(30566);

        titleLabel_.AutoSize = true;
        titleLabel_.Font = new Font(StringTable2.Get(21969), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        titleLabel_.Location = new Point(79, 15);
        titleLabel_.Margin = new Padding(4, 0, 4, 0);
        titleLabel_.Name = StringTable2.Get(21146);
        titleLabel_.Size = new Size(250, 16);
        titleLabel_.TabIndex = 14;
        titleLabel_.Text = StringTable2.Get(30503);

        dividerLine_.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        dividerLine_.Location = new Point(16, 81);
        dividerLine_.Name = StringTable2.Get(20487);
        dividerLine_.Size = new Size(595, 2);
        dividerLine_.TabIndex = 35;
        dividerLine_.TabStop = false;

        markerPictureBox_.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        markerPictureBox_.Image = glacier_ui.Properties.Resources.ImageDr;
        markerPictureBox_.Location = new Point(63, 198);
        markerPictureBox_.Name = StringTable2.Get(27734);
        markerPictureBox_.Size = new Size(25, 25);
        markerPictureBox_.TabIndex = 39;
        markerPictureBox_.TabStop = false;
        markerPictureBox_.Visible = false;

        listView_.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        listView_.CheckBoxes = true;
        listView_.Columns.AddRange(new ColumnHeader[] { columnHeader1_, columnHeader2_, columnHeader3_, columnHeader4_, columnHeader5_ });
        listView_.FullRowSelect = true;
        listView_.GridLines = true;
        listView_.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        listView_.HideSelection = false;
        listView_.Location = new Point(13, 99);
        listView_.Name = StringTable2.Get(30584);
        listView_.ShowItemToolTips = true;
        listView_.Size = new Size(599, 287);
        listView_.TabIndex = 43;
        listView_.UseCompatibleStateImageBehavior = false;
        listView_.View = View.Details;

        columnHeader1_.Name = StringTable2.Get(30417);
        columnHeader1_.Text = StringTable2.Get(30412);
        columnHeader1_.Width = 30;

        columnHeader3_.Name = StringTable2.Get(30400);
        columnHeader3_.Text = StringTable2.Get(30457);
        columnHeader3_.Width = 120;

        columnHeader4_.Name = StringTable2.Get(30463);
        columnHeader4_.Text = StringTable2.Get(30455);
        columnHeader4_.Width = 150;

        columnHeader5_.Name = StringTable2.Get(30444);
        columnHeader5_.Text = StringTable2.Get(30438);
        columnHeader5_.Width = 150;

        deleteButton_.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        deleteButton_.Enabled = false;
        deleteButton_.Image = glacier_ui.Properties.Resources.ImageAk;
        deleteButton_.Location = new Point(229, 393);
        deleteButton_.Margin = new Padding(4);
        deleteButton_.Name = StringTable2.Get(30667);
        deleteButton_.Size = new Size(100, 36);
        deleteButton_.TabIndex = 48;
        deleteButton_.Text = StringTable2.Get(30663);
        deleteButton_.TextImageRelation = TextImageRelation.ImageBeforeText;
        deleteButton_.UseVisualStyleBackColor = true;

        editButton_.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        editButton_.Enabled = false;
        editButton_.Image = glacier_ui.Properties.Resources.ImageAs;
        editButton_.Location = new Point(121, 393);
        editButton_.Margin = new Padding(4);
        editButton_.Name = StringTable2.Get(30478);
        editButton_.Size = new Size(100, 36);
        editButton_.TabIndex = 47;
        editButton_.Text = StringTable2.Get(30520);
        editButton_.TextImageRelation = TextImageRelation.ImageBeforeText;
        editButton_.UseVisualStyleBackColor = true;

        addButton_.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        addButton_.Image = glacier_ui.Properties.Resources.ImageF;
        addButton_.Location = new Point(13, 393);
        addButton_.Margin = new Padding(4);
        addButton_.Name = StringTable2.Get(25998);
        addButton_.Size = new Size(100, 36);
        addButton_.TabIndex = 46;
        addButton_.Text = StringTable2.Get(25991);
        addButton_.TextImageRelation = TextImageRelation.ImageBeforeText;
        addButton_.UseVisualStyleBackColor = true;

        okButton_.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton_.Image = glacier_ui.Properties.Resources.ImageCf;
        okButton_.Location = new Point(404, 393);
        okButton_.Margin = new Padding(4);
        okButton_.Name = StringTable2.Get(30630);
        okButton_.Size = new Size(100, 36);
        okButton_.TabIndex = 44;
        okButton_.Text = StringTable2.Get(30579);
        okButton_.TextImageRelation = TextImageRelation.ImageBeforeText;
        okButton_.UseVisualStyleBackColor = true;

        cancelButton_.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton_.Image = glacier_ui.Properties.Resources.ImageS;
        cancelButton_.Location = new Point(512, 393);
        cancelButton_.Margin = new Padding(4);
        cancelButton_.Name = StringTable2.Get(21826);
        cancelButton_.Size = new Size(100, 36);
        cancelButton_.TabIndex = 45;
        cancelButton_.Text = StringTable2.Get(21199);
        cancelButton_.TextImageRelation = TextImageRelation.ImageBeforeText;
        cancelButton_.UseVisualStyleBackColor = true;

        urlView_.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        urlView_.AutoSize = true;
        urlView_.Location = new Point(539, 9);
        urlView_.Name = StringTable2.Get(21918);
        urlView_.Size = new Size(73, 16);
        urlView_.TabIndex = 49;
        urlView_.TabStop = true;
        urlView_.Text = StringTable2.Get(26398);

        columnHeader2_.Name = StringTable2.Get(30493);
        columnHeader2_.Text = StringTable2.Get(30487);
        columnHeader2_.Width = 120;

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(624, 442);
        Controls.Add(urlView_);
        Controls.Add(deleteButton_);
        Controls.Add(editButton_);
        Controls.Add(addButton_);
        Controls.Add(okButton_);
        Controls.Add(cancelButton_);
        Controls.Add(listView_);
        Controls.Add(markerPictureBox_);
        Controls.Add(dividerLine_);
        Controls.Add(titleLabel_);
        Controls.Add(descriptionLabel_);
        Controls.Add(iconPictureBox_);
        Font = new Font(StringTable2.Get(21969), 9.75f);
        Margin = new Padding(4);
        Name = StringTable2.Get(30525);
        StartPosition = FormStartPosition.Manual;
        Text = StringTable2.Get(30503);
        ((ISupportInitialize)iconPictureBox_).EndInit();
        ((ISupportInitialize)markerPictureBox_).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
