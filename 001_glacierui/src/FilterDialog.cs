/*
 * Shows a dialog for building one file filter condition, either a new one or a copy of an existing
 * one being edited. The chosen filter type selects one of five editor controls, which is placed on
 * the form and fills the comparison list, and the Filter property reads the combo boxes, that
 * editor's pattern and the regex flag back into a new ConfigItem. The caller passes a filter to
 * edit or null to add, shows the dialog, and reads Filter after an OK result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using glacier_ui;
using glacier_ui.Properties;

/// <summary>
/// 简易搜索窗口。
/// </summary>
public class FilterDialog : PersistentForm
{
	/// <summary>
	/// 搜索器当前的搜索类型。
	/// </summary>
	private FileFilterType CurrentFilterType
	{
		get
		{
			// Maps the combo text back to the enum by comparing display strings, so the text must
			// match what FilterTypeToString produced; with no match it falls back to Name.
			foreach (FileFilterType ft in Enum.GetValues(typeof(FileFilterType)))
				if (ConfigItem.FilterTypeToString(ft) == this.cboFilterType.Text)
					return ft;

			return FileFilterType.Name;
		}
		set
		{
			// The type combo is a drop-down list, so setting Text selects the matching item; the
			// controls are then rebuilt directly, as the change handler is only attached at the
			// end of construction.
			this.cboFilterType.Text = ConfigItem.FilterTypeToString(value);
			this.UpdateControlsForFilter();
		}
	}

	/// <summary>
	/// 搜索器当前的搜索比较类型。
	/// </summary>
	private FileFilterComparisonType CurrentFilterComparisonType
	{
		get
		{
			// Same text matching as the type lookup, falling back to Equals.
			foreach (FileFilterComparisonType c in Enum.GetValues(typeof(FileFilterComparisonType)))
				if (ConfigItem.ComparisonTypeToString(c) == this.cboFilterComparisonType.Text)
					return c;

			return FileFilterComparisonType.Equals;
		}
		set
		{
			this.cboFilterComparisonType.Text = ConfigItem.ComparisonTypeToString(value);
		}
	}

	/// <summary>
	/// 当前的筛选器。
	/// </summary>
	private FilterBase CurrentFilterControl
	{
		get
		{
			switch (CurrentFilterType)
			{
				case FileFilterType.Name:
					return this.cNameFilter;

				case FileFilterType.Size:
					return this.cSizeFilter;

				case FileFilterType.Attributes:
					return this.cAttribFilter;

				case FileFilterType.CreationTime:
					return this.cCreationTimeFilter;

				case FileFilterType.ModificationTime:
					return this.cModificationTimeFilter;

				default:	
					Logger.Instance.Warning("未知的筛选器类型。");
					
					return null;
			}
		}
	}

	/// <summary>
	/// 搜索器的筛选结果。
	/// </summary>
	public ConfigItem Filter
	{
		get
		{
			ConfigItem filter;

			// Builds a new object on every read, so each read reflects the controls at that
			// moment.
			switch (CurrentFilterType)
			{
				case FileFilterType.Name:
					filter = new NameFilter(this.cbxRegex.Checked, CurrentFilterComparisonType, this.cNameFilter.Pattern);
					break;

				case FileFilterType.Size:
					filter = new Steps(this.cbxRegex.Checked, CurrentFilterComparisonType, this.cSizeFilter.Pattern);
					break;

				case FileFilterType.Attributes:
					filter = new AttributesFilter(this.cbxRegex.Checked, CurrentFilterComparisonType, this.cAttribFilter.Pattern);
					break;

				case FileFilterType.CreationTime:
					filter = new CreationTimeFilter(this.cbxRegex.Checked, CurrentFilterComparisonType, this.cCreationTimeFilter.Pattern);
					break;

				case FileFilterType.ModificationTime:
					filter = new ModificationTimeFilter(this.cbxRegex.Checked, CurrentFilterComparisonType, this.cModificationTimeFilter.Pattern);
					break;

				default:
					Logger.Instance.Warning("无法创建筛选条件。");
					filter = null;
					break;
			}

			// Carries the regex index through from the edited filter; it stays -1 for a new one.
			if (filter != null)
				filter.SetRegexIndex(this.regexIndex);

			return filter;
		}
		set
		{
			// Order matters: setting the type rebuilds the comparison list and resets it to its
			// first entry, so the comparison must be set after it, and the pattern must go to the
			// editor chosen by the new type. A null value throws here.
			this.CurrentFilterType = value.FilterType;
		
			this.CurrentFilterComparisonType = value.ComparisonType;

			this.CurrentFilterControl.Pattern = value.Pattern;

			this.regexIndex = value.RegexIndex;

			this.cbxRegex.Checked = value.IsRegex;
		}
	}

	private Control currentEditor;
	private IContainer components;
	private PictureBox picLogo;
	private Label lblCaption;
	private Label lblTitle;
	private Button btnAction;
	private Button btnCancel;
	private BorderedUserControl lineLogo;
	private HoverLinkLabel lnkAbout;
	private Label lblFilterType;
	private ComboBox cboFilterType;
	private Label lblExpression;
	private ComboBox cboFilterComparisonType;
	private Label lblCompareType;
	private Label lblFilterTypeHint;
	private CheckBox cbxRegex;
	private Label lblRegexHint1;
	private Label lblFilterHint;
	private Label lblFilterName;

	/// <summary>
	/// -1 until a filter with its own index is loaded.
	/// </summary>
	private int regexIndex = -1;	// 正则表达式索引
	
	private TextFilter     cNameFilter             = new TextFilter();
	private SizeFilter     cSizeFilter             = new SizeFilter();
	private FileAttributeFilter   cAttribFilter           = new FileAttributeFilter();
	private DateTimeFilter   cCreationTimeFilter   = new DateTimeFilter();
	private DateFilter cModificationTimeFilter = new DateFilter();

	/// <summary>
	/// 创建搜索器。
	/// 若 filter 参数不为 null，则启用编辑模式；否则启用添加模式。
	/// </summary>
	/// <param name="filter">被编辑的搜索器</param>
	public FilterDialog(ConfigItem filter) : base(new Size(700, 500))
	{
		InitializeComponent();
		RestoreSizeAndPosition();

		PopulateFilterTypes();
		
		if (filter == null)
		{
			picLogo.Image = Resources.Image052;
			Text = "添加";

			lblTitle.Text	= Text;
			btnAction.Text  = "添加";
			lblCaption.Text = "设置筛选条件后点击" + btnAction.Text;

			// 默认项
			this.Filter = new NameFilter(
								FileFilterComparisonType.Equals,
								"ReadMe");

			// Add mode leaves the action button disabled, as set in the designer, until an editor
			// reports it is ready.
			lnkAbout.Click += delegate { HelpLauncher.ShowHelpTopic(UiText.AddFilterHelpTopic); };
		}
		else
		{
			picLogo.Image = Resources.Image053;

			Text			= "编辑";
			lblTitle.Text	= Text;
			btnAction.Text  = "编辑";
			lblCaption.Text = "修改筛选条件后点击" + btnAction.Text;

			// In edit mode the filter kind cannot change; the action button is enabled at once
			// because the loaded filter is taken as complete.
			cboFilterType.Enabled = false;

			this.Filter = filter;

			btnAction.Enabled = true;

			lnkAbout.Click += delegate { HelpLauncher.ShowHelpTopic(UiText.EditFilterHelpTopic); };
		}

		// Attached last, so the setup above raises no type-change handling.
		RegisterControlEventHandlers();

	}

	/// <summary>
	/// 填充搜索器类型列表。
	/// </summary>
	private void PopulateFilterTypes()
	{
		cboFilterType.Items.Clear();

		foreach (FileFilterType ft in Enum.GetValues(typeof(FileFilterType)))
			cboFilterType.Items.Add(ConfigItem.FilterTypeToString(ft));

		// Runs before handlers are attached, so this selection triggers nothing.
		cboFilterType.SelectedIndex = 0;
	}
	
	/// <summary>
	/// 根据搜索器类型，搜索器可选操作项。
	/// </summary>
	private void UpdateFilterComparisonType()
	{
		cboFilterComparisonType.Items.Clear();

		// Reads Filter to build a throwaway filter of the current type just to ask which
		// comparisons it supports; the old comparison text may not match and falls back to Equals
		// there.
		FileFilterComparisonType[] comparisonTypes = this.Filter.SupportedComparisonTypes;

		foreach (FileFilterComparisonType t in comparisonTypes)
			cboFilterComparisonType.Items.Add(ConfigItem.ComparisonTypeToString(t));

		// Assumes each filter type supports at least one comparison; an empty list makes this
		// throw.
		cboFilterComparisonType.SelectedIndex = 0;
	}

	/// <summary>
	/// 根据搜索器类型更新控件。
	/// </summary>
	private void UpdateControlsForFilter()
	{
		UpdateFilterComparisonType();		
		
		UpdateFilterEditor();
	}
	
	/// <summary>
	/// 更新提示文本框。
	/// </summary>
	private void UpdateFilterDesc()
	{
		this.lblFilterName.Text = this.CurrentFilterControl.Name;
		this.lblFilterHint.Text = this.CurrentFilterControl.Hint;
	}

	/// <summary>
	/// 更新参数编辑器控件。
	/// </summary>
	private void UpdateFilterEditor()
	{
		// Removing before adding keeps exactly one handler when the same editor is selected again.
		this.CurrentFilterControl.FilterChanged -= OnFilterChanged;

		this.CurrentFilterControl.FilterChanged += OnFilterChanged;

		this.CurrentFilterControl.KeyUp -= this.OnEditorKeyUp;

		this.CurrentFilterControl.KeyUp += this.OnEditorKeyUp;

		UpdateFilterDesc();

		// Only one editor is on the form at a time; the previous one is taken off before the new
		// one is added.
		if (this.currentEditor != null)
		{			
			this.Controls.Remove(this.currentEditor);
			
			this.currentEditor = null;
		}

		this.currentEditor = this.CurrentFilterControl.Control;

		this.currentEditor.Left = this.cboFilterComparisonType.Left;
		// Places the editor a fixed distance below the comparison label, for example 187 + 118 =
		// 305 with the designer layout, between the name label and the hint label.
		this.currentEditor.Top = this.lblCompareType.Top + 118;
		this.currentEditor.Width = this.cboFilterComparisonType.Width;
		this.currentEditor.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

		this.Controls.Add(this.currentEditor);
	}
	
	/// <summary>
	/// 组件修改时更新按钮状态。
	/// </summary>
	private void OnFilterChanged(object sender, EventArgs e)
	{
        // The sender is always one of the filter editors this form subscribed to.
        this.btnAction.Enabled = (sender as FilterBase).FilterIsReady;
	}

	/// <summary>
	/// 组件键盘按键事件。
	/// </summary>
	/// <remarks>
	/// 相当于对 btnAction 进行了定制。
	/// 重点判断换行按下时，触发 btnAction 的动作。
	/// </remarks>
	private void OnEditorKeyUp(object sender, KeyEventArgs e)
	{
		if (Keys.Escape == e.KeyCode)
		{
			// 取消
			this.btnCancel.PerformClick();
			return;
		}

		// PerformClick does nothing on a disabled button, so Return only accepts once the editor
		// is ready.
		if (Keys.Return == e.KeyCode)
		{
			// 确定
			this.btnAction.PerformClick();

			return;
		}
	}

	/// <summary>
	/// 注册组件修改事件响应。
	/// </summary>
	private void RegisterControlEventHandlers()
	{
		this.cboFilterType.SelectedIndexChanged += new EventHandler(OnFilterTypeChanged);
		this.btnAction.Click += new EventHandler(OnActionButtonClick);
		this.btnCancel.Click += new EventHandler(OnCancelButtonClick);
	}

	/// <summary>
	/// 组件修改时，更新参数编辑器。
	/// </summary>
	private void OnFilterTypeChanged(object sender, EventArgs e)
	{
		UpdateControlsForFilter();
		// Switching type raises no FilterChanged, so readiness of the newly shown editor is
		// checked here.
		this.btnAction.Enabled = this.CurrentFilterControl.FilterIsReady;
	}

	/// <summary>
	/// 释放组件。
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if (disposing)
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region 设计器生成的代码
	/// <summary>
	/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
	/// 此方法的内容。
	/// </summary>
	private void InitializeComponent()
	{ 
        this.picLogo = new System.Windows.Forms.PictureBox();
        this.lblCaption = new System.Windows.Forms.Label();
        this.lblTitle = new System.Windows.Forms.Label();
        this.btnAction = new System.Windows.Forms.Button();
        this.btnCancel = new System.Windows.Forms.Button();
        this.lineLogo = new BorderedUserControl();
        this.lnkAbout = new HoverLinkLabel();
        this.lblFilterType = new System.Windows.Forms.Label();
        this.cboFilterType = new System.Windows.Forms.ComboBox();
        this.lblExpression = new System.Windows.Forms.Label();
        this.cboFilterComparisonType = new System.Windows.Forms.ComboBox();
        this.lblCompareType = new System.Windows.Forms.Label();
        this.lblFilterTypeHint = new System.Windows.Forms.Label();
        this.cbxRegex = new System.Windows.Forms.CheckBox();
        this.lblRegexHint1 = new System.Windows.Forms.Label();
        this.lblFilterHint = new System.Windows.Forms.Label();
        this.lblFilterName = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
        this.SuspendLayout();
        // 
        // picLogo
        // 
        this.picLogo.Location = new System.Drawing.Point(16, 15);
        this.picLogo.Margin = new System.Windows.Forms.Padding(4);
        this.picLogo.Name = "picLogo";
        this.picLogo.Size = new System.Drawing.Size(48, 48);
        this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.picLogo.TabIndex = 0;
        this.picLogo.TabStop = false;
        // 
        // lblCaption
        // 
        this.lblCaption.AutoSize = true;
        this.lblCaption.Location = new System.Drawing.Point(79, 47);
        this.lblCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblCaption.Name = "lblCaption";
        this.lblCaption.Size = new System.Drawing.Size(88, 16);
        this.lblCaption.TabIndex = 4;
        this.lblCaption.Text = "适合新用户";
        // 
        // lblTitle
        // 
        this.lblTitle.AutoSize = true;
        this.lblTitle.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.lblTitle.Location = new System.Drawing.Point(79, 15);
        this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblTitle.Name = "lblTitle";
        this.lblTitle.Size = new System.Drawing.Size(75, 16);
        this.lblTitle.TabIndex = 14;
        this.lblTitle.Text = "标题标题";
        // 
        // btnAction
        // 
        this.btnAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btnAction.Enabled = false;
        this.btnAction.Image = global::glacier_ui.Properties.Resources.Image074;
        this.btnAction.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.btnAction.Location = new System.Drawing.Point(358, 428);
        this.btnAction.Margin = new System.Windows.Forms.Padding(4);
        this.btnAction.Name = "btnAction";
        this.btnAction.Size = new System.Drawing.Size(155, 36);
        this.btnAction.TabIndex = 2;
        this.btnAction.Text = "编辑";
        this.btnAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.btnAction.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.btnAction.UseVisualStyleBackColor = true;
        // 
        // btnCancel
        // 
        this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Image = global::glacier_ui.Properties.Resources.Image018;
        this.btnCancel.Location = new System.Drawing.Point(521, 428);
        this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(100, 36);
        this.btnCancel.TabIndex = 3;
        this.btnCancel.Text = "取消";
        this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        this.btnCancel.UseVisualStyleBackColor = true;
        // 
        // lineLogo
        // 
        this.lineLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.lineLogo.Location = new System.Drawing.Point(16, 81);
        this.lineLogo.Name = "lineLogo";
        this.lineLogo.Size = new System.Drawing.Size(608, 2);
        this.lineLogo.TabIndex = 42;
        this.lineLogo.TabStop = false;
        // 
        // lnkAbout
        // 
        this.lnkAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lnkAbout.AutoSize = true;
        this.lnkAbout.Location = new System.Drawing.Point(554, 9);
        this.lnkAbout.Name = "lnkAbout";
        this.lnkAbout.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.lnkAbout.Size = new System.Drawing.Size(73, 16);
        this.lnkAbout.TabIndex = 43;
        this.lnkAbout.TabStop = true;
        this.lnkAbout.Text = "关于作者";
        // 
        // cboFilterType
        // 
        this.cboFilterType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.cboFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cboFilterType.FormattingEnabled = true;
        this.cboFilterType.Location = new System.Drawing.Point(34, 123);
        this.cboFilterType.Name = "cboFilterType";
        this.cboFilterType.Size = new System.Drawing.Size(587, 24);
        this.cboFilterType.TabIndex = 46;
        // 
        // lblFilterType
        // 
        this.lblFilterType.AutoSize = true;
        this.lblFilterType.Location = new System.Drawing.Point(13, 97);
        this.lblFilterType.Name = "lblFilterType";
        this.lblFilterType.Size = new System.Drawing.Size(69, 16);
        this.lblFilterType.TabIndex = 45;
        this.lblFilterType.Text = "筛选类型";
        // 
        // cboFilterComparisonType
        // 
        this.cboFilterComparisonType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.cboFilterComparisonType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cboFilterComparisonType.FormattingEnabled = true;
        this.cboFilterComparisonType.Location = new System.Drawing.Point(34, 215);
        this.cboFilterComparisonType.Name = "cboFilterComparisonType";
        this.cboFilterComparisonType.Size = new System.Drawing.Size(587, 24);
        this.cboFilterComparisonType.TabIndex = 55;
        // 
        // lblCompareType
        // 
        this.lblCompareType.AutoSize = true;
        this.lblCompareType.Location = new System.Drawing.Point(13, 187);
        this.lblCompareType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblCompareType.Name = "lblCompareType";
        this.lblCompareType.Size = new System.Drawing.Size(113, 16);
        this.lblCompareType.TabIndex = 54;
        this.lblCompareType.Text = "满足该条件为：";
        // 
        // lblFilterTypeHint
        // 
        this.lblFilterTypeHint.AutoSize = true;
        this.lblFilterTypeHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lblFilterTypeHint.Location = new System.Drawing.Point(31, 150);
        this.lblFilterTypeHint.Name = "lblFilterTypeHint";
        this.lblFilterTypeHint.Size = new System.Drawing.Size(475, 16);
        this.lblFilterTypeHint.TabIndex = 57;
        this.lblFilterTypeHint.Text = "筛选类型说明";
        // 
        // lblExpression
        // 
        this.lblExpression.AutoSize = true;
        this.lblExpression.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lblExpression.Location = new System.Drawing.Point(31, 242);
        this.lblExpression.Name = "lblExpression";
        this.lblExpression.Size = new System.Drawing.Size(411, 16);
        this.lblExpression.TabIndex = 56;
        this.lblExpression.Text = "表达式：比较的内容。输入框高度满足表达式比较限制。";
        // 
        // cbxRegex
        // 
        this.cbxRegex.AutoSize = true;
        this.cbxRegex.Location = new System.Drawing.Point(16, 367);
        this.cbxRegex.Name = "cbxRegex";
        this.cbxRegex.Size = new System.Drawing.Size(78, 20);
        this.cbxRegex.TabIndex = 58;
        this.cbxRegex.Text = "正则表达式";
        this.cbxRegex.UseVisualStyleBackColor = true;
        // 
        // lblRegexHint1
        // 
        this.lblRegexHint1.AutoSize = true;
        this.lblRegexHint1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lblRegexHint1.Location = new System.Drawing.Point(32, 390);
        this.lblRegexHint1.Name = "lblRegexHint1";
        this.lblRegexHint1.Size = new System.Drawing.Size(342, 16);
        this.lblRegexHint1.TabIndex = 59;
        this.lblRegexHint1.Text = "适用于特定通配符格式。更多帮助请访问“关于作者”。";
        // 
        // lblFilterName
        // 
        this.lblFilterName.AutoSize = true;
        this.lblFilterName.Location = new System.Drawing.Point(13, 277);
        this.lblFilterName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
        this.lblFilterName.Name = "lblFilterName";
        this.lblFilterName.Size = new System.Drawing.Size(100, 16);
        this.lblFilterName.TabIndex = 60;
        this.lblFilterName.Text = "满足条件的名称";
        // 
        // lblFilterHint
        // 
        this.lblFilterHint.AutoSize = true;
        this.lblFilterHint.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.lblFilterHint.Location = new System.Drawing.Point(31, 332);
        this.lblFilterHint.Name = "lblFilterHint";
        this.lblFilterHint.Size = new System.Drawing.Size(86, 16);
        this.lblFilterHint.TabIndex = 62;
        this.lblFilterHint.Text = "满足条件提示";
        // 
        // FilterDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(634, 477);
        this.Controls.Add(this.lblFilterHint);
        this.Controls.Add(this.lblFilterName);
        this.Controls.Add(this.lblRegexHint1);
        this.Controls.Add(this.cbxRegex);
        this.Controls.Add(this.lblFilterTypeHint);
        this.Controls.Add(this.lblExpression);
        this.Controls.Add(this.cboFilterComparisonType);
        this.Controls.Add(this.lblCompareType);
        this.Controls.Add(this.cboFilterType);
        this.Controls.Add(this.lblFilterType);
        this.Controls.Add(this.lnkAbout);
        this.Controls.Add(this.lineLogo);
        this.Controls.Add(this.btnAction);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.lblTitle);
        this.Controls.Add(this.lblCaption);
        this.Controls.Add(this.picLogo);
        this.Font = new System.Drawing.Font("宋体", 9.75F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "FilterDialog";
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "搜索";
        ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

	}
	#endregion

	private void OnActionButtonClick(object sender, System.EventArgs e)
	{
		// The caller then reads Filter, which is built from the controls still held by the closed
		// form.
		DialogResult = DialogResult.OK;
		
		Close();
	}

	private void OnCancelButtonClick(object sender, System.EventArgs e)
	{
		// Matches the DialogResult the designer also gives this button.
		DialogResult = DialogResult.Cancel;

		Close();
	}
}
