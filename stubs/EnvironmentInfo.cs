// Stand-in for the program's missing native wrapper EnvironmentInfo, which called the Windows API:
// kernel32 file functions (CreateDirectory, GetFileAttributes, CreateFileW, GetFileTime,
// SetFileTime, DeleteFile, MoveFile, FindFirstFile, FindNextFile), user32 SendMessage to the
// list-view header, shell32 file icons and type names, and the taskbar progress interface.
// Mono has none of those entry points. The file functions do the work with System.IO, and report
// failure the Win32 way: a false or invalid result, with the error code for
// Marshal.GetLastWin32Error. The shell, taskbar and header calls do nothing.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

public static class EnvironmentInfo
{
    private const int ErrorFileNotFound = 2;
    private const int ErrorPathNotFound = 3;
    private const int ErrorAccessDenied = 5;
    private const int ErrorInvalidHandle = 6;
    private const int ErrorNoMoreFiles = 18;
    private const int ErrorGenFailure = 31;
    private const int ErrorInvalidName = 123;
    private const int ErrorAlreadyExists = 183;

    // CreateFileW access rights (GENERIC_READ, GENERIC_WRITE, GENERIC_ALL).
    [Flags]
    public enum FileAccess : uint
    {
        Read = 0x80000000,
        Write = 0x40000000,
        All = 0x10000000
    }

    // FILETIME: a is the low 32 bits, b the high 32 bits.
    public struct cke
    {
        public uint a;
        public uint b;
    }

    // The part of WIN32_FIND_DATA that the callers read.
    public struct FindData
    {
        public string FileName;
    }

    // A search started by l. The names are read when the search starts.
    public sealed class FindHandle
    {
        internal readonly List<string> Names;
        internal int Next;

        internal FindHandle(List<string> names)
        {
            Names = names;
        }

        public bool IsInvalid
        {
            get { return Names == null; }
        }

        // Nothing is held open, so there is nothing to release.
        public void Close()
        {
        }
    }

    // HDITEM: dkv is the mask, f the format.
    public struct HeaderItem
    {
        public a dkv;
        public HeaderItemFormat f;

        [Flags]
        public enum a
        {
            a = 0x4 // HDI_FORMAT
        }

        [Flags]
        public enum HeaderItemFormat
        {
            a = 0x200, // HDF_SORTDOWN
            b = 0x400  // HDF_SORTUP
        }
    }

    public enum TaskbarState
    {
        NoProgress = 0
    }

    public static class Taskbar
    {
        public static void SetProgressValue(IntPtr windowHandle, ulong completed, ulong total)
        {
        }

        public static void SetProgressState(IntPtr windowHandle, TaskbarState state)
        {
        }
    }

    public static class FilesystemUtility
    {
        public enum IconSize
        {
            small
        }

        public static Icon AssociatedIcon(string extension, IconSize size, bool linkOverlay)
        {
            return SystemIcons.WinLogo;
        }
    }

    // The full path behind each handle from f, for g and h. The table does not keep handles alive.
    private static readonly ConditionalWeakTable<SafeFileHandle, string> OpenPaths =
        new ConditionalWeakTable<SafeFileHandle, string>();

    private static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;

