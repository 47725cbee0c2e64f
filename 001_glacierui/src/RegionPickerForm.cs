/*
 * Shows a checkable list of an account's ChartSeries regions and lets the user confirm or cancel.
 * The constructor fills the list from parent.Regions and stores each ChartSeries in its row's Tag.
 * CheckedRegionNames later reads those tags back to build an array of titles. Column widths follow
 * the list's width through the SizeChanged handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class RegionPickerForm : PersistentForm
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox titleIcon;
    private System.Windows.Forms.Label titleName;
    private System.Windows.Forms.Label subHead;
    private System.Windows.Forms.Label primHead;
    private System.Windows.Forms.Button cancelButton;
    private BorderedUserControl headerRule;
    private HoverLinkLabel loadedResults;
    private System.Windows.Forms.Label labelSelect;
    private DoubleBufferedListView fileList;
    private System.Windows.Forms.ColumnHeader colArchive;
    private System.Windows.Forms.ColumnHeader colArchiveBirth;
    private System.Windows.Forms.ColumnHeader colArchiveSize;
    private System.Windows.Forms.Button doneButton;

    public string[] CheckedRegionNames
    {
        get
        {
            List<string> regionNames = new List<string>();
            foreach (ListViewItem regionItem in fileList.Items)
            {
                if (!regionItem.Checked)
                {
                    // Relies on buildArchiveList having stored a ChartSeries in the row's Tag; a
                    // row without one makes the cast yield null, and reading Title then throws.
                    regionNames.Add((regionItem.Tag as ChartSeries).Title);
                }
            }
            return regionNames.ToArray();
        }
    }

    /// <summary>
    /// Order matters here. The controls must exist before buildArchiveList fills fileList. The
    /// handlers are wired before RestoreSizeAndPosition, so a restored form size, which resizes the
    /// list anchored on all sides, also rescales the columns.
    /// </summary>
    public RegionPickerForm(GlacierAccount parent) : base(new Size(525, 425))
    {
        InitializeComponent();
        buildArchiveList(parent);
        wireupEvents();
        RestoreSizeAndPosition();
    }

    private void buildArchiveList(GlacierAccount parent)
    {
        foreach (ChartSeries archiveEntry in parent.Regions)
        {
            ListViewItem archiveItem = new ListViewItem();
            archiveItem.Text = archiveEntry.Unit;
            archiveItem.SubItems.Add(archiveEntry.Title);
            // The initial check state mirrors IsVisible. The third column's text is set once from
            // that state and does not change when the user toggles the box.
            archiveItem.Checked = archiveEntry.IsVisible;
            archiveItem.SubItems.Add(archiveItem.Checked ? "Yes" : "No");
            fileList.Items.Add(archiveItem);
            archiveItem.Tag = archiveEntry;
        }
        resizeColumns();
    }

    private void wireupEvents()
    {
        // The list is anchored on all four sides, so this handler runs on every form resize.
        this.fileList.SizeChanged += new System.EventHandler(this.onListResize);
        this.cancelButton.Click += new System.EventHandler(this.cancelButtonClick);
        this.doneButton.Click += new System.EventHandler(this.doneButtonClick);
        this.loadedResults.Click += new System.EventHandler(delegate (object obj, EventArgs e)
        {
            HelpLauncher.ShowHelpTopic(UiText.bb);
        });
    }

    /// <summary>
    /// Splits the list's client width 50/30/20. For a width of 515 this gives 257, 154 and 103,
    /// because the int casts truncate, so the total can fall a pixel or two short.
    /// </summary>
    private void resizeColumns()
    {
        this.colArchive.Width = (int)(this.fileList.ClientSize.Width * .5);
        this.colArchiveBirth.Width = (int)(this.fileList.ClientSize.Width * .3);
        this.colArchiveSize.Width = (int)(this.fileList.ClientSize.Width * .2);
    }

    protected override void Dispose( bool disposing )
    {
        if( disposing )
        {
            if(components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }


    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.titleIcon = new System.Windows.Forms.PictureBox();
        this.subHead = new System.Windows.Forms.Label();
        this.titleName = new System.Windows.Forms.Label();
        this.labelSelect = new System.Windows.Forms.Label();
        this.cancelButton = new System.Windows.Forms.Button();
        this.headerRule = new BorderedUserControl();
        this.loadedResults = new HoverLinkLabel();
        this.primHead = new System.Windows.Forms.Label();
        this.fileList = new DoubleBufferedListView();
        this.colArchive = new System.Windows.Forms.ColumnHeader();
        this.colArchiveBirth = new System.Windows.Forms.ColumnHeader();
        this.colArchiveSize = new System.Windows.Forms.ColumnHeader();
        this.doneButton = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)(this.titleIcon)).BeginInit();
        this.SuspendLayout();
        // 
        // titleIcon
        // 
        this.titleIcon.Image = global::glacier_ui.Properties.Resources.Image013;
        this.titleIcon.Location = new System.Drawing.Point(16, 15);
        this.titleIcon.Margin = new System.Windows.Forms.Padding(4);
        this.titleIcon.Name = "titleIcon";
        this.titleIcon.Size = new System.Drawing.Size(48, 48);
        this.titleIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.titleIcon.TabIndex = 0;
        this.titleIcon.TabStop = false;
        // 
        // subHead
        // 
        this.subHead.AutoSize = true;
        this.subHead.Location = new System.Drawing.Point(79, 47);
        this.subHead.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.subHead.Name = "subHead";
        this.subHead.Size = new System.Drawing.Size(172, 16);
        this.subHead.TabIndex = 4;
        this.subHead.Text = "Deletion of Catalog Archives";
        // 
        // titleName
        // 
        titleName.AutoSize = true;
        titleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        titleName.Location = new System.Drawing.Point(79, 15);
        titleName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        titleName.Name = "titleName";
        titleName.Size = new System.Drawing.Size(197, 16);
        titleName.TabIndex = 14;
        titleName.Text = "Deletion of Catalog Archives";
        // 
        // labelSelect
        // 
        this.labelSelect.AutoSize = true;
        this.labelSelect.Location = new System.Drawing.Point(13, 97);
        this.labelSelect.Name = StringTable.a(24693);
        this.labelSelect.Size = new System.Drawing.Size(142, 16);
        this.labelSelect.TabIndex = 20;
        this.labelSelect.Text = StringTable.a(24583);
        // 
        // logOutButton
        // 
        cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cancelButton.Image = ((System.Drawing.Image)(global::glacier_ui.Properties.Resources.Image018));
        cancelButton.Location = new System.Drawing.Point(435, 379);
        cancelButton.Margin = new System.Windows.Forms.Padding(4);
        cancelButton.Name = "logOutButton";
        cancelButton.Size = new System.Drawing.Size(100, 36);
        cancelButton.TabIndex = 4;
        cancelButton.Text = "Cancel";
        cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        cancelButton.UseVisualStyleBackColor = true;
        // 
        // horizontalLine
        // 
        headerRule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        headerRule.Location = new System.Drawing.Point(16, 81);
        headerRule.Name = "horizontalLine";
        headerRule.Size = new System.Drawing.Size(522, 2);
        headerRule.TabIndex = 42;
        headerRule.TabStop = false;
        // 
        // loadedResults
        // 
        this.loadedResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.loadedResults.AutoSize = true;
        this.loadedResults.Location = new System.Drawing.Point(468, 9);
        this.loadedResults.Name = StringTable.a(25675);
        this.loadedResults.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.loadedResults.Size = new System.Drawing.Size(73, 16);
        this.loadedResults.TabIndex = 5;
        this.loadedResults.TabStop = true;
        this.loadedResults.Text = StringTable.a(25952);
        // 
        // resultsMessageBox
        // 
        this.primHead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.primHead.AutoSize = true;
        this.primHead.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        primHead.Location = new System.Drawing.Point(13, 348);
        primHead.Name = "resultsMessageBox";
        primHead.Size = new System.Drawing.Size(346, 16);
        primHead.TabIndex = 46;
        primHead.Text = "Catalog Statistics not Loaded";
        // 
        // fileList
        // 
        this.fileList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.fileList.CheckBoxes = true;
        this.fileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colArchive,
            this.colArchiveBirth,
            this.colArchiveSize});
        this.fileList.FullRowSelect = true;
        this.fileList.GridLines = true;
        this.fileList.Location = new System.Drawing.Point(16, 116);
        this.fileList.Name = StringTable.a(28627);
        this.fileList.Size = new System.Drawing.Size(519, 229);
        this.fileList.TabIndex = 47;
        this.fileList.UseCompatibleStateImageBehavior = false;
        this.fileList.View = System.Windows.Forms.View.Details;
        // 
        // colArchive
        // 
        this.colArchive.Text = StringTable.a(28615);
        // 
        // colArchiveBirth
        // 
        this.colArchiveBirth.Text = StringTable.a(28622);
        // 
        // colArchiveSize
        // 
        this.colArchiveSize.Text = StringTable.a(19819);
        // 
        // doneButton
        // 
        this.doneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.doneButton.Image = ((System.Drawing.Image)(global::glacier_ui.Properties.Resources.Image074));
        this.doneButton.Location = new System.Drawing.Point(274, 379);
        this.doneButton.Margin = new System.Windows.Forms.Padding(4);
        this.doneButton.Name = StringTable.a(24648);
        this.doneButton.Size = new System.Drawing.Size(153, 36);
        this.doneButton.TabIndex = 48;
        this.doneButton.Text = StringTable.a(31083);
        this.doneButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.doneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.doneButton.UseVisualStyleBackColor = true;
        // 
        // purge_style_form
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(548, 428);
        this.Controls.Add(this.doneButton);
        this.Controls.Add(this.fileList);
        this.Controls.Add(this.primHead);
        this.Controls.Add(this.loadedResults);
        this.Controls.Add(this.headerRule);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.labelSelect);
        this.Controls.Add(this.titleName);
        this.Controls.Add(this.subHead);
        this.Controls.Add(this.titleIcon);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "purge_style_form";
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Deletion of Catalog Archives";
        ((System.ComponentModel.ISupportInitialize)(this.titleIcon)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    #region Handler Methods

    private void onListResize(object sender, EventArgs e)
    {
        resizeColumns();
    }

    private void cancelButtonClick(object sender, System.EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }

    private void doneButtonClick(object sender, System.EventArgs e)
    {
        // OK marks confirmation, as against the Cancel result, which cancelButtonClick sets and
        // the designer also assigns to cancelButton.
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    #endregion
}
