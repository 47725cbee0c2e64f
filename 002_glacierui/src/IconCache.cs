/*
 * Maps a file path to an index into one shared 16x16, 32-bit ImageList, extracting an icon once
 * per extension and caching its index; a missing extension or any failure falls back to index 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;



/// <summary>
/// 图标管理
/// </summary>
public static class IconCache
{
    private static ImageList _s_icons;
    private static Dictionary<string, int> _s_image_index = new Dictionary<string, int>();

    private static ImageList IconList
    {
        get
        {
            if (_s_icons == null)
            {
                _s_icons = new ImageList();
                _s_icons.ImageSize = new Size(16, 16);
                _s_icons.ColorDepth = ColorDepth.Depth32Bit;
                // The two built-in images occupy indexes 0 and 1, so extracted icons start at 2.
                _s_icons.Images.Add(glacier_ui.Properties.Resources.ImageBp);
                _s_icons.Images.Add(glacier_ui.Properties.Resources.ImageAn);
            }

            return _s_icons;
        }
    }

    /// <summary>
    /// 图片集
    /// </summary>
    public static ImageList Images { get { return IconList; } }

    /// <summary>
    /// 获取文件类型图标
    /// </summary>
    public static int GetImageIndex(string path)
    {
        // One lock covers both the dictionary and the image list additions, keeping each cached
        // index equal to that icon's position in the list.
        lock (_s_image_index)
        {
            int index = 1;

            // 应该限制大小的
            if (_s_image_index.Count > 256)
            {
                // Once more than 256 extensions are cached, every call returns 1, even for
                // extensions already in the cache.
                return index;
            }

            string ext = null;
            // 扩展名
            try
            {
                ext = FileHelper.GetExtension(path);
            }
            catch (Exception e)
            {
                Diagnostics2.Instance.Fatal("Extension Error: " + e.ToString());
                return index;
            }

            if (string.IsNullOrEmpty(ext))
            {
                return index;
            }

            // 缓存
            if (_s_image_index.ContainsKey(ext))
            {
                return _s_image_index[ext];
            }

            // 提取图标
            Icon _icon = Resources.MessageCatalog.a(ext, 1, false);
            if (_icon == null)
            {
                return index;
            }

            // 添加到列表
            try
            {
                IconList.Images.Add(_icon);
            }
            catch (InvalidOperationException e)
            {
                Diagnostics2.Instance.Error(e.ToString());
                return index;
            }

            // Add appends, so the new icon is the last entry; for example, the first extracted
            // icon lands at 2 after the two built-ins.
            index = IconList.Images.Count - 1;
            _s_image_index.Add(ext, index);

            return index;
        }
    }
}
