/*
 * Shows a dialog for creating a new file filter or editing an existing one. The type combo picks
 * one of five pattern-editing controls, and each control is created once and swapped into the form
 * as the type changes. CurrentFilter is the dialog's only way in and out: its setter copies a
 * filter into the controls, and its getter builds a new filter object from them each time it is
 * read. The constructor fills the type list and loads the initial filter before it attaches event
 * handlers, so that set-up does not run the selection-change handler. The OK button stays disabled
 * until the active pattern control reports that its pattern is ready, except in edit mode, where
 * it starts enabled.
 */
using glacier_ui;
using glacier_ui.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;
public class FilterDialog : PersistentForm
{
	/// <summary>
	/// The pattern editor currently placed on the form, kept so it can be removed when the filter
	/// type changes.
	/// </summary>
	private Control matchControl = null;

	private IContainer components = null;

	private PictureBox iconPictureBox = null;

	private Label descriptionLabel = null;

	private Label titleLabel = null;

	private Button okButton = null;

	private Button cancelButton = null;

	private BorderedControl separatorLine;

	private HoverLinkLabel helpLinkLabel;

	private Label filterTypeLabel;

	private ComboBox filterTypeComboBox;

	private Label comparisonHintLabel;

	private ComboBox comparisonTypeComboBox;

	private Label comparisonTypeLabel;

	private Label filterTypeHintLabel;

	private CheckBox enabledCheckBox;

	private Label enabledHintLabel;

	private Label matchHintLabel;

	private Label matchNameLabel;

	private FileFilterType SelectedFilterType
	{
		get
		{
			// Falls back to Name when the combo text matches no type's display text, for example
			// while the combo is still empty.
			FileFilterType result = FileFilterType.Name;
			foreach (FileFilterType current in Enum.GetValues(typeof(FileFilterType)))
			{
				if (FileFilter.FilterTypeToText(current) != filterTypeComboBox.Text)
				{
					continue;
				}
				result = current;
				break;
			}
			return result;
		}
		set
		{
			// Setting Text on a DropDownList combo selects the matching item, and the match panel
			// is then rebuilt for the new type.
			filterTypeComboBox.Text = FileFilter.FilterTypeToText(value);
			RedrawFilterPanels();
		}
	}

	private FileFilterComparisonType SelectedComparisonType
	{
		get
		{
			// Equals is the fallback when the comparison combo is empty or its text matches no
			// known comparison type.
			FileFilterComparisonType result = FileFilterComparisonType.Equals;
			foreach (FileFilterComparisonType current in Enum.GetValues(typeof(FileFilterComparisonType)))
			{
				if (FileFilter.ComparisonTypeToText(current) != comparisonTypeComboBox.Text)
				{
					continue;
				}
				result = current;
				break;
			}
			return result;
		}
		set
		{
			comparisonTypeComboBox.Text = FileFilter.ComparisonTypeToText(value);
		}
	}

	private IPatternFilter ActivePatternFilter
	{
		get
		{
			// Picks by the type combo's current text, so after the type changes this already
			// returns the new type's control.
			switch (SelectedFilterType)
			{
			case FileFilterType.Name:
				return textFilterControl;
			case FileFilterType.Size:
				return sizeFilterControl;
			case FileFilterType.Attributes:
				return attributeFilterControl;
			case FileFilterType.CreationTime:
				return creationTimeFilterControl;
			case FileFilterType.ModificationTime:
				return modificationTimeFilterControl;
			default:
				Log.ErrorLog.j(StringTable.a(6693));
				return null;
			}
		}
	}

