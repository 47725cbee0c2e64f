using System;

/// <summary>
/// Builds the product, version and user texts used in support messages and crash logs. Every
/// message helper goes through Compose, so they all share one argument order.
/// </summary>
public class ReportStrings {
    public static string ProductVersion = StringTable2.a(17060);

    public static string ProductName = StringTable2.a(17114);

    private static string userName = StringTable2.a(17099);

    public static string Platform = StringTable2.a(17110);

    public static string BuildMode {
        get {
            // The choice of build mode text rests only on the result of Resources.aa(), which is
            // read anew on every access.
            return Resources.aa() ? StringTable2.a(18042) : StringTable2.a(17990);
        }
    }

    public static string UserName {
        get { return userName; }
        set { userName = value; }
    }

    public static string DebugInfo {
        get {
            // AppState.gr_ is read twice, once for the mode text and once for the optional suffix,
            // so both follow the same flag value at the time of the call.
            string mode = AppState.gr_ ? StringTable2.a(18034) : StringTable2.a(18046);

            return String.Format(StringTable2.a(18039), ProductName, ProductVersion, mode) + (AppState.gr_ ? StringTable2.a(18077) : "");
        }
    }

    public static string ShortInfo {
        get {
            return String.Format(StringTable2.a(18108), ProductName, ProductVersion, UserName);
        }
    }

    /// <summary>
    /// The format arguments are in the order user name, topic, version, build mode, platform,
    /// extra. Every format string passed through here must use indexes 0 to 5 in that order.
    /// </summary>
    public static string Compose(string topic, string extra) {
        return String.Format(StringTable2.a(18080), UserName, topic, ProductVersion, BuildMode, Platform, extra);
    }

    public static string Heading {
        get { return Compose(StringTable2.a(18171), ""); }
    }

    public static string Footer {
        get { return Compose(StringTable2.a(18165), ""); }
    }

    public static string Notice {
        get { return Compose(StringTable2.a(18148), ""); }
    }

    public static string NoticeWithDetails {
        get { return Compose(StringTable2.a(18148), StringTable2.a(18194)); }
    }

    public static string NoticeWithLink {
        get { return Compose(StringTable2.a(18148), StringTable2.a(18191)); }
    }

    public static string Warning {
        get { return Compose(StringTable2.a(18228), StringTable2.a(18271)); }
    }

    public static string Hint {
        get { return Compose(StringTable2.a(18241), ""); }
    }

    public static string Tip {
        get { return Compose(StringTable2.a(18287), ""); }
    }

    public static string Help {
        get { return Compose(StringTable2.a(18325), ""); }
    }

    public static string Reference {
        get { return Compose(StringTable2.a(18353), ""); }
    }

    public static string Summary {
        get { return Compose(StringTable2.a(18339), ""); }
    }

    public static string Subject {
        get { return Compose(StringTable2.a(18369), ""); }
    }

    public static string Body {
        get { return Compose(StringTable2.a(18400), ""); }
    }

    public static string BodyWithNote {
        get { return Compose(StringTable2.a(18400), StringTable2.a(17417)); }
    }

    public static string Header {
        get { return Compose(StringTable2.a(17458), ""); }
    }

    public static string Label {
        get { return Compose(StringTable2.a(17494), ""); }
    }

    public static string ActionOne {
        get { return Compose(StringTable2.a(17514), StringTable2.a(17550)); }
    }

    public static string ActionTwo {
        get { return Compose(StringTable2.a(17514), StringTable2.a(17598)); }
    }

    public static string ActionThree {
        get { return Compose(StringTable2.a(17514), StringTable2.a(17580)); }
    }

    public static string ActionFour {
        get { return Compose(StringTable2.a(17514), StringTable2.a(17575)); }
    }

    public static string ActionFive {
        get { return Compose(StringTable2.a(17514), StringTable2.a(17611)); }
    }

    public static string ErrorLogger {
        get { return Compose(StringTable2.a(17650), ""); }
    }

    public static string Question {
        get { return Compose(StringTable2.a(17695), ""); }
    }

    public static string Option {
        get { return Compose(StringTable2.a(17727), ""); }
    }

    public static string OptionWithNote {
        get { return Compose(StringTable2.a(17727), StringTable2.a(17753)); }
    }

    public static string OptionWithHint {
        get { return Compose(StringTable2.a(17727), StringTable2.a(17746)); }
    }

    public static string Answer {
        get { return Compose(StringTable2.a(17740), ""); }
    }

    public static string Details {
        get { return Compose(StringTable2.a(17787), ""); }
    }

    public static string Context {
        get { return Compose(StringTable2.a(17782), ""); }
    }

    public static string VersionNote {
        // AppState.gn_ is formatted into the extra text before Compose runs, so its value is fixed
        // at the moment the property is read.
        get { return Compose(StringTable2.a(17816), String.Format(StringTable2.a(17797), AppState.gn_)); }
    }

    public static string Mailto(string address) {
        // The address is appended without any escaping, so the caller decides what characters
        // reach the message.
        return Compose(StringTable2.a(17830), StringTable2.a(17876) + address);
    }

    public static string Signature {
        // Passes null rather than an empty string as the extra text; String.Format writes a null
        // argument as empty text.
        get { return Compose(StringTable2.a(17864), null); }
    }

    public static string Greeting {
        get { return Compose(StringTable2.a(17863), null); }
    }

    public static string Closing {
        get { return Compose(StringTable2.a(17911), ""); }
    }

    public static string Disclaimer {
        get { return Compose(StringTable2.a(16913), ""); }
    }

    public static string ComposeStamped(string first, string second) {
        // ReleaseDate.ToBinary() puts the date in as a long integer rather than as readable text,
        // so whatever reads it must turn it back with DateTime.FromBinary.
        return Compose(StringTable2.a(16944), String.Format(StringTable2.a(16990), first, second, ReleaseDate.ToBinary()));
    }

    public static string ComposeFormatted(string first, string second) {
        return Compose(StringTable2.a(17016), String.Format(StringTable2.a(17048), first, second));
    }

    public static string Epilogue {
        get { return Compose(StringTable2.a(17035), ""); }
    }

    public static int ReleaseMonth {
        get { return 2; }
    }

    public static int ReleaseYear {
        get { return 2016; }
    }

    public static DateTime ReleaseDate {
        // Gives the fixed date of the 28th day of month 2 of year 2016. This day exists in every
        // year, so the constructor cannot throw here.
        get { return new DateTime(ReleaseYear, ReleaseMonth, 28); }
    }
}
