/*
 * Shows a modal form that collects a vault name, a region and file include patterns, and hands
 * them back as an Entry. The constructor builds the controls, restores size and position, fills in
 * defaults and only then connects handlers. OK, or Enter in the name box, runs the name through
 * NameValidator. A nonzero code keeps the dialog open and shows the reason; zero closes it with
 * DialogResult.OK. The caller then reads Result, which is rebuilt from the controls' current
 * values on every read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using glacier_ui.Properties;

public class EntryDialog : SettingsForm
{
    private IContainer components = null;
    private PictureBox pictureBox1;
    private Label lblTitle;
    private Label label2;
    private Label label3;
    private TextBox textName;
    private Button buttonChange;
    private Button buttonCancel;
    private DividerLine sepTop;
    private ActionHost label4;
    private Label lblExists;
    private Label label7;
    private Label label6;
    private ComboBox vaultList;
    private Label label8;
    private Label info1;
    private TextBox includePattern;
    private Label label1;

    public Entry Result
    {
        // Display text is mapped back to a region value, and carriage returns are stripped so
        // patterns are separated by "\n" only, e.g. "a*\r\nb?" becomes "a*\nb?".
        get { return new Entry(NameFormatter.ValueFormatter.RegionFromDisplay(vaultList.Text), textName.Text, includePattern.Text.Replace("\r", "")); }
    }

    public EntryDialog(string notificationTopicARN, bool vaultSelectOnSameRegion) 
        : base(new Size(555, 480))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        LoadValues(notificationTopicARN, vaultSelectOnSameRegion);
        // Runs last so that setting the default name in LoadValues does not trigger
        // textName_TextChanged.
        ConnectEventHandlers();
    }

    private void ConnectEventHandlers()
    {
        textName.TextChanged += new EventHandler(textName_TextChanged);
        buttonChange.Click += new EventHandler(buttonOK_Click);
        buttonCancel.Click += new EventHandler(buttonCancel_Click);
        textName.KeyPress += new KeyPressEventHandler(textName_KeyPress);
        label4.Click += new EventHandler(label4_Click);
    }

    private void LoadValues(string notificationTopicARN, bool vaultSelectOnSameRegion)
    {
        textName.Text = "Vault-";
        textName.Focus();
        textName.SelectAll();
        vaultList.Items.AddRange(NameFormatter.ValueFormatter.DisplayRegionList);
        vaultList.Text = NameFormatter.ValueFormatter.RegionToDisplay(notificationTopicARN);
        // When the flag is false, the list stays fixed on the region derived from the constructor
        // argument.
        vaultList.Enabled = vaultSelectOnSameRegion;
    }

    private void AcceptName()
    {
        int errCode = NameValidator.ValidateUnreservedName(textName.Text);

        // Any nonzero code counts as invalid, and the form stays open.
        if (errCode != 0)
        {
            lblExists.Text = NameValidator.DescribeCode(errCode);
            lblExists.Visible = true;
            return;
        }

        DialogResult = DialogResult.OK;
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        pictureBox1 = new PictureBox();
        lblTitle = new Label();
        label2 = new Label();
        label3 = new Label();
        textName = new TextBox();
        buttonChange = new Button();
        buttonCancel = new Button();
        sepTop = new DividerLine();
        label4 = new ActionHost();
        lblExists = new Label();
        label7 = new Label();
        label6 = new Label();
        vaultList = new ComboBox();
        label8 = new Label();
        info1 = new Label();
        includePattern = new TextBox();
        label1 = new Label();
        ((ISupportInitialize)pictureBox1).BeginInit();
        SuspendLayout();
        // 
        // pictureBox1
        // 
        pictureBox1.Image = glacier_ui.Properties.Resources.ImageAy;
        pictureBox1.Location = new Point(16, 15);
        pictureBox1.Margin = new Padding(4);
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new Size(48, 48);
        pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
        pictureBox1.TabIndex = 0;
        pictureBox1.TabStop = false;
        // 
        // lblTitle
        // 
        lblTitle.AutoSize = true;
        lblTitle.Location = new Point(79, 47);
        lblTitle.Margin = new Padding(4, 0, 4, 0);
        lblTitle.Name = "lblTitle";
        lblTitle.Size = new Size(320, 16);
        lblTitle.TabIndex = 4;
        lblTitle.Text = "Enter a name for the new vault.";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
        label2.Location = new Point(79, 15);
        label2.Margin = new Padding(4, 0, 4, 0);
        label2.Name = "label2";
        label2.Size = new Size(135, 16);
        label2.TabIndex = 14;
        label2.Text = "New Vault";
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new Point(13, 97);
        label3.Name = "label3";
        label3.Size = new Size(78, 16);
        label3.TabIndex = 20;
        label3.Text = "Vault name:";
        // 
        // textName
        // 
        textName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        textName.Location = new Point(34, 123);
        textName.Name = "textName";
        textName.Size = new Size(494, 22);
        textName.TabIndex = 0;
        // 
        // buttonChange
        // 
        buttonChange.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonChange.Image = glacier_ui.Properties.Resources.ImageCf;
        buttonChange.ImageAlign = ContentAlignment.MiddleRight;
        buttonChange.Location = new Point(318, 393);
        buttonChange.Margin = new Padding(4);
        buttonChange.Name = "buttonChange";
        buttonChange.Size = new Size(100, 36);
        buttonChange.TabIndex = 3;
        buttonChange.Text = "OK";
        buttonChange.TextAlign = ContentAlignment.MiddleLeft;
        buttonChange.TextImageRelation = TextImageRelation.ImageBeforeText;
        buttonChange.UseVisualStyleBackColor = true;
        // 
        // buttonCancel
        // 
        buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Image = glacier_ui.Properties.Resources.ImageS;
        buttonCancel.Location = new Point(426, 393);
        buttonCancel.Margin = new Padding(4);
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Size = new Size(100, 36);
        buttonCancel.TabIndex = 4;
        buttonCancel.Text = "Cancel";
        buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
        buttonCancel.UseVisualStyleBackColor = true;
        // 
        // sepTop
        // 
        sepTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        sepTop.Location = new Point(16, 81);
        sepTop.Name = "sepTop";
        sepTop.Size = new Size(513, 2);
        sepTop.TabIndex = 42;
        sepTop.TabStop = false;
        // 
        // label4
        // 
        label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label4.AutoSize = true;
        label4.Location = new Point(459, 9);
        label4.Name = "label4";
        label4.RightToLeft = RightToLeft.No;
        label4.Size = new Size(73, 16);
        label4.TabIndex = 5;
        label4.TabStop = true;
        label4.Text = "Help";
        // 
        // lblExists
        // 
        lblExists.AutoSize = true;
        lblExists.ForeColor = Color.Red;
        lblExists.Location = new Point(108, 97);
        lblExists.Name = "lblExists";
        lblExists.Size = new Size(125, 16);
        lblExists.TabIndex = 44;
        lblExists.Text = "Name is not valid";
        lblExists.Visible = false;
        // 
        // label7
        // 
        label7.AutoSize = true;
        label7.Location = new Point(13, 192);
        label7.Name = "label7";
        label7.Size = new Size(82, 16);
        label7.TabIndex = 47;
        label7.Text = "Region:";
        // 
        // label6
        // 
        label6.AutoSize = true;
        label6.ForeColor = SystemColors.ControlDarkDark;
        label6.Location = new Point(31, 252);
        label6.Name = "label6";
        label6.Size = new Size(420, 16);
        label6.TabIndex = 46;
        label6.Text = "The vault will be created in the selected region.";
        // 
        // vaultList
        // 
        vaultList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        vaultList.DropDownStyle = ComboBoxStyle.DropDownList;
        vaultList.FormattingEnabled = true;
        vaultList.Location = new Point(34, 218);
        vaultList.Name = "vaultList";
        vaultList.Size = new Size(491, 24);
        vaultList.TabIndex = 1;
        // 
        // label8
        // 
        label8.AutoSize = true;
        label8.ForeColor = SystemColors.ControlDarkDark;
        label8.Location = new Point(31, 157);
        label8.Name = "label8";
        label8.Size = new Size(483, 16);
        label8.TabIndex = 49;
        label8.Text = "Allowed characters: a-z, A-Z, 0-9, '_', '-' and '.'";
        // 
        // info1
        // 
        info1.AutoSize = true;
        info1.ForeColor = SystemColors.ControlDarkDark;
        info1.Location = new Point(31, 347);
        info1.Name = "info1";
        info1.Size = new Size(419, 16);
        info1.TabIndex = 52;
        info1.Text = "Use * and ? as wildcards, one pattern per line.";
        // 
        // includePattern
        // 
        includePattern.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        includePattern.Multiline = true;
        includePattern.AcceptsReturn = true;
        includePattern.Location = new Point(34, 313);
        includePattern.Name = "includePattern";
        includePattern.Size = new Size(494, 22);
        includePattern.TabIndex = 2;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(13, 287);
        label1.Name = "label1";
        label1.Size = new Size(157, 16);
        label1.TabIndex = 51;
        label1.Text = "Include files:";
        // 
        // EntryDialog
        // 
        AutoScaleDimensions = new SizeF(8F, 16F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(539, 442);
        Controls.Add(info1);
        Controls.Add(includePattern);
        Controls.Add(label1);
        Controls.Add(label8);
        Controls.Add(vaultList);
        Controls.Add(label7);
        Controls.Add(label6);
        Controls.Add(lblExists);
        Controls.Add(label4);
        Controls.Add(sepTop);
        Controls.Add(buttonChange);
        Controls.Add(buttonCancel);
        Controls.Add(textName);
        Controls.Add(label3);
        Controls.Add(label2);
        Controls.Add(lblTitle);
        Controls.Add(pictureBox1);
        Font = new Font("Tahoma", 9.75F);
        Margin = new Padding(4);
        Name = "EntryDialog";
        StartPosition = FormStartPosition.Manual;
        Text = "New Vault";
        ((ISupportInitialize)pictureBox1).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
        AcceptName();
    }

    private void textName_TextChanged(object sender, EventArgs e)
    {
        // Keeps OK disabled while the name box is empty.
        buttonChange.Enabled = !string.IsNullOrEmpty(textName.Text);
    }

    private void textName_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Hides the error on every keystroke, so it only reflects the latest attempt.
        lblExists.Visible = false;
        // Routes Enter through the OK button so it follows the same validation path as a click.
        if (e.KeyChar == '\r')
            buttonChange.PerformClick();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
    private static void label4_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpFile(ReportStrings.ErrorLogger);
    }
}
