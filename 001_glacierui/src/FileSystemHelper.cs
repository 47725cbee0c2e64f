/*
 * Wraps file and directory operations so callers can pass paths of any length. Every public method
 * first runs the path through NormalizePath, then uses the System.IO call when the result is under
 * 248 characters; otherwise it applies ToLongPathForm and calls the matching EnvironmentInfo
 * member. Native failures surface as Win32Exception or through Marshal.ThrowExceptionForHR, while
 * some checks log through Logger.Instance and return false or null. Methods that return a
 * FileStream pass the handle to it, so the caller must dispose the stream. No state is kept
 * between calls beyond one constant.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Web;
using System.Text;
using Microsoft.Win32.SafeHandles;

/// <summary>
/// Static helpers with no instance state. Two strings of equal meaning can take different branches
/// if normalization changes their length across the 248 limit.
/// </summary>
public static class FileSystemHelper {
    /// <summary>
    /// The last-error value that ends a native listing normally, as opposed to a real failure.
    /// </summary>
    private const int ErrorNoMoreFiles = 18;

    /// <summary>
    /// Trims separators at the end of the base and at both ends of the relative part, then joins
    /// them with exactly one separator. For "C:\a\" and "\b\" the result is "C:\a\b". The joined
    /// string is normalized again, so its length decides the branch later methods take.
    /// </summary>
    public static string CombinePaths(string basePath, string relativePath) {
        {
            string left = NormalizePath(basePath).TrimEnd(Path.DirectorySeparatorChar);
            string right = NormalizePath(relativePath).Trim(Path.DirectorySeparatorChar);
            return NormalizePath(left + Path.DirectorySeparatorChar + right);
        }
    }

    /// <summary>
    /// Long paths are cut at the last separator. A separator at index 0, or none at all, logs a
    /// fatal message and returns null. Short paths defer to Path.GetDirectoryName.
    /// </summary>
    public static string GetParentDirectory(string path) {
        string normalized = NormalizePath(path);
        if (normalized.Length >= 248) {
            int separatorIndex = normalized.LastIndexOf(Path.DirectorySeparatorChar);
            if (separatorIndex > 0) {
                return normalized.Substring(0, separatorIndex);
            } else {
                Logger.Instance.Fatal(StringTable.a(57199));
                return null;
            }
        } else {
            return Path.GetDirectoryName(normalized);
        }
    }

    /// <summary>
    /// Works upward until it finds an ancestor that exists or can be created, then creates each
    /// level on the way back down. For a long "C:\x\y" with "C:\x" missing, EnsureDirectory fails,
    /// the call recurses on "C:\x", creates it, and then creates "C:\x\y". It returns false when no
    /// separator lies past index 0. Only IOException is caught; other exceptions propagate.
    /// </summary>
    public static Boolean CreateDirectoryTree(string path) {
        try  {
            if (DirectoryExists(path)) {
                return true;
            }

            if (EnsureDirectory(path)) {
                return true;
            }

            int separatorIndex = path.LastIndexOf(Path.DirectorySeparatorChar);
            if (separatorIndex > 0) {
                // The && makes the child's creation depend on the parent's success.
                return CreateDirectoryTree(path.Substring(0, separatorIndex)) && EnsureDirectory(path);
            }
        } catch (IOException ex) {
            Logger.Instance.Fatal(StringTable.a(56996) + ex.ToString());
            return false;
        }

        return false;
    }

    /// <summary>
    /// The short branch returns true or throws, because Directory.CreateDirectory returns an object
    /// on success and creates missing ancestors itself. The long branch creates one level only and
    /// returns the bool from EnvironmentInfo.d.
    /// </summary>
    public static Boolean EnsureDirectory(string path) {
        string normalized = NormalizePath(path);

        if (DirectoryExists(normalized)) {
            return true;
        }

        if (normalized.Length >= 248) {
            return EnvironmentInfo.d(ToLongPathForm(normalized), IntPtr.Zero);
        }

        return Directory.CreateDirectory(normalized) != null;
    }

    /// <summary>
    /// Long paths read the raw attribute word. uint.MaxValue counts as no entry, and bit 0x10 is
    /// FileAttributes.Directory.
    /// </summary>
    public static Boolean DirectoryExists(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return Directory.Exists(normalized);
        }

        uint attributes = EnvironmentInfo.e(ToLongPathForm(normalized));

        if (uint.MaxValue != attributes) {
            return 0x10 == (0x10 & attributes);
        }

        return false;
    }

    /// <summary>
    /// True for any existing entry whose directory bit is clear, so it means "exists and is not a
    /// directory".
    /// </summary>
    public static Boolean FileExists(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return File.Exists(normalized);
        }

        uint attributes = EnvironmentInfo.e(ToLongPathForm(normalized));

        if (uint.MaxValue != attributes) {
            return 0x0 == (0x10 & attributes);
        }

        return false;
    }

    /// <summary>
    /// A missing short path makes File.GetAttributes throw. That exception reaches the general
    /// catch, which logs it and returns false. An ArgumentException from a malformed path returns
    /// false without logging.
    /// </summary>
    public static Boolean IsDirectory(string path) {
        try  {
            string normalized = NormalizePath(path);

            if (normalized.Length < 248) {
                return ((int)File.GetAttributes(normalized) &(int)FileAttributes.Directory) > 0;
            }

            uint attributes = EnvironmentInfo.e(ToLongPathForm(normalized));

            if (uint.MaxValue != attributes) {
                return 0x10 == (0x10 & attributes);
            }

            return false;
        } catch (ArgumentException) {
            return false;
        } catch (Exception ex) {
            Logger.Instance.Error(StringTable.a(56971) + ex);
            return false;
        }
    }

    /// <summary>
    /// Only a prefix test. Callers in this class use it to avoid adding the prefix twice.
    /// </summary>
    public static Boolean IsLongPath(string path) {
        return path.StartsWith(StringTable.a(56989));
    }

    public static string[] ListEntries(string path) {
        return ListEntriesMatching(path, StringTable.a(22292));
    }

    /// <summary>
    /// Short paths use Directory.GetFileSystemEntries. Long paths walk the native find handle: the
    /// first result comes from l and each following one from m. Two fixed names are skipped, and
    /// every other name is joined to the normalized directory.
    /// </summary>
    public static string[] ListEntriesMatching(string path, string pattern) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return Directory.GetFileSystemEntries(normalized, pattern);
        }

        List<string> entries = new List<string>();

        EnvironmentInfo.FindData findData;

        var findHandle = EnvironmentInfo.l(ToLongPathForm(normalized + StringTable.a(22294) + pattern), out findData);

        // Win32Exception() with no argument takes the thread's last Win32 error.
        if (findHandle.IsInvalid) {
            throw new Win32Exception();
        }

        try {
            do {
                if (findData.FileName.Equals(StringTable.a(22298))) {
                    // In a do-while, continue jumps to the loop condition, so the next entry is
                    // still fetched.
                    continue;
                }

                if (! findData.FileName.Equals(StringTable.a(55183))) {
                    entries.Add(normalized + StringTable.a(22294) + findData.FileName);
                }
            } while (EnvironmentInfo.m(findHandle, out findData));
            // m returning false means either the end of the listing or an error. Only
            // ErrorNoMoreFiles or zero is treated as the normal end.
            int error = Marshal.GetLastWin32Error();

            if (error > 0 && error != ErrorNoMoreFiles) {
                throw new Win32Exception(error);
            }
        }
        finally {
            // The finally closes the find handle even when the error check throws.
            findHandle.Close();
        }

        return entries.ToArray();
    }

    public static string GetExtension(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return Path.GetExtension(normalized);
        }

        // The result keeps the dot, so "...\name.txt" gives ".txt". With no dot past index 0 the
        // result is empty, as it is when the last dot comes before the last separator.
        int dotIndex = normalized.LastIndexOf('.');

        if (dotIndex > 0 && dotIndex > normalized.LastIndexOf(Path.DirectorySeparatorChar)) {
            return normalized.Substring(dotIndex, normalized.Length - dotIndex);
        }

        return string.Empty;
    }

    /// <summary>
    /// The long branch splits on the last StringTable.a(22294). If that occurrence is at index 0 or
    /// missing, it logs an error and returns null instead of throwing.
    /// </summary>
    public static string GetFileName(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return Path.GetFileName(normalized);
        }

        int separatorIndex = normalized.LastIndexOf(StringTable.a(22294));

        if (separatorIndex > 0) {
            return normalized.Substring(separatorIndex + 1, normalized.Length - separatorIndex - 1);
        }

        Logger.Instance.Error(StringTable.a(57056));
        return null;
    }

    /// <summary>
    /// The long branch gets the size by opening the file through OpenRead and reading the stream's
    /// Length, so the file must be openable for reading.
    /// </summary>
    public static long GetFileSize(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return new FileInfo(normalized).Length;
        }

        var stream = OpenRead(normalized);

        try {
            var length = stream.Length;
            stream.Close();
            stream.Dispose();
            return length;
        }
        finally {
            if (stream != null) {
                ((IDisposable)stream).Dispose();
            }
        }
    }

    public static DateTime GetLastWriteTime(string path) {
        EnvironmentInfo.cke lastWriteTime = new EnvironmentInfo.cke();

        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return new FileInfo(normalized).LastWriteTime;
        }

        // The file is opened for reading with FileShare.ReadWrite, so another process that holds
        // it open for writing doesn't block the query.
        var handle = EnvironmentInfo.f(ToLongPathForm(normalized), EnvironmentInfo.FileAccess.Read, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid) {
            throw new Win32Exception(StringTable.a(57036));
        }

        EnvironmentInfo.cke creationTime = new EnvironmentInfo.cke();

        // After g succeeds, the value read is the struct passed as lastWriteTime. The creationTime
        // struct is filled but not used here.
        if (! EnvironmentInfo.g(handle, ref creationTime, IntPtr.Zero, ref lastWriteTime)) {
            throw new Win32Exception(StringTable.a(56864));
        }

        // b is widened to long before the shift, because in C# shifting a 32-bit value by 32
        // leaves it unchanged. For b = 1 and a = 0 the count is 4294967296 units of 100 ns. The
        // result is local time, as the short-path branch returns.
        DateTime result = DateTime.FromFileTime((long)lastWriteTime.b << 32 | lastWriteTime.a);

        handle.Close();

        return result;
    }

    /// <summary>
    /// DateTime.ToFileTime converts a Local or Unspecified value to UTC before passing it on. That
    /// matches what the short branch does through FileInfo.LastWriteTime.
    /// </summary>
    public static void SetLastWriteTime(string path, DateTime value) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            var info = new FileInfo(normalized);
            info.LastWriteTime = value;
            return;
        }

        var handle = EnvironmentInfo.f(ToLongPathForm(normalized), EnvironmentInfo.FileAccess.Write, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid) {
            throw new Win32Exception(StringTable.a(57036));
        }

        var fileTime = value.ToFileTime();

        // Only the third time argument is set. The two IntPtr.Zero arguments leave the other times
        // unchanged.
        bool succeeded = EnvironmentInfo.h(handle, IntPtr.Zero, IntPtr.Zero, ref fileTime);

        // The handle is closed before the result is checked, so a failed call doesn't leave it
        // open.
        handle.Close();

        if (! succeeded) {
            throw new Win32Exception(StringTable.a(56891));
        }
    }

    /// <summary>
    /// Mirrors GetLastWriteTime but reads the creationTime struct that the same g call fills. The
    /// two 32-bit halves are combined into a local DateTime in the same way.
    /// </summary>
    public static DateTime GetCreationTime(string path) {
        EnvironmentInfo.cke lastWriteTime = new EnvironmentInfo.cke();

        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return new FileInfo(normalized).CreationTime;
        }

        var handle = EnvironmentInfo.f(ToLongPathForm(normalized), EnvironmentInfo.FileAccess.Read, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid) {
            throw new Win32Exception(StringTable.a(57036));
        }

        EnvironmentInfo.cke creationTime = new EnvironmentInfo.cke();

        if (! EnvironmentInfo.g(handle, ref creationTime, IntPtr.Zero, ref lastWriteTime)) {
            throw new Win32Exception(StringTable.a(56864));
        }

        DateTime result = DateTime.FromFileTime((long)creationTime.b << 32 | creationTime.a);

        handle.Close();

        return result;
    }

    /// <summary>
    /// Long paths cast the raw attribute word straight to FileAttributes, so bits without a named
    /// enum member are kept.
    /// </summary>
    public static FileAttributes GetFileAttributes(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return File.GetAttributes(normalized);
        } else {
            // A missing path throws, as File.GetAttributes does.
            uint attributes = EnvironmentInfo.e(ToLongPathForm(normalized));
            if (uint.MaxValue == attributes) {
                throw new Win32Exception();
            }
            return (FileAttributes)attributes;
        }
    }

    /// <summary>
    /// FileMode.OpenOrCreate doesn't truncate. Writing fewer bytes than an existing file holds
    /// leaves the old tail in place. FileShare.Read lets other readers open the file while the
    /// stream is held.
    /// </summary>
    public static FileStream OpenWrite(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return new FileStream(normalized, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
        }

        SafeFileHandle handle = EnvironmentInfo.f(ToLongPathForm(normalized), EnvironmentInfo.FileAccess.Write, FileShare.Read, IntPtr.Zero, FileMode.OpenOrCreate, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid) {
            throw new Win32Exception();
        }

        return new FileStream(handle, FileAccess.Write);
    }

    /// <summary>
    /// The long-path error message carries the caller's path, the prefixed form and the last Win32
    /// error code, so a failed open can be traced.
    /// </summary>
    public static FileStream OpenRead(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return new FileStream(normalized, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        SafeFileHandle handle = EnvironmentInfo.f(ToLongPathForm(normalized), EnvironmentInfo.FileAccess.Read, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid) {
            throw new Win32Exception(string.Format(StringTable.a(56850), path, ToLongPathForm(normalized), Marshal.GetLastWin32Error()));
        }

        return new FileStream(handle, FileAccess.Read);
    }

    public static FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            return new FileStream(normalized, mode, access, share);
        }

        // The switch turns the managed access value into native flags. ReadWrite becomes Read |
        // Write. The share and mode values are passed through unchanged.
        EnvironmentInfo.FileAccess nativeAccess = EnvironmentInfo.FileAccess.All;

        switch (access) {
            case FileAccess.Read:
                nativeAccess = EnvironmentInfo.FileAccess.Read;
                break;
            case FileAccess.Write:
                nativeAccess = EnvironmentInfo.FileAccess.Write;
                break;
            case FileAccess.ReadWrite:
                nativeAccess = EnvironmentInfo.FileAccess.Read | EnvironmentInfo.FileAccess.Write;
                break;
        }

        SafeFileHandle handle = EnvironmentInfo.f(ToLongPathForm(normalized), nativeAccess, share, IntPtr.Zero, mode, FileAttributes.Normal, IntPtr.Zero);

        if (handle.IsInvalid) {
            throw new Win32Exception();
        }

        // The FileStream takes the managed access value so it matches the rights the handle was
        // opened with.
        return new FileStream(handle, access);
    }

    public static void DeleteFile(string path) {
        string normalized = NormalizePath(path);

        if (normalized.Length < 248) {
            File.Delete(normalized);
            return;
        }

        // Like File.Delete, a missing file (error 2) is no failure.
        if (!EnvironmentInfo.i(ToLongPathForm(normalized)) && Marshal.GetLastWin32Error() != 2) {
            Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
        }
    }

    /// <summary>
    /// An existing target is deleted first, because File.Move throws when the destination exists.
    /// The delete happens only when the source also exists, so a missing source doesn't cost the
    /// target.
    /// </summary>
    public static void MoveFile(string sourcePath, string targetPath) {
        if (FileExists(targetPath) && FileExists(sourcePath)) {
            DeleteFile(targetPath);
        }

        string source = NormalizePath(sourcePath);
        string target = NormalizePath(targetPath);

        // Both paths must be short to use File.Move. If either is long, both go through
        // EnvironmentInfo.k in prefixed form.
        if (source.Length < 248 && target.Length < 248) {
            try {
                File.Move(source, target);
            } catch (IOException) {
                if (FileExists(targetPath) && FileExists(sourcePath)) {
                    DeleteFile(targetPath);
                }
                File.Move(source, target);
            }
            return;
        }

        if (!EnvironmentInfo.k(ToLongPathForm(source), ToLongPathForm(target))) {
            Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
        }
    }

    /// <summary>
    /// Turns alternate separators into the platform separator. It then replaces every colon past
    /// index 1, so a drive colon such as the one in "C:\a" stays and "C:\a:b" loses the second
    /// colon. Next come two fixed substring replacements. Finally each invalid path character
    /// becomes its uppercased URL encoding, so a tab becomes "%09".
    /// </summary>
    public static string NormalizePath(string path) {
        path = ReplaceAlternateSeparators(path);
        int colonIndex = path.LastIndexOf(':');

        // LastIndexOf is taken again after each replacement, so colons are removed from the end
        // backwards until only one at index 0 or 1 can remain.
        while (colonIndex > 1) {
            path = path.Remove(colonIndex, 1);
            path = path.Insert(colonIndex, StringTable.a(56915));
            colonIndex = path.LastIndexOf(':');
        }

        if (path.Contains(StringTable.a(22292))) {
            path = path.Replace(StringTable.a(22292), StringTable.a(56919));
        }

        if (path.Contains(StringTable.a(57189))) {
            path = path.Replace(StringTable.a(57189), StringTable.a(57195));
        }

        if (-1 != path.IndexOfAny(Path.GetInvalidPathChars())) {
            foreach (char invalidChar in Path.GetInvalidPathChars()) {
                {
                    if (-1 != path.IndexOf(invalidChar)) {
                        string original = new string(new char[] { invalidChar });
                        string encoded = Encoding.ASCII.GetString(HttpUtility.UrlEncodeToBytes(original)).ToUpper();
                        path = path.Replace(original, encoded);
                    }
                }
            }
        }

        return path;
    }

    /// <summary>
    /// Adds the StringTable.a(56923) prefix to a path that lacks the prefix IsLongPath checks for.
    /// A path that already has it gets StringTable.a(56924) instead, after every leading first
    /// character of StringTable.a(22294) is trimmed.
    /// </summary>
    static string ToLongPathForm(string path) {
        if (!IsLongPath(path)) {
            return StringTable.a(56923) + path;
        }

        return StringTable.a(56924) + path.TrimStart(StringTable.a(22294)[0]);
    }

    #region Names the other parts call these by
    /// <summary>
    /// Each member forwards unchanged. IsValidDirectoryPath creates missing directories through
    /// CreateDirectoryTree rather than only checking them.
    /// </summary>
    public static Boolean IsValidDirectoryPath(string path) { return CreateDirectoryTree(path); }
    public static Boolean CreateDirectory(string path) { return EnsureDirectory(path); }
    public static Boolean IsDirectoryPath(string path) { return IsDirectory(path); }
    public static Boolean HasExtendedPrefix(string path) { return IsLongPath(path); }
    public static string[] GetChildPaths(string path) { return ListEntries(path); }
    public static string[] GetEntries(string path) { return ListEntries(path); }
    public static string[] GetEntriesMatching(string path, string pattern) { return ListEntriesMatching(path, pattern); }
    public static string GetFileExtension(string path) { return GetExtension(path); }
    public static FileAttributes GetAttributes(string path) { return GetFileAttributes(path); }
    public static FileStream OpenForWrite(string path) { return OpenWrite(path); }
    public static FileStream OpenForRead(string path) { return OpenRead(path); }
    public static FileStream OpenFileStream(string path, FileMode mode, FileAccess access, FileShare share) { return OpenFile(path, mode, access, share); }
    #endregion

    /// <summary>
    /// Replaces every occurrence of the first character of StringTable.a(22296) with
    /// Path.DirectorySeparatorChar, and only when that string occurs in the path.
    /// </summary>
    static string ReplaceAlternateSeparators(string path) {
        if (path.IndexOf(StringTable.a(22296)) >= 0) {
            return path.Replace(StringTable.a(22296)[0], Path.DirectorySeparatorChar);
        }

        return path;
    }
}