	public FileFilter CurrentFilter
	{
		get
		{
			// Each read builds a fresh filter from the controls and stamps it with the stored
			// filterId, which is -1 for a new filter.
			FileFilter filter = null;
			FileFilterType fileFilterType = SelectedFilterType;
			switch (fileFilterType)
			{
			case FileFilterType.Name:
				filter = new NameFileFilter(enabledCheckBox.Checked, SelectedComparisonType, textFilterControl.Pattern);
				break;
			case FileFilterType.Size:
				filter = new SizeFilter(enabledCheckBox.Checked, SelectedComparisonType, sizeFilterControl.Pattern);
				break;
			case FileFilterType.Attributes:
				filter = new AttributeFileFilter(enabledCheckBox.Checked, SelectedComparisonType, attributeFilterControl.Pattern);
				break;
			case FileFilterType.CreationTime:
				filter = new CreationTimeFileFilter(enabledCheckBox.Checked, SelectedComparisonType, creationTimeFilterControl.Pattern);
				break;
			case FileFilterType.ModificationTime:
				filter = new ModificationTimeFileFilter(enabledCheckBox.Checked, SelectedComparisonType, modificationTimeFilterControl.Pattern);
				break;
			default:
				Log.ErrorLog.j(StringTable.a(6880));
				filter = null;
				break;
			}
			if (filter != null)
			{
				filter.SetId(filterId);
			}
			return filter;
		}
		set
		{
			// The order matters here. The type is set first, because that rebuilds the comparison
			// list and swaps the pattern control. The pattern then goes to the right control. The
			// comparison type comes last, because the rebuild resets the comparison selection to
			// index 0.
			SelectedFilterType = value.FilterType;
			enabledCheckBox.Checked = value.IsEnabled;
			ActivePatternFilter.Pattern = value.Pattern;
			filterId = value.Id;
			SelectedComparisonType = value.ComparisonType;
		}
	}

	/// <summary>
	/// -1 marks a filter that has not been saved yet, and it stays -1 unless an existing filter is
	/// loaded.
	/// </summary>
	private int filterId = -1;

	/// <summary>
	/// These five editors live for the whole dialog, so switching types and back brings back the
	/// same instance.
	/// </summary>
	private TextFilterControl textFilterControl = new TextFilterControl();

	private SizeFilterControl sizeFilterControl = new SizeFilterControl();

	private AttributeFilterControl attributeFilterControl = new AttributeFilterControl();

	private DateFilterControl creationTimeFilterControl = new DateFilterControl();

	private DateTimeFilter modificationTimeFilterControl = new DateTimeFilter();

	public FilterDialog(FileFilter filter)
		: base(new System.Drawing.Size(700, 500))
	{
		InitializeComponent();
		RestoreSizeAndPosition();
		PopulateFilterTypeComboBox();
		// A null argument means create mode: a Name/Equals filter is shown as the starting value
		// and OK stays disabled.
		if (filter == null)
		{
			iconPictureBox.Image = (System.Drawing.Image)Resources.Image51;
			Text = StringTable.a(6837);
			titleLabel.Text = Text;
			okButton.Text = StringTable.a(6822);
			descriptionLabel.Text = StringTable.a(6999) + okButton.Text;
			CurrentFilter = new NameFileFilter(FileFilterComparisonType.Equals, StringTable.a(13104));
			helpLinkLabel.Click += ShowNewFilterHelp;
		}
		else
		{
			iconPictureBox.Image = (System.Drawing.Image)Resources.Image52;
			// In edit mode the filter type is locked, so only the comparison, pattern and enabled
			// state can change.
			filterTypeComboBox.Enabled = false;
			CurrentFilter = filter;
			okButton.Text = StringTable.a(9957);
			descriptionLabel.Text = StringTable.a(7019) + okButton.Text;
			Text = StringTable.a(6932);
			titleLabel.Text = Text;
			okButton.Enabled = true;
			helpLinkLabel.Click += ShowEditFilterHelp;
		}
		PrepareEventHandlers();
	}

	private void PrepareEventHandlers()
	{
		filterTypeComboBox.SelectedIndexChanged += FilterTypeSelectionChanged;
		okButton.Click += OKButtonClick;
		cancelButton.Click += CancelButtonClick;
	}

	private void PopulateFilterTypeComboBox()
	{
		filterTypeComboBox.Items.Clear();
		foreach (FileFilterType item in Enum.GetValues(typeof(FileFilterType)))
		{
			filterTypeComboBox.Items.Add(FileFilter.FilterTypeToText(item));
		}
		// Index 0 is selected before any handler is attached, so this does not redraw the panels.
		filterTypeComboBox.SelectedIndex = 0;
	}

	private void RedrawFilterPanels()
	{
		SetupComparisonTypeComboBox();
		SetupMatchPanel();
	}

