/*
 * Runs one file transfer: once object_id and the base step succeed, downloads into TmpFileName and
 * then writes or moves it to tempMovePath; Finally queues any leftover temporary file for
 * deletion.
 */
using System;

public class FileTransfer : TransferTask
{
    public FileTransfer(TaskContext owner, ItemInfo fileInformation)
        : base(owner, fileInformation)
    {
    }

    public override bool Do()
    {
        if (!object_id())
            return false;

        if (!base.Do())
            return false;

        // A newly created file counts as success and skips the download.
        if (WasNewlyCreatedFile)
            return true;

        log(String.Format(strings.data_download, AppInfo.data_type_name, AppState2.fileInformation.name));
        if (!DownloadFile(AppState2.downloadUri, TmpFileName, fileInformation))
        {
            last_event = 0;
            logError(String.Format(strings.data_download_fail, AppInfo.data_type_name, AppState2.fileInformation.name));
            return false;
        }

        log(String.Format(strings.data_download_done, AppInfo.data_type_name, AppState2.fileInformation.name));
        // Resumable or secured transfers go through WriteToFile, whose result becomes the task's
        // result; others are moved unchanged.
        if (IsResumable || IsSecured)
            return WriteToFile(TmpFileName, tempMovePath);

        FileSystemHelper.MoveFile(TmpFileName, tempMovePath);
        return true;
    }

    public override void Finally()
    {
        if (FileSystemHelper.FileExists(TmpFileName))
            DeferredDeleter.QueueDeletion(TmpFileName);
        base.Finally();
    }
}
