using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Web;
using Microsoft.Win32.SafeHandles;

/// <summary>
/// Implements methods for common operations on files and directories.
/// Paths that reach the Windows path length limit are handled through
/// the native Win32 functions with extended-length path prefixes.
/// </summary>
public static class FileHelper
{
	/// <summary>
	/// Calculates the combined path of two individual paths. No directory
	/// separator character is appended to the beginning or to the end of
	/// the combined path. Both paths are converted such that special
	/// characters are encoded so that they form a valid pathspec.
	/// </summary>
	/// <param name="first">The first path</param>
	/// <param name="second">The second path</param>
	/// <returns>The combination of both input paths without a trailing or
	/// leading directory separator character and with all special
	/// characters converted to escape sequences so that they always form
	/// a valid path specification.</returns>
	public static String CombinePaths( String first, String second )
	{
		String normalized = NormalizePath( first );
		String head, tail;

		// Both parts are trimmed of separators so that exactly one separator joins them. For
		// example, "a\" and "\b" become "a\b".
		head = normalized.Trim( new Char[] { Path.DirectorySeparatorChar } );
		tail = NormalizePath( second ).Trim( new Char[] { Path.DirectorySeparatorChar } );

		// The joined result is normalized and trimmed again, so an empty part never leaves a
		// leading or trailing separator behind.
		return NormalizePath( head + Path.DirectorySeparatorChar + tail ).Trim( new Char[] { Path.DirectorySeparatorChar } );
	}

	/// <summary>
	/// Returns the directory path for any path that points to a file.
	/// If a long path contains no directory separator character
	/// then null is returned.
	/// </summary>
	/// <param name="path">The input path for which to return the directory.</param>
	/// <returns>The directory of the input path or null if there is no
	/// directory seperator character present in the path.</returns>
	public static String GetParentDirectory( String path )
	{
		String normalized = NormalizePath( path );
		// Paths of 248 characters or more skip the framework routines here and in every other
		// method of this class.
		if( normalized.Length < 248 )
			return Path.GetDirectoryName( normalized );

		// A separator at index 0 is rejected as well, because a substring of length zero would not
		// be a usable parent.
		Int32 index = normalized.LastIndexOf( Path.DirectorySeparatorChar );
		if( index > 0 )
			return normalized.Substring( 0, index );

		Diagnostics2.ErrorLogger.k( StringTable2.a( 13254 ) );
		return null;
	}

	/// <summary>
	/// Returns true if the input path is an existing directory or if it
	/// could be created, creating missing parent directories on the way.
	/// </summary>
	/// <param name="path">The path in question</param>
	/// <returns>Returns true if the directory exists or was created</returns>
	public static Boolean IsValidDirectoryPath( String path )
	{
		try
		{
			// already exists
			if( DirectoryExists( path ) )
				return true;

			// could be created directly
			if( CreateDirectory( path ) )
				return true;

			// Stops the recursion when no separator is left, or when the only separator is the
			// first character.
			Int32 index = path.LastIndexOf( Path.DirectorySeparatorChar );
			if( index <= 0 )
				return false;

			// make sure the parent is valid and then try again
			return IsValidDirectoryPath( path.Substring( 0, index ) ) ? CreateDirectory( path ) : false;
		}
		catch( IOException exception )
		{
			Diagnostics2.ErrorLogger.k( StringTable2.a( 12303 ) + exception.ToString() );
			return false;
		}
	}

	/// <summary>
	/// Creates a directory for the specified path, all intermediate
	/// subdirectories will be created unless they already exist.
	/// </summary>
	/// <param name="path">The path to be created</param>
	/// <returns>Returns true if the directory was created, otherwise false.</returns>
	public static Boolean CreateDirectory( String path )
	{
		String normalized = NormalizePath( path );
		// An existing directory counts as success, so repeated calls are harmless.
		if( DirectoryExists( normalized ) )
			return true;

		if( normalized.Length >= 248 )
			return Resources.d( ExtendPath( normalized ), IntPtr.Zero );

		// Directory.CreateDirectory creates every missing intermediate directory, and it returns
		// an object rather than null when it succeeds.
		return Directory.CreateDirectory( normalized ) != null;
	}

