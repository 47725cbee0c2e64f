public partial class OptionsDialog : SettingsForm
{
    /// <summary>
    /// Converts between the dialog's controls and an Options value: the getter builds a new Options
    /// from the current control states, and the setter pushes an Options value into the controls.
    /// </summary>
    public Options Settings
    {
        get
        {
            Options options = new Options();

            if (processAndUploadRadioButton.Checked)
            {
                options.Mode = UploadMode.ProcessAndUpload;
            }
            else if (processOnlyRadioButton.Checked)
            {
                options.Mode = UploadMode.ProcessOnly;
            }
            else if (uploadOnlyRadioButton.Checked)
            {
                options.Mode = UploadMode.UploadOnly;
            }
            else
            {
                // Reached only when no mode radio button is checked; the error is reported and
                // Mode keeps the value new Options() gave it.
                Diagnostics2.Instance.Error(StringTable2.a(25532));
            }

            options.Visible = visibleCheckBox.Checked;
            options.Expanded = expandedCheckBox.Checked;
            options.Selected = selectedCheckBox.Checked;

            return options;
        }
        set
        {
            // Checking one radio button unchecks the others in modeGroupBox, so each case leaves
            // exactly one mode selected; an unknown Mode reports an error and leaves the previous
            // selection unchanged.
            switch (value.Mode)
            {
            case UploadMode.ProcessAndUpload:
                processAndUploadRadioButton.Checked = true;
                break;
            case UploadMode.ProcessOnly:
                processOnlyRadioButton.Checked = true;
                break;
            case UploadMode.UploadOnly:
                uploadOnlyRadioButton.Checked = true;
                break;
            default:
                Diagnostics2.Instance.Error(StringTable2.a(25540));
                break;
            }
            visibleCheckBox.Checked = value.Visible;
            expandedCheckBox.Checked = value.Expanded;

            selectedCheckBox.Checked = value.Selected;
        }
    }

    public OptionsDialog(Options value) : base(new System.Drawing.Size(660, 455))
    {
        // InitializeComponent must run first, because WireEvents and the Settings setter both use
        // the controls it creates.
        this.InitializeComponent();
        this.WireEvents();

        Settings = value;
        RestoreSizeAndPosition();
    }

    private void WireEvents()
    {
        // Formats the designer-assigned hint text with the product name.
        this.selectedHintLabel.Text = string.Format(this.selectedHintLabel.Text, ReportStrings.ProductName);

        okButton.Click += new System.EventHandler(this.OkButton_Click);
        cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
    }
    
    private void OkButton_Click(object sender, System.EventArgs e)
    {
        // This value is what ShowDialog returns, telling the caller whether OK or Cancel closed
        // the dialog.
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    private void CancelButton_Click(object sender, System.EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }
}
