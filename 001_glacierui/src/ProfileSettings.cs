/*
 * Holds a selection mode and three flags and converts them to and from SavedSetting entries:
 * WriteTo adds one mode entry and three flag entries to the given container and returns it, while
 * ReadFrom starts from defaults and overwrites only the keys it finds. Active is neither written
 * nor read.
 */
using System;

public class ProfileSettings {
    public SelectionMode Mode = SelectionMode.c;
	public bool Active;
	public bool OptionC;
    public bool OptionD;
    public bool OptionE;
    
	public SavedSetting WriteTo(SavedSetting pf) {
		switch (Mode) {
			case SelectionMode.a:
				pf.b(new SavedSetting(StringTable.a(27380), StringTable.a(27328)));
				break;
			case SelectionMode.b:
				pf.b(new SavedSetting(StringTable.a(27380), StringTable.a(27332)));
				break;
			case SelectionMode.c:
				pf.b(new SavedSetting(StringTable.a(27380), StringTable.a(27340)));
				break;
			// An unknown Mode is written with the same value as c, so reading it back yields mode
			// c.
			default:
				pf.b(new SavedSetting(StringTable.a(27380), StringTable.a(27340)));
				Logger.Instance.Warning(StringTable.a(27345));
				break;
		}

		pf.b(new SavedSetting(StringTable.a(27146), this.OptionC));
        pf.b(new SavedSetting(StringTable.a(27161), this.OptionD));
        pf.b(new SavedSetting(StringTable.a(27239), this.OptionE));
        return pf;
	}

    public static ProfileSettings ReadFrom(SavedSetting pg) {
        ProfileSettings w = new ProfileSettings();
        // Any exception is logged and the fields read so far are kept; a failure while reading the
        // first flag key returns the stored Mode with all three flags false.
        try {
            SavedSetting z = pg.c(StringTable.a(27380));
            if (z != null) {
                string v = z.a;
                if (v == StringTable.a(27328))
                    w.Mode = SelectionMode.a;
                else if (v == StringTable.a(27332))
                    w.Mode = SelectionMode.b;
                else if (v == StringTable.a(27340))
                    w.Mode = SelectionMode.c;
                else
                    Logger.Instance.Warning(StringTable.a(27255));
            }


            SavedSetting x = pg.c(StringTable.a(27146));
            if (x != null)
                w.OptionC = x.fl_;

            SavedSetting y = pg.c(StringTable.a(27161));
            if (y != null)
                w.OptionD = y.fl_;

            SavedSetting aa = pg.c(StringTable.a(27239));
            if (aa != null)
                w.OptionE = aa.fl_;

        } catch (Exception ab) {
            Logger.Instance.Warning(StringTable.a(27054) + ab.ToString());
        }
        return w;
    }
}
