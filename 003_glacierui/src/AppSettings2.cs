/// <summary>
/// The program's settings as this part names them. The values live in the one settings store,
/// AppConfig, so every part reads and changes the same ones.
/// </summary>
public class AppSettings2
{
    private static readonly AppSettings2 instance = new AppSettings2();

    private AppSettings2()
    {
    }

    public static AppSettings2 AppContext { get { return instance; } }

    private static AppConfig Store { get { return AppConfig.DefaultEntry; } }

    // Window sizes, positions, column widths and splitters, one child per window.
    public SettingNode SettingsStore { get { return Store.aa; } }

    public void WriteToDisk()
    {
        Store.WriteToDisk();
    }
}
