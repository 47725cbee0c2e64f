/*
 * Wraps an OpenFileDialog whose CheckFileExists is off, with InitialDirectory, Multiselect and
 * SelectedFileNames forwarded to it. BrowseForFolder lets the user pick a folder and leaves the
 * result where SelectedFileNames can read it. On OS major versions below 6 it shows a
 * FolderBrowserDialog. On later versions it drives members of the same OpenFileDialog through
 * MemberInvoker, using names taken from StringResources.
 */
using System;
using System.Windows.Forms;

public class FileSelector
{
    // properties

    public string InitialDirectory
    {
        get { return dialog.InitialDirectory; }
        set { dialog.InitialDirectory = value; }
    }

    public string[] SelectedFileNames { get { return dialog.FileNames; } }

    public bool Multiselect
    {
        get { return dialog.Multiselect; }
        set { dialog.Multiselect = value; }
    }

    // fields
    private OpenFileDialog dialog = new OpenFileDialog();

    // public

    public FileSelector()
    {
        dialog.CheckFileExists = false;
    }

    public bool BrowseForFolder(IntPtr owner)
    {
        bool result = false;

        if (Environment.OSVersion.Version.Major < 6)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.SelectedPath = InitialDirectory;
            result = DialogResult.OK == folderDialog.ShowDialog();
            // The selected path is copied into the dialog even when the user cancels, so
            // SelectedFileNames then holds the folder browser's initial or prior path.
            dialog.FileName = folderDialog.SelectedPath;
            return result;
        }

        MemberInvoker invoker = new MemberInvoker(StringResources.GetString(9592));
        Type shell = invoker.a(StringResources.GetString(9880));

        object vistaDialog = invoker.c(dialog, StringResources.GetString(9979), new object[0]);
        invoker.c(dialog, StringResources.GetString(9555), new object[] { vistaDialog });

        // The current flags are read from the dialog, extended with the value from invoker.i, and
        // written to vistaDialog before it is shown.
        uint dwFlags = (uint)invoker.e(typeof(FileDialog), dialog, StringResources.GetString(9544), new object[0]);
        dwFlags |= (uint)invoker.i(StringResources.GetString(9917), StringResources.GetString(9896));

        invoker.e(shell, vistaDialog, StringResources.GetString(9961), new object[] { dwFlags });

        uint dwCookie = 0u;
        object events = invoker.b(StringResources.GetString(9950), new object[] { dialog });
        object[] adviseArgs = new object[] { events, dwCookie };
        invoker.f(shell, vistaDialog, StringResources.GetString(9551), adviseArgs);
        // dwCookie is reloaded from the argument array after the call and is needed by the call in
        // the finally block.
        dwCookie = (uint)adviseArgs[1];
        try
        {
            // The result is true only when the invoked member returns 0.
            result = (int)invoker.e(shell, vistaDialog, StringResources.GetString(9777), new object[] { owner }) == 0;
        }
        finally
        {
            // This cleanup call runs even if showing throws, and GC.KeepAlive keeps the events
            // object reachable until it completes.
            invoker.e(shell, vistaDialog, StringResources.GetString(9788), new object[] { dwCookie });
            GC.KeepAlive(events);
        }
        return result;
    }
}
