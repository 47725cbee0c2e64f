/*
 * Wraps file and directory operations so that callers can pass paths of any length. Each public
 * method first runs the path through NormalizePath and then compares its length with
 * FullPathMinLength. Shorter paths go to the System.IO classes, and longer ones go to
 * NativeMethods calls on the path rebuilt by ExtendedFullPath. Both branches return the same .NET
 * types for existence, attributes, times and streams, so callers need not know which branch ran.
 * Failures on the native branch surface as Win32Exception, while some queries log through Logger
 * and return false or null instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Web;

/// <summary>
/// Stateless helpers; the only shared data are the two constants and the StringResources lookups,
/// so methods can be called in any order.
/// </summary>
public static class FileSystemUtil
{
    /// <summary>
    /// Normalized paths with at least this many characters take the native branch; a path of 247
    /// characters still uses System.IO, and one of 248 goes through ExtendedFullPath.
    /// </summary>
    private const int FullPathMinLength = 248;

    /// <summary>
    /// Win32 error code that FindNextFile leaves when enumeration ends normally; ListEntries treats
    /// it as success rather than failure.
    /// </summary>
    private const int ErrorNoMoreFiles = 18;

    /// <summary>
    /// Normalizes both parts and strips separators at the join so exactly one separator sits
    /// between them: with a backslash separator, "C:\root\" and "\sub\f" become "C:\root\sub\f".
    /// </summary>
    public static string CombinePaths(string rootPath, string relPath)
    {
        rootPath = NormalizePath(rootPath).TrimEnd(Path.DirectorySeparatorChar);
        relPath = NormalizePath(relPath).Trim(Path.DirectorySeparatorChar);
        // The joined result is normalized again, because the combined string can cross
        // FullPathMinLength even when neither part did.
        return NormalizePath(rootPath + Path.DirectorySeparatorChar + relPath);
    }
    
    public static string GetParentPath(string path)
    {
        path = NormalizePath(path);
        // Short paths use Path.GetDirectoryName; long ones cut at the last separator, since that
        // API is not used past the threshold.
        if (path.Length < FullPathMinLength) {
            return Path.GetDirectoryName(path);
        }
        int LastSlash = path.LastIndexOf(Path.DirectorySeparatorChar);
        // A separator at index 0 or no separator at all yields no usable parent, so a warning is
        // logged and null returned.
        if (LastSlash > 0) {
            return path.Substring(0, LastSlash);
        }
        Logger.Logger.LogWarning(StringResources.GetString(2705));
        return null;
    }

    /// <summary>
    /// Despite being a check, this creates the directory as a side effect. If creating it directly
    /// fails, it recurses on the text before the last separator so that each missing ancestor is
    /// made first, then retries the original path.
    /// </summary>
    public static bool CanCreateDirectory(string path)
    {
        try
        {
            if (DirectoryExists(path)) { return true; }
            // Native CreateDirectory on the long branch only creates the last level, so a false
            // here usually means a parent is missing, which the recursion below supplies.
            if (EnsureDirectory(path)) { return true; }
            int LastSlash = path.LastIndexOf(Path.DirectorySeparatorChar);
            // No separator, or one only at index 0, means there is no parent left to create, so
            // the climb stops with false.
            if (LastSlash <= 0) { return false; }
            if (!CanCreateDirectory(path.Substring(0, LastSlash))) { return false; }
            return EnsureDirectory(path);
        }
        catch (IOException exeh)
        {
            Logger.Logger.LogWarning(StringResources.GetString(2792) + exeh.ToString());
            return false;
        }
    }

    public static bool EnsureDirectory(string path)
    {
        // Returns true at once if the directory is already there, so repeated calls are harmless.
        path = NormalizePath(path);
        if (DirectoryExists(path)) { return true; }
        if (path.Length < FullPathMinLength)
        {
            // Directory.CreateDirectory also creates any missing intermediate directories, unlike
            // the native call below.
            return Directory.CreateDirectory(path) != null;
        }
        return NativeMethods.CreateDirectory(ExtendedFullPath(path), IntPtr.Zero);
    }
    
    public static bool DirectoryExists(string path)
    {
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength) {
            return Directory.Exists(path);
        }
        // GetFileAttributes returns UInt32.MaxValue when the path cannot be queried, which is
        // treated as not existing rather than as an error.
        uint a = NativeMethods.GetFileAttributes(ExtendedFullPath(path));
        if (UInt32.MaxValue != a) {
            return (a & (uint)FileAttributes.Directory) != 0;
        }
        return false;
    }
    
    public static bool FileExists(string path)
    {
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength) {
            return System.IO.File.Exists(path);
        }
        uint a = NativeMethods.GetFileAttributes(ExtendedFullPath(path));
        if (UInt32.MaxValue != a) {
            // Anything that exists and lacks the Directory bit counts as a file here, so
            // FileExists and DirectoryExists never both return true for one path.
            return (a & (uint)FileAttributes.Directory) == 0;
        }
        return false;
    }

    public static bool IsDirectory(string path)
    {
        try
        {
            path = NormalizePath(path);
            if (path.Length < FullPathMinLength)
            {
                // On this branch a missing path makes File.GetAttributes throw, which the general
                // catch below logs as an error before returning false; the long branch returns
                // false quietly instead.
                return (System.IO.File.GetAttributes(path) & FileAttributes.Directory) > 0;
            }
            uint a = NativeMethods.GetFileAttributes(ExtendedFullPath(path));
            if (UInt32.MaxValue != a) { return (((uint)FileAttributes.Directory & a) != 0); }
            return false;
        }
        catch (ArgumentException)
        {
            return false;
        }
        catch (Exception exeh)
        {
            Logger.Logger.LogError(StringResources.GetString(2613) + exeh);
            return false;
        }
    }

    public static bool HasLongPathPrefix(string path)
    {
        return path.StartsWith(StringResources.GetString(2607));
    }

    /// <summary>
    /// Lists every entry by passing a fixed pattern resource to ListEntries.
    /// </summary>
    public static string[] ListAllEntries(string path)
    {
        return ListEntries(path, StringResources.GetString(32570));
    }

    /// <summary>
    /// Returns full paths, each built as the normalized directory plus the separator resource plus
    /// the entry name, on both branches.
    /// </summary>
    public static string[] ListEntries(string path, string SearchPattern)
    {
        path = NormalizePath(path);
        if (path.Length >= FullPathMinLength)
        {
            NativeMethods.SafeFindHandle hFind;
            NativeMethods.FindData findData;
            // The search pattern is appended after NormalizePath has run, so NormalizePath's
            // replacement of that same pattern resource does not alter it here.
            hFind = NativeMethods.FindFirstFileW(ExtendedFullPath(path + StringResources.GetString(31641) + SearchPattern), out findData);
            if (hFind.IsInvalid)
            {
                throw new Win32Exception();
            }

            List<String> entries = new List<String>();
            try
            {
                // A do-while is needed because FindFirstFileW already returned the first entry in
                // findData before the loop starts.
                do
                {
                    // Two names given by resources are skipped; every other entry is added.
                    if (
                        !findData.FileName.Equals(StringResources.GetString(10029))
                        && !findData.FileName.Equals(StringResources.GetString(9304))
                    )
                    {
                        entries.Add(path + StringResources.GetString(31641) + findData.FileName);
                    }
                }
                while (NativeMethods.FindNextFile(hFind, out findData));
                // FindNextFile returning false is ambiguous, so the last Win32 error separates
                // normal completion (ErrorNoMoreFiles) from a real failure, which is rethrown.
                int error = Marshal.GetLastWin32Error();
                if (error > 0 && ErrorNoMoreFiles != error)
                {
                    throw new Win32Exception(error);
                }
            }
            finally
            {
                // Runs on both normal exit and the throw above, so the find handle is released
                // either way.
                hFind.Close();
            }
            return entries.ToArray();
        }
        else
        {
            return Directory.GetFileSystemEntries(path, SearchPattern);
        }
    }

    public static string GetFileExtension(string path)
    {
        path = NormalizePath(path);
        if (path.Length >= FullPathMinLength) {
            // The result keeps the dot, matching Path.GetExtension: "name.txt" gives ".txt". With
            // no dot past index 0, or none after the last separator, it gives an empty string.
            int index = path.LastIndexOf('.');
            if (index > 0 && index > path.LastIndexOf(Path.DirectorySeparatorChar)) {
                return path.Substring(index, path.Length-index);
            } else {
                return String.Empty;
            }
        }
        return Path.GetExtension(path);
    }
    
    public static string GetFileName(string path)
    {
        path = NormalizePath(path);
        if (path.Length >= FullPathMinLength)
        {
            // Looks for the last separator resource and returns the text after it; an index of 0
            // or -1 is logged as an error and gives null.
            int index = path.LastIndexOf(StringResources.GetString(31641));
            if (index > 0)
            {
                return path.Substring(index+1, path.Length - index-1);
            }
            Logger.Logger.LogError(StringResources.GetString(2604));
            return null;
        }
        return Path.GetFileName(path);
    }

    public static long GetFileSize(string path)
    {
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength) {
            return new FileInfo(path).Length;
        }
        // Long paths get the size by opening a shared read stream and reading its Length; the
        // using block closes the handle afterwards.
        using (FileStream f = OpenReadStream(path))
        {
            return f.Length;
        }
    }

    public static DateTime GetLastWriteTime(string path)
    {
        NativeMethods.FileTime FileWriteTime;

        path = NormalizePath(path);
        if (path.Length < FullPathMinLength)
        {
            return new FileInfo(path).LastWriteTime;
        }
        // The file is opened with ReadWrite sharing so the timestamp can be read while other
        // handles have it open.
        using (SafeFileHandle SafeHandle = NativeMethods.CreateFileW(
            ExtendedFullPath(path),
            NativeMethods.FileAccess.Read,
            FileShare.ReadWrite,
            IntPtr.Zero,
            FileMode.Open,
            FileAttributes.Normal,
            IntPtr.Zero
        ))
        {
            if (SafeHandle.IsInvalid)
            {
                throw new Win32Exception(StringResources.GetString(2672));
            }
            FileWriteTime = new NativeMethods.FileTime();
            NativeMethods.FileTime creationTime = new NativeMethods.FileTime();
            if (!NativeMethods.GetFileTime(SafeHandle, ref creationTime, IntPtr.Zero, ref FileWriteTime))
            {
                throw new Win32Exception(StringResources.GetString(2668));
            }
            // The FILETIME halves are joined into one 64-bit value, high half shifted left by 32;
            // a high of 1 and low of 0 gives 4294967296, and FromFileTime converts it to local
            // time.
            return DateTime.FromFileTime(((long)FileWriteTime.dwHighDateTime << 32) | FileWriteTime.dwLowDateTime);
        }
    }

    public static void SetLastWriteTime(string path, DateTime time)
    {
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength)
        {
            FileInfo fi = new FileInfo(path);
            fi.LastWriteTime = time;
            return;
        }
        using (SafeFileHandle SafeHandle = NativeMethods.CreateFileW(
            ExtendedFullPath(path),
            NativeMethods.FileAccess.Write,
            FileShare.ReadWrite,
            IntPtr.Zero,
            FileMode.Open,
            FileAttributes.Normal,
            IntPtr.Zero
        ))
        {
            if (SafeHandle.IsInvalid)
            {
                throw new Win32Exception(StringResources.GetString(2672));
            }
            // ToFileTime gives the 64-bit FILETIME of the local time; the creation and access
            // slots receive IntPtr.Zero, so only the write time is passed.
            long Timestamp = time.ToFileTime();
            if (!NativeMethods.SetFileTime(SafeHandle, IntPtr.Zero, IntPtr.Zero, ref Timestamp))
            {
                throw new Win32Exception(StringResources.GetString(2629));
            }
        }
    }
    
    public static DateTime GetCreationTime(string path)
    {
        NativeMethods.FileTime FileWriteTime;
        
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength)
        {
            return new FileInfo(path).CreationTime;
        }
        using (SafeFileHandle SafeHandle = NativeMethods.CreateFileW(
            ExtendedFullPath(path),
            NativeMethods.FileAccess.Read,
            FileShare.ReadWrite,
            IntPtr.Zero,
            FileMode.Open,
            FileAttributes.Normal,
            IntPtr.Zero
        ))
        {
            if (SafeHandle.IsInvalid)
            {
                throw new Win32Exception(StringResources.GetString(2672));
            }
            FileWriteTime = new NativeMethods.FileTime();
            NativeMethods.FileTime creationTime = new NativeMethods.FileTime();
            if (!NativeMethods.GetFileTime(SafeHandle, ref creationTime, IntPtr.Zero, ref FileWriteTime))
            {
                throw new Win32Exception(StringResources.GetString(2668));
            }
            return DateTime.FromFileTime(((long)creationTime.dwHighDateTime << 32) | creationTime.dwLowDateTime);
        }
    }
    
    public static FileAttributes GetFileAttributes(string path)
    {
        path = NormalizePath(path);
        if (path.Length >= FullPathMinLength)
        {
            uint a = NativeMethods.GetFileAttributes(ExtendedFullPath(path));
            // UInt32.MaxValue signals failure; the parameterless Win32Exception picks up the last
            // Win32 error for its message.
            if (UInt32.MaxValue == a)
            {
                throw new Win32Exception();
            }
            // The raw attribute bits are cast straight to FileAttributes.
            return (FileAttributes)a;
        }
        return System.IO.File.GetAttributes(path);
    }

    public static FileStream OpenWriteStream(string path)
    {
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength)
        {
            // OpenOrCreate does not truncate, so writing fewer bytes than an existing file holds
            // leaves its old tail in place.
            return new FileStream(path, FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.Read);
        }
        var SafeHandle = NativeMethods.CreateFileW(
            ExtendedFullPath(path),
            NativeMethods.FileAccess.Write,
            FileShare.Read,
            IntPtr.Zero,
            FileMode.OpenOrCreate,
            FileAttributes.Normal,
            IntPtr.Zero
        );
        if (SafeHandle.IsInvalid)
        {
            throw new Win32Exception();
        }
        return new FileStream(SafeHandle, System.IO.FileAccess.Write);
    }

    public static FileStream OpenReadStream(string path)
    {
        string properPath = NormalizePath(path);
        if (FullPathMinLength > properPath.Length)
        {
            return new FileStream(properPath, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
        }
        var SafeHandle = NativeMethods.CreateFileW(
            ExtendedFullPath(properPath),
            NativeMethods.FileAccess.Read,
            FileShare.ReadWrite,
            IntPtr.Zero,
            FileMode.Open,
            FileAttributes.Normal,
            IntPtr.Zero
        );
        if (SafeHandle.IsInvalid)
        {
            // The message combines the caller's path, the extended path actually opened and the
            // Win32 error code.
            throw new Win32Exception(
                String.Format(StringResources.GetString(3006), path, ExtendedFullPath(properPath), Marshal.GetLastWin32Error())
            );
        }
        return new FileStream(SafeHandle, System.IO.FileAccess.Read);
    }

    public static FileStream OpenFileStream(
        string path,
        FileMode fmode,
        System.IO.FileAccess faccess,
        FileShare fshare
    )
    {
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength)
        {
            return new FileStream(path, fmode, faccess, fshare);
        }
        // Maps System.IO access values to the native ones; a value matching none of the three
        // cases keeps All.
        NativeMethods.FileAccess ffaccess = NativeMethods.FileAccess.All;
        switch (faccess)
        {
            case System.IO.FileAccess.Read:
            {
                ffaccess = NativeMethods.FileAccess.Read;
                break;
            }
            case System.IO.FileAccess.Write:
            {
                ffaccess = NativeMethods.FileAccess.Write;
                break;
            }
            case System.IO.FileAccess.ReadWrite:
            {
                ffaccess = NativeMethods.FileAccess.ReadWrite;
                break;
            }
        }
        var SafeHandle = NativeMethods.CreateFileW(
            ExtendedFullPath(path),
            ffaccess,
            fshare,
            IntPtr.Zero,
            fmode,
            FileAttributes.Normal,
            IntPtr.Zero
        );
        if (SafeHandle.IsInvalid)
        {
            throw new Win32Exception();
        }
        // The FileStream takes over the handle, so disposing the stream closes it.
        return new FileStream(SafeHandle, faccess);
    }
    
    public static void DeleteFile(string path)
    {
        path = NormalizePath(path);
        if (path.Length < FullPathMinLength)
        {
            System.IO.File.Delete(path);
            return;
        }
        if (!NativeMethods.DeleteFileW(
            ExtendedFullPath(path)
        ))
        {
            throw new Win32Exception();
        }
    }

    public static void MoveFile(string SourcePath, string DestPath)
    {
        // An existing destination is deleted first, but only when the source also exists, so a
        // move with a missing source leaves the destination intact.
        if (FileSystemUtil.FileExists(DestPath) && FileSystemUtil.FileExists(SourcePath)) {
            FileSystemUtil.DeleteFile(DestPath);
        }
        string OutPath = NormalizePath(SourcePath);
        string InPath = NormalizePath(DestPath);
        if (OutPath.Length < FullPathMinLength && InPath.Length < FullPathMinLength)
        {
            try
            {
                System.IO.File.Move(OutPath, InPath);
            }
            catch (IOException)
            {
                if (FileSystemUtil.FileExists(DestPath) && FileSystemUtil.FileExists(SourcePath)) {
                    FileSystemUtil.DeleteFile(DestPath);
                }
                System.IO.File.Move(OutPath, InPath);
            }
            return;
        }
        // The native branch is used when either path is long; it has no delete-and-retry step.
        if (!NativeMethods.MoveFileW(
            ExtendedFullPath(OutPath),
            ExtendedFullPath(InPath)
        ))
        {
            throw new Win32Exception();
        }
    }

    
    public static string NormalizePath(string OldPath)
    {
        string ppath = NormalizeSeparators(OldPath);
        // Each colon after index 1 is replaced by a resource string, working from the last one
        // backwards; a drive colon at index 1 stops the loop and survives.
        int colonIndex = ppath.LastIndexOf(':');
        while (colonIndex > 1)
        {
            ppath = ppath.Remove(colonIndex, 1);
            ppath = ppath.Insert(colonIndex, StringResources.GetString(3069));
            colonIndex = ppath.LastIndexOf(':');
        }
        // Two fixed substrings, both given by resources, are swapped for replacement resources
        // before the invalid-character check.
        if (ppath.Contains(StringResources.GetString(32570)))
        {
            ppath = ppath.Replace(
                StringResources.GetString(32570),
               StringResources.GetString(3065)
            );
        }
        if (ppath.Contains(StringResources.GetString(2711)))
        {
            ppath = ppath.Replace(
                StringResources.GetString(2711), 
                StringResources.GetString(2709)
            );
        }
        // Fast path: when no invalid path character is present, the string is returned without
        // building any replacements.
        if (ppath.IndexOfAny(Path.GetInvalidPathChars()) == -1)
        {
            return ppath;
        }
        char[] InvalidPathChars = Path.GetInvalidPathChars();
        for (int i = 0; i < InvalidPathChars.Length; i++)
        {
            char invalidPathChar = InvalidPathChars[i];
            if (ppath.IndexOf(invalidPathChar) == -1)
            {
                continue;
            }
            string invalidPathCharAsString = new string(invalidPathChar, 1);
            // Each invalid character becomes its URL-encoded form in upper case, so '<' turns into
            // "%3C".
            string ReplacableString = Encoding.ASCII.GetString(
                HttpUtility.UrlEncodeToBytes(
                    invalidPathCharAsString
                )
            ).ToUpper();
            ppath = ppath.Replace(
                invalidPathCharAsString,
                ReplacableString
            );
        }
        return ppath;
    }

    /// <summary>
    /// Prepends one resource prefix when the path lacks the long-path prefix; otherwise it strips
    /// leading copies of the separator resource's first character and prepends a different prefix.
    /// </summary>
    static String ExtendedFullPath(string FullPath)
    {
        if (!HasLongPathPrefix(FullPath)) {
            return (StringResources.GetString(3045) + FullPath);
        }
        return (
            StringResources.GetString(3040)
            +
            FullPath.TrimStart(StringResources.GetString(31641)[0])
        );
    }

    static String NormalizeSeparators(string path)
    {
        // When the resource string occurs in the path, every occurrence of its first character is
        // replaced with Path.DirectorySeparatorChar; otherwise the path is returned unchanged.
        if (path.IndexOf(StringResources.GetString(31623)) >= 0)
        {
            return path.Replace(StringResources.GetString(31623)[0], Path.DirectorySeparatorChar);
        }
        return path;
    }

}
