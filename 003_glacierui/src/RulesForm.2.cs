/*
 * Lays out the rule dialog: a header with icon, title and help link, a tab control holding two
 * checkbox list views, and a row of buttons for add, edit, delete, save and cancel. Each list has
 * a narrow unlabeled first column for the checkbox and three equal data columns. Edit and Delete
 * start disabled until UpdateButtons enables them from the selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;



public partial class RulesForm : BaseForm
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pictureBoxIcon;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Button buttonSave;
    private System.Windows.Forms.Button buttonCancel;
    private SeparatorLine separatorLine;
    private HoverLinkLabel helpLink;
    private System.Windows.Forms.Button buttonRemove;
    private System.Windows.Forms.Button buttonEdit;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tabPagePreviewPack;
    private System.Windows.Forms.TabPage tabPageRetailPack;
    private DoubleClickListView Preview;
    private System.Windows.Forms.ColumnHeader columnPreviewLabel;
    private System.Windows.Forms.ColumnHeader columnPreviewPattern;
    private DoubleClickListView RetailManager;
    private System.Windows.Forms.ColumnHeader columnRetailLabel;
    private System.Windows.Forms.ColumnHeader columnRetailPattern;
    private System.Windows.Forms.ColumnHeader columnPreviewCheck;
    private System.Windows.Forms.ColumnHeader columnRetailCheck;
    private System.Windows.Forms.ColumnHeader columnPreviewReference;
    private System.Windows.Forms.ColumnHeader columnRetailReference;


    /// <summary>
    /// Releases the component container only during an explicit dispose and only when it exists,
    /// then lets the base form free its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended on the form, tab control and pages before any property is set and
    /// resumed at the end, so the anchored controls are arranged once.
    /// </summary>
    private void InitializeComponent()
    {
        this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
        this.labelDescription = new System.Windows.Forms.Label();
        this.labelTitle = new System.Windows.Forms.Label();
        this.buttonSave = new System.Windows.Forms.Button();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.separatorLine = new SeparatorLine();
        this.helpLink = new HoverLinkLabel();
        this.buttonRemove = new System.Windows.Forms.Button();
        this.buttonEdit = new System.Windows.Forms.Button();
        this.buttonAdd = new System.Windows.Forms.Button();
        this.tabControl = new System.Windows.Forms.TabControl();
        this.tabPagePreviewPack = new System.Windows.Forms.TabPage();
        this.Preview = new DoubleClickListView();
        this.columnPreviewCheck = new System.Windows.Forms.ColumnHeader();
        this.columnPreviewLabel = new System.Windows.Forms.ColumnHeader();
        this.columnPreviewReference = new System.Windows.Forms.ColumnHeader();
        this.columnPreviewPattern = new System.Windows.Forms.ColumnHeader();
        this.tabPageRetailPack = new System.Windows.Forms.TabPage();
        this.RetailManager = new DoubleClickListView();
        this.columnRetailCheck = new System.Windows.Forms.ColumnHeader();
        this.columnRetailLabel = new System.Windows.Forms.ColumnHeader();
        this.columnRetailReference = new System.Windows.Forms.ColumnHeader();
        this.columnRetailPattern = new System.Windows.Forms.ColumnHeader();
        ((System.ComponentModel.ISupportInitialize)this.pictureBoxIcon).BeginInit();
        this.tabControl.SuspendLayout();
        this.tabPagePreviewPack.SuspendLayout();
        this.tabPageRetailPack.SuspendLayout();
        this.SuspendLayout();

        this.pictureBoxIcon.Image = glacier_ui.Properties.Resources.BitmapResource51;
        this.pictureBoxIcon.Location = new System.Drawing.Point(16, 15);
        this.pictureBoxIcon.Margin = new System.Windows.Forms.Padding(4);
        this.pictureBoxIcon.Name = "pictureBox1";
        this.pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
        this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBoxIcon.TabIndex = 0;
        this.pictureBoxIcon.TabStop = false;

        this.labelDescription.AutoSize = true;
        this.labelDescription.Location = new System.Drawing.Point(79, 47);
        this.labelDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelDescription.Name = "label1";
        this.labelDescription.Size = new System.Drawing.Size(432, 16);
        this.labelDescription.TabIndex = 4;
        this.labelDescription.Text = "Examine how datasets connects to glacier-ui, especially for labelling....";

        this.labelTitle.AutoSize = true;
        this.labelTitle.Font = new System.Drawing.Font("Raleway Medium", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.labelTitle.Location = new System.Drawing.Point(79, 15);
        this.labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelTitle.Name = "label2";
        this.labelTitle.Size = new System.Drawing.Size(127, 16);
        this.labelTitle.TabIndex = 14;
        this.labelTitle.Text = "Dataset Connections";

        this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonSave.Image = glacier_ui.Properties.Resources.BitmapResource74;
        this.buttonSave.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.buttonSave.Location = new System.Drawing.Point(508, 513);
        this.buttonSave.Margin = new System.Windows.Forms.Padding(4);
        this.buttonSave.Name = "btnSave";
        this.buttonSave.Size = new System.Drawing.Size(155, 36);
        this.buttonSave.TabIndex = 2;
        this.buttonSave.Text = "Save & Rebuild Map";
        this.buttonSave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.buttonSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonSave.UseVisualStyleBackColor = true;

        this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.Image = glacier_ui.Properties.Resources.BitmapResource18;
        this.buttonCancel.Location = new System.Drawing.Point(671, 513);
        this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
        this.buttonCancel.Name = "btnCancel";
        this.buttonCancel.Size = new System.Drawing.Size(100, 36);
        this.buttonCancel.TabIndex = 3;
        this.buttonCancel.Text = "&Cancel";
        this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonCancel.UseVisualStyleBackColor = true;

        this.separatorLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.separatorLine.Location = new System.Drawing.Point(16, 81);
        this.separatorLine.Name = "linkLabel2";
        this.separatorLine.Size = new System.Drawing.Size(758, 2);
        this.separatorLine.TabIndex = 42;
        this.separatorLine.TabStop = false;

        this.helpLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.helpLink.AutoSize = true;
        this.helpLink.Location = new System.Drawing.Point(704, 9);
        this.helpLink.Name = "linkLabel3";
        this.helpLink.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.helpLink.Size = new System.Drawing.Size(73, 16);
        this.helpLink.TabIndex = 43;
        this.helpLink.TabStop = true;
        this.helpLink.Text = "Get Help?";

        this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.buttonRemove.Enabled = false;
        this.buttonRemove.Image = glacier_ui.Properties.Resources.BitmapResource32;
        this.buttonRemove.Location = new System.Drawing.Point(229, 513);
        this.buttonRemove.Margin = new System.Windows.Forms.Padding(4);
        this.buttonRemove.Name = "btnDelete";
        this.buttonRemove.Size = new System.Drawing.Size(100, 36);
        this.buttonRemove.TabIndex = 46;
        this.buttonRemove.Text = "Delete";
        this.buttonRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonRemove.UseVisualStyleBackColor = true;

        this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.buttonEdit.Enabled = false;
        this.buttonEdit.Image = glacier_ui.Properties.Resources.BitmapResource40;
        this.buttonEdit.Location = new System.Drawing.Point(121, 513);
        this.buttonEdit.Margin = new System.Windows.Forms.Padding(4);
        this.buttonEdit.Name = "btnEdit";
        this.buttonEdit.Size = new System.Drawing.Size(100, 36);
        this.buttonEdit.TabIndex = 45;
        this.buttonEdit.Text = "Edit";
        this.buttonEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonEdit.UseVisualStyleBackColor = true;

        this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.buttonAdd.Image = glacier_ui.Properties.Resources.BitmapResource04;
        this.buttonAdd.Location = new System.Drawing.Point(13, 513);
        this.buttonAdd.Margin = new System.Windows.Forms.Padding(4);
        this.buttonAdd.Name = "btnAdd";
        this.buttonAdd.Size = new System.Drawing.Size(100, 36);
        this.buttonAdd.TabIndex = 44;
        this.buttonAdd.Text = "&Add";
        this.buttonAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.buttonAdd.UseVisualStyleBackColor = true;

        this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.tabControl.Controls.Add(this.tabPagePreviewPack);
        this.tabControl.Controls.Add(this.tabPageRetailPack);
        this.tabControl.Location = new System.Drawing.Point(16, 89);
        this.tabControl.Name = "tabControl1";
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(755, 417);
        this.tabControl.TabIndex = 47;

        this.tabPagePreviewPack.Controls.Add(this.Preview);
        this.tabPagePreviewPack.Location = new System.Drawing.Point(4, 25);
        this.tabPagePreviewPack.Name = "Preview";
        this.tabPagePreviewPack.Padding = new System.Windows.Forms.Padding(3);
        this.tabPagePreviewPack.Size = new System.Drawing.Size(747, 388);
        this.tabPagePreviewPack.TabIndex = 0;
        this.tabPagePreviewPack.Text = "Preview Profiles";
        this.tabPagePreviewPack.UseVisualStyleBackColor = true;

        this.Preview.CheckBoxes = true;
        this.Preview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnPreviewCheck,
            this.columnPreviewLabel,
            this.columnPreviewReference,
            this.columnPreviewPattern});
        this.Preview.Dock = System.Windows.Forms.DockStyle.Fill;
        this.Preview.FullRowSelect = true;
        this.Preview.GridLines = true;
        this.Preview.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.Preview.Location = new System.Drawing.Point(3, 3);
        this.Preview.Margin = new System.Windows.Forms.Padding(4);
        this.Preview.Name = "PreviewPanel";
        this.Preview.ShowItemToolTips = true;
        this.Preview.Size = new System.Drawing.Size(741, 382);
        this.Preview.TabIndex = 1;
        this.Preview.UseCompatibleStateImageBehavior = false;
        this.Preview.View = System.Windows.Forms.View.Details;

        this.columnPreviewCheck.Text = "";
        this.columnPreviewCheck.Width = 25;

        this.columnPreviewLabel.Text = "Label";
        this.columnPreviewLabel.Width = 200;

        this.columnPreviewReference.Text = "Reference";
        this.columnPreviewReference.Width = 200;

        this.columnPreviewPattern.Text = "Path Pattern";
        this.columnPreviewPattern.Width = 200;


        this.tabPageRetailPack.Controls.Add(this.RetailManager);
        this.tabPageRetailPack.Location = new System.Drawing.Point(4, 25);
        this.tabPageRetailPack.Name = "Retail";
        this.tabPageRetailPack.Padding = new System.Windows.Forms.Padding(3);
        this.tabPageRetailPack.Size = new System.Drawing.Size(747, 388);
        this.tabPageRetailPack.TabIndex = 1;
        this.tabPageRetailPack.Text = "Retail MDX";
        this.tabPageRetailPack.UseVisualStyleBackColor = true;

        this.RetailManager.CheckBoxes = true;
        this.RetailManager.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnRetailCheck,
            this.columnRetailLabel,
            this.columnRetailReference,
            this.columnRetailPattern});
        this.RetailManager.Dock = System.Windows.Forms.DockStyle.Fill;
        this.RetailManager.FullRowSelect = true;
        this.RetailManager.GridLines = true;
        this.RetailManager.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.RetailManager.Location = new System.Drawing.Point(3, 3);
        this.RetailManager.Margin = new System.Windows.Forms.Padding(4);
        this.RetailManager.Name = "RetailManagerPanel";
        this.RetailManager.ShowItemToolTips = true;
        this.RetailManager.Size = new System.Drawing.Size(741, 382);
        this.RetailManager.TabIndex = 2;
        this.RetailManager.UseCompatibleStateImageBehavior = false;
        this.RetailManager.View = System.Windows.Forms.View.Details;


        this.columnRetailCheck.Text = "";
        this.columnRetailCheck.Width = 25;

        this.columnRetailLabel.Text = "Label";
        this.columnRetailLabel.Width = 200;

        this.columnRetailReference.Text = "Reference";
        this.columnRetailReference.Width = 200;

        this.columnRetailPattern.Text = "Path Pattern";
        this.columnRetailPattern.Width = 200;

        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        this.ClientSize = new System.Drawing.Size(784, 562);
        this.Controls.Add(this.tabControl);
        this.Controls.Add(this.buttonRemove);
        this.Controls.Add(this.buttonEdit);
        this.Controls.Add(this.buttonAdd);
        this.Controls.Add(this.helpLink);
        this.Controls.Add(this.separatorLine);
        this.Controls.Add(this.buttonSave);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.labelTitle);
        this.Controls.Add(this.labelDescription);
        this.Controls.Add(this.pictureBoxIcon);
        this.Font = new System.Drawing.Font("Raleway Medium", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "Packs_RetailManager";
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Dataset Connections";
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
        this.tabControl.ResumeLayout(false);
        this.tabPagePreviewPack.ResumeLayout(false);
        this.tabPageRetailPack.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
