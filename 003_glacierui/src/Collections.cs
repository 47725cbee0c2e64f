/*
 * Column model for a list control: ColumnRef pairs an integer index with a ColumnHeader2, and
 * ColumnHeader2 holds one column's name, caption, width, order, bounds, flags and two item
 * collections. A header reaches its ListControl through Owner, which must be set before width,
 * caption, name or position changes can reach that control. Settings and Font are read from the
 * owner rather than stored on the header.
 */
using System;






public class ColumnRef

{

	public int Index;



	public ColumnHeader2 Header;

}

public class ColumnHeader2

{

	public ItemCollection Items
	{
		get
		{
			return this.items;
		}
	}

	public ItemCollection Subheaders
	{
		get
		{
			return this.subheaders;
		}
	}





	public System.Drawing.Rectangle DisplayBounds
	{
		get
		{
			return this.Bounds;
		}
	}

	public RenderSurface Settings
	{
		get
		{
			// With no owner, or an owner whose dt_ is null, Settings returns null.
			if (this.Owner != null && this.Owner.dt_ != null)
			{
				return this.Owner.dt_;
			}
			return null;
		}
	}

	public System.Drawing.Font Font
	{
		get
		{
			return this.owner.du_;
		}
	}



	public int Width
	{
		get
		{
			return this.width;
		}
		set
		{
			// Assigning the current width again does nothing; a changed width calls the owner's
			// d() only when the owner's dx_ flag is set.
			if (this.width != value)
			{
				this.width = value;
				if (this.owner != null)
				{
					if (this.owner.dx_)
					{
						this.owner.d();
					}
				}
			}
		}
	}

	public string Caption
	{
		get
		{
			return this.caption;
		}
		set
		{
			this.caption = value;
			if (this.owner != null)
			{
				this.owner.i();
			}
		}
	}

	public string Name
	{
		get
		{
			return this.name;
		}
		set
		{
			// A rename is refused when there is no owner or when the owner's dx_ flag is set;
			// otherwise empty names and names that get_g already finds are rejected.
			if (this.owner == null || this.owner.dx_)
			{
				throw new Exception("Cannot change key at runtime.");
			}
			if (value.Length == 0)
			{
				throw new Exception("Column key cannot be null or empty.");
			}
			if (this.owner.get_g(value) != null)
			{
				throw new Exception("Column key already in use.");
			}
			this.name = value;
		}
	}

	public ColumnHeader2(string name)
	{
		this.name = name;
	}

	public ColumnHeader2(string name, string caption)
	{
		this.name = name;
		this.caption = caption;
	}

	public int Position
	{
		get
		{
			return this.ColumnIndex;
		}
		set
		{
			// Writing Position passes the request to the owner's a() and changes no field here, so
			// with no owner the assignment is ignored.
			if (this.owner != null)
			{
				this.owner.a(this, value);
			}
		}
	}

	public int Ordinal
	{
		get
		{
			return this.DisplayOrder;
		}
	}

	public virtual void Draw(System.Drawing.Graphics dc, HeaderPainter painter, System.Drawing.Rectangle r)
	{
		painter.DrawHeader(dc, r, this, this.Items, this.Highlighted);
	}

	public bool Selected
	{
		get
		{
			return this.selected;
		}
		set
		{
			this.selected = value;
		}
	}

	public float Percent
	{
		get
		{
			return this.percent;
		}
		set
		{
			this.percent = value;
		}
	}

	public int Level
	{
		get
		{
			return this.level;
		}
		set
		{
			this.level = value;
		}
	}

	internal int Slot
	{
		get
		{
			return this.slot;
		}
		set
		{
			this.slot = value;
		}
	}



	internal ListControl Owner
	{
		get
		{
			return this.owner;
		}
		set
		{
			this.owner = value;
		}
	}

	internal System.Drawing.Rectangle Bounds
	{
		get
		{
			return this.bounds;
		}
		set
		{
			this.bounds = value;
		}
	}

	internal int ColumnIndex
	{
		get
		{
			return this.columnIndex;
		}
		set
		{
			this.columnIndex = value;
		}
	}

	internal int DisplayOrder
	{
		get
		{
			return this.displayOrder;
		}
		set
		{
			this.displayOrder = value;
		}
	}



	private ListControl owner;



	private System.Drawing.Rectangle bounds;

	public bool Highlighted;

	private bool selected;

	private int level;

	private int slot;

	private ItemCollection items = new ItemCollection();

	private ItemCollection subheaders = new ItemCollection();

	/// <summary>
	/// ColumnIndex and DisplayOrder stay at -1 until something assigns them.
	/// </summary>
	private int columnIndex = -1;

	private int displayOrder = -1;

	/// <summary>
	/// A new header starts with width 50 and Percent 100.
	/// </summary>
	private int width = 50;

	private string name = string.Empty;

	private string caption = string.Empty;

	private float percent = 100f;
}
