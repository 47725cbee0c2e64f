/*
 * Option holders for an ObjectTree control. Each setter stores its value and asks the owning tree
 * to repaint, and some first rebuild the border so the layout change is in place before the
 * redraw. BorderOptions, LayoutSettings and DisplayOptions all act on the tree passed to their
 * constructors, and ControlPalette supplies one shared system pen.
 */
using System.Drawing;
using System.Windows.Forms;

public class BorderOptions {
	private ObjectTree lv;
	private BorderStyle _Style;

	public int Thickness
	{
		get
		{
			return _Thickness;
		}
		set
		{
			_Thickness = value;
			lv.Invalidate();
		}
	}

	public bool ShowEdges
	{
		get
		{
			return _ShowEdges;
		}
		set
		{
			_ShowEdges = value;
			lv.Invalidate();
		}
	}

	public bool Shadow
	{
		get
		{
			return _Shadow;
		}
		set
		{
			_Shadow = value;
			lv.Invalidate();
		}
	}

	public bool Highlight
	{
		get
		{
			return _Highlight;
		}
		set
		{
			_Highlight = value;
			lv.Invalidate();
		}
	}

	public BorderStyle Style
	{
		get
		{
			return _Style;
		}
		set
		{
			// Assigning the current style is a no-op, so the border is rebuilt only on a real
			// change.
			if ((Style != value))
			{
				_Style = value;
				// Rebuilding comes before Invalidate so the repaint draws the new borders.
				lv.RecreateBorders();
				lv.Invalidate();
			}
		}
	}

	private int _Thickness = 16;

	private bool _ShowEdges = true;

	private bool _Shadow = true;

	private bool _Highlight = true;

	/// <summary>
	/// Setters dereference the stored tree without a check, so a null tree makes any setter throw.
	/// </summary>
	public BorderOptions(ObjectTree lv)
	{
		this.lv = lv;
	}
}

public class LayoutSettings
{
	private ObjectTree lv;

	public int Offset
	{
		get
		{
			return _Offset;
		}
		set
		{
			_Offset = value;
			// Unlike Style, Offset and Spacing rebuild and repaint even when the value is
			// unchanged.
			lv.Border.Recreate();
			lv.Invalidate();
		}
	}

	public int Spacing
	{
		get
		{
			return _Spacing;
		}
		set
		{
			_Spacing = value;
			lv.Border.Recreate();
			lv.Invalidate();
		}
	}

	private int _Offset = 5;

	private int _Spacing = 20;

	public LayoutSettings(ObjectTree lv)
	{
		this.lv = lv;
	}

	// The names another part calls these by: the header's height and the columns' left edge.
	public int Height { get { return Spacing; } set { Spacing = value; } }
	/// <summary>
	/// Writes through this alias go through Spacing's setter, so they also rebuild and repaint.
	/// </summary>
	public int b { get { return Spacing; } set { Spacing = value; } }
	public int Left { get { return Offset; } }
}

public class DisplayOptions
{
	private ObjectTree lv;

	public bool IsVisible
	{
		get
		{
			return _IsVisible;
		}
		set
		{
			// An unchanged value returns early, skipping both the rebuild and the repaint.
			if ((_IsVisible == value))
			{
				return;
			}
			_IsVisible = value;
			lv.Border.Recreate();
			lv.Invalidate();
		}
	}

	public int Weight
	{
		get
		{
			return _Weight;
		}
		set
		{
			if ((_Weight == value))
			{
				return;
			}
			_Weight = value;
			lv.Border.Recreate();
			lv.Invalidate();
		}
	}

	public int Size
	{
		get
		{
			return _Size;
		}
		set
		{
			// Size only repaints and does not rebuild the border.
			_Size = value;
			lv.Invalidate();
		}
	}

	private bool _IsVisible = true;

	private int _Weight = 15;

	private int _Size = 16;

	public DisplayOptions(ObjectTree lv)
	{
		this.lv = lv;
	}

	// The names another part calls these by: the header cell before each row, and its width.
	public bool HasStickyLeft { get { return IsVisible; } }
	public int LeftStickyWidth { get { return Weight; } }
}

internal sealed class ControlPalette
{
	public static Pen ControlPen
	{
		get
		{
			return _ControlPen;
		}
	}

	/// <summary>
	/// Read once when the type initializes and shared by every caller.
	/// </summary>
	private static Pen _ControlPen = SystemPens.Control;

	// The name another part calls ControlPen by.
	public static Pen LinePen { get { return ControlPen; } }
}
