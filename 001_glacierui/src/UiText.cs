using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
using System.Web.Security;


public class UiText {

  public static string
  Publisher = StringTable.a(16905);

  public static string
  ProductName = StringTable.a(16915);

  private static string
  versionText = StringTable.a(16992);
  
  public static string Channel = StringTable.a(16927);
  
  public static string Edition {
    get { return EnvironmentInfo.ab() ? StringTable.a(18066) : StringTable.a(18062); }
  }
  
  public static string Version {
    get { return versionText; }
    set { versionText = value; }
  }

  public static string Title {
    get {
      // The build type text depends on the activation state.
      string buildType = ActivationCheck.IsDefault ? StringTable.a(18074) : StringTable.a(18070);
      // The extra suffix is added only when ActivationCheck.IsDefault is true.
      return string.Format(StringTable.a(18079), ProductName, Publisher, buildType) + (
        ActivationCheck.IsDefault ? StringTable.a(18161) : "");
    }
  }
  
  public static string Caption {
    get { return string.Format(StringTable.a(18128), ProductName, Publisher, Version); }
  }
  
  /// <summary>
  /// The format string's placeholders map in this order: 0 Version, 1 page, 2 Publisher, 3 Edition,
  /// 4 Channel, 5 extra. Any reorder must match the format string.
  /// </summary>
  public static string BuildMessage(string page, string extra) {
    return string.Format(StringTable.a(17956), 
      new object[] { 
        Version, 
        page,
        Publisher, 
        Edition, 
        Channel, 
        extra });
  }

  #region Options
  /// <summary>
  /// Each link differs only by page and extra. An empty extra adds nothing to the result.
  /// </summary>
  public static string Link01 { get { return BuildMessage(StringTable.a(17939), ""); } }
  public static string Link02 { get { return BuildMessage(StringTable.a(17945), ""); } }

  public static string Link03 { get { return BuildMessage(StringTable.a(18024), ""); } }
  public static string Link04 { get { return BuildMessage(StringTable.a(18024), StringTable.a(18042)); } }
  public static string Link05 { get { return BuildMessage(StringTable.a(18024), StringTable.a(17991)); } }
  public static string Link06 { get { return BuildMessage(StringTable.a(18008), StringTable.a(17847)); } }
  public static string Link07 { get { return BuildMessage(StringTable.a(17797), ""); } }

  public static string Link08 { get { return BuildMessage(StringTable.a(17895), ""); } }
  public static string Link09 { get { return BuildMessage(StringTable.a(17913), ""); } }

  public static string Link10 { get { return BuildMessage(StringTable.a(17877), ""); } }
  public static string Link11 { get { return BuildMessage(StringTable.a(17707), ""); } }
  public static string Link12 { get { return BuildMessage(StringTable.a(17669), ""); } }

  public static string Link13 { get { return BuildMessage(StringTable.a(17764), ""); } }
  public static string Link14 { get { return BuildMessage(StringTable.a(17764), StringTable.a(17789)); } }

  public static string Link15 { get { return BuildMessage(StringTable.a(17754), ""); } }

  public static string Link16 { get { return BuildMessage(StringTable.a(17598), ""); } }
  public static string Link17 { get {
      return BuildMessage(StringTable.a(17634), StringTable.a(17606)); } }
  public static string Link18 { get { return BuildMessage(StringTable.a(17634), StringTable.a(17622)); } }
  public static string Link19 { get { return BuildMessage(StringTable.a(17634), StringTable.a(17440)); } }

  public static string Link20 { get { return BuildMessage(StringTable.a(17634), StringTable.a(17455)); } }

  public static string Link21 {
    get { return BuildMessage(StringTable.a(17634), StringTable.a(17411)); }
  }

  public static string Link22 {
    get { return BuildMessage(StringTable.a(17434), ""); }
  }

  public static string Link23 { get { return BuildMessage(StringTable.a(17527), ""); } }

