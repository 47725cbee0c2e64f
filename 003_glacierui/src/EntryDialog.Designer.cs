partial class EntryDialog
{
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components, so it can be null here.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        pictureBoxIcon = new System.Windows.Forms.PictureBox();
        labelDescription = new System.Windows.Forms.Label();
        labelTitle = new System.Windows.Forms.Label();
        labelHost = new System.Windows.Forms.Label();
        textHost = new System.Windows.Forms.TextBox();
        buttonOK = new System.Windows.Forms.Button();
        buttonCancel = new System.Windows.Forms.Button();
        separator = new BorderedControl();
        this.linkHelp = new HoverLinkLabel();
        this.labelError = new System.Windows.Forms.Label();
        this.labelRegion = new System.Windows.Forms.Label();
        this.labelRegionHint = new System.Windows.Forms.Label();
        this.comboRegion = new System.Windows.Forms.ComboBox();
        this.labelHostHint = new System.Windows.Forms.Label();
        this.labelKeyHint = new System.Windows.Forms.Label();
        this.textKey = new System.Windows.Forms.TextBox();
        this.labelKey = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(pictureBoxIcon)).BeginInit();
        this.SuspendLayout();
        // 
        // pictureBoxIcon
        // 
        pictureBoxIcon.Image = global::glacier_ui.Properties.Resources.Image45;
        pictureBoxIcon.Location = new System.Drawing.Point(16, 15);
        pictureBoxIcon.Margin = new System.Windows.Forms.Padding(4);
        pictureBoxIcon.Name = StringTable.a(11514);
        pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
        pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        pictureBoxIcon.TabIndex = 0;
        pictureBoxIcon.TabStop = false;
        // 
        // labelDescription
        // 
        labelDescription.AutoSize = true;
        labelDescription.Location = new System.Drawing.Point(79, 47);
        labelDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        labelDescription.Name = StringTable.a(11898);
        labelDescription.Size = new System.Drawing.Size(320, 16);
        labelDescription.TabIndex = 4;
        labelDescription.Text = StringTable.a(10957);
        // 
        // labelTitle
        // 
        labelTitle.AutoSize = true;
        labelTitle.Font = new System.Drawing.Font(StringTable.a(12785), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        labelTitle.Location = new System.Drawing.Point(79, 15);
        labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        labelTitle.Name = StringTable.a(11471);
        labelTitle.Size = new System.Drawing.Size(135, 16);
        labelTitle.TabIndex = 14;
        labelTitle.Text = StringTable.a(11482);
        // 
        // labelHost
        // 
        labelHost.AutoSize = true;
        labelHost.Location = new System.Drawing.Point(13, 97);
        labelHost.Name = StringTable.a(10939);
        labelHost.Size = new System.Drawing.Size(78, 16);
        labelHost.TabIndex = 20;
        labelHost.Text = StringTable.a(10932);
        // 
        // textHost
        // 
        textHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        textHost.Location = new System.Drawing.Point(34, 123);
        textHost.Name = StringTable.a(10912);
        textHost.Size = new System.Drawing.Size(494, 22);
        textHost.TabIndex = 0;
        // 
        // buttonOK
        // 
        buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        buttonOK.Image = global::glacier_ui.Properties.Resources.Image72;
        buttonOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        buttonOK.Location = new System.Drawing.Point(318, 393);
        buttonOK.Margin = new System.Windows.Forms.Padding(4);
        buttonOK.Name = StringTable.a(11526);
        buttonOK.Size = new System.Drawing.Size(100, 36);
        buttonOK.TabIndex = 3;
        buttonOK.Text = StringTable.a(11581);
        buttonOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        buttonOK.UseVisualStyleBackColor = true;
        // 
        // buttonCancel
        // 
        buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        buttonCancel.Image = global::glacier_ui.Properties.Resources.Image17;
        buttonCancel.Location = new System.Drawing.Point(426, 393);
        buttonCancel.Margin = new System.Windows.Forms.Padding(4);
        buttonCancel.Name = StringTable.a(12567);
        buttonCancel.Size = new System.Drawing.Size(100, 36);
        buttonCancel.TabIndex = 4;
        buttonCancel.Text = StringTable.a(12119);
        buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        buttonCancel.UseVisualStyleBackColor = true;
        // 
        // separator
        // 
        separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        separator.Location = new System.Drawing.Point(16, 81);
        separator.Name = StringTable.a(11648);
        separator.Size = new System.Drawing.Size(513, 2);
        separator.TabIndex = 42;
        separator.TabStop = false;
        // 
        // linkHelp
        // 
        this.linkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.linkHelp.AutoSize = true;
        this.linkHelp.Location = new System.Drawing.Point(459, 9);
        this.linkHelp.Name = StringTable.a(12577);
        this.linkHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.linkHelp.Size = new System.Drawing.Size(73, 16);
        this.linkHelp.TabIndex = 5;
        this.linkHelp.TabStop = true;
        this.linkHelp.Text = StringTable.a(11668);
        // 
        // labelError
        // 
        this.labelError.AutoSize = true;
        this.labelError.ForeColor = System.Drawing.Color.Red;
        this.labelError.Location = new System.Drawing.Point(108, 97);
        this.labelError.Name = StringTable.a(11708);
        this.labelError.Size = new System.Drawing.Size(125, 16);
        this.labelError.TabIndex = 44;
        this.labelError.Text = StringTable.a(11689);
        this.labelError.Visible = false;
        // 
        // labelRegion
        // 
        this.labelRegion.AutoSize = true;
        this.labelRegion.Location = new System.Drawing.Point(13, 192);
        this.labelRegion.Name = StringTable.a(10796);
        this.labelRegion.Size = new System.Drawing.Size(82, 16);
        this.labelRegion.TabIndex = 47;
        this.labelRegion.Text = StringTable.a(10963);
        // 
        // labelRegionHint
        // 
        this.labelRegionHint.AutoSize = true;
        this.labelRegionHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelRegionHint.Location = new System.Drawing.Point(31, 252);
        this.labelRegionHint.Name = StringTable.a(11427);
        this.labelRegionHint.Size = new System.Drawing.Size(420, 16);
        this.labelRegionHint.TabIndex = 46;
        this.labelRegionHint.Text = StringTable.a(11606);
        // 
        // comboRegion
        // 
        this.comboRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.comboRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboRegion.FormattingEnabled = true;
        this.comboRegion.Location = new System.Drawing.Point(34, 218);
        this.comboRegion.Name = StringTable.a(11529);
        this.comboRegion.Size = new System.Drawing.Size(491, 24);
        this.comboRegion.TabIndex = 1;
        // 
        // labelHostHint
        // 
        this.labelHostHint.AutoSize = true;
        this.labelHostHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelHostHint.Location = new System.Drawing.Point(31, 157);
        this.labelHostHint.Name = StringTable.a(10845);
        this.labelHostHint.Size = new System.Drawing.Size(483, 16);
        this.labelHostHint.TabIndex = 49;
        this.labelHostHint.Text = StringTable.a(10818);
        // 
        // labelKeyHint
        // 
        this.labelKeyHint.AutoSize = true;
        this.labelKeyHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelKeyHint.Location = new System.Drawing.Point(31, 347);
        this.labelKeyHint.Name = StringTable.a(11569);
        this.labelKeyHint.Size = new System.Drawing.Size(419, 16);
        this.labelKeyHint.TabIndex = 52;
        this.labelKeyHint.Text = StringTable.a(11742);
        // 
        // textKey
        // 
        this.textKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.textKey.Location = new System.Drawing.Point(34, 313);
        this.textKey.Name = StringTable.a(11408);
        this.textKey.Size = new System.Drawing.Size(494, 22);
        this.textKey.TabIndex = 2;
        // 
        // labelKey
        // 
        this.labelKey.AutoSize = true;
        this.labelKey.Location = new System.Drawing.Point(13, 287);
        this.labelKey.Name = StringTable.a(11450);
        this.labelKey.Size = new System.Drawing.Size(157, 16);
        this.labelKey.TabIndex = 51;
        this.labelKey.Text = StringTable.a(11498);
        // 
        // EntryDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(539, 442);
        this.Controls.Add(this.labelKeyHint);
        this.Controls.Add(this.textKey);
        this.Controls.Add(this.labelKey);
        this.Controls.Add(this.labelHostHint);
        this.Controls.Add(this.comboRegion);
        this.Controls.Add(this.labelRegion);
        this.Controls.Add(this.labelRegionHint);
        this.Controls.Add(this.labelError);
        this.Controls.Add(this.linkHelp);
        this.Controls.Add(separator);
        this.Controls.Add(buttonOK);
        this.Controls.Add(buttonCancel);
        this.Controls.Add(textHost);
        this.Controls.Add(labelHost);
        this.Controls.Add(labelTitle);
        this.Controls.Add(labelDescription);
        this.Controls.Add(pictureBoxIcon);
        this.Font = new System.Drawing.Font(StringTable.a(12785), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(10896);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable.a(11482);
        ((System.ComponentModel.ISupportInitialize)(pictureBoxIcon)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
