public class ConnectionInfo {

  public string Value;
  public string Alternate;
  public bool IsEnabled;

  /// <summary>
  /// Each constructor sets only one of IsEnabled and Alternate. The other keeps its default, false
  /// or null.
  /// </summary>
  public ConnectionInfo(string value, bool isEnabled) {
    Value = value;
    IsEnabled = isEnabled;
   }

  public ConnectionInfo(string value, string alternate) {
    Value = value;
    Alternate = alternate;
  }

}