	/// <summary>
	/// Determines whether a given directory path does exist.
	/// </summary>
	/// <param name="path">The path in question</param>
	/// <returns>Returns true if the directory exists, otherwise false.</returns>
	public static Boolean DirectoryExists( String path )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length >= 248 )
			return Resources.e( ExtendPath( normalized ) ) != 0xFFFFFFFF;
			
		return Directory.Exists( normalized );
	}

	/// <summary>
	/// Determines whether a given file path does exist.
	/// </summary>
	/// <param name="path">The path in question</param>
	/// <returns>Returns true if the file exists, otherwise false.</returns>
	public static Boolean FileExists( String path )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length >= 248 )
		{
			var attributes = Resources.e( ExtendPath( normalized ) );
			return attributes != 0xFFFFFFFF && ( attributes & 16 ) == 0;
		}

		return File.Exists( normalized );
	}

	/// <summary>
	/// Determines whether a given path points to a directory.
	/// </summary>
	/// <param name="path">The path in question</param>
	/// <returns>Returns true if the path is a directory, otherwise false.</returns>
	public static Boolean IsDirectory( String path )
	{
		try
		{
			String normalized = NormalizePath( path );
			if( normalized.Length >= 248 )
			{
				var attributes = Resources.e( ExtendPath( normalized ) );
				return attributes != 0xFFFFFFFF && !( ( attributes & 16 ) == 0 );
			}

			return !( ( File.GetAttributes( normalized ) & FileAttributes.Directory ) == 0 );
		}
		catch( ArgumentException )
		{
			// Malformed paths count as "not a directory" without being logged. Other failures are
			// logged and also return false.
			return false;
		}
		catch( Exception exception )
		{
			Diagnostics2.ErrorLogger.j( StringTable2.a( 12322 ) + exception );
			return false;
		}
	}

	public static bool HasExtendedPrefix(string path)
	{
		return path.StartsWith(StringTable2.a(12360));
	}

	/// <summary>
	/// Returns an (unsorted) array of all subdirectories and files
	/// located in the given directory.
	/// </summary>
	/// <param name="path">The path to be enumerated</param>
	/// <returns>An array with all found children</returns>
	public static String[] GetChildPaths( String path )
	{
		return GetEntriesMatching( path, StringTable2.a( 22383 ) );
	}

	/// <summary>
	/// Returns an (unsorted) array of all subdirectories and files
	/// that match the specified search pathspec.
	/// </summary>
	/// <param name="path">The path to be enumerated</param>
	/// <param name="searchPattern">The search pathspec (wildcards apply)</param>
	/// <returns>An array with all found children</returns>
	public static String[] GetEntriesMatching( String path, String searchPattern )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length >= 248 )
		{
			Resources.FindData findData;
			// The search path is built as directory, separator and pattern, and the same pieces
			// are reused below to build each returned entry.
			using( Resources.CodeTable handle = Resources.k( ExtendPath( normalized + StringTable2.a( 22955 ) + searchPattern ), out findData ) )
			{
				// An invalid handle means even the first lookup failed, so nothing is enumerated.
				if( handle.IsInvalid )
					throw new Win32Exception();

				List<String> entries = new List<String>();
				do
				{
					// Two names are skipped so that only real children are returned.
					if( false == findData.FileName.Equals( StringTable2.a( 16448 ) ) &&
						false == findData.FileName.Equals( StringTable2.a( 15205 ) ) )
						entries.Add( normalized + StringTable2.a( 22955 ) + findData.FileName );
				}
				while( Resources.l( handle, out findData ) );

				// The loop stops when the next lookup fails. Error 18 and a zero error are treated
				// as a normal end of enumeration, and any other error is thrown.
				Int32 error = Marshal.GetLastWin32Error();
				if( error > 0 && error != 18 )
					throw new Win32Exception( error );

				return entries.ToArray();
			}
		}

		// The short-path branch returns the entries in whatever order the framework yields them.
		return Directory.GetFileSystemEntries( normalized, searchPattern );
	}

	/// <summary>
	/// Returns the file extension (including dot) for the provided
	/// path. If a long path has no extension then null is returned.
	/// </summary>
	/// <param name="path">The input path</param>
	/// <returns>The file extension or null</returns>
	public static String GetExtension(String path)
	{
		String normalized = NormalizePath(path);
		if (normalized.Length < 248)
			return Path.GetExtension(normalized);

		// A dot at index 0, or one before the last separator, yields null.
		Int32 index = normalized.LastIndexOf('.');
		if (index > 0 && index > normalized.LastIndexOf(Path.DirectorySeparatorChar))
			return normalized.Substring(index, normalized.Length - index);

		Diagnostics2.ErrorLogger.j(StringTable2.a(12363));
		return null;
	}

	/// <summary>
	/// Returns the file name (including extension) for the provided
	/// path. If the path does not point to a file then the value
	/// of the last directory is returned.
	/// </summary>
	/// <param name="path">The input path</param>
	/// <returns>The file name</returns>
	public static String GetFileName(String path)
	{
		String normalized = NormalizePath(path);
		if (normalized.Length < 248)
			return Path.GetFileName(normalized);

		// The index skips the separator itself. For "...\dir\file.bin" the result is "file.bin".
		Int32 index = normalized.LastIndexOf(StringTable2.a(22955));
		if (index > 0)
			return normalized.Substring(index + 1, normalized.Length - index - 1);

		Diagnostics2.ErrorLogger.j(StringTable2.a(12444));
		return null;
	}

	/// <summary>
	/// Returns the size of the given file.
	/// </summary>
	/// <param name="path">The file in question</param>
	/// <returns>The file's size</returns>
	public static long GetFileSize( String path )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length < 248 )
			return new FileInfo( normalized ).Length;

		// Long paths get their size from an opened read stream. The file must therefore be
		// openable for reading, and this throws if it is not.
		using( FileStream stream = OpenForRead( normalized ) )
		{
			long length = stream.Length;
			stream.Close();
			stream.Dispose();
			return length;
		}
	}

	/// <summary>
	/// Returns the data for the last file write operation for a given file.
	/// </summary>
	/// <param name="path">The file in question</param>
	/// <returns>The last write time</returns>
	public static DateTime GetLastWriteTime( String path )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length < 248 )
			return new FileInfo( normalized ).LastWriteTime;

		// The handle is opened for reading, with read and write sharing, so that files already
		// open elsewhere can still be queried.
		SafeFileHandle handle = Resources.f( ExtendPath( normalized ), 0x80000000, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero );
		if( handle.IsInvalid )
			throw new Win32Exception( StringTable2.a( 12456 ) );

		Resources.FileAttributeData creationTime = new Resources.FileAttributeData(),
			  lastWriteTime = new Resources.FileAttributeData();
		if( false == Resources.g( handle, ref creationTime, IntPtr.Zero, ref lastWriteTime ) )
			throw new Win32Exception( StringTable2.a( 12508 ) );

		// The 64-bit file time is rebuilt from two 32-bit halves, with b as the high half and a as
		// the low half. For example, b = 1 and a = 2 give 4294967298.
		DateTime result = DateTime.FromFileTime( ( ( (long)lastWriteTime.b ) << 32 ) | lastWriteTime.a );
		// The short branch returns local time from FileInfo. This branch returns local time too.
		handle.Close();

		return result;
	}

	/// <summary>
	/// Returns the data for the creation of a given file.
	/// </summary>
	/// <param name="path">The file in question</param>
	/// <returns>The creation time</returns>
	public static DateTime GetCreationTime( String path )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length < 248 )
			return new FileInfo( normalized ).CreationTime;

		SafeFileHandle handle = Resources.f( ExtendPath( normalized ), 0x80000000, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero );
		if( handle.IsInvalid )
			throw new Win32Exception( StringTable2.a( 12456 ) );

		Resources.FileAttributeData creationTime = new Resources.FileAttributeData(),
			  lastWriteTime = new Resources.FileAttributeData();
		if( false == Resources.g( handle, ref creationTime, IntPtr.Zero, ref lastWriteTime ) )
			throw new Win32Exception( StringTable2.a( 12508 ) );

		// Same rebuild as in GetLastWriteTime, but using the creation half.
		DateTime result = DateTime.FromFileTime( ( ( (long)creationTime.b ) << 32 ) | creationTime.a );
		handle.Close();

		return result;
	}

	/// <summary>
	/// Returns the attributes of the provided file path.
	/// </summary>
	/// <param name="path">The file in question</param>
	/// <returns>A flag mask with all attributes</returns>
	public static FileAttributes GetAttributes( String path )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length >= 248 )
			return (FileAttributes)(int)Resources.e( ExtendPath( normalized ) );
			
		return File.GetAttributes( normalized );
	}

	/// <summary>
	/// Returns an FileStream for the provided file path. The file
	/// is opened in write mode.
	/// </summary>
	/// <param name="path">The input path for which to open the file stream</param>
	/// <returns>An open FileStream for the provided file path. The
	/// file is opened in write mode.</returns>
	public static FileStream OpenForWrite(String path)
	{
		String normalized = NormalizePath(path);
		if (normalized.Length < 248)
			return new FileStream(normalized, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);

		SafeFileHandle handle = Resources.f(ExtendPath(normalized), 0x40000000, FileShare.Read, IntPtr.Zero, FileMode.OpenOrCreate, FileAttributes.Normal, IntPtr.Zero);
		if (handle.IsInvalid)
			throw new Win32Exception();

		// The returned stream takes over the native handle, and disposing the stream closes it.
		return new FileStream(handle, FileAccess.Write);
	}

	/// <summary>
	/// Returns an FileStream for the provided file path. The file
	/// is opened in read mode and subsequent opens are allowed.
	/// </summary>
	/// <param name="path">The input path for which to open the file stream</param>
	/// <returns>An open FileStream for the provided file path. The
	/// file is opened in read mode and subsequent opens are allowed.</returns>
	public static FileStream OpenForRead(String path)
	{
		String normalized = NormalizePath(path);
		if (normalized.Length < 248)
			return new FileStream(normalized, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

		SafeFileHandle handle = Resources.f(ExtendPath(normalized), 0x80000000, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);
		if (handle.IsInvalid)
			throw new Win32Exception(string.Format(StringTable2.a(12483), path, ExtendPath(normalized), Marshal.GetLastWin32Error()));

		return new FileStream(handle, FileAccess.Read);
	}

	/// <summary>
	/// Returns an FileStream for the provided file path. The file
	/// is opened using the provided parameters.
	/// </summary>
	/// <param name="path">The input path for which to open the file stream</param>
	/// <param name="mode">The file mode</param>
	/// <param name="access">The file access</param>
	/// <param name="share">The file share</param>
	/// <returns>An open FileStream for the provided file path.</returns>
	public static FileStream OpenFileStream( String path, FileMode mode, FileAccess access, FileShare share )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length >= 248 )
		{
			// This value is used only when access matches none of the three cases below.
			UInt32 desiredAccess = 0x10000000;

			if( FileAccess.Read == access )
				desiredAccess = 0x80000000;
			else if( FileAccess.Write == access )
				desiredAccess = 0x40000000;
			else if( FileAccess.ReadWrite == access )
				desiredAccess = 0xC0000000;

			SafeFileHandle handle = Resources.f( ExtendPath( normalized ), desiredAccess, share, IntPtr.Zero, mode, FileAttributes.Normal, IntPtr.Zero );
			if( handle.IsInvalid )
				throw new Win32Exception();

			return new FileStream( handle, access );
		}

		return new FileStream( normalized, mode, access, share );
	}

	/// <summary>
	/// Deletes a file at a given path.
	/// </summary>
	/// <param name="path">The file in question</param>
	public static void DeleteFile( String path )
	{
		String normalized = NormalizePath( path );
		if( normalized.Length >= 248 )
		{
			// Like File.Delete, a missing file (error 2) is no failure.
			if( !Resources.h( ExtendPath( normalized ) ) && 2 != Marshal.GetLastWin32Error() )
				throw new Win32Exception();
		}
		else
			File.Delete( normalized );
	}

	/// <summary>
	/// Moves a given file. If a file already exists at the destination path
	/// then it is overwritten.
	/// </summary>
	/// <param name="source">The source path</param>
	/// <param name="destination">The destination path</param>
	public static void MoveFile( String source, String destination )
	{
		String normalizedDestination = null;

		// Any existing destination is deleted first, so that File.Move, which does not overwrite,
		// can succeed.
		Boolean exists = FileExists( destination );

		// if the destination file exists then first delete it
		if( exists && FileExists( source ) )
			DeleteFile( destination );

		String normalizedSource = NormalizePath( source );

		// save the normalized destination path as a local variable
		normalizedDestination = NormalizePath( destination );
		
		// check path length and use the low-level Win32
		// function for too long paths. Otherwise use
		// the common file system Move method.
		if( normalizedSource.Length < 248 &&
			normalizedDestination.Length < 248 )
		{
			try
			{
				File.Move( normalizedSource, normalizedDestination );
			}
			catch( IOException )
			{
				// check if the destination file exists then first delete it
				if( FileExists( destination ) && FileExists( source ) )
					DeleteFile( destination );

				File.Move( normalizedSource, normalizedDestination );
			}
		}
		else if( !Resources.j( ExtendPath( normalizedSource ), ExtendPath( normalizedDestination ) ) )
			throw new Win32Exception();
	}

	/// <summary>
	/// Normalizes a path so that it only contains valid file and directory
	/// separator characters and invalid file system characters are encoded.
	/// </summary>
	/// <param name="path">The input path to be processed</param>
	/// <returns>A path specification that is now compliant with the Windows
	/// file system conventions and invalid chareacters are encoded.</returns>
	public static String NormalizePath( String path )
	{
		String character = default( String );
		String encoded = default( String );

		// Separators are unified first, so the colon and invalid-character handling below sees
		// only one separator form.
		path = ToWindowsSeparators( path );

		// Paths of two characters or fewer, such as "C:", keep their colon.
		if( path.Length > 2 )
		{
			// Only colons after index 1 are replaced. A drive colon at index 1 ends the loop. For
			// example, "C:\a:b" keeps "C:" and only the second colon is rewritten. The loop walks
			// from the last colon backward and re-searches after each replacement.
			for( Int32 index = path.LastIndexOf( ':' ); index > 1; index = path.LastIndexOf( ':' ) )
			{
				path = path.Remove( index, 1 );
				path = path.Insert( index, StringTable2.a( 12548 ) );
			}
		}

		if( path.Contains( StringTable2.a( 22383 ) ) )
			path = path.Replace( StringTable2.a( 22383 ), StringTable2.a( 12600 ) );

		// Fast path: a path with no invalid characters is returned unchanged.
		if( -1 == path.IndexOfAny( Path.GetInvalidPathChars() ) )
			return path;

		Char[] invalidChars = Path.GetInvalidPathChars();
		for( Int32 i = 0; i < invalidChars.Length; i++ )
		{
			Char invalid = invalidChars[ i ];
			if( -1 == path.IndexOf( invalid ) )
				continue;

			Char[] buffer = new Char[ 1 ];
			buffer[ 0 ] = invalid;

			// form the hex encoding of the invalid character
			character = new String( buffer );
			// Each invalid character is URL-encoded and upper-cased into an escape such as "%3C".
			// Every occurrence of that character is then replaced.
			encoded = System.Text.Encoding.ASCII.GetString( HttpUtility.UrlEncodeToBytes( character ) ).ToUpper();

			// replace the invalid character with escape sequence characters
			path = path.Replace( character, encoded );
		}

		return path;
	}

	private static string ExtendPath( string path )
	{
		// Paths that already carry the extended prefix receive a different prefix than plain
		// paths, so the prefix is never doubled.
		if( HasExtendedPrefix( path ) )
			return StringTable2.a( 12593 ) + path;
			
		return StringTable2.a( 12604 ) + path;
	}

	/// <summary>
	/// Processes an input path so that UNIX directory separators are
	/// replaced with Windows specific directory separator characters.
	/// </summary>
	/// <param name="path">The input path to be converted</param>
	/// <returns>A converted paths with all UNIX directory separator
	/// characters replaced with Windows directory separator characters.</returns>
	private static String ToWindowsSeparators( String path )
	{
		// replace each UNIX dir separator with the OS dir separator (i.e. "/" with "\")
		if( path.IndexOf( StringTable2.a( 22957 ) ) >= 0 )
			return path.Replace( StringTable2.a( 22957 )[ 0 ], Path.DirectorySeparatorChar );

		return path;
	}
}
