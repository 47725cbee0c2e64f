/// <summary>
/// Plain holder pairing a LoadMode, Primary or Secondary, with an owning ColumnHeader2.
/// </summary>
public class IntDecoder {
  public IntDecoder.LoadMode Mode;
  public ColumnHeader2 Owner;
  public IntDecoder() {
  }

  public enum LoadMode {
    Primary = 1,
    Secondary = 2,
  }
}
