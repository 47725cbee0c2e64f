partial class OptionsDialog
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.modeGroupBox = new System.Windows.Forms.GroupBox();
        this.uploadOnlyRadioButton = new System.Windows.Forms.RadioButton();
        this.processOnlyRadioButton = new System.Windows.Forms.RadioButton();
        this.processAndUploadRadioButton = new System.Windows.Forms.RadioButton();
        this.selectedCheckBox = new System.Windows.Forms.CheckBox();
        this.expandedCheckBox = new System.Windows.Forms.CheckBox();
        this.selectedHintLabel = new System.Windows.Forms.Label();
        this.expandedHintLabel = new System.Windows.Forms.Label();
        this.visibleHintLabel = new System.Windows.Forms.Label();
        this.visibleCheckBox = new System.Windows.Forms.CheckBox();
        this.modeGroupBox.SuspendLayout();
        this.SuspendLayout();
        // 
        // okButton
        // 
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.okButton.Image = global::glacier_ui.Properties.Resources.ImageCf;
        this.okButton.Location = new System.Drawing.Point(408, 368);
        this.okButton.Margin = new System.Windows.Forms.Padding(4);
        this.okButton.Name = StringTable2.a(27609);
        this.okButton.Size = new System.Drawing.Size(100, 36);
        this.okButton.TabIndex = 19;
        this.okButton.Text = StringTable2.a(21028);
        this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cancelButton.Image = global::glacier_ui.Properties.Resources.ImageS;
        this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.cancelButton.Location = new System.Drawing.Point(516, 368);
        this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
        this.cancelButton.Name = StringTable2.a(21846);
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 20;
        this.cancelButton.Text = StringTable2.a(21199);
        this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // groupBox
        // 
        this.modeGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right))));
        this.modeGroupBox.Controls.Add(this.uploadOnlyRadioButton);
        this.modeGroupBox.Controls.Add(this.processOnlyRadioButton);
        this.modeGroupBox.Controls.Add(this.processAndUploadRadioButton);
        this.modeGroupBox.Location = new System.Drawing.Point(12, 12);
        this.modeGroupBox.Name = StringTable2.a(24588);
        this.modeGroupBox.Size = new System.Drawing.Size(604, 116);
        this.modeGroupBox.TabIndex = 21;
        this.modeGroupBox.TabStop = false;
        // 
        // radioButton3
        // 
        this.uploadOnlyRadioButton.AutoSize = true;
        this.uploadOnlyRadioButton.Location = new System.Drawing.Point(15, 81);
        this.uploadOnlyRadioButton.Name = StringTable2.a(24582);
        this.uploadOnlyRadioButton.Size = new System.Drawing.Size(234, 20);
        this.uploadOnlyRadioButton.TabIndex = 2;
        this.uploadOnlyRadioButton.TabStop = true;
        this.uploadOnlyRadioButton.Text = StringTable2.a(25017);
        this.uploadOnlyRadioButton.UseVisualStyleBackColor = true;
        // 
        // radioButton2
        // 
        this.processOnlyRadioButton.AutoSize = true;
        this.processOnlyRadioButton.Location = new System.Drawing.Point(15, 51);
        this.processOnlyRadioButton.Name = StringTable2.a(25052);
        this.processOnlyRadioButton.Size = new System.Drawing.Size(180, 20);
        this.processOnlyRadioButton.TabIndex = 1;
        this.processOnlyRadioButton.TabStop = true;
        this.processOnlyRadioButton.Text = StringTable2.a(32277);
        this.processOnlyRadioButton.UseVisualStyleBackColor = true;
        // 
        // radioButton1
        // 
        this.processAndUploadRadioButton.AutoSize = true;
        this.processAndUploadRadioButton.Location = new System.Drawing.Point(15, 21);
        this.processAndUploadRadioButton.Name = StringTable2.a(24760);
        this.processAndUploadRadioButton.Size = new System.Drawing.Size(151, 20);
        this.processAndUploadRadioButton.TabIndex = 0;
        this.processAndUploadRadioButton.TabStop = true;
        this.processAndUploadRadioButton.Text = StringTable2.a(24747);
        this.processAndUploadRadioButton.UseVisualStyleBackColor = true;
        // 
        // checkBox
        // 
        this.selectedCheckBox.AutoSize = true;
        this.selectedCheckBox.Location = new System.Drawing.Point(27, 227);
        this.selectedCheckBox.Name = StringTable2.a(24723);
        this.selectedCheckBox.Size = new System.Drawing.Size(232, 20);
        this.selectedCheckBox.TabIndex = 22;
        this.selectedCheckBox.Text = StringTable2.a(25027);
        this.selectedCheckBox.UseVisualStyleBackColor = true;
        // 
        // checkBox2
        // 
        this.expandedCheckBox.AutoSize = true;
        this.expandedCheckBox.Location = new System.Drawing.Point(27, 299);
        this.expandedCheckBox.Name = StringTable2.a(25062);
        this.expandedCheckBox.Size = new System.Drawing.Size(197, 20);
        this.expandedCheckBox.TabIndex = 23;
        this.expandedCheckBox.Text = StringTable2.a(24882);
        this.expandedCheckBox.UseVisualStyleBackColor = true;
        // 
        // label1
        // 
        this.selectedHintLabel.AutoSize = true;
        this.selectedHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.selectedHintLabel.Location = new System.Drawing.Point(24, 250);
        this.selectedHintLabel.Name = StringTable2.a(32304);
        this.selectedHintLabel.Size = new System.Drawing.Size(563, 16);
        this.selectedHintLabel.TabIndex = 29;
        this.selectedHintLabel.Text = StringTable2.a(32345);
        // 
        // label2
        // 
        this.expandedHintLabel.AutoSize = true;
        this.expandedHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.expandedHintLabel.Location = new System.Drawing.Point(24, 322);
        this.expandedHintLabel.Name = StringTable2.a(21370);
        this.expandedHintLabel.Size = new System.Drawing.Size(578, 16);
        this.expandedHintLabel.TabIndex = 30;
        this.expandedHintLabel.Text = StringTable2.a(24786);
        // 
        // label3
        // 
        this.visibleHintLabel.AutoSize = true;
        this.visibleHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.visibleHintLabel.Location = new System.Drawing.Point(24, 176);
        this.visibleHintLabel.Name = StringTable2.a(21192);
        this.visibleHintLabel.Size = new System.Drawing.Size(513, 16);
        this.visibleHintLabel.TabIndex = 32;
        this.visibleHintLabel.Text = StringTable2.a(24926);
        // 
        // checkBox1
        // 
        this.visibleCheckBox.AutoSize = true;
        this.visibleCheckBox.Location = new System.Drawing.Point(27, 153);
        this.visibleCheckBox.Name = StringTable2.a(24647);
        this.visibleCheckBox.Size = new System.Drawing.Size(149, 20);
        this.visibleCheckBox.TabIndex = 31;
        this.visibleCheckBox.Text = StringTable2.a(24687);
        this.visibleCheckBox.UseVisualStyleBackColor = true;
        // 
        // UploadOptionsWindow
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(629, 417);
        this.Controls.Add(this.visibleHintLabel);
        this.Controls.Add(this.visibleCheckBox);
        this.Controls.Add(this.expandedHintLabel);
        this.Controls.Add(this.selectedHintLabel);
        this.Controls.Add(this.selectedCheckBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.expandedCheckBox);
        this.Controls.Add(this.modeGroupBox);
        this.Controls.Add(this.cancelButton);
        this.Font = new System.Drawing.Font(StringTable2.a(21969), 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable2.a(24618);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = StringTable2.a(24659);
        this.modeGroupBox.ResumeLayout(false);
        this.modeGroupBox.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.GroupBox modeGroupBox;
    private System.Windows.Forms.RadioButton uploadOnlyRadioButton;
    private System.Windows.Forms.RadioButton processOnlyRadioButton;
    private System.Windows.Forms.RadioButton processAndUploadRadioButton;
    private System.Windows.Forms.CheckBox selectedCheckBox;
    private System.Windows.Forms.CheckBox expandedCheckBox;
    private System.Windows.Forms.Label selectedHintLabel;
    private System.Windows.Forms.Label expandedHintLabel;
    private System.Windows.Forms.Label visibleHintLabel;
    private System.Windows.Forms.CheckBox visibleCheckBox;
}
