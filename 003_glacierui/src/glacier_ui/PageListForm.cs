using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace glacier_ui
{
    /// <summary>
    /// Lists accounts as key and value pairs, loads them in the background, and sends the edited
    /// list before closing.
    /// </summary>
    public class PageListForm : GuiFormBase
    {
        public PageListForm(AppContext url) :
            base(new System.Drawing.Size(700, 525))
        {
            this.InitializeComponent();

            this.RestoreSizeAndPosition();

            this.m_Context = url;

            this.InitGuiControls();

            this.BindToGuiEvents();

            this.Shown += new System.EventHandler(this.PageListForm_Shown);
        }

        private void PageListForm_Shown(object sender, EventArgs e)
        {
            // Loading starts on Shown so the form is visible while the request runs.
            this.StartBackgroundThread();
        }

        private void StartBackgroundThread()
        {
            LoadPagesTask c = new LoadPagesTask(this.m_Context);
            c.Completed += new ApiRequest.CompletedHandler(this.InvokeMyself_OnLoadList);
            TaskRunner.Run(c);
        }

        private void InvokeMyself_OnLoadList(ApiRequest info)
        {
            // Completed can be raised off the UI thread. The call is re-posted to the UI thread
            // and this invocation returns without touching controls.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ApiRequest.CompletedHandler(this.InvokeMyself_OnLoadList), info);
                return;
            }

            switch (info.Entries)
            {
                case ItemKind.Succeeded:

                    // The handler is attached only to a LoadPagesTask, so the cast matches the
                    // task that raised Completed.
                    this.m_Pages = ((LoadPagesTask)info).Pages;
                    break;

                default:

                    ErrorReport.ShowErrorDialog(info, this.statusLabel);
                    return;
            }

            // Rows are cleared only after a successful load, so a failed load leaves the current
            // rows in place.
            this.m_UserList.Items.Clear();

            // Clearing drops the selection, so this disables Modify and Remove before rows are
            // re-added.
            this.UpdateButtons();

            // Добавляем в список
            foreach (var p in this.m_Pages)
            {
                this.AddUserItem(p);
            }
        }

        private void StartBackgroundThreadApply()
        {
            // This sends m_Pages, which holds the list as last loaded. Rows added, edited or
            // removed in the list view are sent only by SaveMyself, after this request succeeds.
            PostItemsTask c = new PostItemsTask(this.m_Context, this.m_Pages);
            c.Completed += new ApiRequest.CompletedHandler(this.InvokeMyself_OnLoadListApply);
            TaskRunner.Run(c);
        }

        private void InvokeMyself_OnLoadListApply(ApiRequest info)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ApiRequest.CompletedHandler(this.InvokeMyself_OnLoadListApply), info);
                return;
            }

            if (ItemKind.Succeeded != info.Entries)
            {
                // Показываем ошибку
                ErrorReport.ShowErrorDialog(info, this.statusLabel);
                return;
            }

            // Сохраняем
            this.SaveMyself();
        }

        /// <summary>
        /// Second step of the apply chain: PostItemsTask succeeds, then the current rows are saved,
        /// then the dialog closes.
        /// </summary>
        private void SaveMyself()
        {
            // Собираем данные
            List<StringPair> ad = new List<StringPair>();
            foreach (ListViewItem item in this.m_UserList.Items)
            {
                // Every row gets its Tag from AddUserItem or UpdateUserItem, so the cast yields a
                // StringPair.
                ad.Add(item.Tag as StringPair);
            }

            PostPagesTask c = new PostPagesTask(this.m_Context, ad.ToArray());
            c.Completed += new ApiRequest.CompletedHandler(this.InvokeMyself_OnSave);
            TaskRunner.Run(c);
        }

        private void InvokeMyself_OnSave(ApiRequest info)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ApiRequest.CompletedHandler(this.InvokeMyself_OnSave), info);
                return;
            }

            if (ItemKind.Succeeded != info.Entries)
            {
                // Показываем ошибку
                ErrorReport.ShowErrorDialog(info, this.statusLabel);
                return;
            }

            // Закрываем
            if (ItemKind.Succeeded == info.Entries)
            {
                // OK is set only after both requests succeed; any failure returns earlier and
                // keeps the dialog open.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            this.Close();
        }

        private void AddNewUser()
        {
            // A null entry opens the editor for a new account.
            EntryEditorDialog c = new EntryEditorDialog(null);
            if (System.Windows.Forms.DialogResult.OK != c.ShowDialog())
            {
                return;
            }

            this.AddUserItem(c.Entry);
        }

        private void RemoveSelectedUsers()
        {
            // Возможно есть данные
            if (false == this.m_UserList.HasSelection)
            {
                return;
            }

            // Удаляем
            List<ListViewItem> vd = new List<ListViewItem>();
            foreach (ListViewItem item in this.m_UserList.SelectedItems)
            {
                vd.Add(item);
            }
            foreach (ListViewItem item in vd)
            {
                this.m_UserList.Items.Remove(item);
            }
        }

        private void ModifySelectedUser()
        {
            // Возможно есть данные
            if (false == this.m_UserList.HasSingleSelection)
            {
                return;
            }

            EntryEditorDialog c = new EntryEditorDialog(this.m_UserList.SelectedItems[0].Tag as StringPair);
            if (System.Windows.Forms.DialogResult.OK != c.ShowDialog())
            {
                return;
            }

            // Обновляем запись
            this.UpdateUserItem(c.Entry);
        }

        protected override void InitGuiControls()
        {
            // label5 holds a {0} placeholder filled from m_Context. This needs m_Context already
            // set, as the constructor does, and works only once because the placeholder is gone
            // afterwards.
            this.label5.Text = string.Format(this.label5.Text, this.m_Context);
        }

        protected override void BindToGuiEvents()
        {
            this.m_UserList.SelectedIndexChanged += new System.EventHandler(this.m_UserList_SelectedIndexChanged);
            this.m_UserList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_UserList_MouseDoubleClick);
            this.m_UserList.KeyUp += new KeyEventHandler(m_UserList_KeyUp);
            this.m_AddUserButton.Click += new EventHandler(m_AddUserButton_Click);
            this.m_ModifyUserButton.Click += new System.EventHandler(this.m_ModifyUserButton_Click);
            this.m_RemoveUserButton.Click += new System.EventHandler(this.m_RemoveUserButton_Click);
            this.m_EnumerateDevicesButton.Click += new System.EventHandler(this.m_EnumerateDevicesButton_Click);
            this.list_note.Click += new System.EventHandler((object li, EventArgs lj) => { HelpLauncher.Open(ReportTexts.Unlock); });
            this.m_CancelButton.Click += new EventHandler(m_CancelButton_Click);
        }

        protected override void UpdateStatusBar(string text)
        {
            this.statusLabel.Text = text;
        }

        protected override void EnableGuiControlsAndShowAnimation(bool animation)
        {
            this.m_UserList.Enabled = !animation;
            this.m_CancelButton.Enabled = !animation;
            this.m_AddUserButton.Enabled = !animation;
            this.m_ModifyUserButton.Enabled = !animation;
            this.m_RemoveUserButton.Enabled = !animation;
            this.m_EnumerateDevicesButton.Enabled = !animation;
            this.loaderIcon.Visible = animation;

            // Re-enabling turned Modify and Remove on unconditionally. This restores their
            // selection-based state.
            if (!animation)
            {
                this.UpdateButtons();
            }
        }

        private void UpdateButtons()
        {
            // Modify needs exactly one selected row; Remove needs at least one.
            this.m_ModifyUserButton.Enabled = this.m_UserList.HasSingleSelection;
            this.m_RemoveUserButton.Enabled = this.m_UserList.HasSelection;
        }

        private void AddUserItem(StringPair ko)
        {
            var c = new System.Windows.Forms.ListViewItem(ko.Key);
            c.SubItems.Add(ko.Value);
            c.Tag = ko;

            this.m_UserList.Items.Add(c);
        }

        private void UpdateUserItem(StringPair kp)
        {
            foreach (ListViewItem item in this.m_UserList.Items)
            {
                // Rows are matched by Key, and only the first match is updated. If the returned
                // entry's Key matches no row, nothing changes.
                if ((item.Tag as StringPair).Key != kp.Key)
                {
                    continue;
                }

                item.SubItems[1].Text = kp.Value;
                item.Tag = kp;

                return;
            }
        }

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
            this.gmail = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.horizontalLine2 = new glacier_ui.SeparatorLine();
            this.loaderIcon = new System.Windows.Forms.PictureBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_UserList = new glacier_ui.CustomListView();
            this._emailHeader = new System.Windows.Forms.ColumnHeader();
            this.m_NotifyHeader = new System.Windows.Forms.ColumnHeader();
            this.m_RemoveUserButton = new System.Windows.Forms.Button();
            this.m_ModifyUserButton = new System.Windows.Forms.Button();
            this.m_AddUserButton = new System.Windows.Forms.Button();
            this.m_EnumerateDevicesButton = new System.Windows.Forms.Button();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.list_note = new glacier_ui.HoverLinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.gmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.loaderIcon)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GmailIcon
            // 
            this.gmail.Image = global::glacier_ui.Properties.Resources.BitmapResource30;
            this.gmail.Location = new System.Drawing.Point(16, 15);
            this.gmail.Margin = new System.Windows.Forms.Padding(4);
            this.gmail.Name = "m_GmailIcon";
            this.gmail.Size = new System.Drawing.Size(48, 48);
            this.gmail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.gmail.TabIndex = 0;
            this.gmail.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(79, 47);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(532, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Список доступных пользователей, с возможностью управления устройством. Для подклю" +
    "чения предстоит ввести данные от аккаунта GMail.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(79, 15);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(152, 16);
            this.label3.TabIndex = 14;
            this.label3.Text = "Совместный доступ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 97);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(209, 16);
            this.label5.TabIndex = 19;
            this.label5.Text = "Подключены следующие учетки: {0}";
            // 
            // horizontalLine2
            // 
            this.horizontalLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.horizontalLine2.Location = new System.Drawing.Point(16, 81);
            this.horizontalLine2.Name = "horizontalLine2";
            this.horizontalLine2.Size = new System.Drawing.Size(686, 2);
            this.horizontalLine2.TabIndex = 35;
            this.horizontalLine2.TabStop = false;
            // 
            // m_LoadingSpinner
            // 
            this.loaderIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.loaderIcon.Image = global::glacier_ui.Properties.Resources.BitmapResource111;
            this.loaderIcon.Location = new System.Drawing.Point(154, 269);
            this.loaderIcon.Name = "m_LoadingSpinner";
            this.loaderIcon.Size = new System.Drawing.Size(25, 25);
            this.loaderIcon.TabIndex = 39;
            this.loaderIcon.TabStop = false;
            this.loaderIcon.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 491);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(715, 22);
            this.statusStrip1.TabIndex = 42;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // m_StatusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(700, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_UserList
            // 
            this.m_UserList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_UserList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._emailHeader,
            this.m_NotifyHeader});
            this.m_UserList.FullRowSelect = true;
            this.m_UserList.GridLines = true;
            this.m_UserList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_UserList.HideSelection = false;
            this.m_UserList.Location = new System.Drawing.Point(13, 127);
            this.m_UserList.Name = "listView1";
            this.m_UserList.ShowItemToolTips = true;
            this.m_UserList.Size = new System.Drawing.Size(689, 300);
            this.m_UserList.TabIndex = 43;
            this.m_UserList.UseCompatibleStateImageBehavior = false;
            this.m_UserList.View = System.Windows.Forms.View.Details;
            // 
            // m_EmailHeader
            // 
            this._emailHeader.Name = "m_EmailHeader";
            this._emailHeader.Text = "Адрес электронной почты";
            this._emailHeader.Width = 229;
            // 
            // columnHeader2
            // 
            this.m_NotifyHeader.Name = "columnHeader2";
            this.m_NotifyHeader.Text = "Получение оповещений";
            this.m_NotifyHeader.Width = 308;
            // 
            // m_RemoveUserButton
            // 
            this.m_RemoveUserButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_RemoveUserButton.Enabled = false;
            this.m_RemoveUserButton.Image = global::glacier_ui.Properties.Resources.BitmapResource32;
            this.m_RemoveUserButton.Location = new System.Drawing.Point(229, 442);
            this.m_RemoveUserButton.Margin = new System.Windows.Forms.Padding(4);
            this.m_RemoveUserButton.Name = "m_RemoveUserButton";
            this.m_RemoveUserButton.Size = new System.Drawing.Size(100, 36);
            this.m_RemoveUserButton.TabIndex = 48;
            this.m_RemoveUserButton.Text = "    Удалить";
            this.m_RemoveUserButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_RemoveUserButton.UseVisualStyleBackColor = true;
            // 
            // m_ModifyUserButton
            // 
            this.m_ModifyUserButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ModifyUserButton.Enabled = false;
            this.m_ModifyUserButton.Image = global::glacier_ui.Properties.Resources.BitmapResource40;
            this.m_ModifyUserButton.Location = new System.Drawing.Point(121, 442);
            this.m_ModifyUserButton.Margin = new System.Windows.Forms.Padding(4);
            this.m_ModifyUserButton.Name = "m_ModifyUserButton";
            this.m_ModifyUserButton.Size = new System.Drawing.Size(100, 36);
            this.m_ModifyUserButton.TabIndex = 47;
            this.m_ModifyUserButton.Text = "    Изменить";
            this.m_ModifyUserButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_ModifyUserButton.UseVisualStyleBackColor = true;
            // 
            // m_AddUserButton
            // 
            this.m_AddUserButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_AddUserButton.Image = global::glacier_ui.Properties.Resources.BitmapResource04;
            this.m_AddUserButton.Location = new System.Drawing.Point(13, 442);
            this.m_AddUserButton.Margin = new System.Windows.Forms.Padding(4);
            this.m_AddUserButton.Name = "m_AddUserButton";
            this.m_AddUserButton.Size = new System.Drawing.Size(100, 36);
            this.m_AddUserButton.TabIndex = 46;
            this.m_AddUserButton.Text = "    Добавить";
            this.m_AddUserButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_AddUserButton.UseVisualStyleBackColor = true;
            // 
            // m_EnumerateDevicesButton
            // 
            this.m_EnumerateDevicesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_EnumerateDevicesButton.Image = global::glacier_ui.Properties.Resources.BitmapResource74;
            this.m_EnumerateDevicesButton.Location = new System.Drawing.Point(494, 442);
            this.m_EnumerateDevicesButton.Margin = new System.Windows.Forms.Padding(4);
            this.m_EnumerateDevicesButton.Name = "m_EnumerateDevicesButton";
            this.m_EnumerateDevicesButton.Size = new System.Drawing.Size(100, 36);
            this.m_EnumerateDevicesButton.TabIndex = 44;
            this.m_EnumerateDevicesButton.Text = "Устройства";
            this.m_EnumerateDevicesButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_EnumerateDevicesButton.UseVisualStyleBackColor = true;
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CancelButton.Image = global::glacier_ui.Properties.Resources.BitmapResource18;
            this.m_CancelButton.Location = new System.Drawing.Point(602, 442);
            this.m_CancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.Size = new System.Drawing.Size(100, 36);
            this.m_CancelButton.TabIndex = 45;
            this.m_CancelButton.Text = "Закрыть";
            this.m_CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            this.list_note.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.list_note.AutoSize = true;
            this.list_note.Location = new System.Drawing.Point(629, 9);
            this.list_note.Name = "linkLabel1";
            this.list_note.Size = new System.Drawing.Size(73, 16);
            this.list_note.TabIndex = 49;
            this.list_note.TabStop = true;
            this.list_note.Text = "Подробнее";
            // 
            // PageListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 513);
            this.Controls.Add(this.list_note);
            this.Controls.Add(this.m_RemoveUserButton);
            this.Controls.Add(this.m_ModifyUserButton);
            this.Controls.Add(this.m_AddUserButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "dm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Совместный доступ";
            this.Controls.Add(this.m_EnumerateDevicesButton);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_UserList);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.loaderIcon);
            this.Controls.Add(this.horizontalLine2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gmail);
            ((System.ComponentModel.ISupportInitialize)(this.gmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.loaderIcon)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AppContext m_Context = null;
        /// <summary>
        /// Starts empty rather than null, so enumeration before a load sees no items.
        /// </summary>
        private StringPair[] m_Pages = new StringPair[0];
        private IContainer components;
        private PictureBox gmail;
        private Label label2;
        private Label label3;
        private Label label5;
        private SeparatorLine horizontalLine2;
        private PictureBox loaderIcon;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        private CustomListView m_UserList;
        private ColumnHeader _emailHeader;
        private ColumnHeader m_NotifyHeader;
        private Button m_RemoveUserButton;
        private Button m_ModifyUserButton;
        private Button m_AddUserButton;
        private Button m_EnumerateDevicesButton;
        private Button m_CancelButton;
        private HoverLinkLabel list_note;

        private void m_UserList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateButtons();
        }

        private void m_UserList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ModifySelectedUser();
        }

        private void m_UserList_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    this.AddNewUser();
                    return;

                case Keys.Delete:
                    this.RemoveSelectedUsers();
                    return;

                case Keys.F2:
                    this.ModifySelectedUser();
                    return;
            }
        }

        private void m_AddUserButton_Click(object sender, EventArgs e)
        {
            this.AddNewUser();
        }

        private void m_ModifyUserButton_Click(object sender, EventArgs e)
        {
            this.ModifySelectedUser();
        }

        private void m_RemoveUserButton_Click(object sender, EventArgs e)
        {
            this.RemoveSelectedUsers();
        }

        private void m_EnumerateDevicesButton_Click(object sender, EventArgs e)
        {
            // Starts the apply chain: post items, save the rows, then close with OK.
            this.StartBackgroundThreadApply();
        }

        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            // Closes without sending anything; unsaved edits are discarded.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
