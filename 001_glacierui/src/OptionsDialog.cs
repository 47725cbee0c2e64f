/*
 * Form that offers three selection modes in one group box and three option check boxes, each with
 * a grey hint label, and converts that state to and from a ProfileSettings. The constructor builds
 * the controls, calls RestoreSizeAndPosition, attaches the button handlers and only then copies
 * the given settings in, so every control exists before it is touched. Reading Settings builds a
 * new object from the controls each time, and writing it only moves values into them. OK and
 * Cancel each set DialogResult and close the form.
 */
using System;
using System.Windows.Forms;

public class OptionsDialog : PersistentForm {
	private System.ComponentModel.IContainer components = null;

    private Button okButton;
	private Button cancelButton;
	private GroupBox modeGroupBox;
    private RadioButton thirdModeRadioButton;
    private RadioButton secondModeRadioButton;
    private RadioButton firstModeRadioButton;
    private CheckBox optionECheckBox;
    private CheckBox optionDCheckBox;
    private Label optionEHintLabel;
    private Label optionDHintLabel;
    private Label optionCHintLabel;
    private CheckBox optionCCheckBox;
	
	/// <summary>
	/// Each get returns a fresh ProfileSettings, so changes made to it do not reach the dialog
	/// until it is assigned back. Active is never set here and always comes back false.
	/// </summary>
	public ProfileSettings Settings {
		get {
			ProfileSettings w = new ProfileSettings();

            // The first checked radio button wins; the three share modeGroupBox, so normally at
            // most one is checked. If none is, a warning is logged and Mode keeps its
            // ProfileSettings default, c.
            if (this.firstModeRadioButton.Checked)
                w.Mode = SelectionMode.a;
            else if (this.secondModeRadioButton.Checked)
                w.Mode = SelectionMode.b;
            else if (this.thirdModeRadioButton.Checked)
                w.Mode = SelectionMode.c;
            else
                Logger.Instance.Warning(StringTable.a(28145));

            w.OptionC = this.optionCCheckBox.Checked;
			w.OptionD = this.optionDCheckBox.Checked;
			w.OptionE = this.optionECheckBox.Checked;
			return w;
		}
		// A null value throws at value.Mode before any control changes. For an unrecognised mode
		// only a warning is logged and the radio buttons keep their state; right after
		// construction none is checked, so a later get would also warn and return mode c.
		set {
            SelectionMode v = value.Mode;
            if (v == SelectionMode.a)
                this.firstModeRadioButton.Checked = true;
            else if (v == SelectionMode.b)
                this.secondModeRadioButton.Checked = true;
            else if (v == SelectionMode.c)
                this.thirdModeRadioButton.Checked = true;
            else
                Logger.Instance.Warning(StringTable.a(27945));

            this.optionCCheckBox.Checked = value.OptionC;
			this.optionDCheckBox.Checked = value.OptionD;
			this.optionECheckBox.Checked = value.OptionE;
		}
	}

	/// <summary>
	/// Order matters: new_InitBlock creates the controls every later step uses, WireEvents formats
	/// a label text set there, and Settings is assigned last so the radio buttons and check boxes
	/// it writes already exist.
	/// </summary>
	public OptionsDialog(ProfileSettings settings) : base(new System.Drawing.Size(660, 455)){
		new_InitBlock();

        RestoreSizeAndPosition();
        WireEvents();
		Settings = settings;
    }

    /// <summary>
    /// Must run exactly once: a second call would format the already formatted hint text again and
    /// attach each Click handler twice.
    /// </summary>
    private void WireEvents() {
        // The label text set in new_InitBlock is used as a format template with UiText.ProductName
        // as argument {0}; a template with unbalanced braces would make string.Format throw
        // FormatException.
        this.optionEHintLabel.Text = string.Format(this.optionEHintLabel.Text, UiText.ProductName);   

        this.okButton.Click += new System.EventHandler(this.OkButtonClick);
        this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
    }