    // Marshal.SetLastWin32Error is internal in .NET Framework and Mono.
    private static readonly MethodInfo SetLastErrorMethod = typeof(Marshal).GetMethod(
        "SetLastWin32Error", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

    // CreateDirectory
    public static bool d(string path, IntPtr securityAttributes)
    {
        try
        {
            path = Plain(path);
            if (Directory.Exists(path) || File.Exists(path))
                return Fail(ErrorAlreadyExists);
            string parent = Path.GetDirectoryName(Path.GetFullPath(path));
            if (parent != null && !Directory.Exists(parent))
                return Fail(ErrorPathNotFound);
            Directory.CreateDirectory(path);
            return true;
        }
        catch (Exception ex)
        {
            return Fail(ErrorCode(ex));
        }
    }

    // GetFileAttributes: uint.MaxValue (INVALID_FILE_ATTRIBUTES) when the path is missing.
    public static uint e(string path)
    {
        try
        {
            return (uint)File.GetAttributes(Plain(path));
        }
        catch (Exception ex)
        {
            SetLastError(ErrorCode(ex));
            return uint.MaxValue;
        }
    }

    // CreateFileW: an invalid handle on failure.
    public static SafeFileHandle f(string path, FileAccess access, FileShare share, IntPtr securityAttributes,
        FileMode mode, FileAttributes attributes, IntPtr templateFile)
    {
        bool read = (access & (FileAccess.Read | FileAccess.All)) != 0;
        bool write = (access & (FileAccess.Write | FileAccess.All)) != 0;
        System.IO.FileAccess streamAccess = read && write ? System.IO.FileAccess.ReadWrite
            : write ? System.IO.FileAccess.Write : System.IO.FileAccess.Read;
        try
        {
            string fullPath = Path.GetFullPath(Plain(path));
            FileStream stream = new FileStream(fullPath, mode, streamAccess, share);
            SafeFileHandle handle = stream.SafeFileHandle;
            // The handle outlives the stream, which is dropped here, so the stream's finalizer must
            // not close it. Closing the handle closes the file, as with CreateFileW.
            GC.SuppressFinalize(stream);
            // Mono's FileStream closes the file itself and gives out a handle that does not, so an
            // owning handle for the same file is made instead.
            if (OnMono)
                handle = new SafeFileHandle(handle.DangerousGetHandle(), true);
            OpenPaths.Add(handle, fullPath);
            return handle;
        }
        catch (Exception ex)
        {
            SetLastError(ErrorCode(ex));
            return new SafeFileHandle(new IntPtr(-1), false);
        }
    }

    // GetFileTime: creation and last write time as FILETIME values.
    public static bool g(SafeFileHandle handle, ref cke creationTime, IntPtr lastAccessTime, ref cke lastWriteTime)
    {
        string path;
        if (handle == null || handle.IsClosed || !OpenPaths.TryGetValue(handle, out path))
            return Fail(ErrorInvalidHandle);
        try
        {
            creationTime = ToFileTime(File.GetCreationTimeUtc(path));
            lastWriteTime = ToFileTime(File.GetLastWriteTimeUtc(path));
            return true;
        }
        catch (Exception ex)
        {
            return Fail(ErrorCode(ex));
        }
    }

    // SetFileTime: only the last write time is given.
    public static bool h(SafeFileHandle handle, IntPtr creationTime, IntPtr lastAccessTime, ref long lastWriteTime)
    {
        string path;
        if (handle == null || handle.IsClosed || !OpenPaths.TryGetValue(handle, out path))
            return Fail(ErrorInvalidHandle);
        try
        {
            File.SetLastWriteTimeUtc(path, DateTime.FromFileTimeUtc(lastWriteTime));
            return true;
        }
        catch (Exception ex)
        {
            return Fail(ErrorCode(ex));
        }
    }

    // DeleteFile
    public static bool i(string path)
    {
        try
        {
            path = Plain(path);
            if (!File.Exists(path))
                return Fail(ErrorFileNotFound);
            File.Delete(path);
            return true;
        }
        catch (Exception ex)
        {
            return Fail(ErrorCode(ex));
        }
    }

    // MoveFile
    public static bool k(string source, string target)
    {
        try
        {
            File.Move(Plain(source), Plain(target));
            return true;
        }
        catch (Exception ex)
        {
            return Fail(ErrorCode(ex));
        }
    }

    // FindFirstFile: the argument is a directory, a separator and a pattern. As on Windows, "*" and
    // "*.*" also give "." and "..".
    public static FindHandle l(string fileName, out FindData findData)
    {
        findData = new FindData();
        try
        {
            string full = Plain(fileName);
            int cut = full.LastIndexOfAny(new[] { '\\', '/' });
            string directory = cut < 0 ? "." : cut == 0 ? full.Substring(0, 1) : full.Substring(0, cut);
            string pattern = full.Substring(cut + 1);
            if (!Directory.Exists(directory))
            {
                SetLastError(ErrorPathNotFound);
                return new FindHandle(null);
            }

            List<string> names = new List<string>();
            if (pattern == "*" || pattern == "*.*")
            {
                names.Add(".");
                names.Add("..");
            }
            foreach (string entry in Directory.GetFileSystemEntries(directory, pattern))
                names.Add(Path.GetFileName(entry));
            if (names.Count == 0)
            {
                SetLastError(ErrorFileNotFound);
                return new FindHandle(null);
            }

            findData.FileName = names[0];
            FindHandle handle = new FindHandle(names);
            handle.Next = 1;
            return handle;
        }
        catch (Exception ex)
        {
            SetLastError(ErrorCode(ex));
            return new FindHandle(null);
        }
    }

    // FindNextFile: false with ERROR_NO_MORE_FILES after the last name.
    public static bool m(FindHandle handle, out FindData findData)
    {
        findData = new FindData();
        if (handle == null || handle.IsInvalid)
            return Fail(ErrorInvalidHandle);
        if (handle.Next >= handle.Names.Count)
            return Fail(ErrorNoMoreFiles);
        findData.FileName = handle.Names[handle.Next++];
        return true;
    }

    // SendMessage to the list view. There is no native header, so no handle.
    public static IntPtr t(IntPtr windowHandle, uint message, IntPtr wParam, IntPtr lParam)
    {
        return IntPtr.Zero;
    }

    // SendMessage HDM_GETITEM / HDM_SETITEM. Nonzero, the success value, so that the caller does
    // not throw; the item is left as it is.
    public static IntPtr u(IntPtr headerHandle, uint message, IntPtr wParam, ref HeaderItem item)
    {
        return new IntPtr(1);
    }

    public static Process CurrentProcess()
    {
        return Process.GetCurrentProcess();
    }

    public static string GetFileTypeDescription(string extension)
    {
        return extension;
    }

    public static bool SupportsTaskbarProgress(IntPtr windowHandle)
    {
        return false;
    }

    public static bool ab()
    {
        return false;
    }

    // Drops the \\?\ long-path prefix, which System.IO does not need.
    private static string Plain(string path)
    {
        if (path.StartsWith(@"\\?\UNC\"))
            return @"\\" + path.Substring(8);
        if (path.StartsWith(@"\\?\"))
            return path.Substring(4);
        return path;
    }

    private static cke ToFileTime(DateTime utc)
    {
        long value = utc.ToFileTimeUtc();
        cke result = new cke();
        result.a = (uint)value;
        result.b = (uint)(value >> 32);
        return result;
    }

    private static bool Fail(int error)
    {
        SetLastError(error);
        return false;
    }

    private static void SetLastError(int error)
    {
        if (SetLastErrorMethod != null)
            SetLastErrorMethod.Invoke(null, new object[] { error });
    }

    private static int ErrorCode(Exception ex)
    {
        if (ex is FileNotFoundException)
            return ErrorFileNotFound;
        if (ex is DirectoryNotFoundException)
            return ErrorPathNotFound;
        if (ex is UnauthorizedAccessException)
            return ErrorAccessDenied;
        if (ex is ArgumentException || ex is NotSupportedException)
            return ErrorInvalidName;
        // An HRESULT built from a Win32 code (0x8007xxxx) carries the code in its low 16 bits.
        if (unchecked((uint)ex.HResult) >> 16 == 0x8007)
            return ex.HResult & 0xFFFF;
        return ErrorGenFailure;
    }
}
