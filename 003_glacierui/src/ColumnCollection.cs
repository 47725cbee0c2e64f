/*
 * Keeps grid columns in three structures: `columns` in insertion order, `visibleColumns` in
 * display order, and a name lookup dictionary guarded by a lock. Add, Insert, Remove, the index
 * setter and MoveColumn keep these in step and then call Relayout. Relayout assigns each visible
 * column its Bounds from left to right and spreads the leftover grid width over columns whose
 * Hidden flag is set, in proportion to Weight. HitTest, ColumnAt and Paint read Bounds2 shifted by
 * the horizontal scroll offset. SuspendLayout and ResumeLayout let callers batch changes so layout
 * runs once on resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

public class ColumnCollection : IList<ColumnHeader2>, IList
{
	ColumnHeader3 header;
	GridControl owner;
	
	HeaderRenderer headerRenderer = new HeaderRenderer();
	public HeaderRenderer Renderer
	{
		get { return headerRenderer; }
		set { headerRenderer = value; }
	}
	
	public ColumnHeader3 Header
	{
		get { return header; }
	}
	
	public GridControl Owner
	{
		get { return owner; }
	}
	
	public Font OwnerFont
	{
		get { return owner.Font; }
	}
	
	/// <summary> Gets all columns in visual order. </summary>
	public ColumnHeader2[] VisibleColumns
	{
		get
		{
			return visibleColumns.ToArray();
		}
	}
	
	/// <summary> Gets the summed visual width of all visible columns in collection. </summary>
	public int TotalWidth
	{
		get
		{
			int span = 0;
			foreach (ColumnHeader2 col in visibleColumns)
			{
				// Hidden columns contribute the width last stored in LayoutOffset by UpdateLayout;
				// other columns contribute Height.
				if (col.Hidden) span += col.LayoutOffset;
				else span += col.Height;
			}
			return span;
		}
	}
	List<ColumnHeader2> columns = new List<ColumnHeader2>();
	List<ColumnHeader2> visibleColumns = new List<ColumnHeader2>();
	/// <summary>
	/// Maps Name to column; if two columns share a name, the later one added wins.
	/// </summary>
	Dictionary<string, ColumnHeader2> dictionary = new Dictionary<string, ColumnHeader2>();
	
	public ColumnCollection(GridControl gdgview)
	{
		owner = gdgview;
		header = new ColumnHeader3(gdgview);
	}
	
	/// <summary> Gets or sets the column at the specified index. </summary>
	public ColumnHeader2 this[int index]
	{
		get { return columns[index]; }
		set
		{
			ColumnHeader2 old = columns[index];
			columns[index] = value;
			// The replacement takes the old column's display position, so the visible order is
			// kept.
			int vis = visibleColumns.IndexOf(old);
			if (vis >= 0)
				visibleColumns[vis] = value;
			RemoveFromDictionary(old);
			lock (dictionary)
				dictionary[value.Name] = value;
			value.Grid = this;
			Relayout();
		}
	}
	
	private void RemoveFromDictionary(ColumnHeader2 item)
	{
		lock (dictionary)
		{
			ColumnHeader2 existing;
			// The identity check stops removal of an entry that another column with the same name
			// has since taken over.
			if (dictionary.TryGetValue(item.Name, out existing) && existing == item)
				dictionary.Remove(item.Name);
		}
	}
	
	public ColumnHeader2 this[string fieldname]
	{
		get
		{
			ColumnHeader2 ret;
			lock (dictionary)
			{
				dictionary.TryGetValue(fieldname, out ret);
			}
			return ret;
		}
	}
	
	public void MoveColumn(ColumnHeader2 col, int newindex)
	{
		// Removing first makes newindex refer to the list without col. For [A,B,C],
		// MoveColumn(A,5) gives [B,C,A]. A negative index leaves col out of the display order,
		// though it stays in `columns`.
		visibleColumns.Remove(col);
		if (newindex >= 0)
		{
			if (newindex >= visibleColumns.Count)
				visibleColumns.Add(col);
			else visibleColumns.Insert(newindex, col);
		}
		Relayout();
	}
	
	// Returns the zone the point lays in.
	public CodeHelper HitTest(Point point, int scrollx)
	{
		Rectangle r;
		int right;
		CodeHelper ret = new CodeHelper();
		ColumnHeader2 col = ColumnAt(point, scrollx);
		// The break makes this loop run at most once.
		while (col != null)  // Column under pointer
		{
			if (point.Y < header.Height)
			{
				ret.Zone |= CodeHelper.HitTestArea.Header;
				r = col.Bounds2;
				right = r.Right - scrollx;
				
				// The resize zone is a 4-pixel band ending at the column's right edge, offered
				// only for columns without the Hidden flag.
				if (!col.Hidden && point.X >= right - 4 && point.X <= right) // Hovering over resize space
					ret.Zone |= CodeHelper.HitTestArea.Resize;
			}
			break;
		}
		ret.Column = col;
		return ret;
	}
	
	// Returns the column at the point
	public ColumnHeader2 ColumnAt(Point point, int scrollx)
	{
		// Edges are inclusive, so a shared boundary pixel resolves to the earlier column in
		// display order.
		if (point.X < header.ColumnMargin)
			return null;
		foreach (ColumnHeader2 col in visibleColumns)
		{
			int left = col.Bounds2.Left - scrollx;
			int right = col.Bounds2.Right - scrollx;
			if (point.X >= left && point.X <= right)
				return col;
		}
		return null;
	}
	
	// Iterates the visible columns in the collection and updates their positions based on combined width of preceding columns.
	public void Relayout()
	{
		UpdateLayout(false);
	}
	
	public void UpdateLayout(bool honorcurrentwidth)
	{
		// While layout is suspended, nothing is recomputed. ResumeLayout runs it again.
		if (paused)
			return;
		
		int x=0, y=0, height = header.Height;
		if (owner.ScrollBbl.Visible)
			x = owner.ScrollBbl.Left;
		float factor = 0f;
		
		int slot = 0;
		foreach (ColumnHeader2 col in columns)
		{
			// Columns not in the display order keep GridIndex -1.
			col.GridIndex = -1;
			col.SlotIndex = slot++;
		}
		
		// Get total travel (non-fill widths)
		int travel = 0, fillwidth = 0;
		float totalfillpercent = 0f;
		foreach (ColumnHeader2 col in visibleColumns)
		{
			if (col.Hidden)
			{
				// For Hidden columns, SortOrder acts as a minimum width and Weight as the share of
				// leftover space.
				fillwidth += col.SortOrder;
				totalfillpercent += col.Weight;
			}
			else travel += col.Height;
		}
		float available = owner.Grid.Width - owner.GetLeadingWidth() - (travel + fillwidth);
		// Example: grid 500, leading 20, travel 300, two Hidden columns with SortOrder 50 and
		// weights 1 and 3. Available is 500-20-400=80 and factor is 20. If nothing is left over,
		// factor stays 0.
		if (available > 0f && totalfillpercent > 0f)
			factor = available / totalfillpercent;
		
		// Set new column coordinates
		for (int i = 0; i < visibleColumns.Count; i++)
		{
			ColumnHeader2 col = visibleColumns[i];
			int width = col.Height;
			if (col.Hidden)
			{
				// From the example, the widths become 50+20-1=69 and 50+60-1=109. With
				// honorcurrentwidth set, the previously stored LayoutOffset is reused instead.
				width = honorcurrentwidth
					? col.LayoutOffset
					: col.SortOrder + (int)(factor * col.Weight) - 1;
				col.LayoutOffset = width;
			}
			col.Bounds = new Rectangle(x, y, width, height);
			col.GridIndex = i;
			x += width;
		}
		InvalidateOwner();
	}
	
	public void Paint(Graphics g, Rectangle clip, int scrollx)
	{
		foreach (ColumnHeader2 c in visibleColumns)
		{
			Rectangle r = c.Bounds2;
			r.X -= scrollx;
			// Columns are laid out left to right, so once one starts past the clip, every later
			// one does too.
			if (r.Left > clip.Right)
				break;
			
			c.Draw(g, headerRenderer, r);
		}
		if (owner.ScrollBbl.Visible)
		{
			// Fills the strip left of the scrollbar's Left edge, which layout also skips as a
			// starting offset.
			Rectangle r = new Rectangle(0, 0, owner.ScrollBbl.Left, header.Height);
			headerRenderer.DrawHeaderFiller(g, r);
		}
	}
	
	public void AddRange(IEnumerable<ColumnHeader2> columns)
	{
		foreach (ColumnHeader2 c in columns)
			Add(c);
	}
	
	public void AddColumns(ColumnHeader2[] columns)
	{
		foreach (ColumnHeader2 c in columns)
			Add(c);
	}
	
	internal void SuspendLayout()
	{
		paused = true;
	}
	
	/// <summary>
	/// A single flag with no nesting count: one ResumeLayout ends any number of SuspendLayout
	/// calls.
	/// </summary>
	internal void ResumeLayout()
	{
		paused = false;
		Relayout();
	} bool paused;

	#region IList<ColumnHeader2>
	public void Add(ColumnHeader2 item)
	{
		// When data is bound, an item already present is removed first, so re-adding it moves it
		// to the end instead of duplicating it.
		if (Owner.DataIsBinded)
		{
			columns.Remove(item);
			visibleColumns.Remove(item);
		}
		item.Grid = this;

		lock (dictionary)
			dictionary[item.Name] = item;

		columns.Add(item);
		visibleColumns.Add(item);
		
		Relayout();
	}
	public void Clear()
	{
		lock (dictionary)
			dictionary.Clear();

		columns.Clear();
		visibleColumns.Clear();
	}
	public bool Contains(ColumnHeader2 item)
	{
		return columns.Contains(item);
	}
	public int Count
	{
		get { return columns.Count; }
	}
	public bool IsReadOnly
	{
		get { return false; }
	}
	public int IndexOf(ColumnHeader2 item)
	{
		return columns.IndexOf(item);
	}
	public void Insert(int index, ColumnHeader2 item)
	{
		columns.Insert(index, item);
		item.Grid = this;
		lock (dictionary)
			dictionary[item.Name] = item;
		// The item is not yet in visibleColumns, so MoveColumn's removal does nothing and it is
		// inserted at the same index.
		MoveColumn(item, index);
	}
	public void RemoveAt(int index)
	{
		Remove(columns[index]);
	}
	public void CopyTo(ColumnHeader2[] array, int arrayIndex)
	{
		columns.CopyTo(array, arrayIndex);
	}
	public bool Remove(ColumnHeader2 item)
	{
		// Relayout runs whether or not the item was found; the return value reflects `columns`
		// only.
		bool removed = columns.Remove(item);
		visibleColumns.Remove(item);
		RemoveFromDictionary(item);
		Relayout();
		return removed;
	}
	
	public IEnumerator<ColumnHeader2> GetEnumerator()
	{
		return columns.GetEnumerator();
	}
	#endregion
	
	#region IEnumerable/IList
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
	
	int System.Collections.IList.Add(object value)
	{
		this.Add((ColumnHeader2)value);
		// Add always appends, so the new item is at Count-1.
		return this.Count - 1;
	}
	bool System.Collections.IList.Contains(object value)
	{
		return this.Contains((ColumnHeader2)value);
	}
	int System.Collections.IList.IndexOf(object value)
	{
		return this.IndexOf((ColumnHeader2)value);
	}
	void System.Collections.IList.Insert(int index, object value)
	{
		this.Insert(index, (ColumnHeader2)value);
	}
	bool System.Collections.IList.IsFixedSize
	{
		get { return false; }
	}
	void System.Collections.IList.Remove(object value)
	{
		this.Remove((ColumnHeader2)value);
	}
	object System.Collections.IList.this[int index]
	{
		get { throw new Exception(""); }
		set { throw new Exception(""); }
	}
	public void CopyTo(Array array, int index)
	{
		throw new Exception("");
	}
	public bool IsSynchronized
	{
		get { throw new Exception(""); }
	}
	public object SyncRoot
	{
		get { throw new Exception(""); }
	}
	#endregion
	
	internal bool IsOwnerVisible
	{
		// True only when there is an owner and its data is bound.
		get { return owner != null && owner.DataIsBinded; }
	}
	
	internal void InvalidateOwner()
	{
		if (owner != null)
			owner.Invalidate();
	}
}