	#region Windows Form Designer generated code

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		// disposing is true only on an explicit Dispose call; on the finalizer path managed
		// objects such as components are left alone.
		if( disposing )
		{
			if (components != null)
				components.Dispose();
		}
		base.Dispose( disposing );
	}

    /// <summary>
    /// Builds every control and sets its layout in pixels for the 8 by 16 font base given by
    /// AutoScaleDimensions; the control fields are null until this runs, so it must come before
    /// anything reads them.
    /// </summary>
    private void new_InitBlock() {
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.modeGroupBox = new GroupBox();
        this.thirdModeRadioButton = new RadioButton();
        this.secondModeRadioButton = new RadioButton();
        this.firstModeRadioButton = new RadioButton();
        this.optionECheckBox = new CheckBox();
        this.optionDCheckBox = new CheckBox();
        this.optionEHintLabel = new Label();
        this.optionDHintLabel = new Label();
        this.optionCHintLabel = new Label();
        this.optionCCheckBox = new CheckBox();
        // Layout is suspended while properties are set and resumed at the end, so the form does
        // not lay itself out again after each change.
        this.modeGroupBox.SuspendLayout();
        base.SuspendLayout();
        // Anchoring to Bottom and Right keeps both buttons at the same distance from the lower
        // right corner when the form is resized.
        this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.okButton.Image = (glacier_ui.Properties.Resources.Image074);
        this.okButton.Location = new System.Drawing.Point(408, 368);
        this.okButton.Margin = new Padding(4);
        this.okButton.Name = StringTable.a(25492);
        this.okButton.Size = new System.Drawing.Size(100, 36);
        this.okButton.TabIndex = 19;
        this.okButton.Text = StringTable.a(29395);
        this.okButton.TextImageRelation = ((TextImageRelation)((TextImageRelation.ImageBeforeText)));
        this.okButton.UseVisualStyleBackColor = true;
        this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
        this.cancelButton.Image = (glacier_ui.Properties.Resources.Image018);
        this.cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(System.Drawing.ContentAlignment.MiddleRight));
        this.cancelButton.Location = new System.Drawing.Point(516, 368);
        this.cancelButton.Margin = new Padding(4);
        this.cancelButton.Name = StringTable.a(28898);
        this.cancelButton.Size = new System.Drawing.Size(100, 36);
        this.cancelButton.TabIndex = 20;
        this.cancelButton.Text = StringTable.a(28883);
        this.cancelButton.TextImageRelation = ((TextImageRelation)((TextImageRelation.ImageBeforeText)));
        this.cancelButton.UseVisualStyleBackColor = true;
        this.modeGroupBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right))));
        // Putting the radio buttons in the group box makes them one exclusive group, separate from
        // anything placed on the form itself.
        this.modeGroupBox.Controls.Add(this.thirdModeRadioButton);
        this.modeGroupBox.Controls.Add(this.secondModeRadioButton);
        this.modeGroupBox.Controls.Add(this.firstModeRadioButton);
        this.modeGroupBox.Location = new System.Drawing.Point(12, 12);
        this.modeGroupBox.Name = StringTable.a(27374);
        this.modeGroupBox.Size = new System.Drawing.Size(604, 116);
        this.modeGroupBox.TabIndex = 21;
        this.modeGroupBox.TabStop = false;
        this.thirdModeRadioButton.AutoSize = true;
        this.thirdModeRadioButton.Location = new System.Drawing.Point(15, 81);
        this.thirdModeRadioButton.Name = StringTable.a(27758);
        this.thirdModeRadioButton.Size = new System.Drawing.Size(234, 20);
        this.thirdModeRadioButton.TabIndex = 2;
        this.thirdModeRadioButton.TabStop = true;
        this.thirdModeRadioButton.Text = StringTable.a(27991);
        this.thirdModeRadioButton.UseVisualStyleBackColor = true;
        this.secondModeRadioButton.AutoSize = true;
        this.secondModeRadioButton.Location = new System.Drawing.Point(15, 51);
        this.secondModeRadioButton.Name = StringTable.a(27834);
        this.secondModeRadioButton.Size = new System.Drawing.Size(180, 20);
        this.secondModeRadioButton.TabIndex = 1;
        this.secondModeRadioButton.TabStop = true;
        this.secondModeRadioButton.Text = StringTable.a(27592);
        this.secondModeRadioButton.UseVisualStyleBackColor = true;
        this.firstModeRadioButton.AutoSize = true;
        this.firstModeRadioButton.Location = new System.Drawing.Point(15, 21);
        this.firstModeRadioButton.Name = StringTable.a(27714);
        this.firstModeRadioButton.Size = new System.Drawing.Size(151, 20);
        this.firstModeRadioButton.TabIndex = 0;
        this.firstModeRadioButton.TabStop = true;
        this.firstModeRadioButton.Text = StringTable.a(27729);
        this.firstModeRadioButton.UseVisualStyleBackColor = true;
        // Each check box has its hint label 23 pixels below and 3 pixels to the left, for example
        // optionE at (27, 227) with its label at (24, 250).
        this.optionECheckBox.AutoSize = true;
        this.optionECheckBox.Location = new System.Drawing.Point(27, 227);
        this.optionECheckBox.Name = StringTable.a(27902);
        this.optionECheckBox.Size = new System.Drawing.Size(232, 20);
        // Tab order on the form follows TabIndex: OK 19, Cancel 20, group box 21, optionE 22,
        // optionD 23 and optionC 31, so optionC is reached last although it is drawn highest.
        this.optionECheckBox.TabIndex = 22;
        this.optionECheckBox.Text = StringTable.a(28001);
        this.optionECheckBox.UseVisualStyleBackColor = true;
        this.optionDCheckBox.AutoSize = true;
        this.optionDCheckBox.Location = new System.Drawing.Point(27, 299);
        this.optionDCheckBox.Name = StringTable.a(27972);
        this.optionDCheckBox.Size = new System.Drawing.Size(197, 20);
        this.optionDCheckBox.TabIndex = 23;
        this.optionDCheckBox.Text = StringTable.a(27302);
        this.optionDCheckBox.UseVisualStyleBackColor = true;
        this.optionEHintLabel.AutoSize = true;
        // ControlDarkDark draws the hint labels in a darker system grey than normal text; as
        // Labels they take no focus whatever their TabIndex.
        this.optionEHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.optionEHintLabel.Location = new System.Drawing.Point(24, 250);
        this.optionEHintLabel.Name = StringTable.a(27431);
        this.optionEHintLabel.Size = new System.Drawing.Size(563, 16);
        this.optionEHintLabel.TabIndex = 29;
        this.optionEHintLabel.Text = StringTable.a(27452);
        this.optionDHintLabel.AutoSize = true;
        this.optionDHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.optionDHintLabel.Location = new System.Drawing.Point(24, 322);
        this.optionDHintLabel.Name = StringTable.a(29069);
        this.optionDHintLabel.Size = new System.Drawing.Size(578, 16);
        this.optionDHintLabel.TabIndex = 30;
        this.optionDHintLabel.Text = StringTable.a(27560);
        this.optionCHintLabel.AutoSize = true;
        this.optionCHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.optionCHintLabel.Location = new System.Drawing.Point(24, 176);
        this.optionCHintLabel.Name = StringTable.a(28827);
        this.optionCHintLabel.Size = new System.Drawing.Size(513, 16);
        this.optionCHintLabel.TabIndex = 32;
        this.optionCHintLabel.Text = StringTable.a(27859);
        this.optionCCheckBox.AutoSize = true;
        this.optionCCheckBox.Location = new System.Drawing.Point(27, 153);
        this.optionCCheckBox.Name = StringTable.a(27266);
        this.optionCCheckBox.Size = new System.Drawing.Size(149, 20);
        this.optionCCheckBox.TabIndex = 31;
        this.optionCCheckBox.Text = StringTable.a(27290);
        this.optionCCheckBox.UseVisualStyleBackColor = true;
        // With Font scaling, every size and position in this method is scaled by the ratio of the
        // runtime font's average character size to 8 by 16.
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = ((AutoScaleMode)((AutoScaleMode.Font)));
        this.ClientSize = new System.Drawing.Size(629, 417);
        this.Controls.Add(this.optionCHintLabel);
        this.Controls.Add(this.optionCCheckBox);
        this.Controls.Add(this.optionDHintLabel);
        this.Controls.Add(this.optionEHintLabel);
        this.Controls.Add(this.optionDCheckBox);
        this.Controls.Add(this.optionECheckBox);
        this.Controls.Add(this.modeGroupBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Font = new System.Drawing.Font(StringTable.a(29367), 9.75F);
        this.Margin = new Padding(4);
        this.Name = StringTable.a(27789);
        this.StartPosition = ((FormStartPosition)((FormStartPosition.Manual)));
        this.Text = StringTable.a(27882);
        // ResumeLayout(false) resumes without an immediate layout pass, and the PerformLayout call
        // after each forces one, for the group box first and then the form.
        this.modeGroupBox.ResumeLayout(false);
        this.modeGroupBox.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

	#endregion
    /// <summary>
    /// Close is called as well so the form also closes when it was shown without ShowDialog; the
    /// caller then reads DialogResult and Settings.
    /// </summary>
    private void OkButtonClick(object sender, System.EventArgs e) {
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
    }

    /// <summary>
    /// Nothing is reverted on Cancel; the controls keep the user's edits, so Settings read after
    /// Cancel still returns the edited values.
    /// </summary>
    private void CancelButtonClick(object sender, System.EventArgs e) {
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Close();
    }


}
