/*
 * Paints the base cell, then for NodeRow rows draws a status icon in column slot 4, centred and
 * shrunk to fit the cell.
 */
using glacier_ui.Properties;
using System.Drawing;

public class IconCellPainter : @do
{
    public IconCellPainter(GridControl grid)
        : base(grid)
    {
    }

    // Styles the cell
    public override void PaintCell(Graphics dc, Rectangle cellRect, TreeNode3 node, ColumnHeader2 column, CellFormat format, object data)
    {
        base.PaintCell(dc, cellRect, node, column, format, data);

        if (4 == column.SlotNumber)
        {
            if (node as NodeRow != null)
            {
                // Flags are checked in the order IsMarked, IsHidden, IsComplete, so a marked node
                // shows the marked icon even if it is also hidden or complete; with no flag set
                // the default icon is used.
                var item = (node as NodeRow).Node;
                System.Drawing.Image icon = null;

                //如果本文件有一些状态
                if (item.IsMarked)
                {
                    icon = Resources.BitmapResource96;
                }
                else if (item.IsHidden)
                {
                    icon = Resources.BitmapResource95;
                }
                else if (item.IsComplete)
                {
                    icon = Resources.BitmapResource97;
                }
                else
                {
                    icon = Resources.BitmapResource94;
                }

                //居中
                int left = cellRect.Left + ((cellRect.Width <= icon.Width) ? 0 : ((cellRect.Width - icon.Width) / 2));
                // Example: a 20-pixel cell and a 16-pixel icon give left = Left + 2 and width 16;
                // a 12-pixel cell gives left = Left and width 12, so DrawImage scales the icon
                // down.
                int width = (cellRect.Width <= icon.Width) ? cellRect.Width : icon.Width;

                int top = cellRect.Top + ((cellRect.Height <= icon.Height) ? 0 : ((cellRect.Height - icon.Height) / 2));
                int height = (cellRect.Height > icon.Height) ? icon.Height : cellRect.Height;

                dc.DrawImage(icon, left, top, width, height);
            }
        }
    }
}
