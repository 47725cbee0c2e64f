/*
 * Hands out indexes into one shared 16x16, 32-bit ImageList of file icons. The list is built
 * lazily with two resource images at indexes 0 and 1. GetIconIndex reduces a file name to its
 * extension and returns a cached index if one exists. Otherwise it asks the system for the
 * extension's small associated icon, appends it to the list and records its position. All of this
 * runs under a lock on the dictionary, so list appends and dictionary entries stay in step.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;

public static class IconCache
{
    private static ImageList _shared = null;
    private static ImageList SharedImageList
    {
        get
        {
            if (_shared == null)
            {
                _shared = new ImageList();
                _shared.ImageSize = new System.Drawing.Size(16, 16);
                _shared.ColorDepth = ColorDepth.Depth32Bit;
                _shared.Images.Add((Image)glacier_ui.Properties.Resources.Image063);
                _shared.Images.Add((Image)glacier_ui.Properties.Resources.Image035);
            }

            return _shared;
        }
    }

    public static ImageList Images { get { return SharedImageList; } }

    private static Dictionary<string, int> _imageListCache = new Dictionary<string,int>();

    /// <summary>
    /// Returns an index of an icon suitable for a small-size list for the given path. Icons are cached
    /// by extension; once more than 256 icons have been cached, the default index is returned.
    /// </summary>
    // The name another part calls GetIconIndex by.
    public static int GetImageIndex(string filename) { return GetIconIndex(filename); }

    public static int GetIconIndex(string filename)
    {
        // Index 1 is the second image added when the list is built. It is returned in every case
        // where no icon can be found.
        int defaultIndex = 1;

        lock (_imageListCache)
        {
            // The check is Count > 256, so up to 257 extensions get icons. After that every call
            // gets the default, even for extensions already cached, because this check comes
            // before the lookup.
            if (_imageListCache.Count > 256)
            {
                return defaultIndex;
            }

            string extension = null;
            try
            {
                extension = FileSystemHelper.GetExtension(filename);
            }
            catch (Exception e)
            {
                Logger.Instance.Fatal("Problem finding icon: " + e.ToString());
                return defaultIndex;
            }
            if (string.IsNullOrEmpty(extension))
            {
                return defaultIndex;
            }

            if (_imageListCache.ContainsKey(extension))
            {
                return _imageListCache[extension];
            }

            System.Drawing.Icon ico = EnvironmentInfo.FilesystemUtility.AssociatedIcon(extension, EnvironmentInfo.FilesystemUtility.IconSize.small, false);
            if (ico == null)
            {
                return defaultIndex;
            }

            try
            {
                SharedImageList.Images.Add(ico);
            }
            catch (InvalidOperationException f)
            {
                Logger.Instance.Error(f.ToString());
                return defaultIndex;
            }

            // The new icon is the last image, so its index is Count - 1. With the two built-in
            // images, the first extension added gets index 2.
            int index = SharedImageList.Images.Count - 1;
            _imageListCache.Add(extension, index);
            return index;
        }
    }
}
