/// <summary>
/// Holds one grid column header's state (width, caption, name, padding, margin, indices,
/// visibility, weight, sort order) and reports display-affecting changes to the ColumnCollection it
/// is attached to. The collection is attached through the internal Table property. Until then,
/// Width and Caption changes are only stored, setting Position does nothing, Grid returns null and
/// the Name setter throws. The constructors set the name directly and skip the Name setter's
/// checks. Drawing is passed to a ColumnHeaderRenderer.
/// </summary>
public class ColumnHeader2 {
  private ColumnCollection table;
  public CellFormat Padding {
    get {
      return padding;
    }
  }
  public CellFormat Margin {
    get {
      return margin;
    }
  }
  private System.Drawing.Rectangle bounds;
  internal ColumnCollection Table {
    get {
      return table;
    }
    set {
      table = value;
    }
  }
  internal System.Drawing.Rectangle Bounds {
    get {
      return bounds;
    }
    set {
      bounds = value;
    }
  }
  internal int ColumnIndex {
    get {
      return columnIndex;
    }
    set {
      columnIndex = value;
    }
  }
  internal int RowIndex {
    get {
      return rowIndex;
    }
    set {
      rowIndex = value;
    }
  }
  public System.Drawing.Rectangle DisplayBounds {
    get {
      // Same rectangle as the internal Bounds, exposed read-only.
      return this.Bounds;
    }
  }
  public DataGrid Grid {
    get {
      if (this.Table == null) {
        return null;
      }
      return this.Table.Owner;
    }
  }
  public System.Drawing.Font HeaderFont {
    get {
      return table.OwnerFont;
    }
  }
  public int Width {
    set {
      // Assigning the current width returns early, so no relayout is triggered.
      if (width == value) {
        return;
      }
      width = value;
      // Relayout happens only with an attached collection whose owner is visible; otherwise the
      // width is just stored.
      if (table != null && table.HasVisibleOwner) {
        table.RefreshLayout();
      }
    }
    get {
      return width;
    }
  }
  public string Caption {
    get {
      return caption;
    }
    set {
      caption = value;
      // There is no equality check, so every assignment invalidates the owner, even an unchanged
      // caption.
      if (table != null) {
        table.InvalidateOwner();
      }
    }
  }
  public string Name {
    get {
      return name;
    }
    set {
      if (table == null) {
        throw new System.Exception(StringTable.a(53792));
      }
      if (!table.HasVisibleOwner) {
        throw new System.Exception(StringTable.a(53792));
      }
      if (value.Length == 0) {
        throw new System.Exception(StringTable.a(53873));
      }
      // A non-null lookup by the new name counts as a taken name.
      if (table[value] != null) {
        throw new System.Exception(StringTable.a(53839));
      }
      name = value;
    }
  }
  private CellFormat padding = new CellFormat();
  private CellFormat margin = new CellFormat();
  /// <summary>
  /// Both indices start at -1, which Position and Order report until they are set through
  /// ColumnIndex and RowIndex.
  /// </summary>
  private int columnIndex = -1;
  private int rowIndex = -1;
  private int width = 50;
  private string name = string.Empty;
  private string caption = string.Empty;
  public bool isHighlighted = false;
  private bool visible = false;
  private int sortOrder = 0;
  private int spacing = 0;
  private float weight = 100f;

  public ColumnHeader2(string name) {
    this.name = name;
  }

  public ColumnHeader2(string name, string caption) {
    this.name = name;
    this.caption = caption;
  }

  public int Position {
    set {
      if (table == null) {
        return;
      }
      // The getter reads ColumnIndex back, not the value passed, so the result depends on what
      // MoveColumn does.
      table.MoveColumn(this, value);
    }
    get {
      return this.ColumnIndex;
    }
  }

  public int Order {
    get {
      return this.RowIndex;
    }
  }

  public virtual void Draw(System.Drawing.Graphics dc, ColumnHeaderRenderer painter,
      System.Drawing.Rectangle r) {
    // The painter gets Padding and the public isHighlighted flag but not Margin.
    painter.DrawHeader(dc, r, this, Padding, isHighlighted);
  }

  public bool Visible {
    get {
      return visible;
    }
    set {
      visible = value;
    }
  }

  public float Weight {
    get {
      return weight;
    }
    set {
      weight = value;
    }
  }

  public int SortOrder {
    get {
      return sortOrder;
    }
    set {
      sortOrder = value;
    }
  }

  internal int Spacing {
    get {
      return spacing;
    }
    set {
      spacing = value;
    }
  }

  // The names another part calls Width and Order by.
  public int j { set { Width = value; } }
  public int SlotNumber { get { return Order; } }
}
