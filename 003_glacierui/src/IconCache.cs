/*
 * Supplies a shared 16x16 ImageList and maps file extensions to image indexes in it. Images 0 and
 * 1 are preloaded, and index 1 is the fallback for any failure. Each new extension's icon is
 * appended once, and its index is cached under a lock on the dictionary.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;

public static class IconCache
{
	private static Dictionary<string, int> indexCache;
	private static ImageList imageList;
	static IconCache()
	{
		indexCache = new Dictionary<string, int>();
		imageList = null;
	}

	private static ImageList IconList
	{
		get
		{
			// Built on first access, so both preloaded images always sit at indexes 0 and 1 before
			// any extension icon.
			if (imageList == null)
			{
				imageList = new ImageList();
				imageList.ImageSize = new Size(16, 16);
				imageList.ColorDepth = ColorDepth.Depth32Bit;
				imageList.Images.Add(glacier_ui.Properties.Resources.Image61);
				imageList.Images.Add(glacier_ui.Properties.Resources.Image34);
			}
			return imageList;
		}
	}

	public static ImageList Icons
	{
		get
		{
			return IconCache.IconList;
		}
	}

	public static int GetIconIndex(string path)
	{
		string text;
		Icon icon;
		Monitor.Enter(indexCache);
		try
		{
			int result = 1;
			// Once more than 256 extensions are cached, every new lookup gets the fallback and the
			// list stops growing.
			if (indexCache.Count > 256)
			{
				return result;
			}
			text = null;
			try
			{
				text = FileSystemHelper.GetFileExtension(path);
			}
			catch (Exception ex)
			{
				Log.ErrorLog.k(StringTable.a(41700) + ex.ToString());
				return result;
			}
			if (string.IsNullOrEmpty(text))
			{
				return result;
			}
			if (indexCache.ContainsKey(text))
			{
				return indexCache[text];
			}
			// A null result leaves the extension uncached, so it is tried again on the next call.
			icon = EnvironmentCheck.IconLoader.a(text, 1, false);
			if (icon == null)
			{
				return result;
			}
			try
			{
				IconCache.IconList.Images.Add(icon);
			}
			catch (InvalidOperationException ex)
			{
				Log.ErrorLog.j(ex.ToString());
				return result;
			}
			// The icon just appended is last. The first cached extension gets index 2, after the
			// two preloaded images.
			result = IconCache.IconList.Images.Count - 1;
			indexCache.Add(text, result);
			return result;
		}
		finally
		{
			Monitor.Exit(indexCache);
		}
	}
}
