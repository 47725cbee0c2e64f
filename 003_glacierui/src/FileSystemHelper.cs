using System;
using System.Collections.Generic;
using System.Text;
using System.IO;                           // Pro prácu so súbormi
using System.Runtime.InteropServices;      // Marshal, GetLastWin32Error
using System.Web;                         // HttpUtility
using System.ComponentModel;              // Win32Exception
using Microsoft.Win32.SafeHandles;        // SafeFileHandle

/// <summary>
/// Provides methods similar to those in Microsoft's 
/// <see cref="System.IO.File" />, <see cref="System.IO.Directory" />,
/// <see cref="System.IO.Path" />, etc., but with built-in support for
/// long path names (at least <see cref="MaximumLongPathLength" /> characters).
/// </summary>
public static partial class FileSystemHelper
{
	/// <summary>
	/// Normalized paths strictly shorter than this use the System.IO methods. Paths of exactly this
	/// length or more go through the EnvironmentCheck calls with HandleLongPath.
	/// </summary>
	private const int MaximumLongPathLength = 248;

	#region Methods

	#region CombinePaths

	/// <summary>
	/// Combines two paths.
	/// </summary>
	/// <param name="path1">The first path.</param>
	/// <param name="path2">The second path.</param>
	/// <returns>The combined path.</returns>
	public static string CombinePaths(string path1, string path2)
	{
		// Separators are trimmed from both ends of each part and from the result, so exactly one
		// separator joins the parts and none trails. Example: "C:/a/" and "\b\c\" give "C:\a\b\c".
		return NormalizePath(NormalizePath(path1).Trim(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + NormalizePath(path2).Trim(Path.DirectorySeparatorChar)).Trim(Path.DirectorySeparatorChar);
	}

	#endregion

	#region GetParentDirectory

	/// <summary>
	/// Gets the parent directory of the specified path.
	/// </summary>
	/// <param name="path">The path to get the parent directory of.</param>
	/// <returns>the parent directory of the specified path.</returns>
	public static string GetParentDirectory(string path)
	{
		path = NormalizePath(path);
		// Path.GetDirectoryName returns null for a root such as "C:\", so callers must handle null
		// from either branch.
		if (path.Length < MaximumLongPathLength)
			return Path.GetDirectoryName(path);

		//Many of ways of getting directory name from path work, but on network path
		//return always one directory less. So we have to use try to use Uri class
		//quie often but it's more complicated. Or we can looking for index of
		//last directory separator. Unfortunately directory separator 
		//can be present in the extended part of long path (directorySeperatorIndex <= 0).
		//That's why we are trying exclude those case (directorySeperatorIndex > 0) 
		//and we let return null.
		int directorySeperatorIndex = path.LastIndexOf(Path.DirectorySeparatorChar);

		if (directorySeperatorIndex <= 0)
		{
			Log.ErrorLog.LogError("Parent directory cannot be determined.");
			return null;
		}

		// Example: "...\a\b" gives "...\a", without a trailing separator.
		return path.Substring(0, directorySeperatorIndex);
	}

	#endregion

	#region EnsureDirectory

	/// <summary>
	/// Ensures that the specified directory exists, creating missing parent directories as needed.
	/// </summary>
	/// <param name="path">The directory path.</param>
	/// <returns>
	/// <c>true</c> if the directory exists or was created; otherwise, <c>false</c>.
	/// </returns>
	public static bool EnsureDirectory(string path)
	{
		// Only IOException is turned into false. Other exceptions, such as
		// UnauthorizedAccessException, reach the caller.
		try
		{
			if (DirectoryExists(path))
				return true;

			if (CreateDirectory(path))
				return true;

			// This is reached only when creation failed, for example because the parent is
			// missing. The parent chain is then built recursively and the path is created again.
			// Example: "D:\x\y\z" first ensures "D:\x\y", which may in turn ensure "D:\x". The
			// recursion stops with false once no separator is left past index 0.
			int directorySeperatorIndex = path.LastIndexOf(Path.DirectorySeparatorChar);

			if (directorySeperatorIndex <= 0)
				return false;

			return EnsureDirectory(path.Substring(0, directorySeperatorIndex)) && CreateDirectory(path);
		}
		catch (IOException exc)
		{
			Log.ErrorLog.LogError("Directory root doesn´t exist: " + exc.ToString());
		}
		return false;
	}

	#endregion

	#region CreateDirectory

	/// <summary>
	/// Creates a directory. If the directory already exist, returns <see langword="true" /> without doing anything.
	/// </summary>
	/// <param name="path">Directory path to create.</param>
	/// <returns>Returns <see langword="true" /> if the directory was created or already exists.</returns>
	public static bool CreateDirectory(string path)
	{
		path = NormalizePath(path);
		if (DirectoryExists(path))
			return true;

		// Directory.CreateDirectory builds all missing parents and throws instead of returning
		// null, so the short branch yields true or an exception. The long branch can return false,
		// which EnsureDirectory handles by creating parents first.
		if (path.Length < MaximumLongPathLength)
			return Directory.CreateDirectory(path) != null;

		else return EnvironmentCheck.CreateDirectoryW(HandleLongPath(path), IntPtr.Zero);
	}

	#endregion

	#region DirectoryExists

	/// <summary>
	/// Determines whether the specified directory exists.
	/// </summary>
	/// <param name="path">Directory to check.</param>
	/// <returns>
	/// <c>true</c> if the directory exists; otherwise, <c>false</c>.
	/// </returns>
	public static bool DirectoryExists(string path)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return Directory.Exists(path);

		else return (EnvironmentCheck.GetFileAttributesW(HandleLongPath(path)) != uint.MaxValue);
	}

