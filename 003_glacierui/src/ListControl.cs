/*
 * Keeps a set of column headers in three structures: columns in insertion order, visibleColumns in
 * display order, and a name lookup guarded by a lock. Add, Insert, Remove, the index setter and
 * MoveColumn end by calling Update, which lays out the visible columns left to right and shares
 * leftover width among Selected columns by their Percent. HitTest and ColumnAt map a point,
 * shifted by the scroll offset, back to a column through its DisplayBounds, and DrawHeaders paints
 * columns through the painter. BeginUpdate and EndUpdate hold off layout so a batch of changes is
 * laid out once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

public class ListControl : IList<ColumnHeader2>, IList
{
   private SpacingSettings spacing;

   private RenderSurface surface;

   /// <summary>
   /// When true, Update returns at once; EndUpdate clears it.
   /// </summary>
   private bool suspended;

   public SpacingSettings Spacing
   {
      get
      {
         return spacing;
      }
   }

   public HeaderPainter Painter
   {
      get
      {
         return painter;
      }
      set
      {
         painter = value;
      }
   }

   public RenderSurface Surface
   {
      get
      {
         return surface;
      }
   }

   public Font Font
   {
      get
      {
         return surface.Font;
      }
   }

   public ColumnHeader2[] VisibleColumns
   {
      get
      {
         return visibleColumns.ToArray ();
      }
   }

   /// <summary>
   /// Selected columns count their last computed Slot and other columns their fixed Width, so this
   /// matches the sum of the widths Update assigned.
   /// </summary>
   public int TotalWidth
   {
      get
      {
         int total = 0;

         foreach (ColumnHeader2 column in visibleColumns)
         {
            if (column.Selected)
            {
               total += column.Slot;
            }
            else
            {
               total += column.Width;
            }
         }

         return total;
      }
   }

   private HeaderPainter painter = new HeaderPainter ();

   private List<ColumnHeader2> columns = new List<ColumnHeader2> ();

   private List<ColumnHeader2> visibleColumns = new List<ColumnHeader2> ();

   private Dictionary<string, ColumnHeader2> columnsByName = new Dictionary<string, ColumnHeader2> ();

   public ListControl (RenderSurface renderSurface)
   {
      surface = renderSurface;
      spacing = new SpacingSettings (renderSurface);
   }

   public ColumnHeader2 this [int index]
   {
      get
      {
         return columns [index];
      }
      set
      {
         // The new column takes the old one's place in both lists, but only if the old one was
         // shown; an unshown slot stays unshown.
         ColumnHeader2 old = columns [index];
         columns [index] = value;
         int shown = visibleColumns.IndexOf (old);

         if (shown >= 0)
         {
            visibleColumns [shown] = value;
         }

         // The old name is dropped before the new one is mapped, so a replacement with the same
         // name still ends up in the lookup.
         RemoveFromLookup (old);

         lock (columnsByName)
         {
            columnsByName [value.Name] = value;
         }

         value.Owner = this;
         Update ();
      }
   }

   public ColumnHeader2 this [string fieldname]
   {
      get
      {
         ColumnHeader2 column;

         lock (columnsByName)
         {
            columnsByName.TryGetValue (fieldname, out column);
         }

         return column;
      }
   }

   /// <summary>
   /// A negative index takes the column out of display order but leaves it in columns, and an index
   /// past the end appends it.
   /// </summary>
   public void MoveColumn (ColumnHeader2 column, int index)
   {
      visibleColumns.Remove (column);

      if (index >= 0)
      {
         if (index < visibleColumns.Count)
         {
            visibleColumns.Insert (index, column);
         }
         else
         {
            visibleColumns.Add (column);
         }
      }

      Update ();
   }

   public ColumnRef HitTest (Point point, int scrollOffset)
   {
      ColumnRef result = new ColumnRef ();
      result.Header = ColumnAt (point, scrollOffset);

      if (result.Header == null)
      {
         return result;
      }

      // Only points above Margin, in the header row, get flag bits.
      if (point.Y >= Spacing.Margin)
      {
         return result;
      }

      // Bit 1 marks a hit in the header row.
      result.Index |= 1;

      Rectangle bounds = result.Header.DisplayBounds;
      int right = bounds.Right - scrollOffset;

      if (result.Header.Selected)
      {
         return result;
      }

      // Bit 2 marks the 4 pixels left of the right edge on a non-Selected column; with right at
      // 100 and no scroll, X from 96 to 100 sets it.
      if (point.X >= right - 4 && point.X <= right)
      {
         result.Index |= 2;
      }

      return result;
   }

   public ColumnHeader2 ColumnAt (Point point, int scrollOffset)
   {
      if (point.X < Spacing.Padding)
      {
         return null;
      }

      foreach (ColumnHeader2 column in visibleColumns)
      {
         Rectangle bounds = column.DisplayBounds;
         int left = bounds.Left - scrollOffset;
         int right = bounds.Right - scrollOffset;

         // Both edges are inclusive, so a point on a shared border goes to the earlier column in
         // display order.
         if (point.X < left)
         {
            continue;
         }

         if (point.X > right)
         {
            continue;
         }

         return column;
      }

      return null;
   }

   public void Update ()
   {
      Update (false);
   }

   public void Update (bool keepSlots)
   {
      if (suspended)
      {
         return;
      }

      int x = 0;

      // The starting x comes from surface.c.b when surface.c.a is set; DrawHeaders paints that
      // same leading strip as filler.
      if (surface.c.a)
      {
         x = surface.c.b;
      }

      int y = 0;
      int height = Spacing.Margin;
      int order = 0;

      // Every column first gets ColumnIndex -1, so columns not shown keep -1 after the loop below.
      foreach (ColumnHeader2 column in columns)
      {
         column.ColumnIndex = -1;
         column.DisplayOrder = order++;
      }

      int fixedWidth = 0;
      int levelTotal = 0;
      float percentTotal = 0f;

      foreach (ColumnHeader2 column in visibleColumns)
      {
         if (column.Selected)
         {
            levelTotal += column.Level;
            percentTotal += column.Percent;
         }
         else
         {
            fixedWidth += column.Width;
         }
      }

      // Leftover width is the client width less surface.t(), fixed widths and Selected levels;
      // with 500 available, 200 fixed and levels of 20, 280 remains.
      Rectangle clientRect = surface.em_;
      int available = clientRect.Width - surface.t ();
      float remaining = available - (fixedWidth + levelTotal);
      float perPercent = 0f;

      // With no percents or no width left, perPercent stays 0 and each Selected column falls back
      // to Level - 1.
      if (percentTotal > 0f && remaining > 0f)
      {
         perPercent = remaining / percentTotal;
      }

      for (int index = 0; index < visibleColumns.Count; index++)
      {
         ColumnHeader2 column = visibleColumns [index];
         int width = column.Width;

         if (column.Selected)
         {
            if (keepSlots)
            {
               width = column.Slot;
            }
            else
            {
               // With 280 left and percents of 40 and 30, perPercent is 4, so a column with Level
               // 10 and Percent 40 gets 10 + 160 - 1 = 169.
               width = column.Level + (int)(perPercent * column.Percent) - 1;
            }

            // Slot keeps the computed width so a later Update(true) and TotalWidth can reuse it.
            column.Slot = width;
         }

         column.Bounds = new Rectangle (x, y, width, height);
         column.ColumnIndex = index;
         x += width;
      }

      InvalidateSurface ();
   }

   public void DrawHeaders (Graphics g, Rectangle clip, int scrollOffset)
   {
      foreach (ColumnHeader2 column in visibleColumns)
      {
         Rectangle bounds = column.DisplayBounds;
         bounds.X = bounds.X - scrollOffset;

         // Columns lie left to right, so once one starts past the clip, every later one does too.
         if (bounds.Left > clip.Right)
         {
            break;
         }

         column.Draw (g, painter, bounds);
      }

      if (surface.c.a)
      {
         Rectangle filler = new Rectangle (0, 0, surface.c.b, Spacing.Margin);

         painter.DrawHeaderFiller (g, filler);
      }
   }

   public void AddRange (IEnumerable<ColumnHeader2> items)
   {
      foreach (ColumnHeader2 item in items)
      {
         Add (item);
      }
   }

   public void AddRange (ColumnHeader2[] items)
   {
      foreach (ColumnHeader2 item in items)
      {
         Add (item);
      }
   }

   public void Add (ColumnHeader2 item)
   {
      // When Surface.en_ is set, an item already present is removed first, so adding it again
      // moves it to the end instead of listing it twice.
      if (Surface.en_)
      {
         columns.Remove (item);
         visibleColumns.Remove (item);
      }

      item.Owner = this;

      columns.Add (item);
      visibleColumns.Add (item);

      lock (columnsByName)
      {
         // Names map to the last column added under them; a duplicate name hides the earlier
         // column from the string indexer.
         columnsByName [item.Name] = item;
      }

      Update ();
   }

   public void Clear ()
   {
      lock (columnsByName)
      {
         columnsByName.Clear ();
      }

      columns.Clear ();
      visibleColumns.Clear ();
   }

   public bool Contains (ColumnHeader2 item)
   {
      return columns.Contains (item);
   }

   public int Count
   {
      get
      {
         return columns.Count;
      }
   }

   public bool IsReadOnly
   {
      get
      {
         return false;
      }
   }

   public int IndexOf (ColumnHeader2 item)
   {
      return columns.IndexOf (item);
   }

   public void Insert (int index, ColumnHeader2 item)
   {
      // MoveColumn puts the item into visibleColumns at the same index and runs Update.
      columns.Insert (index, item);
      item.Owner = this;

      lock (columnsByName)
      {
         columnsByName [item.Name] = item;
      }

      MoveColumn (item, index);
   }

   public void RemoveAt (int index)
   {
      Remove (columns [index]);
   }

   public void CopyTo (ColumnHeader2[] array, int arrayIndex)
   {
      columns.CopyTo (array, arrayIndex);
   }

   public bool Remove (ColumnHeader2 item)
   {
      bool removed = columns.Remove (item);
      visibleColumns.Remove (item);
      RemoveFromLookup (item);

      Update ();
      return removed;
   }

   private void RemoveFromLookup (ColumnHeader2 item)
   {
      lock (columnsByName)
      {
         ColumnHeader2 named;

         // The entry is removed only if it still points at this exact column, so a newer column
         // that took the same name keeps its mapping.
         if (item != null && item.Name != null && columnsByName.TryGetValue (item.Name, out named) && named == item)
         {
            columnsByName.Remove (item.Name);
         }
      }
   }

   public IEnumerator<ColumnHeader2> GetEnumerator ()
   {
      return columns.GetEnumerator ();
   }

   IEnumerator IEnumerable.GetEnumerator ()
   {
      return GetEnumerator ();
   }

   int IList.Add (object value)
   {
      Add ((ColumnHeader2)value);
      // Add appends, so the new item sits at the last index.
      return Count - 1;
   }

   bool IList.Contains (object value)
   {
      return Contains ((ColumnHeader2)value);
   }

   int IList.IndexOf (object value)
   {
      return IndexOf ((ColumnHeader2)value);
   }

   void IList.Insert (int index, object value)
   {
      Insert (index, (ColumnHeader2)value);
   }

   bool IList.IsFixedSize
   {
      get
      {
         return false;
      }
   }

   void IList.Remove (object value)
   {
      Remove ((ColumnHeader2)value);
   }

   object IList.this[int index]
   {
      get
      {
         // The non-generic indexer, CopyTo, IsSynchronized and SyncRoot throw on every use;
         // callers need the generic members instead.
         throw new Exception (StringTable.a (27405));
      }
      set
      {
         throw new Exception (StringTable.a (27405));
      }
   }

   public void CopyTo (Array array, int index)
   {
      throw new Exception (StringTable.a (27405));
   }

   public bool IsSynchronized
   {
      get
      {
         throw new Exception (StringTable.a (27405));
      }
   }

   public object SyncRoot
   {
      get
      {
         throw new Exception (StringTable.a (27405));
      }
   }

   internal bool SurfaceReady
   {
      get
      {
         return surface != null && surface.en_;
      }
   }

   internal void InvalidateSurface ()
   {
      if (surface != null)
      {
         surface.Invalidate ();
      }
   }

   internal void BeginUpdate ()
   {
      suspended = true;
   }

   internal void EndUpdate ()
   {
      suspended = false;
      // One full layout with keepSlots false covers every change made while suspended.
      Update ();
   }
}
