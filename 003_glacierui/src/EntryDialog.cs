public partial class EntryDialog : PersistentForm
{
    private System.Windows.Forms.PictureBox pictureBoxIcon;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Label labelHost;
    private System.Windows.Forms.TextBox textHost;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private BorderedControl separator;
    private HoverLinkLabel linkHelp;
    private System.Windows.Forms.Label labelError;
    private System.Windows.Forms.Label labelRegion;
    private System.Windows.Forms.Label labelRegionHint;
    private System.Windows.Forms.ComboBox comboRegion;
    private System.Windows.Forms.Label labelHostHint;
    private System.Windows.Forms.Label labelKeyHint;
    private System.Windows.Forms.TextBox textKey;
    private System.Windows.Forms.Label labelKey;
    /// <summary>
    /// Built anew on each read from the current control contents: the region text goes through the
    /// catalog lookup, the host text is taken as typed, and every occurrence of one table string is
    /// removed from the key text.
    /// </summary>
    public EntryResult Result
    {
        get
        {
            return new EntryResult(Catalog3.Catalog.d(this.comboRegion.Text), textHost.Text, this.textKey.Text.Replace(StringTable.a(11312), ""));
        }
    }

    /// <summary>
    /// InitializeComponent must run first because every later step uses its controls. Handlers are
    /// attached last, so the initial host text set in LoadValues does not raise OnHostTextChanged.
    /// </summary>
    public EntryDialog(string region, bool regionEditable) : base(new System.Drawing.Size(555, 480))
    {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.LoadValues(region, regionEditable);
        this.AttachHandlers();
    }

    private void AttachHandlers()
    {
        textHost.TextChanged += new System.EventHandler(this.OnHostTextChanged);
        textHost.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnHostKeyPress);
        buttonOK.Click += new System.EventHandler(this.OnOkClick);
        buttonCancel.Click += new System.EventHandler(this.OnCancelClick);
        this.linkHelp.Click += new System.EventHandler(EntryDialog.OnHelpLinkClick);
    }

    /// <summary>
    /// The host box starts filled and fully selected, so the first keystroke replaces the whole
    /// text. When regionEditable is false, the region list is filled and set but locked.
    /// </summary>
    private void LoadValues(string region, bool regionEditable)
    {
        textHost.Text = StringTable.a(11318);
        textHost.Focus();
        textHost.SelectAll();
        this.comboRegion.Items.AddRange(Catalog3.Catalog.k_);
        this.comboRegion.Text = Catalog3.Catalog.e(region);
        this.comboRegion.Enabled = regionEditable;
    }

    /// <summary>
    /// Only a status of 0 closes the dialog with OK. Any other code puts its description in the red
    /// error label and leaves the dialog open for another try.
    /// </summary>
    private void ValidateAndClose()
    {
        int status = NameValidator.ValidateUnreservedName(textHost.Text);
        if (status != 0)
        {
            this.labelError.Text = NameValidator.DescribeCode(status);
            this.labelError.Visible = true;
            return;
        }
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    private void OnHostTextChanged(object sender, System.EventArgs e)
    {
        // An empty host name disables OK, and any non-empty text enables it again.
        buttonOK.Enabled = !string.IsNullOrEmpty(textHost.Text);
    }

    /// <summary>
    /// Any keystroke hides an earlier validation error. Enter is routed through the OK button, so
    /// it gets the same validation as a click.
    /// </summary>
    private void OnHostKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        System.Windows.Forms.Label errorLabel = this.labelError;
        bool visible = false;
        errorLabel.Visible = visible;
        if (e.KeyChar == '\r')
        {
            buttonOK.PerformClick();
        }
    }

    private void OnOkClick(object sender, System.EventArgs e)
    {
        this.ValidateAndClose();
    }

    private void OnCancelClick(object sender, System.EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Static because it uses no dialog state; it only opens a fixed help topic.
    /// </summary>
    private static void OnHelpLinkClick(object sender, System.EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(MessageTexts.QuotaExceeded);
    }
}
