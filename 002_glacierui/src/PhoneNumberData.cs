using System.IO;

public class PhoneNumberData : PhoneNumberFormats
{
    private static volatile PhoneNumberData instance = null;

    private static object syncRoot = new object();

    /// <summary>
    /// Double-checked locking on a volatile field creates one instance, so the file is read once.
    /// </summary>
    // The name another part calls the store by.
    public static PhoneNumberData Default { get { return Instance; } }

    public static PhoneNumberData Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new PhoneNumberData();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The settings file sits in the storage folder.
    /// </summary>
    private PhoneNumberData() : base(Path.Combine(AppPaths.StorageFolder, StringTable2.a(21792)))
    {
    }
}
