/*
 * Sorts rows of the task list view by one column at a time, and remembers an ascending or
 * descending order for each column index in sortOrders. Setting SortColumn picks the column and
 * flips that column's stored order, or starts it at ascending, so it must be set before the list
 * view sorts. Compare then sends the two rows to a text, size, progress or priority comparison on
 * ProgressListItem rows. Each comparison is multiplied by the sign of the current column's order.
 */
using System.Collections.Generic;
using System.Windows.Forms;

public class ColumnSorter : System.Collections.IComparer
{
    // Current selected sort
    private int m_intSortColumn;

    // Sort column index
    public int SortColumn
    {
        get
        {
            return m_intSortColumn;
        }
        set
        {
            m_intSortColumn = value;
            // Setting a column again flips its stored order, and a column set for the first time
            // starts ascending. Example: on a new sorter, setting 3 gives ascending, setting 3
            // again gives descending, and setting 0 gives descending because the constructor
            // already stored column 0.
            if (sortOrders.ContainsKey(m_intSortColumn))
            {
                if (SortOrder.Ascending == sortOrders[m_intSortColumn])
                {
                    sortOrders[m_intSortColumn] = SortOrder.Descending;
                    return;
                }
                else
                {
                    sortOrders[m_intSortColumn] = SortOrder.Ascending;
                    return;
                }
            }
            else
            {
                sortOrders.Add(m_intSortColumn, SortOrder.Ascending);
            }
        }
    }

    // Sorting order
    private int SortDirection
    {
        get
        {
            // Turns the stored order into 1 for ascending or -1 for descending; the current column
            // always has an entry, since both the constructor and the setter add one.
            if (SortOrder.Ascending == sortOrders[m_intSortColumn])
                return 1;
            else
                return -1;
        }
    }

    // Last sorting action
    public SortOrder CurrentSortOrder
    {
        get
        {
            if (sortOrders.ContainsKey(m_intSortColumn))
                return sortOrders[m_intSortColumn];
            else
                return SortOrder.Ascending;
        }
    }

    public Dictionary<int, SortOrder> sortOrders = new Dictionary<int, SortOrder>();

    // Constructors
    public ColumnSorter()
    {
        // Stores column 0 as ascending, so SortDirection and CurrentSortOrder find an entry before
        // any column is set.
        sortOrders.Add(this.m_intSortColumn, SortOrder.Ascending);
    }

    // Compare by the selected column
    public int Compare(object x, object y)
    {
        // Indexes 0 and 4 compare sub-item text, 1 compares Record.Size, 2 and 3 compare percent
        // done, and 5 compares Record.Priority; any other index treats the rows as equal.
        switch (this.SortColumn)
        {
            case 0:
            case 4:
                return this.StringCompare(x, y);
            case 1:
                return this.SizeCompare(x, y);
            case 2:
            case 3:
                return this.ProgressCompare(x, y);
            case 5:
                return this.PriorityCompare(x, y);
            default:
                return 0;
        }
    }
    private int StringCompare(object x, object y)
    {
        var xItem = x as ProgressListItem;
        var yItem = y as ProgressListItem;
        int col = this.SortColumn;
        string xString, yString;
        xString = xItem.SubItems[col].Text;
        yString = yItem.SubItems[col].Text;
        // Case-insensitive comparison of the two cells in the current column, negated when the
        // order is descending.
        return string.Compare(xString, yString, true) * this.SortDirection;
    }

    private int SizeCompare(object x, object y)
    {
        var mai = x as ProgressListItem;
        var dai = y as ProgressListItem;
        if (mai.Record.Size > dai.Record.Size)
            return this.SortDirection;
        if (mai.Record.Size < dai.Record.Size)
            return -1 * this.SortDirection;
        return 0;
    }

    private int ProgressCompare(object x, object y)
    {
        var mai = x as ProgressListItem;
        var dai = y as ProgressListItem;
        var mprogress = 0.0f;
        // Percent done is Done * 100 / Size in float, so 50 of 200 gives 25; a zero size counts as
        // 0 percent, which avoids dividing by zero.
        if (mai.Record.Size > 0)
            mprogress = (mai.Record.Done * 100.0f) / mai.Record.Size;
        var dprogress = 0.0f;
        if (dai.Record.Size > 0)
            dprogress = (dai.Record.Done * 100.0f) / dai.Record.Size;
        if (mprogress > dprogress)
            return this.SortDirection;
        if (mprogress < dprogress)
            return -1 * this.SortDirection;
        return 0;
    }

    private int PriorityCompare(object x, object y)
    {
        var mai = x as ProgressListItem;
        var dai = y as ProgressListItem;
        if (mai.Record.Priority > dai.Record.Priority)
            return this.SortDirection;
        if (mai.Record.Priority >= dai.Record.Priority)
            return 0;
        return -1 * this.SortDirection;
    }
}
