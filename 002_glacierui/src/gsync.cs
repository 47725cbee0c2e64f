/*
 * Small static helpers for a Windows Forms program: wildcard regexes, an extension-keyed name
 * cache, checking and requesting administrator rights, image thumbnails and encoding, clipboard
 * text, short ids, human-readable byte sizes, hex and MD5 strings, and opening help. The helpers
 * do not call each other, except that HelpLauncher.ShowWebHelp goes through ShowHelpFile.
 * FileNameCache keeps the only shared state, a static dictionary that lives for the whole process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.ConstrainedExecution;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using Ionic.Zip;
using Jayrock.Json;
using System.Security.Principal;
using System.Security.Cryptography;

public class WildcardRegex : Regex 
{
 	public WildcardRegex(string pattern) : base(ToWildcardPattern(pattern)) { } 
 	public WildcardRegex(string pattern, RegexOptions options) : base(ToWildcardPattern(pattern), options) { }
    /// <summary>
    /// Escapes every regex metacharacter, then turns the escaped * back into .* and the escaped ?
    /// into a single-char wildcard. The ^ and $ anchors force the whole input to match, so "*.txt"
    /// becomes ^.*\.txt$.
    /// </summary>
    public static String ToWildcardPattern(String pattern) { 
		return "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$"; 
	}
}

public class ControlLabel
{
    public Control Target;
    private string _caption;
    public string Caption
    {
        get
        {
            return _caption;
        }
        set
        {
            _caption = value;
        }
    }

    public ControlLabel(Control ctrl, string txt)
    {
        Target = ctrl;
        Caption = txt;
    }
}

public class FileNameCache
{
    const string CACHEFILE = "File";
    /// <summary>
    /// Shared by all threads and guarded by locking the dictionary itself; it is keyed by the
    /// result of FileHelper.GetExtension, not by the full file name.
    /// </summary>
    static Dictionary<string, string> _fileinfo = new Dictionary<string, string>();


    public static string GetCachedFileName(string file)
    {
        string ret;
        try
        {
            lock (_fileinfo)
            {
                // Once the dictionary holds more than 256 entries, it is bypassed entirely, even
                // for keys already stored, and nothing more is added.
                if (_fileinfo.Count > 256)
                    return CalculateForTreehash(file);
            }
            string key = FileHelper.GetExtension(file);
            // The lock is released between lookup and store, so two threads can both miss the same
            // key and each compute it; the last write stays in the dictionary.
            lock (_fileinfo)
            {
                if (_fileinfo.ContainsKey(key))
                    return _fileinfo[key];
            }
            string hash = Resources.TreehashFile(key);
            lock (_fileinfo)
            {
                _fileinfo[key] = hash;
            }
            ret = hash;
        }
        catch (System.Exception e)
        {
            // Any failure is logged and turned into the fixed string "NOHASHEERROR" instead of
            // being thrown to the caller.
            Diagnostics2.ErrorLogger.Error("CalculateHash(): Error: " + e.ToString());
            ret = "NOHASHEERROR";
        }
        return ret;
    }

    private static string CalculateForTreehash(string file)
    {
        try
        {
            string key = FileHelper.GetExtension(file);
            // With a key of ".jpg", this returns "JPG.....TREESIMPLE".
            return key.Trim('.') .ToUpper()+ ".....TREESIMPLE";

        }
        catch (System.Exception e)
        {
            Diagnostics2.ErrorLogger.Error("CalculateHash(): Error: " + e.ToString());
            return ("NOHASHEERROR");
        }
    }
}

public static class ElevationHelper
{
    public static bool IsAdministrator
    {
        get
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }

    public static void RelaunchElevated()
    {
        // An administrator process returns at once. Otherwise the "runas" verb asks Windows to
        // start a second, elevated instance, and this process keeps running.
        if (IsAdministrator)
            return;
        ProcessStartInfo processInfo = new ProcessStartInfo(Application.ExecutablePath);
        processInfo.Verb = "runas";
        try
        {
            Process.Start(processInfo);
        }
        catch (Win32Exception)
        {
            MessageBox.Show(String.Format("{0} requires administrator rights!", ReportStrings.ProductName), ReportStrings.DebugInfo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }

}

public static class ThumbnailMaker
{
    public static Image CreateThumbnail(Stream stream, int maxWidth, int maxHeight)
    {
        int newHeight = 0;
        var originalImage = Image.FromStream(stream);
        int originalWidth = originalImage.Width;
        int originalHeight = originalImage.Height;

        // An image that already fits is returned as is, so the caller must dispose it.
        if (originalWidth <= maxWidth && originalHeight <= maxHeight)
            return originalImage;
        originalImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
        originalImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
        // Fits to width first and falls back to height, with integer division. For 800x600 into
        // 200x200, newHeight = 150, giving 200x150. For 600x800, newHeight = 266 > 200, so width =
        // 150 and height = 200.
        newHeight = originalHeight * maxWidth / originalWidth;

        if (newHeight > maxHeight)
        {
            maxWidth = originalWidth * maxHeight / originalHeight;
            newHeight = maxHeight;
        }
        Image resultImage = originalImage.GetThumbnailImage(maxWidth, newHeight, null, IntPtr.Zero);
        originalImage.Dispose();
        return resultImage;
    }
}

public static class ClipboardHelper
{
    public static void CopyText(string text)
    {
        try
        {
            Clipboard.SetText(text);
        }
        catch
        {
            // The bare catch handles every failure the same way, naming the process from
            // Resources.GetLockingProcess, or UNKNOWN when that returns null.
            Process p = Resources.GetLockingProcess();
            string processname = ((p == null) ? "UNKNOWN" : p.ProcessName);
            MessageBox.Show("Can't access clipboard @the moment, because it's in use from " + processname);
        }
    }

}

public static class ShortIdGenerator
{
    public static string NewShortId()
    {
        // Keeps the 8 hex digits before the first hyphen, so ids are far more likely to repeat
        // than full GUIDs.
        return Guid.NewGuid().ToString().Substring(0, 8);
    }
}

public static class ImageEncoder
{
    public static byte[] ToBytes(System.Drawing.Bitmap bmp, System.Drawing.Imaging.ImageFormat imageFormat)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            bmp.Save(stream, imageFormat);
            return stream.ToArray();
        }
    }
}

public static class ByteSizeFormatter
{
    const long KILOBYTES = 1024L;
    const long MEGABYTES = KILOBYTES * KILOBYTES;
    const long GIGABYTES = MEGABYTES * KILOBYTES;
    const long TERABYTES = GIGABYTES * KILOBYTES;

    private static float toKB(long file_size)
    {
        return ((float)file_size / (float)KILOBYTES);
    }
    private static float toMB(long file_size)
    {
        return ((float)file_size / (float)MEGABYTES);
    }
    private static float toGB(long file_size)
    {
        return ((float)file_size / (float)GIGABYTES);
    }
    private static float toTB(long file_size)
    {
        return ((float)file_size / (float)TERABYTES);
    }

    public static string FormatSize(long file_size, bool detail)
    {
        string res = null;
        // Units are powers of 1024, and each branch picks the largest unit the size reaches: 1536
        // bytes gives 1.5 in KB. Sizes under 1 KB return early, so they never get the detail
        // suffix.
        if (file_size < KILOBYTES)
            return String.Format("{0:#.##0} Bytes", file_size);
        else if (file_size < MEGABYTES)
            res = String.Format("{0:#.##0} KB", toKB(file_size));
        else if (file_size < GIGABYTES)
            res = String.Format("{0:#.##0} MB", toMB(file_size));
        else if (file_size < TERABYTES)
            res = String.Format("{0:#.##0} GB", toGB(file_size));
        else
            res = String.Format("{0:#.##0} TB", toTB(file_size));
        return res + (detail ? (String.Format(" ({0:#.##0}) Bytes", file_size)) : "");
    }
}

public static class HexConverter
{
    public static string ToHexString(byte[] arr)
    {
        // BitConverter yields "0A-FF"; removing the hyphens and lowercasing gives "0aff".
        return BitConverter.ToString(arr).Replace("-", string.Empty).ToLower();
    }
}

public class HelpLauncher
{
    public static void ShowHelpFile(string helpNamespace)
    {
        Help.ShowHelp(null, helpNamespace);
    }

    public static void ShowWebHelp(string idx)
    {
        // The URL-encoded idx becomes a query parameter on a relative help path.
        ShowHelpFile(string.Format("help/index.html?idx={0}", HttpUtility.UrlEncode(idx)));
    }
}

public static class Md5Hasher // .. MD5-Hash
{
    public static string ComputeMd5Hash(string s)
    {
        // Null or empty input returns null rather than the hash of an empty string.
        if (string.IsNullOrEmpty(s))
            return null;
        MD5 md5 = MD5.Create();
        // ASCII encoding maps each non-ASCII char to '?', so strings that differ only in such
        // chars hash alike.
        byte[] input = Encoding.ASCII.GetBytes(s);
        byte[] hash = md5.ComputeHash(input);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "x2" writes two lowercase hex digits per byte, so the 16-byte MD5 gives 32
            // characters.
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