	private void SetupComparisonTypeComboBox()
	{
		comparisonTypeComboBox.Items.Clear();
		// Reads CurrentFilter only to learn which comparisons the selected type supports; the
		// built object is then discarded.
		FileFilterComparisonType[] supportedComparisonTypes = CurrentFilter.SupportedComparisonTypes;
		foreach (FileFilterComparisonType item in supportedComparisonTypes)
		{
			comparisonTypeComboBox.Items.Add(FileFilter.ComparisonTypeToText(item));
		}
		comparisonTypeComboBox.SelectedIndex = 0;
	}

	private void SetupMatchPanel()
	{
		// Removing the handlers before adding them keeps a control from getting them twice when
		// the same type is shown again.
		ActivePatternFilter.FilterChanged -= MatchFilter_FilterChanged;
		ActivePatternFilter.KeyUp -= Control_KeyUp;
		if (matchControl != null)
		{
			Controls.Remove(matchControl);
			matchControl = null;
		}
		matchControl = ActivePatternFilter.Control;
		matchControl.Width = comparisonTypeComboBox.Width;
		matchControl.Left = comparisonTypeComboBox.Left;
		matchControl.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
		// With the label at 187, the control's top lands at 305, between the match name label
		// (277) and the match hint label (332).
		matchControl.Top = comparisonTypeLabel.Top + 118;
		ActivePatternFilter.KeyUp += Control_KeyUp;
		matchNameLabel.Text = ActivePatternFilter.Name;
		matchHintLabel.Text = ActivePatternFilter.Hint;
		ActivePatternFilter.FilterChanged += MatchFilter_FilterChanged;
		Controls.Add(matchControl);
	}

	private void MatchFilter_FilterChanged(object sender, global::System.EventArgs e)
	{
		// OK is enabled exactly when the control that raised the event reports a ready pattern.
		okButton.Enabled = (sender as IPatternFilter).FilterIsReady;
	}

