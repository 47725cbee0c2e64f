/*
 * A dialog for creating or editing one file filter. The user picks a filter type and a comparison,
 * then fills in a type-specific editor. The dialog turns those choices back into a FileFilter
 * through Criteria. Changing the type rebuilds the comparison list and swaps in that type's editor
 * control. The action button is enabled only while the editor reports a ready filter, and the
 * caller reads Criteria after the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using glacier_ui;

public class FileFilterDialog : SettingsForm
{
    /// <summary>
    /// The type-specific editor control currently on the form. It is removed before the next one is
    /// added, so only one is shown at a time.
    /// </summary>
    private Control controlArea;
    private IContainer components;
    private PictureBox pic;
    private Label lblSubHint;
    private Label lblHint;
    private Button btnAction;
    private Button btnCancel;
    private DividerLine dividerLine;
    private ActionHost linkLabelTestRE;
    private Label lblFilterType;
    private ComboBox cbFilterType;
    private Label lblComparisonHint;
    private ComboBox cbComparison;
    private Label label3;
    private Label lblFilterTypeHint;
    private CheckBox chkExclude;
    private Label lblExcludeHint;
    private Label lblExplain;
    private Label lblName;

    /// <summary>
    /// Maps the combo's display text back to the enum by formatting each value and comparing the
    /// strings. If nothing matches, such as when the text is empty, it falls back to Name.
    /// </summary>
    private FileFilterType FilterType
    {
        get
        {
            foreach (FileFilterType type in Enum.GetValues(typeof(FileFilterType)))
                if (FileFilter.FormatFilterType(type) == cbFilterType.Text)
                    return type;

            return FileFilterType.Name;
        }

        set
        {
            cbFilterType.Text = FileFilter.FormatFilterType(value);
            // Setting the text does not rely on SelectedIndexChanged, which is not yet hooked
            // during construction, so the comparison list and editor are refreshed directly.
            UpdateComparisonSelector();
        }
    }

    private FileFilterComparisonType ComparisonType
    {
        get
        {
            foreach (FileFilterComparisonType type in Enum.GetValues(typeof(FileFilterComparisonType)))
                if (FileFilter.FormatComparisonType(type) == cbComparison.Text)
                    return type;

            // Text matching no supported comparison falls back to Equals.
            return FileFilterComparisonType.Equals;
        }

        set
        {
            cbComparison.Text = FileFilter.FormatComparisonType(value);
        }
    }

    /// <summary>
    /// Picks the editor instance for the selected type. An unknown type logs an error and yields
    /// null.
    /// </summary>
    private FileFilter2 FilterTypeControl
    {
        get
        {
            switch (FilterType)
            {
                case FileFilterType.Name:
                    return this.fileFilterTypeName;
                case FileFilterType.Size:
                    return this.fileFilterTypeSize;
                case FileFilterType.Attributes:
                    return this.fileFilterTypeAttribute;
                case FileFilterType.CreationTime:
                    return this.fileFilterTypeCreationTime;
                case FileFilterType.ModificationTime:
                    return this.fileFilterTypeModificationTime;
                default:
                    Diagnostics2.ErrorLogger.Error(StringTable2.Get(825));
                    break;
            }

            return null;
        }
    }

    /// <summary>
    /// A new filter object is built on every read, so edits made after a read are not reflected in
    /// filters already returned.
    /// </summary>
    public FileFilter Criteria
    {
        get
        {
            FileFilter filter = null;

            switch (FilterType)
            {
                case FileFilterType.Name:
                    filter = new NameFilter(chkExclude.Checked, ComparisonType, fileFilterTypeName.Pattern);
                    break;
                case FileFilterType.Size:
                    filter = new CodeMapper(chkExclude.Checked, ComparisonType, fileFilterTypeSize.Pattern);
                    break;
                case FileFilterType.Attributes:
                    filter = new AttributeFilter(chkExclude.Checked, ComparisonType, fileFilterTypeAttribute.Pattern);
                    break;
                case FileFilterType.CreationTime:
                    filter = new CreationTimeFilter(chkExclude.Checked, ComparisonType, fileFilterTypeCreationTime.Pattern);
                    break;
                case FileFilterType.ModificationTime:
                    filter = new ModificationTimeFilter(chkExclude.Checked, ComparisonType, fileFilterTypeModificationTime.Pattern);
                    break;
                default:
                    Diagnostics2.ErrorLogger.Error(StringTable2.Get(838));
                    break;
            }

            // Stamps the stored id onto the new filter, so an edited filter keeps the id it was
            // loaded with; a new one gets -1.
            if (filter != null)
                filter.SetId(this.tagIndex);
            
            return filter;
        }

        set
        {
            // Setting the type first repopulates the comparison list and resets it to the first
            // entry. The comparison must therefore be applied afterwards or it would be
            // overwritten.
            FilterType = value.FileFilterType;
            FilterTypeControl.Pattern = value.Pattern;
            ComparisonType = value.ComparisonType;
            tagIndex = value.Id;
            chkExclude.Checked = value.isInverted;
        }
    }

    /// <summary>
    /// Id carried from the filter being edited; -1 until Criteria is set.
    /// </summary>
    private int tagIndex = -1;

    /// <summary>
    /// One editor instance per filter type, created once, so switching types and back shows the
    /// same control with its earlier input.
    /// </summary>
    private TextFilter fileFilterTypeName = new TextFilter();
    private SizeFilter fileFilterTypeSize = new SizeFilter();
    private AttributesFilter fileFilterTypeAttribute = new AttributesFilter();
    private CreationTimeFilter2 fileFilterTypeCreationTime = new CreationTimeFilter2();
    private ModificationTimeFilter2 fileFilterTypeModificationTime = new ModificationTimeFilter2();

    public FileFilterDialog(FileFilter filter) : base(new Size(700, 500))
    {
        InitializeComponent();
        RestoreSizeAndPosition();

        InitializeFilterTypesSelector();

        // A null filter means create mode, with a default Name/Equals filter. Otherwise the dialog
        // is in edit mode: the type combo is locked and the action button starts enabled, since
        // the loaded filter is taken as complete.
        if (filter == null)
        {
            pic.Image = glacier_ui.Properties.Resources.bf;
            this.Text = StringTable2.Get(905);
            lblHint.Text = this.Text;
            btnAction.Text = StringTable2.Get(952);
            lblSubHint.Text = StringTable2.Get(951) + btnAction.Text;
            Criteria = new NameFilter(FileFilterComparisonType.Equals, StringTable2.Get(22383));
            linkLabelTestRE.Click += new EventHandler(linkLabelTestRE_Click);
        }
        else
        {
            pic.Image = glacier_ui.Properties.Resources.bg;
            this.Text = StringTable2.Get(971);
            lblHint.Text = this.Text;
            btnAction.Text = StringTable2.Get(27402);
            lblSubHint.Text = StringTable2.Get(967) + btnAction.Text;
            Criteria = filter;
            cbFilterType.Enabled = false;
            btnAction.Enabled = true;
            linkLabelTestRE.Click += new EventHandler(linkLabelTestRE_Click_1);
        }

        // Hooked only after Criteria is set, so the setup above does not fire the change handlers.
        HookEvents();
    }

    private void HookEvents()
    {
        cbFilterType.SelectedIndexChanged += new EventHandler(cbFilterType_SelectedIndexChanged);
        btnAction.Click += new EventHandler(btnAction_Click);
        btnCancel.Click += new EventHandler(btnCancel_Click);
    }

    private void InitializeFilterTypesSelector()
    {
        cbFilterType.Items.Clear();

        foreach (FileFilterType type in Enum.GetValues(typeof(FileFilterType)))
            cbFilterType.Items.Add(FileFilter.FormatFilterType(type));

        // Runs before HookEvents, so this selection change triggers no handler.
        cbFilterType.SelectedIndex = 0;
    }

    private void UpdateComparisonSelector()
    {
        UpdateComparisonComboBox();
        UpdateControl();
    }

    /// <summary>
    /// Asks a filter built from the current type for its supported comparisons and selects the
    /// first one.
    /// </summary>
    private void UpdateComparisonComboBox()
    {
        cbComparison.Items.Clear();

        // Reading Criteria here also reads the old comparison text, which falls back to Equals if
        // it is not valid for the new type.
        foreach (FileFilterComparisonType type in Criteria.SupportedComparisonTypes)
            cbComparison.Items.Add(FileFilter.FormatComparisonType(type));

        cbComparison.SelectedIndex = 0;
    }

    private void UpdateControl()
    {
        // Removing before adding keeps a single FilterChanged subscription on an editor that is
        // shown again.
        FilterTypeControl.FilterChanged -= new EventHandler(FilterType_FilterChanged);

        if (controlArea != null)
        {
            this.Controls.Remove(controlArea);
            controlArea = null;
        }

        controlArea = FilterTypeControl.Control;

        controlArea.Left = cbComparison.Left;
        controlArea.Width = cbComparison.Width;
        controlArea.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        // Places the editor below the comparison combo, e.g. 187 + 118 = 305, between lblName
        // (277) and lblExplain (332), aligned to the combo's left edge and width.
        controlArea.Top = label3.Top + 118;

        FilterTypeControl.FilterChanged += new EventHandler(FilterType_FilterChanged);

        FilterTypeControl.KeyUp -= new KeyEventHandler(filter_KeyUp);
        FilterTypeControl.KeyUp += new KeyEventHandler(filter_KeyUp);
        lblExplain.Text = FilterTypeControl.Hint;
        lblName.Text = FilterTypeControl.Name;

        this.Controls.Add(controlArea);
    }

    private void FilterType_FilterChanged(object sender, EventArgs e)
    {
        btnAction.Enabled = (sender as FileFilter2).FilterIsReady;
    }

    /// <summary>
    /// Esc cancels and Enter accepts from inside the editor. PerformClick does nothing on a
    /// disabled button, so Enter cannot accept an unready filter.
    /// </summary>
    private void filter_KeyUp(object sender, KeyEventArgs e)
    {
        if (Keys.Escape == e.KeyCode) btnCancel.PerformClick();
        if (Keys.Return == e.KeyCode) btnAction.PerformClick();
    }

    /// <summary>
    /// Create and edit modes attach different help targets to the same link.
    /// </summary>
    private static void linkLabelTestRE_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Link11);
    }

    private static void linkLabelTestRE_Click_1(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.Link12);
    }

    /// <summary>
    /// After a type switch, the button state comes from the new editor's readiness rather than the
    /// previous editor's.
    /// </summary>
    private void cbFilterType_SelectedIndexChanged(object sender, EventArgs e)
    {
        UpdateComparisonSelector();
        btnAction.Enabled = FilterTypeControl.FilterIsReady;
    }

    private void btnAction_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style layout. BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the setup so
    /// layout runs once at the end.
    /// </summary>
    private void InitializeComponent()
    {
        pic = new PictureBox();
        lblSubHint = new Label();
        lblHint = new Label();
        btnAction = new Button();
        btnCancel = new Button();
        dividerLine = new DividerLine();
        linkLabelTestRE = new ActionHost();
        lblFilterType = new Label();
        cbFilterType = new ComboBox();
        lblComparisonHint = new Label();
        cbComparison = new ComboBox();
        label3 = new Label();
        lblFilterTypeHint = new Label();
        chkExclude = new CheckBox();
        lblExcludeHint = new Label();
        lblExplain = new Label();
        lblName = new Label();
        ((ISupportInitialize)pic).BeginInit();
        this.SuspendLayout();

        pic.Location = new Point(16, 15);
        pic.Margin = new Padding(4);
        pic.Name = StringTable2.Get(21996);
        pic.Size = new Size(48, 48);
        pic.SizeMode = PictureBoxSizeMode.AutoSize;
        pic.TabIndex = 0;
        pic.TabStop = false;

        lblSubHint.AutoSize = true;
        lblSubHint.Location = new Point(79, 47);
        lblSubHint.Margin = new Padding(4, 0, 4, 0);
        lblSubHint.Name = StringTable2.Get(21016);
        lblSubHint.Size = new Size(88, 16);
        lblSubHint.TabIndex = 4;
        lblSubHint.Text = StringTable2.Get(447);

        lblHint.AutoSize = true;
        lblHint.Font = new Font(StringTable2.Get(21969), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
        lblHint.Location = new Point(79, 15);
        lblHint.Margin = new Padding(4, 0, 4, 0);
        lblHint.Name = StringTable2.Get(25843);
        lblHint.Size = new Size(75, 16);
        lblHint.TabIndex = 14;
        lblHint.Text = StringTable2.Get(25136);

        btnAction.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnAction.Enabled = false;
        btnAction.Image = glacier_ui.Properties.Resources.cf;
        btnAction.ImageAlign = ContentAlignment.MiddleRight;
        btnAction.Location = new Point(358, 428);
        btnAction.Margin = new Padding(4);
        btnAction.Name = StringTable2.Get(27609);
        btnAction.Size = new Size(155, 36);
        btnAction.TabIndex = 2;
        btnAction.Text = StringTable2.Get(998);
        btnAction.TextAlign = ContentAlignment.MiddleLeft;
        btnAction.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnAction.UseVisualStyleBackColor = true;

        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Image = glacier_ui.Properties.Resources.s;
        btnCancel.Location = new Point(521, 428);
        btnCancel.Margin = new Padding(4);
        btnCancel.Name = StringTable2.Get(21846);
        btnCancel.Size = new Size(100, 36);
        btnCancel.TabIndex = 3;
        btnCancel.Text = StringTable2.Get(21199);
        btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnCancel.UseVisualStyleBackColor = true;

        dividerLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        dividerLine.Location = new Point(16, 81);
        dividerLine.Name = StringTable2.Get(20487);
        dividerLine.Size = new Size(608, 2);
        dividerLine.TabIndex = 42;
        dividerLine.TabStop = false;

        linkLabelTestRE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        linkLabelTestRE.AutoSize = true;
        linkLabelTestRE.Location = new Point(554, 9);
        linkLabelTestRE.Name = StringTable2.Get(21918);
        linkLabelTestRE.RightToLeft = RightToLeft.No;
        linkLabelTestRE.Size = new Size(73, 16);
        linkLabelTestRE.TabIndex = 43;
        linkLabelTestRE.TabStop = true;
        linkLabelTestRE.Text = StringTable2.Get(26398);

        lblFilterType.AutoSize = true;
        lblFilterType.Location = new Point(13, 97);
        lblFilterType.Name = StringTable2.Get(322);
        lblFilterType.Size = new Size(69, 16);
        lblFilterType.TabIndex = 45;
        lblFilterType.Text = StringTable2.Get(370);

        cbFilterType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cbFilterType.DropDownStyle = ComboBoxStyle.DropDownList;
        cbFilterType.FormattingEnabled = true;
        cbFilterType.Location = new Point(34, 123);
        cbFilterType.Name = StringTable2.Get(158);
        cbFilterType.Size = new Size(587, 24);
        cbFilterType.TabIndex = 46;

        lblComparisonHint.AutoSize = true;
        lblComparisonHint.ForeColor = SystemColors.ControlDarkDark;
        lblComparisonHint.Location = new Point(31, 242);
        lblComparisonHint.Name = StringTable2.Get(21192);
        lblComparisonHint.Size = new Size(411, 16);
        lblComparisonHint.TabIndex = 56;
        lblComparisonHint.Text = StringTable2.Get(141);

        cbComparison.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cbComparison.DropDownStyle = ComboBoxStyle.DropDownList;
        cbComparison.FormattingEnabled = true;
        cbComparison.Location = new Point(34, 215);
        cbComparison.Name = StringTable2.Get(195);
        cbComparison.Size = new Size(587, 24);
        cbComparison.TabIndex = 55;

        label3.AutoSize = true;
        label3.Location = new Point(13, 187);
        label3.Margin = new Padding(4, 0, 4, 0);
        label3.Name = StringTable2.Get(395);
        label3.Size = new Size(113, 16);
        label3.TabIndex = 54;
        label3.Text = StringTable2.Get(246);

        lblFilterTypeHint.AutoSize = true;
        lblFilterTypeHint.ForeColor = SystemColors.ControlDarkDark;
        lblFilterTypeHint.Location = new Point(31, 150);
        lblFilterTypeHint.Name = StringTable2.Get(21459);
        lblFilterTypeHint.Size = new Size(475, 16);
        lblFilterTypeHint.TabIndex = 57;
        lblFilterTypeHint.Text = StringTable2.Get(231);

        chkExclude.AutoSize = true;
        chkExclude.Location = new Point(16, 367);
        chkExclude.Name = StringTable2.Get(29272);
        chkExclude.Size = new Size(78, 20);
        chkExclude.TabIndex = 58;
        chkExclude.Text = StringTable2.Get(24513);
        chkExclude.UseVisualStyleBackColor = true;

        lblExcludeHint.AutoSize = true;
        lblExcludeHint.ForeColor = SystemColors.ControlDarkDark;
        lblExcludeHint.Location = new Point(32, 390);
        lblExcludeHint.Name = StringTable2.Get(21370);
        lblExcludeHint.Size = new Size(342, 16);
        lblExcludeHint.TabIndex = 59;
        lblExcludeHint.Text = StringTable2.Get(18);

        lblExplain.AutoSize = true;
        lblExplain.ForeColor = SystemColors.ControlDarkDark;
        lblExplain.Location = new Point(31, 332);
        lblExplain.Name = StringTable2.Get(126);
        lblExplain.Size = new Size(86, 16);
        lblExplain.TabIndex = 62;
        lblExplain.Text = StringTable2.Get(111);

        lblName.AutoSize = true;
        lblName.Location = new Point(13, 277);
        lblName.Margin = new Padding(0);
        lblName.Name = StringTable2.Get(367);
        lblName.Size = new Size(100, 16);
        lblName.TabIndex = 60;
        lblName.Text = StringTable2.Get(412);

        this.AutoScaleDimensions = new SizeF(8f, 16f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(634, 477);
        this.Controls.Add(lblExplain);
        this.Controls.Add(lblName);
        this.Controls.Add(lblExcludeHint);
        this.Controls.Add(chkExclude);
        this.Controls.Add(lblFilterTypeHint);
        this.Controls.Add(lblComparisonHint);
        this.Controls.Add(cbComparison);
        this.Controls.Add(label3);
        this.Controls.Add(cbFilterType);
        this.Controls.Add(lblFilterType);
        this.Controls.Add(linkLabelTestRE);
        this.Controls.Add(dividerLine);
        this.Controls.Add(btnAction);
        this.Controls.Add(btnCancel);
        this.Controls.Add(lblHint);
        this.Controls.Add(lblSubHint);
        this.Controls.Add(pic);
        this.Font = new Font(StringTable2.Get(21969), 9.75f);
        this.Margin = new Padding(4);
        this.Name = StringTable2.Get(93);
        this.SizeGripStyle = SizeGripStyle.Show;
        this.StartPosition = FormStartPosition.Manual;
        this.Text = StringTable2.Get(79);
        ((ISupportInitialize)pic).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
