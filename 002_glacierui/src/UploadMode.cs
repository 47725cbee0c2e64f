/// <summary>
/// The values of Options.Mode that the sync options dialog's three mode buttons stand for, top to
/// bottom: new files only, changed files only, or both (the default).
/// </summary>
public static class UploadMode
{
    public const int ProcessAndUpload = 0;

    public const int ProcessOnly = 1;

    public const int UploadOnly = 2;
}