	private void Control_KeyUp(object sender, global::System.Windows.Forms.KeyEventArgs e)
	{
		// Lets Escape and Enter typed in the pattern editor act like the Cancel and OK buttons.
		if (Keys.Escape == e.KeyCode)
		{
			cancelButton.PerformClick();
		}
		else if (Keys.Return == e.KeyCode)
		{
			okButton.PerformClick();
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Fixed designer layout; the pattern editor is not part of it and is placed later by
	/// SetupMatchPanel.
	/// </summary>
	private void InitializeComponent()
	{
		iconPictureBox = new System.Windows.Forms.PictureBox();
		descriptionLabel = new System.Windows.Forms.Label();
		titleLabel = new System.Windows.Forms.Label();
		okButton = new System.Windows.Forms.Button();
		cancelButton = new System.Windows.Forms.Button();
		separatorLine = new BorderedControl();
		helpLinkLabel = new HoverLinkLabel();
		filterTypeLabel = new System.Windows.Forms.Label();
		filterTypeComboBox = new System.Windows.Forms.ComboBox();
		comparisonHintLabel = new System.Windows.Forms.Label();
		comparisonTypeComboBox = new System.Windows.Forms.ComboBox();
		comparisonTypeLabel = new System.Windows.Forms.Label();
		filterTypeHintLabel = new System.Windows.Forms.Label();
		enabledCheckBox = new System.Windows.Forms.CheckBox();
		enabledHintLabel = new System.Windows.Forms.Label();
		matchHintLabel = new System.Windows.Forms.Label();
		matchNameLabel = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(iconPictureBox)).BeginInit();
		SuspendLayout();
		iconPictureBox.Location = new System.Drawing.Point(16, 15);
		iconPictureBox.Margin = new System.Windows.Forms.Padding(4);
		iconPictureBox.Name = StringTable.a(12123);
		iconPictureBox.Size = new System.Drawing.Size(48, 48);
		iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 0;
		iconPictureBox.TabStop = false;
		descriptionLabel.AutoSize = true;
		descriptionLabel.Location = new System.Drawing.Point(79, 47);
		descriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		descriptionLabel.Name = StringTable.a(11898);
		descriptionLabel.Size = new System.Drawing.Size(88, 16);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringTable.a(7106);
		titleLabel.AutoSize = true;
		titleLabel.Font = new System.Drawing.Font(StringTable.a(12785), 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
		titleLabel.Location = new System.Drawing.Point(79, 15);
		titleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		titleLabel.Name = StringTable.a(11471);
		titleLabel.Size = new System.Drawing.Size(75, 16);
		titleLabel.TabIndex = 14;
		titleLabel.Text = StringTable.a(11247);
		okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		okButton.Enabled = false;
		okButton.Image = (System.Drawing.Image)Resources.Image72;
		okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
		okButton.Location = new System.Drawing.Point(358, 428);
		okButton.Margin = new System.Windows.Forms.Padding(4);
		okButton.Name = StringTable.a(11182);
		okButton.Size = new System.Drawing.Size(155, 36);
		okButton.TabIndex = 2;
		okButton.Text = StringTable.a(6352);
		okButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		okButton.UseVisualStyleBackColor = true;
		cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Image = (System.Drawing.Image)Resources.Image17;
		cancelButton.Location = new System.Drawing.Point(521, 428);
		cancelButton.Margin = new System.Windows.Forms.Padding(4);
		cancelButton.Name = StringTable.a(12567);
		cancelButton.Size = new System.Drawing.Size(100, 36);
		cancelButton.TabIndex = 3;
		cancelButton.Text = StringTable.a(12119);
		cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		cancelButton.UseVisualStyleBackColor = true;
		separatorLine.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		separatorLine.Location = new System.Drawing.Point(16, 81);
		separatorLine.Name = StringTable.a(12220);
		separatorLine.Size = new System.Drawing.Size(608, 2);
		separatorLine.TabIndex = 42;
		separatorLine.TabStop = false;
		helpLinkLabel.Anchor = (System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top);
		helpLinkLabel.AutoSize = true;
		helpLinkLabel.Location = new System.Drawing.Point(554, 9);
		helpLinkLabel.Name = StringTable.a(12577);
		helpLinkLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
		helpLinkLabel.Size = new System.Drawing.Size(73, 16);
		helpLinkLabel.TabIndex = 43;
		((System.Windows.Forms.Label)helpLinkLabel).TabStop = true;
		helpLinkLabel.Text = StringTable.a(11668);
		filterTypeLabel.AutoSize = true;
		filterTypeLabel.Location = new System.Drawing.Point(13, 97);
		filterTypeLabel.Name = StringTable.a(6912);
		filterTypeLabel.Size = new System.Drawing.Size(69, 16);
		filterTypeLabel.TabIndex = 45;
		filterTypeLabel.Text = StringTable.a(6960);
		filterTypeComboBox.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		filterTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		filterTypeComboBox.FormattingEnabled = true;
		filterTypeComboBox.Location = new System.Drawing.Point(34, 123);
		filterTypeComboBox.Name = StringTable.a(6348);
		filterTypeComboBox.Size = new System.Drawing.Size(587, 24);
		filterTypeComboBox.TabIndex = 46;
		comparisonHintLabel.AutoSize = true;
		comparisonHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		comparisonHintLabel.Location = new System.Drawing.Point(31, 242);
		comparisonHintLabel.Name = StringTable.a(12104);
		comparisonHintLabel.Size = new System.Drawing.Size(411, 16);
		comparisonHintLabel.TabIndex = 56;
		comparisonHintLabel.Text = StringTable.a(6217);
		comparisonTypeComboBox.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		comparisonTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		comparisonTypeComboBox.FormattingEnabled = true;
		comparisonTypeComboBox.Location = new System.Drawing.Point(34, 215);
		comparisonTypeComboBox.Name = StringTable.a(6147);
		comparisonTypeComboBox.Size = new System.Drawing.Size(587, 24);
		comparisonTypeComboBox.TabIndex = 55;
		comparisonTypeLabel.AutoSize = true;
		comparisonTypeLabel.Location = new System.Drawing.Point(13, 187);
		comparisonTypeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		comparisonTypeLabel.Name = StringTable.a(6397);
		comparisonTypeLabel.Size = new System.Drawing.Size(113, 16);
		comparisonTypeLabel.TabIndex = 54;
		comparisonTypeLabel.Text = StringTable.a(7165);
		filterTypeHintLabel.AutoSize = true;
		filterTypeHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		filterTypeHintLabel.Location = new System.Drawing.Point(31, 150);
		filterTypeHintLabel.Name = StringTable.a(11809);
		filterTypeHintLabel.Size = new System.Drawing.Size(475, 16);
		filterTypeHintLabel.TabIndex = 57;
		filterTypeHintLabel.Text = StringTable.a(7148);
		enabledCheckBox.AutoSize = true;
		enabledCheckBox.Location = new System.Drawing.Point(16, 367);
		enabledCheckBox.Name = StringTable.a(8194);
		enabledCheckBox.Size = new System.Drawing.Size(78, 20);
		enabledCheckBox.TabIndex = 58;
		enabledCheckBox.Text = StringTable.a(14008);
		enabledCheckBox.UseVisualStyleBackColor = true;
		enabledHintLabel.AutoSize = true;
		enabledHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		enabledHintLabel.Location = new System.Drawing.Point(32, 390);
		enabledHintLabel.Name = StringTable.a(12185);
		enabledHintLabel.Size = new System.Drawing.Size(342, 16);
		enabledHintLabel.TabIndex = 59;
		enabledHintLabel.Text = StringTable.a(6369);
		matchHintLabel.AutoSize = true;
		matchHintLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		matchHintLabel.Location = new System.Drawing.Point(31, 332);
		matchHintLabel.Name = StringTable.a(6192);
		matchHintLabel.Size = new System.Drawing.Size(86, 16);
		matchHintLabel.TabIndex = 62;
		matchHintLabel.Text = StringTable.a(6183);
		matchNameLabel.AutoSize = true;
		matchNameLabel.Location = new System.Drawing.Point(13, 277);
		matchNameLabel.Margin = new System.Windows.Forms.Padding(0);
		matchNameLabel.Name = StringTable.a(6318);
		matchNameLabel.Size = new System.Drawing.Size(100, 16);
		matchNameLabel.TabIndex = 60;
		matchNameLabel.Text = StringTable.a(6489);
		AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(634, 477);
		Controls.Add(matchHintLabel);
		Controls.Add(matchNameLabel);
		Controls.Add(enabledHintLabel);
		Controls.Add(enabledCheckBox);
		Controls.Add(filterTypeHintLabel);
		Controls.Add(comparisonHintLabel);
		Controls.Add(comparisonTypeComboBox);
		Controls.Add(comparisonTypeLabel);
		Controls.Add(filterTypeComboBox);
		Controls.Add(filterTypeLabel);
		Controls.Add(helpLinkLabel);
		Controls.Add(separatorLine);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		Controls.Add(titleLabel);
		Controls.Add(descriptionLabel);
		Controls.Add(iconPictureBox);
		Font = new System.Drawing.Font(StringTable.a(12785), 9.75f);
		Margin = new System.Windows.Forms.Padding(4);
		Name = StringTable.a(6947);
		SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = StringTable.a(7121);
		((System.ComponentModel.ISupportInitialize)(iconPictureBox)).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	/// <summary>
	/// Attached only in create mode; the edit-mode counterpart below opens a different help topic.
	/// </summary>
	private static void ShowNewFilterHelp(object sender, System.EventArgs e)
	{
		HelpLauncher.ShowHelpTopic(MessageTexts.CancelMessage);
	}

	private static void ShowEditFilterHelp(object sender, System.EventArgs e)
	{
		HelpLauncher.ShowHelpTopic(MessageTexts.SaveFailed);
	}

	private void FilterTypeSelectionChanged(object sender, System.EventArgs e)
	{
		RedrawFilterPanels();
		// Re-evaluates OK for the newly shown control, since the readiness of the previous control
		// no longer applies.
		okButton.Enabled = ActivePatternFilter.FilterIsReady;
	}

	private void OKButtonClick(object sender, System.EventArgs e)
	{
		// Sets the result before Close so the dialog returns OK to its caller.
		base.DialogResult = DialogResult.OK;
		Close();
	}

	private void CancelButtonClick(object sender, System.EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		Close();
	}
}
