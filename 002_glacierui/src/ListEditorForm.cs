/*
 * Edits two lists of FileFilter entries held by PhoneNumberData, one per tab, and writes them back
 * only when OK is pressed. The constructor builds the controls, restores the saved window
 * placement, wires the events and fills each list from PrimaryEntries and SecondaryEntries. Each
 * row carries its FileFilter in Tag, shows type, comparison and pattern in subitems 1 to 3, and
 * has a check box that mirrors isInverted. Add, edit, remove, double-click and the Insert, F2 and
 * Delete keys all act on the list in the selected tab. SaveEntries rebuilds both arrays from the
 * rows in display order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class ListEditorForm : SettingsForm {
    private IContainer components;
    private PictureBox iconBox;
    private Label descriptionLabel;
    private Label titleLabel;
    private Button okButton;
    private Button cancelButton;
    private DividerLine divider;
    private ActionHost helpLink;
    private Button removeButton;
    private Button editButton;
    private Button addButton;
    private TabControl tabs;
    private TabPage primaryTab;
    private TabPage secondaryTab;
    /// <summary>
    /// Each row in primaryList and secondaryList keeps its FileFilter in Tag, and SaveEntries and
    /// UpdateItem read the filter back from there.
    /// </summary>
    private DoubleClickForwarder primaryList;
    private ColumnHeader primaryTypeColumn;
    private ColumnHeader primaryPatternColumn;
    private DoubleClickForwarder secondaryList;
    private ColumnHeader secondaryTypeColumn;
    private ColumnHeader secondaryPatternColumn;
    private ColumnHeader primaryCheckColumn;
    private ColumnHeader secondaryCheckColumn;
    private ColumnHeader primaryComparisonColumn;
    private ColumnHeader secondaryComparisonColumn;

    /// <summary>
    /// The controls must exist before the handlers are bound and the rows are loaded, so
    /// InitializeComponent runs first.
    /// </summary>
    public ListEditorForm() : base(new System.Drawing.Size(700, 500)) {
        this.InitializeComponent();
        RestoreSizeAndPosition();
        this.BindHandlers();
        this.LoadEntries();         
    }
      
    private void LoadEntries() {
      FileFilter[] search = PhoneNumberData.Instance.PrimaryEntries;
      for(int index = 0; index < search.Length; index++) {
        FileFilter current = search[index];
        this.AddItem(this.primaryList, current);
      }
      
      FileFilter[] downloads = PhoneNumberData.Instance.SecondaryEntries;
      foreach(FileFilter download in downloads) {
        this.AddItem(this.secondaryList, download);
      }
    }

    /// <summary>
    /// Passing null opens the dialog for a new filter. On OK the result is appended to the list of
    /// the current tab.
    /// </summary>
    private void AddEntry() {
      FileFilterDialog dialog = new FileFilterDialog(null);
      if(DialogResult.OK == dialog.ShowDialog()) {
        this.AddItem(ActiveList, dialog.Criteria);
      }
    }

    /// <summary>
    /// Only the first selected row is edited. On OK its row is replaced with the dialog's Criteria
    /// through UpdateItem.
    /// </summary>
    private void EditEntry() {
      FileFilterDialog dialog;
      if(!ActiveList.HasSelection) {
        return;
      }
      
      FileFilter task = ActiveList.SelectedItems[0].Tag as FileFilter;
      
      dialog = new FileFilterDialog(task);
      
      if(DialogResult.OK != dialog.ShowDialog()) {
        return;
      }
      
      this.UpdateItem(ActiveList, dialog.Criteria);
    }
    
    private void RemoveEntries() {
      // The selection is copied first, because removing items while enumerating SelectedItems
      // would change the collection during the loop.
      List<ListViewItem> search = new List<ListViewItem>();
      
      foreach(ListViewItem current in ActiveList.SelectedItems) {
        search.Add(current);
      }
      
      foreach(ListViewItem item in search) {
        item.Remove();
      }      
    }

    /// <summary>
    /// Row order becomes stored order. Slot 1 receives the primary list and slot 2 the secondary
    /// list, each replaced as a whole.
    /// </summary>
    private void SaveEntries() {
      List<FileFilter> search = new List<FileFilter>();
      foreach(ListViewItem item in primaryList.Items) {
        search.Add(item.Tag as FileFilter);
      }
      
      PhoneNumberData.Instance.ReplaceEntries(1, search.ToArray());
      
      List<FileFilter> downloads = new List<FileFilter>();
      foreach(ListViewItem item in secondaryList.Items) {
        downloads.Add(item.Tag as FileFilter);
      }
      
      PhoneNumberData.Instance.ReplaceEntries(2, downloads.ToArray());
    }
    
    /// <summary>
    /// Picks the list by the selected tab. If neither tab matches, it logs an error and returns
    /// null.
    /// </summary>
    private BaseListView ActiveList { 
      get {
        if(tabs.SelectedTab == this.primaryTab) {
          return primaryList;
        }
        
        if(tabs.SelectedTab == this.secondaryTab) {
          return secondaryList;
        }
        
        Diagnostics2.Instance.Error(StringTable2.a(8083));
        return null; 
      }
    }
       
    private void BindHandlers() {
      helpLink.Click += new EventHandler(OnHelpClicked);
      primaryList.SelectedIndexChanged += new EventHandler(this.OnPrimarySelectionChanged);
      primaryList.ItemChecked += new ItemCheckedEventHandler(this.OnPrimaryItemChecked);
      primaryList.MouseDoubleClick += new MouseEventHandler(this.OnPrimaryDoubleClick);
      primaryList.KeyUp += new KeyEventHandler(this.OnPrimaryKeyUp);
      primaryList.SizeChanged += new EventHandler(this.OnPrimaryListResized);
      secondaryList.SelectedIndexChanged += new EventHandler(this.OnSecondarySelectionChanged);
      secondaryList.ItemChecked += new ItemCheckedEventHandler(this.OnSecondaryItemChecked);
      secondaryList.MouseDoubleClick += new MouseEventHandler(this.OnSecondaryDoubleClick);
      secondaryList.KeyUp += new KeyEventHandler(this.OnSecondaryKeyUp);
      secondaryList.SizeChanged += new EventHandler(this.OnSecondaryListResized);
      okButton.Click += new EventHandler(this.OnOkClicked);
      cancelButton.Click += new EventHandler(this.OnCancelClicked);
      addButton.Click += new EventHandler(this.OnAddClicked);
      editButton.Click += new EventHandler(this.OnEditClicked);
      removeButton.Click += new EventHandler(this.OnRemoveClicked);
    }

    /// <summary>
    /// Column 0 keeps its width, and the rest of the client width, less a scroll bar, is split
    /// evenly among the other columns. For example, 741 pixels minus a 17-pixel scroll bar minus 25
    /// leaves 699, and 699 divided by 3 gives 233 per column.
    /// </summary>
    private void ResizeColumns(ListView list) {
      Rectangle bounds = list.ClientRectangle;
      int width = bounds.Width - SystemInformation.VerticalScrollBarWidth - list.Columns[0].Width;  
      
      for(int i = 0; i < list.Columns.Count; i++) {
        ColumnHeader h = list.Columns[i];
        
        if(0 == i) {
          continue;
        }
        
        h.Width = width / (list.Columns.Count - 1);
      }
    }
    
    /// <summary>
    /// A checked box sets isInverted on the row's filter and shows the row in normal text. An
    /// unchecked box shows it in gray.
    /// </summary>
    private void ApplyCheckState(ListViewItem item) {
      (item.Tag as FileFilter).isInverted = item.Checked;
      item.ForeColor = item.Checked ? SystemColors.WindowText : SystemColors.GrayText;
    }

    /// <summary>
    /// Keys go through PerformClick, so a disabled Edit or Remove button also ignores its key.
    /// </summary>
    private void HandleKey(Keys key) { 
      if(Keys.Delete == key) {
        removeButton.PerformClick();
        return;
      }
      
      if(Keys.Insert == key) { 
        addButton.PerformClick();
        return;
      }      
      
      if(Keys.F2 == key) {
          editButton.PerformClick();     
      }
    }
    
    /// <summary>
    /// Edit needs exactly one selected row, while Remove accepts any nonempty selection.
    /// </summary>
    private void UpdateButtons() {
      editButton.Enabled = this.ActiveList.HasSingleSelection;
      removeButton.Enabled = this.ActiveList.HasSelection;
    }
    
    /// <summary>
    /// The item's own text stays empty under the check-box column. The subitems are added in the
    /// same order as the columns: type, comparison, pattern.
    /// </summary>
    private void AddItem(ListView list, FileFilter filter) {
      ListViewItem i = new ListViewItem();
      i.Tag = filter;
      i.SubItems.Add(filter.TypeName);
      i.SubItems.Add(filter.ComparisonName);
      i.SubItems.Add(filter.HumanReadablePattern);
      i.Checked = filter.isInverted;
      list.Items.Add(i);
    }

    /// <summary>
    /// Finds the row whose filter has the same Id as the edited one, so the dialog's Criteria must
    /// keep that Id.
    /// </summary>
    private void UpdateItem(ListView list, FileFilter filter) {
      ListViewItem target = null;
      foreach(ListViewItem item in list.Items) {
        if((item.Tag as FileFilter).Id != filter.Id) {
          continue;
        }
        target = item;
        break;
      }
      
      target.SubItems[1].Text = filter.TypeName;
      target.SubItems[3].Text = filter.HumanReadablePattern;
      // Tag is assigned before Checked. If the check state changes, ItemChecked fires, and
      // ApplyCheckState then writes isInverted into the new filter.
      target.Tag = filter;
      target.SubItems[2].Text = filter.ComparisonName;
      target.Checked = filter.isInverted;
    }
    
    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      
      base.Dispose(disposing);
    }
    
    /// <summary>
    /// The column order (check, type, comparison, pattern) matches the subitem indexes used by
    /// AddItem and UpdateItem. Edit and Remove start disabled until a selection enables them.
    /// </summary>
    private void InitializeComponent() {
      this.iconBox = new PictureBox();
      this.descriptionLabel = new Label();
      this.titleLabel = new Label();
      this.okButton = new Button();
      this.cancelButton = new Button();
      this.divider = new DividerLine();
      this.helpLink = new ActionHost();
      this.removeButton = new Button();
      this.editButton = new Button();
      this.addButton = new Button();
      this.tabs = new TabControl();
      this.primaryTab = new TabPage();
      this.primaryList = new DoubleClickForwarder();
      this.primaryCheckColumn = new ColumnHeader();
      this.primaryTypeColumn = new ColumnHeader();
      this.primaryComparisonColumn = new ColumnHeader();
      this.primaryPatternColumn = new ColumnHeader();
      this.secondaryTab = new TabPage();
      this.secondaryList = new DoubleClickForwarder();
      this.secondaryCheckColumn = new ColumnHeader();
      this.secondaryTypeColumn = new ColumnHeader();
      this.secondaryComparisonColumn = new ColumnHeader();
      this.secondaryPatternColumn = new ColumnHeader();
      ((ISupportInitialize)(this.iconBox)).BeginInit();
      this.tabs.SuspendLayout();
      this.primaryTab.SuspendLayout();
      this.secondaryTab.SuspendLayout();
      this.SuspendLayout();
      this.iconBox.Image = glacier_ui.Properties.Resources.ImageBe;
      this.iconBox.Location = new System.Drawing.Point(16, 15);
      this.iconBox.Margin = new Padding(4);
      this.iconBox.Name = StringTable2.a(21996);
      this.iconBox.Size = new System.Drawing.Size(48, 48);
      this.iconBox.SizeMode = PictureBoxSizeMode.AutoSize;
      this.iconBox.TabIndex = 0;
      this.iconBox.TabStop = false;
      this.descriptionLabel.AutoSize = true;
      this.descriptionLabel.Location = new System.Drawing.Point(79, 47);
      this.descriptionLabel.Margin = new Padding(4, 0, 4, 0);
      this.descriptionLabel.Name = StringTable2.a(21016);
      this.descriptionLabel.Size = new System.Drawing.Size(432, 16);
      this.descriptionLabel.TabIndex = 4;
      this.descriptionLabel.Text = StringTable2.a(7171);
      this.titleLabel.AutoSize = true;
      this.titleLabel.Font = new System.Drawing.Font(StringTable2.a(21969), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.titleLabel.Location = new System.Drawing.Point(79, 15);
      this.titleLabel.Margin = new Padding(4, 0, 4, 0);
      this.titleLabel.Name = StringTable2.a(21146);
      this.titleLabel.Size = new System.Drawing.Size(127, 16);
      this.titleLabel.TabIndex = 14;
      this.titleLabel.Text = StringTable2.a(8185);
      this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.okButton.Image = glacier_ui.Properties.Resources.ImageCf;
      this.okButton.ImageAlign = ContentAlignment.MiddleRight;
      this.okButton.Location = new System.Drawing.Point(508, 513);
      this.okButton.Margin = new Padding(4);
      this.okButton.Name = StringTable2.a(7295);
      this.okButton.Size = new System.Drawing.Size(155, 36);
      this.okButton.TabIndex = 2;
      this.okButton.Text = StringTable2.a(27402);
      this.okButton.TextAlign = ContentAlignment.MiddleLeft;
      this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.okButton.UseVisualStyleBackColor = true;
      this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Image = glacier_ui.Properties.Resources.ImageS;
      this.cancelButton.Location = new System.Drawing.Point(671, 513);
      this.cancelButton.Margin = new Padding(4);
      this.cancelButton.Name = StringTable2.a(21846);
      this.cancelButton.Size = new System.Drawing.Size(100, 36);
      this.cancelButton.TabIndex = 3;
      this.cancelButton.Text = StringTable2.a(21199);
      this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.cancelButton.UseVisualStyleBackColor = true;
      this.divider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.divider.Location = new System.Drawing.Point(16, 81);
      this.divider.Name = StringTable2.a(20487);
      this.divider.Size = new System.Drawing.Size(758, 2);
      this.divider.TabIndex = 42;
      this.divider.TabStop = false;
      this.helpLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.helpLink.AutoSize = true;
      this.helpLink.Location = new System.Drawing.Point(704, 9);
      this.helpLink.Name = StringTable2.a(21918);
      this.helpLink.RightToLeft = RightToLeft.No;
      this.helpLink.Size = new System.Drawing.Size(73, 16);
      this.helpLink.TabIndex = 43;
      ((Label)(this.helpLink)).TabStop = true;
      this.helpLink.Text = StringTable2.a(26398);
      this.removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.removeButton.Enabled = false;
      this.removeButton.Image = glacier_ui.Properties.Resources.ImageAk;
      this.removeButton.Location = new System.Drawing.Point(229, 513);
      this.removeButton.Margin = new Padding(4);
      this.removeButton.Name = StringTable2.a(30667);
      this.removeButton.Size = new System.Drawing.Size(100, 36);
      this.removeButton.TabIndex = 46;
      this.removeButton.Text = StringTable2.a(30663);
      this.removeButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.removeButton.UseVisualStyleBackColor = true;
      this.editButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.editButton.Enabled = false;
      this.editButton.Image = glacier_ui.Properties.Resources.ImageAs;
      this.editButton.Location = new System.Drawing.Point(121, 513);
      this.editButton.Margin = new Padding(4);
      this.editButton.Name = StringTable2.a(30478);
      this.editButton.Size = new System.Drawing.Size(100, 36);
      this.editButton.TabIndex = 45;
      this.editButton.Text = StringTable2.a(30520);
      this.editButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.editButton.UseVisualStyleBackColor = true;
      this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.addButton.Image = glacier_ui.Properties.Resources.ImageF;
      this.addButton.Location = new System.Drawing.Point(13, 513);
      this.addButton.Margin = new Padding(4);
      this.addButton.Name = StringTable2.a(25998);
      this.addButton.Size = new System.Drawing.Size(100, 36);
      this.addButton.TabIndex = 44;
      this.addButton.Text = StringTable2.a(25991);
      this.addButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.addButton.UseVisualStyleBackColor = true;
      this.tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tabs.Controls.Add(this.primaryTab);
      this.tabs.Controls.Add(this.secondaryTab);
      this.tabs.Location = new System.Drawing.Point(16, 89);
      this.tabs.Name = StringTable2.a(29378);
      this.tabs.SelectedIndex = 0;
      this.tabs.Size = new System.Drawing.Size(755, 417);
      this.tabs.TabIndex = 47;
      this.primaryTab.Controls.Add(this.primaryList);
      this.primaryTab.Location = new System.Drawing.Point(4, 25);
      this.primaryTab.Name = StringTable2.a(7264);
      this.primaryTab.Padding = new Padding(3);
      this.primaryTab.Size = new System.Drawing.Size(747, 388);
      this.primaryTab.TabIndex = 0;
      this.primaryTab.Text = StringTable2.a(7312);
      this.primaryTab.UseVisualStyleBackColor = true;
      this.primaryCheckColumn.Text = "";
      this.primaryCheckColumn.Width = 25;
      this.primaryTypeColumn.Text = StringTable2.a(8141);
      this.primaryTypeColumn.Width = 200;
      this.primaryComparisonColumn.Text = StringTable2.a(8171);
      this.primaryComparisonColumn.Width = 200;
      this.primaryPatternColumn.Text = StringTable2.a(7195);
      this.primaryPatternColumn.Width = 200;
      this.primaryList.CheckBoxes = true;
      this.primaryList.Columns.AddRange(new ColumnHeader[] {
                this.primaryCheckColumn,
                this.primaryTypeColumn,
                this.primaryComparisonColumn,
                this.primaryPatternColumn});
      this.primaryList.Dock = DockStyle.Fill;
      this.primaryList.FullRowSelect = true;
      this.primaryList.GridLines = true;
      this.primaryList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.primaryList.Location = new System.Drawing.Point(3, 3);
      this.primaryList.Margin = new Padding(4);
      this.primaryList.Name = StringTable2.a(8157);
      this.primaryList.ShowItemToolTips = true;
      this.primaryList.Size = new System.Drawing.Size(741, 382);
      this.primaryList.TabIndex = 1;
      this.primaryList.UseCompatibleStateImageBehavior = false;
      this.primaryList.View = View.Details;
      this.secondaryTab.Controls.Add(this.secondaryList);
      this.secondaryTab.Location = new System.Drawing.Point(4, 25);
      this.secondaryTab.Name = StringTable2.a(7187);
      this.secondaryTab.Padding = new Padding(3);
      this.secondaryTab.Size = new System.Drawing.Size(747, 388);
      this.secondaryTab.TabIndex = 1;
      this.secondaryTab.Text = StringTable2.a(8107);
      this.secondaryTab.UseVisualStyleBackColor = true;
      this.secondaryCheckColumn.Text = "";
      this.secondaryCheckColumn.Width = 25;
      this.secondaryTypeColumn.Text = StringTable2.a(8141);
      this.secondaryTypeColumn.Width = 200;
      this.secondaryComparisonColumn.Text = StringTable2.a(8171);
      this.secondaryComparisonColumn.Width = 200;
      this.secondaryPatternColumn.Text = StringTable2.a(7195);
      this.secondaryPatternColumn.Width = 200;
      this.secondaryList.CheckBoxes = true;
      this.secondaryList.Columns.AddRange(new ColumnHeader[] {
                this.secondaryCheckColumn,
                this.secondaryTypeColumn,
                this.secondaryComparisonColumn,
                this.secondaryPatternColumn});
      this.secondaryList.Dock = DockStyle.Fill;
      this.secondaryList.FullRowSelect = true;
      this.secondaryList.GridLines = true;
      this.secondaryList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.secondaryList.Location = new System.Drawing.Point(3, 3);
      this.secondaryList.Margin = new Padding(4);
      this.secondaryList.Name = StringTable2.a(7298);
      this.secondaryList.ShowItemToolTips = true;
      this.secondaryList.Size = new System.Drawing.Size(741, 382);
      this.secondaryList.TabIndex = 2;
      this.secondaryList.UseCompatibleStateImageBehavior = false;
      this.secondaryList.View = View.Details;
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(784, 562);
      this.Controls.Add(this.tabs);
      this.Controls.Add(this.removeButton);
      this.Controls.Add(this.editButton);
      this.Controls.Add(this.addButton);
      this.Controls.Add(this.helpLink);
      this.Controls.Add(this.divider);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.titleLabel);
      this.Controls.Add(this.descriptionLabel);
      this.Controls.Add(this.iconBox);
      this.Font = new System.Drawing.Font(StringTable2.a(21969), 9.75F);
      this.Margin = new Padding(4);
      this.Name = StringTable2.a(7346);
      this.SizeGripStyle = SizeGripStyle.Show;
      this.StartPosition = FormStartPosition.Manual;
      this.Text = StringTable2.a(8185);
      ((ISupportInitialize)(this.iconBox)).EndInit();
      this.tabs.ResumeLayout(false);
      this.primaryTab.ResumeLayout(false);
      this.secondaryTab.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Opens the help file, and doesn't depend on which tab is shown.
    /// </summary>
    private static void OnHelpClicked(object sender, EventArgs e) { 
      HelpLauncher.ShowHelpFile(ReportStrings.Link10);
    }
    /// <summary>
    /// Both lists are resized independently whenever their own size changes.
    /// </summary>
    private void OnPrimaryListResized(object sender, EventArgs e) {
      this.ResizeColumns(primaryList);
    }
    
    private void OnSecondaryListResized(object sender, EventArgs e) {
      this.ResizeColumns(secondaryList);
    }
  
    private void OnPrimarySelectionChanged(object sender, EventArgs e) {
      UpdateButtons();
    }
 
    private void OnSecondarySelectionChanged(object sender, EventArgs e) {
      UpdateButtons();
    } 
    
    /// <summary>
    /// Both lists route check changes to the same handler, which updates the filter and the row's
    /// color.
    /// </summary>
    private void OnPrimaryItemChecked(object sender, ItemCheckedEventArgs e) {
      this.ApplyCheckState(e.Item);
    }
 
    private void OnSecondaryItemChecked(object sender, ItemCheckedEventArgs e) {
      this.ApplyCheckState(e.Item);
    }

    private void OnPrimaryKeyUp(object sender, KeyEventArgs e) {
      HandleKey(e.KeyCode);
    }

    private void OnSecondaryKeyUp(object sender, KeyEventArgs e) {
      HandleKey(e.KeyCode);
    }

    private void OnPrimaryDoubleClick(object sender, MouseEventArgs e) {
      EditEntry();
    }

    private void OnSecondaryDoubleClick(object sender, MouseEventArgs e) {
      EditEntry();
    }
    
    private void OnAddClicked(object sender, EventArgs e) {
      AddEntry();
    }
 
    private void OnEditClicked(object sender, EventArgs e) {
      EditEntry();
    }

    private void OnRemoveClicked(object sender, EventArgs e) {
      RemoveEntries();
    }

    /// <summary>
    /// The rows are saved before the dialog result is set and the form closes.
    /// </summary>
    private void OnOkClicked(object sender, EventArgs e) { // OK - Save
      this.SaveEntries();
        
      DialogResult = DialogResult.OK;
      Close();
    }
    
    /// <summary>
    /// Nothing is written back to PhoneNumberData here, so edits made in the lists are dropped.
    /// </summary>
    private void OnCancelClicked(object sender, EventArgs e) { // Cancel
      DialogResult = DialogResult.Cancel;
      Close();
    }
}