	#endregion

	#region FileExists

	/// <summary>
	/// Determines whether the specified file exists.
	/// </summary>
	/// <param name="path">File to check.</param>
	/// <returns>
	/// <c>true</c> if the file exists; otherwise, <c>false</c>.
	/// </returns>
	public static bool FileExists(string path)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return File.Exists(path);

		uint attributes = EnvironmentCheck.GetFileAttributesW(HandleLongPath(path));
		return (attributes != uint.MaxValue) && (attributes & (uint)FileAttributes.Directory) == 0;
	}

	#endregion

	#region Directory/file distinguishing methods

	/// <summary>
	/// Determines whether the specified path is a directory.
	/// </summary>
	/// <param name="path">The path to inspect.</param>
	/// <returns>
	/// <see langword="true" /> if the path refers to a directory; otherwise, <see langword="false" />.
	/// </returns>
	public static bool IsDirectoryPath(string path)
	{
		// Any failure gives false. ArgumentException does so silently; anything else, such as a
		// missing file on the short branch, also logs a warning.
		try
		{
			path = NormalizePath(path);
			if (path.Length < MaximumLongPathLength)
				return (File.GetAttributes(path) & FileAttributes.Directory) != 0;

			uint attributes = EnvironmentCheck.GetFileAttributesW(HandleLongPath(path));
			return (attributes != uint.MaxValue) && (attributes & (uint)FileAttributes.Directory) != 0;
		}
		catch (ArgumentException)
		{
			return false;
		}
		catch (Exception exc)
		{
			Log.ErrorLog.LogWarning("Check directory" + exc);
			return false;
		}
	}

	/// <summary>
	/// Determines whether the specified path starts with the extended path marker.
	/// </summary>
	/// <param name="path">The path to inspect.</param>
	/// <returns>
	/// <see langword="true" /> if the path starts with the extended path marker; otherwise, <see langword="false" />.
	/// </returns>
	public static bool HasExtendedPrefix(string path)
	{
		if (path.StartsWith(ExtendedPathMarker))
		{
			return true;
		}
		return false;
	}

	#endregion

	#region Enumeration methods

	/// <summary>
	/// Returns an array of fully qualified names of the entries in the specified 
	/// directory.
	/// </summary>
	/// <param name="path">The relative or absolute directory path to search. 
	/// This string is not case-sensitive.</param>
	/// <returns>An array of fully qualified names in the specified path.
	/// The array is returned in no particular order. If the directory is empty,
	/// the method returns an empty array.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="path" /> is <see langword="null" />.</exception>
	/// <exception cref="ArgumentException"><paramref name="path" /> is empty.</exception>
	public static string[] GetEntries(string path)
	{
		return GetEntriesMatching(path, "*");
	}

	/// <summary>
	/// Returns an array of fully qualified names that match the specified 
	/// search pattern in the specified directory.
	/// </summary>
	/// <param name="path">The relative or absolute directory path to search. 
	/// This string is not case-sensitive.</param>
	/// <param name="searchPattern">The search string to match against the names of
	/// files in path. searchPattern cannot end in two periods ("..") or contain
	/// two periods ("..") followed by System.IO.Path.DirectorySeparatorChar or
	/// System.IO.Path.AltDirectorySeparatorChar, nor can it contain any of the
	/// characters in System.IO.Path.InvalidPathChars.</param>
	/// <returns>An array of fully qualified names that satisfy the 
	/// specified search pattern and path. The array is returned in no particular
	/// order. If no entries match the specified search pattern, the method returns 
	/// an empty array.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="path" /> is <see langword="null" />.</exception>
	/// <exception cref="ArgumentException">Search pattern is empty string (""). No 
	/// other validations are performed on searchPattern.</exception>
	/// <exception cref="ArgumentException"><paramref name="path" /> is empty.</exception>
	public static string[] GetEntriesMatching(string path, string searchPattern)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return Directory.GetFileSystemEntries(path, searchPattern);

		EnvironmentCheck.FindData findData;
		// The pattern is appended to the normalized directory but is not normalized itself. Each
		// result is that directory plus the found name, so returned entries carry the normalized
		// form.
		EnvironmentCheck.FindHandle findHandle = EnvironmentCheck.FindFirstFileW(HandleLongPath(path + Path.DirectorySeparatorChar + searchPattern), out findData);
		if (findHandle.IsInvalid)
			throw new Win32Exception();

		try
		{
			List<string> list = new List<string>();

			// A continue in a do-while jumps to the loop condition, so FindNextFileW still runs
			// after a skipped "." or ".." entry.
			do
			{
				if (findData.FileName.Equals(CurrentDir) || findData.FileName.Equals(ParentDir))
					continue;

				list.Add(path + Path.DirectorySeparatorChar + findData.FileName);
			}
			while (EnvironmentCheck.FindNextFileW(findHandle, out findData));

			// The last error has to be read right after FindNextFileW returns false, before Close
			// in the finally block, or a later call could overwrite it.
			int error = Marshal.GetLastWin32Error();
			// 18 = ERROR_NO_MORE_FILES
			if ((error > 0) && (error != 18))
				throw new Win32Exception(error);

			return list.ToArray();
		}
		finally
		{
			findHandle.Close();
		}
	}

	#endregion

	#region GetFileExtension

	/// <summary>
	/// Returns the extension (including the period ".") of the specified path string.
	/// </summary>
	/// <param name="path">The path string from which to get the extension.</param>
	/// <returns>The extension of the specified path.</returns>
	public static string GetFileExtension(string path)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return Path.GetExtension(path);

		// Example: "...\report.tar.gz" gives ".gz". Path.GetExtension returns an empty string when
		// there is no extension, but this branch returns null.
		int lastPeriod = path.LastIndexOf('.');
		if (lastPeriod > 0 && lastPeriod > path.LastIndexOf(Path.DirectorySeparatorChar))
			return path.Substring(lastPeriod, path.Length - lastPeriod);

		Log.ErrorLog.LogWarning("Invalid file name path: ");

		return null;
	}

	#endregion

	#region GetFileName

	/// <summary>
	/// Returns the file name and extension of the specified path string.
	/// </summary>
	/// <param name="path">The path string from which to obtain the file name and extension.</param>
	/// <returns>The file name and extension of the specified path.</returns>
	public static string GetFileName(string path)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return Path.GetFileName(path);

		// Example: "...\dir\file.txt" gives "file.txt". A trailing separator gives an empty
		// string, and no separator past index 0 gives null.
		int lastSeparator = path.LastIndexOf(Path.DirectorySeparatorChar);
		if (lastSeparator > 0)
			return path.Substring(lastSeparator + 1, path.Length - lastSeparator - 1);

		Log.ErrorLog.LogWarning("Invalid directory path: ");

		return null;
	}

	#endregion

	#region GetFileSize

	/// <summary>
	/// Gets the size of the file.
	/// </summary>
	/// <param name="path">The path to the file to get the size of.</param>
	/// <returns>The size of the file.</returns>
	public static long GetFileSize(string path)
	{
		long fileSize;
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return new FileInfo(path).Length;

		else
		{
			// The long branch needs read access to the file to get its length, while
			// FileInfo.Length reads only metadata. The stream is closed even if Length throws.
			FileStream fileStream = OpenForRead(path);

			try
			{
				fileSize = fileStream.Length;
			}
			finally
			{
				fileStream.Close();
			}
		}

		return fileSize;
	}

	#endregion

	#region GetLastWriteTime

	/// <summary>
	/// Gets the last write time of the file.
	/// The last write time is expressed in local time.
	/// </summary>
	/// <param name="path">The path of the file as which to obtain the
	/// last write time of.</param>
	/// <returns>The date and time of the last write to the file.</returns>
	public static DateTime GetLastWriteTime(string path)
	{
		DateTime result;
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return new FileInfo(path).LastWriteTime;


		using (SafeFileHandle fileHandle = EnvironmentCheck.CreateFileW(HandleLongPath(path), 0x80000000u, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero))
		{
			if (fileHandle.IsInvalid)
				throw new Win32Exception("Failed to open file or directory "
					 + "to modify its last write time.");

			// GetFileTime fills both buffers even though only one is used here.
			EnvironmentCheck.FileAttributeData creationTime = default(EnvironmentCheck.FileAttributeData);
			EnvironmentCheck.FileAttributeData lastWriteTime = default(EnvironmentCheck.FileAttributeData);
			if (!EnvironmentCheck.GetFileTime(fileHandle, ref creationTime, IntPtr.Zero, ref lastWriteTime))
				throw new Win32Exception("Failed to get last write time of "
					 + "file or directory.");

			// The file time comes in two 32-bit halves. The uint cast keeps a low half with its
			// top bit set from being sign-extended over the high half. Example: high 1 and low
			// 0x80000000 give 0x180000000.
			result = DateTime.FromFileTime((((long)lastWriteTime.dwHighDateTime) << 32) | (uint)lastWriteTime.dwLowDateTime);
			fileHandle.Close();
		}

		return result;
	}

	#endregion

	#region GetCreationTime

	/// <summary>
	/// Gets the creation time of the file.
	/// The creation time is expressed in local time.
	/// </summary>
	/// <param name="path">The path of the file as which to obtain the
	/// creation time of.</param>
	/// <returns>The date and time of the creating the file.</returns>
	public static DateTime GetCreationTime(string path)
	{
		DateTime result;
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return new FileInfo(path).CreationTime;

		using (SafeFileHandle fileHandle = EnvironmentCheck.CreateFileW(HandleLongPath(path), 0x80000000u, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero))
		{
			if (fileHandle.IsInvalid)
				throw new Win32Exception("Failed to open file or directory "
					 + "to modify its last write time.");

			EnvironmentCheck.FileAttributeData creationTime = default(EnvironmentCheck.FileAttributeData);
			EnvironmentCheck.FileAttributeData lastWriteTime = default(EnvironmentCheck.FileAttributeData);
			if (!EnvironmentCheck.GetFileTime(fileHandle, ref creationTime, IntPtr.Zero, ref lastWriteTime))
				throw new Win32Exception("Failed to get last write time of "
					 + "file or directory.");

			// The halves are combined the same way as in GetLastWriteTime.
			result = DateTime.FromFileTime((((long)creationTime.dwHighDateTime) << 32) | (uint)creationTime.dwLowDateTime);
			fileHandle.Close();
		}

		return result;
	}

	/// <summary>
	/// Gets the attributes of the file.
	/// </summary>
	/// <param name="path">The path to the file to get the attributes for.</param>
	/// <returns>The file's attributes.</returns>
	public static FileAttributes GetFileAttributes(string path)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return File.GetAttributes(path);

		uint attributes = EnvironmentCheck.GetFileAttributesW(HandleLongPath(path));
		if (attributes == uint.MaxValue)
			Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
		return (FileAttributes)attributes;
	}

	#endregion

	#region Open methods

	#region OpenForWrite

	/// <summary>
	/// Opens a System.IO.FileStream on the specified path having write access.
	/// </summary>
	/// <param name="path">The file to open.</param>
	/// <returns>A System.IO.FileStream object on the specified path
	/// having write access.</returns>
	public static FileStream OpenForWrite(string path)
	{
		path = NormalizePath(path);
		// OpenOrCreate does not truncate, so writing fewer bytes than the file holds leaves its
		// old tail in place. Others may read but not write while the stream is open. The caller
		// must dispose the returned stream, which on the long branch also closes the handle.
		if (path.Length < MaximumLongPathLength)
			return new FileStream(path, FileMode.OpenOrCreate,
				 FileAccess.Write, FileShare.Read);

		SafeFileHandle fileHandle = EnvironmentCheck.CreateFileW(
			 HandleLongPath(path),
			 0x40000000u,
			 FileShare.Read,
			 IntPtr.Zero,
			 FileMode.OpenOrCreate,
			 FileAttributes.Normal,
			 IntPtr.Zero);
		if (fileHandle.IsInvalid)
			throw new Win32Exception();

		return new FileStream(fileHandle, FileAccess.Write);
	}

	#endregion

	#region OpenForRead

	/// <summary>
	/// Opens a <see cref="FileStream" /> for reading the specified path with the appropriate
	/// shares.
	/// </summary>
	/// <param name="path">The file to open.</param>
	/// <returns>A FileStream object on the specified path having read access.</returns>
	public static FileStream OpenForRead(string path)
	{
		// The original path is kept so the error message shows what the caller passed next to its
		// long form.
		string requestedPath = path;
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return new FileStream(path, FileMode.Open,
				 FileAccess.Read, FileShare.ReadWrite);

		SafeFileHandle fileHandle = EnvironmentCheck.CreateFileW(HandleLongPath(path),
			 0x80000000u,
			 FileShare.ReadWrite,
			 IntPtr.Zero,
			 FileMode.Open,
			 FileAttributes.Normal,
			 IntPtr.Zero);

		if (fileHandle.IsInvalid)
			throw new Win32Exception(String.Format(
				 "An error occurred while opening the file '{0}' (mapped to '{1}') "
				 + "from the underlying filesystem. HRESULT: {2}",
				 requestedPath, HandleLongPath(path), Marshal.GetLastWin32Error()));

		return new FileStream(fileHandle, FileAccess.Read);
	}

	#endregion

	#region OpenFile

	/// <summary>
	/// Opens a <see cref="FileStream" /> on the specified path, specifying
	/// the file mode, file access and the share for the file.
	/// </summary>
	/// <param name="path">The file to open.</param>
	/// <param name="mode">A <see cref="FileMode" /> that determines how the 
	/// file is to be opened.</param>
	/// <param name="access">An <see cref="FileAccess" /> value that specifies
	/// the operations that can be performed on the file.</param>
	/// <param name="share">A <see cref="FileShare" /> value specifying the type
	/// of access other threads have to the file. </param>
	/// <returns>
	/// A <see cref="FileStream" /> that provides access to the 
	/// specified file, with the specified mode, access, and share permission.
	/// </returns>
	public static FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			return new FileStream(path, mode, access, share);

		// FileAccess defines only Read, Write and ReadWrite, so this starting right stays only for
		// a value outside them. The ReadWrite right is the OR of the other two: 0x80000000 |
		// 0x40000000 = 0xC0000000.
		uint rights = 0x10000000u;
		if (access == FileAccess.Read)
			rights = 0x80000000u;
		else if (access == FileAccess.Write)
			rights = 0x40000000u;
		else if (access == FileAccess.ReadWrite)
			rights = 0xC0000000u;

		SafeFileHandle fileHandle = EnvironmentCheck.CreateFileW(HandleLongPath(path), rights, share, IntPtr.Zero, mode, FileAttributes.Normal, IntPtr.Zero);
		if (fileHandle.IsInvalid)
			throw new Win32Exception();

		return new FileStream(fileHandle, access);
	}

	#endregion

	#endregion

	#region DeleteFile

	/// <summary>
	/// Deletes a file.
	/// </summary>
	/// <param name="path">The path to the file.</param>
	/// <exception cref="System.IO.IOException">The file is an open file and FileShare.None is not specified.</exception>
	/// <exception cref="System.ArgumentException"><paramref name="path" /> is a zero-length string, contains
	/// only white space, or contains one or more invalid characters. You can query invalid characters
	/// with the <see cref="System.IO.Path.GetInvalidPathChars()" /> method.</exception>
	/// <exception cref="System.UnauthorizedAccessException"><paramref name="path" /> specified a file that
	///  is read-only, or this operation is not supported on the current platform, or <paramref name="path" />specified a
	/// directory, or the caller does not have the required permission.</exception>
	/// <exception cref="System.IO.DirectoryNotFoundException">
	/// The specified path is invalid, such as being on an unmapped drive.
	/// </exception>
	public static void DeleteFile(string path)
	{
		path = NormalizePath(path);
		if (path.Length < MaximumLongPathLength)
			File.Delete(path);

		// Like File.Delete, a missing file (error 2) is no failure.
		else if (!EnvironmentCheck.DeleteFileW(HandleLongPath(path)) && Marshal.GetLastWin32Error() != 2)
			Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
	}

	#endregion

	#region MoveFile

	/// <summary>
	/// Moves (renames) the specified file to another location. If a file 
	/// with the destination file name already exists, this file gets 
	/// replaced.
	/// </summary>
	/// <param name="sourceFileName">The path to the specified file.</param>
	/// <param name="destFileName">The path of the file to move to.</param>
	/// <exception cref="System.IO.IOException">An I/O error occurred, such 
	/// as the specified file could not be found.</exception>
	public static void MoveFile(string sourceFileName, string destFileName)
	{
		// The destination is removed first so the move replaces it. FileExists and DeleteFile
		// normalize on their own, so the raw name works here.
		if (FileExists(destFileName) && FileExists(sourceFileName))
			DeleteFile(destFileName);

		sourceFileName = NormalizePath(sourceFileName);
		destFileName = NormalizePath(destFileName);
		// If either path reaches the limit, both go through the long-path call.
		if ((sourceFileName.Length < MaximumLongPathLength) && (destFileName.Length < MaximumLongPathLength))
		{
			try
			{
				File.Move(sourceFileName, destFileName);
			}
			catch (IOException)
			{
				// File.Move fails when the destination exists. This covers a file that appeared
				// again between the delete and the move, and retries once. A second failure
				// reaches the caller.
				if (FileExists(destFileName) && FileExists(sourceFileName))
					DeleteFile(destFileName);

				File.Move(sourceFileName, destFileName);
			}
		}

		else if (!EnvironmentCheck.MoveFileW(HandleLongPath(sourceFileName), HandleLongPath(destFileName)))
			Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
	}

	#endregion

	#region NormalizePath

	/// <summary>
	/// Normalizes the path: unifies directory separators and replaces colons
	/// (except the drive colon), wildcards and invalid path characters.
	/// </summary>
	/// <param name="path">The path.</param>
	/// <returns>The normalized path.</returns>
	public static string NormalizePath(string path)
	{
		// A null path throws here, before any other check.
		path = TrimPath(path);

		// Only colons after index 1 are replaced, so a drive colon such as "C:" stays. Example:
		// "C:\a:b" becomes "C:\a" + ColonReplacement + "b". The loop searches again after each
		// replacement, so ColonReplacement must hold no colon or the loop never ends.
		if ((path.Length > 2) && (path.LastIndexOf(':') > 1))
		{
			int colonIndex = path.LastIndexOf(':');
			while (colonIndex > 1)
			{
				path = path.Remove(colonIndex, 1);
				path = path.Insert(colonIndex, ColonReplacement);
				colonIndex = path.LastIndexOf(':');
			}
		}

		// '*' is not among Path.GetInvalidPathChars, so it needs its own replacement.
		if (path.Contains("*"))
			path = path.Replace("*", WildcardReplacement);

		if (path.IndexOfAny(Path.GetInvalidPathChars()) == -1)
			return path;

		foreach (char invalidChar in Path.GetInvalidPathChars())
		{
			if (path.IndexOf(invalidChar) == -1)
				continue;

			string invalidText = new string(new char[] { invalidChar });
			// Each invalid character is swapped for its URL encoding with uppercase hex, for
			// example '|' becomes "%7C". '%' is a valid path character, so normalizing a second
			// time leaves this text unchanged. That matters because every public method normalizes
			// again, including on paths built by CombinePaths.
			string encodedText = Encoding.ASCII.GetString(HttpUtility.UrlEncodeToBytes(invalidText)).ToUpper();
			path = path.Replace(invalidText, encodedText);
		}

		return path;
	}

	#endregion

	#region HandleLongPath

	/// <summary>
	/// Handles the long path.
	/// </summary>
	/// <param name="path">The path.</param>
	/// <returns>The path with the long path prefix.</returns>
	private static string HandleLongPath(string path)
	{
		if (HasExtendedPrefix(path))
			return LetPrefixLarge + path;

		return LetPrefix + path;
	}

	#endregion

	#region TrimPath

	/// <summary>
	/// Replaces alternative directory separators with the directory separator.
	/// </summary>
	/// <param name="path">The path.</param>
	/// <returns>The path with unified directory separators.</returns>
	private static string TrimPath(string path)
	{
		if (path.IndexOf(Path.AltDirectorySeparatorChar) >= 0)
			return path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

		else return path;
	}

	#endregion

	#endregion
}
