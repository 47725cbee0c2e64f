// One thing under several names, for the tools' screens: vault tags, vault description, program
// options (see Joins.cs).
global using StatusForm = TaskProcessingForm;
global using PageEditDialog = LoginForm;
global using KeyValueItem = TaskContext;
global using StringPair = TaskContext;
global using LoadPagesTask = RecordListLoader;
global using SavePagesTask = RecordSubmitter;
global using ReloadPagesTask = RecordUploader;
global using FilePicker = FileDialogWrapper;
global using BorderedControl = BorderedUserControl;
