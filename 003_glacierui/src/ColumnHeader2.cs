/*
 * Holds the state of one grid column header: its two cell formats, bounds, indexes, height,
 * caption, name, sort order, weight and layout offset. Most members simply store values, but the
 * setters of Height and Caption notify the owning ColumnCollection so it can relayout or repaint.
 * The Name setter validates against that collection, and the DisplayIndex setter hands the move to
 * it. The collection must be attached through Grid before any of these reach it, and Draw passes
 * the header to a HeaderRenderer for painting.
 */
using System;
using System.Drawing;
using System.Text;

public class ColumnHeader2
{
    public CellFormat TextFormat
    {
    	get
        {
	        return textFormat;
        }
    }

    public CellFormat AlternateTextFormat
    {
        get
        {
	        return alternateTextFormat;
        }
    }

    /// <summary>
    /// Stays null until the internal Grid setter attaches the header. Renderer, Height, Caption,
    /// Name and DisplayIndex check for null, but Font reads grid.OwnerFont directly and so needs an
    /// attached grid.
    /// </summary>
    private ColumnCollection grid;

    internal ColumnCollection Grid
    {
    	get
        {
	        return grid;
        }
        set
        {
	        grid = value;
        }
    }

    private Rectangle bounds;

    internal Rectangle Bounds
    {
    	get
        {
	        return bounds;
        }
        set
        {
	        bounds = value;
        }
    }

    /// <summary>
    /// Draw passes this flag to the painter, so the header is drawn pressed or not according to it.
    /// </summary>
    public bool Pressed;

    private bool hidden;

    private int sortOrder;

    private int layoutOffset;

    internal int GridIndex
    {
    	get
        {
	        return gridIndex;
        }
        set
        {
	        gridIndex = value;
        }
    }

    internal int SlotIndex
    {
        get
        {
	        return slotIndex;
        }
        set
        {
	        slotIndex = value;
        }
    }

    public Rectangle Bounds2
    {
        get { return this.Bounds; }
    }

    public GridControl Renderer
    {
        get { if (this.Grid == null) return null; return this.Grid.Owner; }
    }

    public Font Font
    {
        get { return grid.OwnerFont; }
    }

    public int Height
    {
        get { return height; }
        set
        {
            // Returning early on an unchanged value avoids a needless Relayout. An unattached or
            // hidden owner gets only the stored value.
            if (height == value) return;
            this.height = value;
            if (grid != null && grid.IsOwnerVisible) grid.Relayout();
        }
    }

    public string Caption
    {
        get { return caption; }
        set
        {
            this.caption = value;
            // InvalidateOwner is called even when the caption is unchanged.
            if (grid != null) grid.InvalidateOwner();
        }
    }

    public string Name
    {
        get { return name; }
        set
        {
            // The checks run in order: the header must be attached with a visible owner, the name
            // must be non-empty, and grid.get_g must return non-null for it. A null value throws
            // from value.Length.
            if (grid == null || !grid.IsOwnerVisible)
                throw new Exception(StringResources.GetString(9834));
            if (value.Length == 0)
                throw new Exception(StringResources.GetString(10137));
            if (grid.get_g(value) == null)
                throw new Exception(StringResources.GetString(10239));
            name = value;
        }
    }

    // fields
    private CellFormat textFormat = new CellFormat();
    private CellFormat alternateTextFormat = new CellFormat();

    /// <summary>
    /// Both indexes stay -1 until the collection assigns them, so DisplayIndex and SlotNumber
    /// report -1 for a header that has not been placed.
    /// </summary>
    private int gridIndex = -1;
    private int slotIndex = -1;

    private int height = 50;

    private string name = string.Empty;
    private string caption = string.Empty;

    /// <summary>
    /// Both constructors assign the name field directly, so they skip the validation in the Name
    /// setter.
    /// </summary>
    public ColumnHeader2(string name)
    {
        this.name = name;
    }

    public ColumnHeader2(string name, string caption)
    {
        this.name = name;
        this.caption = caption;
    }

    // properties

    public int DisplayIndex
    {
        get
        {
	        return this.GridIndex;
        }
        set
        {
	        // When the header is unattached, setting the display index does nothing.
	        if (grid != null)
		        grid.MoveColumn(this, value);
        }
    }

    public int SlotNumber
    {
        get
        {
	        return this.SlotIndex;
        }
    }

    // public

    public virtual void Draw(Graphics dc, HeaderRenderer painter, Rectangle r)
    {
        // Only TextFormat is passed. AlternateTextFormat is not used here.
        painter.DrawHeader(dc, r, this, this.TextFormat, Pressed);
    }

    public bool Hidden
    {
        get
        {
	        return hidden;
        }
        set
        {
	        hidden = value;
        }
    }

    private float weight = 100f;

    public float Weight
    {
    	get
        {
	        return weight;
        }
        set
        {
	        weight = value;
        }
    }

    public int SortOrder
    {
    	get
        {
	        return sortOrder;
        }
        set
        {
	        sortOrder = value;
        }
    }

    internal int LayoutOffset
    {
    	get
        {
	        return layoutOffset;
        }
        set
        {
	        layoutOffset = value;
        }
    }
}