  public static string Link24 { get { return BuildMessage(StringTable.a(17495), ""); } }
  public static string Link25 { get { return BuildMessage(StringTable.a(17495), StringTable.a(17325)); } }
  public static string Link26 { get { return BuildMessage(StringTable.a(17495), StringTable.a(17338)); } }

  public static string Link27 { get { return BuildMessage(StringTable.a(17280), ""); } }
  public static string Link28 { get { return BuildMessage(StringTable.a(17299), ""); } }
  public static string ReportOptions { get { return BuildMessage(StringTable.a(17310), ""); } }
  /// <summary>
  /// Embeds this installation's id in the extra part.
  /// </summary>
  public static string Link29 { get { return BuildMessage(StringTable.a(17388),
    string.Format(StringTable.a(17353), ActivationCheck.InstallId)); } }
  
  public static string BuildLinkMessage(string suffix) {
    // The suffix is appended directly after a fixed prefix, with no separator added here.
    return BuildMessage(StringTable.a(17198), StringTable.a(17208) + suffix); }

  public static string Link30 { get { 
      // string.Format renders a null argument as an empty string, so this matches passing "".
      return BuildMessage(StringTable.a(17212), null); } }
  
  public static string Link31 { get {
      return BuildMessage(StringTable.a(17167), null); } }

  public static string Link32 { get {
      return BuildMessage(StringTable.a(17183), ""); } }

  public static string Link33 { get {
      return BuildMessage(StringTable.a(17269), ""); } }

  public static string BuildBinaryMessage(string first, string second) {
    return BuildMessage(StringTable.a(17236),
      string.Format(StringTable.a(17078),
      first, second, ReleaseDate.ToBinary())); }

  public static string BuildPairMessage(string first, string second) {
    return BuildMessage(StringTable.a(17036),
      string.Format(StringTable.a(17132), first, second)); }

  public static string Link34 { get { return BuildMessage(StringTable.a(17091), ""); } }


  public static string Link35 { get { return BuildMessage(StringTable.a(16936), ""); } }
  #endregion

  public static int ReleaseMonth {
    get { return 9; }
  }

  public static int ReleaseYear {
    get { return 2017; }
  }

  #region Names the callers use for the links
  public static string f { get { return Link02; } }
  public static string h { get { return Link04; } }
  public static string i { get { return Link05; } }
  public static string q { get { return Link13; } }
  public static string r { get { return Link14; } }
  public static string x { get { return Link20; } }
  public static string ar { get { return Link30; } }
  public static string at { get { return Link31; } }
  public static string ImportHelpTopic { get { return Link29; } }
  public static string av { get { return Link32; } }
  public static string ap { get { return Link29; } }
  public static string bb { get { return Link35; } }
  public static string m { get { return Link09; } }
  public static string AccessDenied { get { return Link15; } }
  public static string Label { get { return Link16; } }
  public static string Warning { get { return Link06; } }
  #endregion

  #region Names the other parts call these texts by
  public static string ProductVersion { get { return Publisher; } }
  public static string UserName { get { return Version; } set { Version = value; } }
  public static string BuildMode { get { return Edition; } }
  public static string Platform { get { return Channel; } }
  public static string DebugInfo { get { return Title; } }
  public static string ShortInfo { get { return Caption; } }
  public static string ChannelSuffix { get { return Title; } }
  public static string edition { get { return ProductName; } }
  public static string productName { get { return Publisher; } }
  public static string Prefixed(string suffix) { return BuildLinkMessage(suffix); }
  public static string Mailto(string address) { return BuildLinkMessage(address); }
  public static string Tip { get { return Link08; } }
  public static string Compose(string topic, string extra) { return BuildMessage(topic, extra); }
  public static DateTime Timestamp { get { return ReleaseDate; } }
  #endregion

  public static DateTime ReleaseDate {
    // The day is fixed at 28. Only the month and year come from the properties above.
    get { return new DateTime(ReleaseYear, ReleaseMonth, 28); }
  }

  // The help topic 003 EntryDialog asks for (002's twin of the dialog calls it ErrorLogger).
  public static string QuotaExceeded { get { return Link22; } }

}
