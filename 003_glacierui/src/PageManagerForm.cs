/*
 * Lets the user view, add, edit and delete pages for a task context, then save them and close.
 * Once the form is shown, the pages are loaded into list rows whose Tag holds each TextPair.
 * Saving runs as a chain: the save task's finish handler starts a reload task built from the
 * current rows, and only a successful reload closes the form with OK. Each finish handler re-posts
 * itself with BeginInvoke when called off the UI thread. Any Items value other than 7 shows an
 * error report in the status label and leaves the form open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public partial class PageManagerForm : StatusForm {
    private TaskContext context;
    // Empty until a load succeeds, so that a save after a failed load sends the rows shown.
    private TextPair[] pages = new TextPair[0];

    /// <summary>
    /// context is assigned before InitGuiControls because that method writes it into the label.
    /// Loading is deferred to the Shown event.
    /// </summary>
    public PageManagerForm(TaskContext a) : base(new Size(700, 525))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        context = a;
        InitGuiControls();
        BindToGuiEvents();
        Shown += OnShown;
    }

    private void LoadPages()
    {
        LoadPagesTask task = new LoadPagesTask(context);
        ((RequestTask)task).Finished += new RequestTask.ItemEventHandler(OnPagesLoaded);
        TaskProcessor.g(task);
    }

    /// <summary>
    /// Example: with Items 7, pages becomes the task's Records and the list is rebuilt. With any
    /// other value, pages and the rows stay as they were. UpdateButtons runs after Clear because
    /// the selection is gone.
    /// </summary>
    private void OnPagesLoaded(RequestTask task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new RequestTask.ItemEventHandler(OnPagesLoaded), new object[] { task });
            return;
        }
        if (7 != task.Items)
        {
            ErrorReporter.ShowErrorReport(task, statusLabel);
            return;
        }
        pages = (task as LoadPagesTask).Records;
        pagesListView.Items.Clear();
        UpdateButtons();
        foreach (TextPair page in pages)
        {
            AddPageItem(page);
        }
    }

    /// <summary>
    /// Passes the pages array as last set by OnPagesLoaded. The current list rows are passed later,
    /// by ReloadPages.
    /// </summary>
    private void SavePages()
    {
        SavePagesTask task = new SavePagesTask(context, pages);
        task.Finished += new RequestTask.ItemEventHandler(OnPagesSaved);
        TaskProcessor.g(task);
    }

    private void OnPagesSaved(RequestTask task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new RequestTask.ItemEventHandler(OnPagesSaved), new object[] { task });
            return;
        }
        if (7 != task.Items)
        {
            ErrorReporter.ShowErrorReport(task, statusLabel);
            return;
        }
        ReloadPages();
    }

    /// <summary>
    /// Takes the TextPair from every row's Tag in display order, so additions, edits and deletions
    /// made in the list all go into the reload task.
    /// </summary>
    private void ReloadPages()
    {
        List<TextPair> list = new List<TextPair>();
        foreach (ListViewItem item in pagesListView.Items)
        {
            list.Add(item.Tag as TextPair);
        }
        ReloadPagesTask task = new ReloadPagesTask(context, list.ToArray());
        task.Finished += new RequestTask.ItemEventHandler(OnPagesReloaded);
        TaskProcessor.g(task);
    }

    /// <summary>
    /// Last link of the save chain, and the only place the form closes with OK.
    /// </summary>
    private void OnPagesReloaded(RequestTask task)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new RequestTask.ItemEventHandler(OnPagesReloaded), new object[] { task });
            return;
        }
        if (7 != task.Items)
        {
            ErrorReporter.ShowErrorReport(task, statusLabel);
            return;
        }
        DialogResult = DialogResult.OK;
        Close();
    }

    private void AddPage()
    {
        PageEditDialog dialog = new PageEditDialog(null);
        if (DialogResult.OK != dialog.ShowDialog())
        {
            return;
        }
        // No check is made for an existing key, so adding a key already listed gives a second row
        // with it.
        AddPageItem(dialog.Credentials);
    }

    private void DeleteSelectedPages()
    {
        if (!pagesListView.HasSelection)
        {
            return;
        }
        // The selection is copied first so that removing rows does not change the collection being
        // enumerated.
        List<ListViewItem> selected = new List<ListViewItem>();
        foreach (ListViewItem item in pagesListView.SelectedItems)
        {
            selected.Add(item);
        }
        foreach (ListViewItem item in selected)
        {
            pagesListView.Items.Remove(item);
        }
    }

    private void EditSelectedPage()
    {
        if (!pagesListView.HasSingleSelection)
        {
            return;
        }
        // The dialog starts from the selected row's TextPair, where AddPage passes null.
        PageEditDialog dialog = new PageEditDialog(pagesListView.SelectedItems[0].Tag as TextPair);
        if (DialogResult.OK != dialog.ShowDialog())
        {
            return;
        }
        UpdatePageItem(dialog.Credentials);
    }

    protected override void InitGuiControls()
    {
        // Formats the label's own text with context, so it relies on a placeholder in that text
        // and only works as intended the first time.
        contextLabel.Text = string.Format(contextLabel.Text, context);
    }

    protected override void BindToGuiEvents()
    {
        pagesListView.SelectedIndexChanged += OnSelectedIndexChanged;
        pagesListView.MouseDoubleClick += OnMouseDoubleClick;
        pagesListView.KeyUp += OnKeyUp;
        addButton.Click += OnAddClick;
        editButton.Click += OnEditClick;
        deleteButton.Click += OnDeleteClick;
        saveButton.Click += OnSaveClick;
        cancelButton.Click += OnCancelClick;
        helpLinkLabel.Click += OnHelpClick;
    }

    protected override void UpdateStatusBar(string text)
    {
        statusLabel.Text = text;
    }

    /// <summary>
    /// Cancel and help stay usable while busy. On re-enable, UpdateButtons narrows edit and delete
    /// back to what the selection allows.
    /// </summary>
    protected override void EnableGuiControlsAndShowAnimation(bool animation)
    {
        pagesListView.Enabled = !animation;
        addButton.Enabled = !animation;
        editButton.Enabled = !animation;
        deleteButton.Enabled = !animation;
        saveButton.Enabled = !animation;
        animationPictureBox.Visible = animation;
        if (!animation)
        {
            UpdateButtons();
        }
    }

    private void UpdateButtons()
    {
        editButton.Enabled = pagesListView.HasSingleSelection;
        deleteButton.Enabled = pagesListView.HasSelection;
    }

    private void AddPageItem(TextPair page)
    {
        ListViewItem item = new ListViewItem(page.Key);
        item.SubItems.Add(page.Value);
        item.Tag = page;
        pagesListView.Items.Add(item);
    }

    /// <summary>
    /// Matches rows by Key and replaces the second column and Tag of the first match only. If the
    /// dialog returns a key no row has, nothing changes.
    /// </summary>
    private void UpdatePageItem(TextPair page)
    {
        foreach (ListViewItem item in pagesListView.Items)
        {
            if ((item.Tag as TextPair).Key == page.Key)
            {
                item.SubItems[1].Text = page.Value;
                item.Tag = page;
                break;
            }
        }
    }

    private void OnShown(object sender, EventArgs e)
    {
        LoadPages();
    }

    private void OnSelectedIndexChanged(object sender, EventArgs e)
    {
        UpdateButtons();
    }

    private void OnMouseDoubleClick(object sender, MouseEventArgs e)
    {
        EditSelectedPage();
    }

    /// <summary>
    /// F2 edits, Insert adds and Delete removes the selection. Other keys are ignored.
    /// </summary>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        Keys key = e.KeyCode;
        if (key == Keys.F2)
        {
            EditSelectedPage();
            return;
        }
        switch (key)
        {
            case Keys.Insert:
                AddPage();
                return;
            case Keys.Delete:
                DeleteSelectedPages();
                return;
        }
    }

    private void OnAddClick(object sender, EventArgs e)
    {
        AddPage();
    }

    private void OnEditClick(object sender, EventArgs e)
    {
        EditSelectedPage();
    }

    private void OnDeleteClick(object sender, EventArgs e)
    {
        DeleteSelectedPages();
    }

    private void OnSaveClick(object sender, EventArgs e)
    {
        SavePages();
    }

    /// <summary>
    /// Closes without sending anything, so changes made in the list are dropped.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private static void OnHelpClick(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelpTopic(MessageTexts.Link24);
    }
}
