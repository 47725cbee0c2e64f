/*
 * Wraps one OpenFileDialog so a caller can pick a location. When the OS major version is below 6,
 * a FolderBrowserDialog is shown instead and its path is copied into the wrapped dialog. Otherwise
 * the dialog's native object is driven through reflection calls looked up by name. Either way, the
 * selection is read back through FileNames or SelectedPaths.
 */
using System;
using System.Windows.Forms;

public class FileDialogWrapper
{
    public string InitialDirectory
    {
        get { return dialog.InitialDirectory; }
        set { dialog.InitialDirectory = value; }
    }

    public string[] FileNames
    {
        get { return dialog.FileNames; }
    }

    public bool Multiselect
    {
        get { return dialog.Multiselect; }
        set { dialog.Multiselect = value; }
    }

    /// <summary>
    /// A single instance backs every property and both branches of ShowPicker, so FileNames
    /// reflects the most recent pick.
    /// </summary>
    private OpenFileDialog dialog = new OpenFileDialog();

    public FileDialogWrapper()
    {
        dialog.CheckFileExists = false;
    }

    // The names another part calls these by.
    public string[] SelectedPaths { get { return FileNames; } }

    public bool Show(IntPtr owner) { return ShowPicker(owner); }

    public bool ShowPicker(IntPtr owner)
    {
        bool result = false;
        if (Environment.OSVersion.Version.Major < 6)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = InitialDirectory;
            result = DialogResult.OK == folderBrowserDialog.ShowDialog();
            // Copied whether or not the user pressed OK, so after a cancel FileNames still holds
            // the browser's path while the method returns false.
            dialog.FileName = folderBrowserDialog.SelectedPath;
            return result;
        }

        ReflectionHelper reflection = new ReflectionHelper(StringTable.a(55132));
        Type dialogType = reflection.FindType(StringTable.a(54820));
        object nativeDialog = reflection.InvokeMethod(dialog, StringTable.a(55021), new object[0]);
        reflection.InvokeMethod(dialog, StringTable.a(54961), new object[] { nativeDialog });
        // Reads the current option bits, ORs in one flag read from a static field, and writes the
        // result back before the dialog is shown.
        uint options = (uint)reflection.InvokeMethodOfType(typeof(FileDialog), dialog, StringTable.a(54792), new object[0]);
        options |= (uint)reflection.GetStaticFieldValue(StringTable.a(54979), StringTable.a(54996));
        reflection.InvokeMethodOfType(dialogType, nativeDialog, StringTable.a(55014), new object[] { options });
        uint cookie = 0u;
        object events = reflection.CreateInstance(StringTable.a(54917), new object[] { dialog });
        object[] adviseArgs = new object[] { events, cookie };
        reflection.InvokeMethodByName(dialogType, nativeDialog, StringTable.a(54785), adviseArgs);
        // Reflection writes ref and out results back into the argument array, so the registration
        // cookie must be read from adviseArgs rather than from the local.
        cookie = (uint)adviseArgs[1];
        try
        {
            // Returns true only when the show call returns exactly 0.
            result = (int)reflection.InvokeMethodOfType(dialogType, nativeDialog, StringTable.a(54807), new object[] { owner }) == 0;
        }
        finally
        {
            // Runs even if showing throws, so the events registration is always undone with its
            // cookie. KeepAlive keeps the events object reachable until this point.
            reflection.InvokeMethodOfType(dialogType, nativeDialog, StringTable.a(54808), new object[] { cookie });
            GC.KeepAlive(events);
        }
        return result;
    }
}
