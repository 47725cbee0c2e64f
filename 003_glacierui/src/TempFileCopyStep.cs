using System;

/// <summary>
/// <c>TempFileCopyStep</c> downloads a file to a temporary location, verifies it and puts it in place.
/// </summary>
public class TempFileCopyStep : ArchiveTaskBase
{
	/// <summary>
	/// Initializes a new <see cref="TempFileCopyStep"/> instance with the supplied <see cref="AppContext"/> and <see cref="PageDescriptor"/> objects.
	/// </summary>
	/// <param name="context">The <see cref="AppContext"/> object that controls the program flow.</param>
	/// <param name="descriptor">The <see cref="PageDescriptor"/> that describes the file being handled.</param>
	public TempFileCopyStep(AppContext context, PageDescriptor descriptor) : base(context, descriptor)
	{
	}

	/// <summary>
	/// Downloads the file, verifies its hash and either unpacks it or moves it to its destination.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the step succeeds or a stop was requested, <c>false</c> if it fails.
	/// </returns>
	public override bool Do()
	{
		if (!LoadOptions())
		{
			return false;
		}
		if (!base.Do())
		{
			return false;
		}
		// A requested stop counts as success, so cancelling is not reported as a failure.
		if (StopRequested)
		{
			return true;
		}
		SetStatusInfo(string.Format(StringResources.GetString(64807), Config.Name, Descriptor.Meta.FileName));
		if (!VerifyContentHash(Descriptor.Category, TmpFileName, TimeoutTicks))
		{
			StartTicks = 0L;
			SetStatusError(string.Format(StringResources.GetString(64892), Config.Name, Descriptor.Meta.FileName));
			return false;
		}
		SetStatusInfo(string.Format(StringResources.GetString(64837), Config.Name, Descriptor.Meta.FileName));
		// Packed content is written to Body by UnpackTo, so the move and timestamp below apply
		// only to plain files.
		if (UseCompression || Encrypt)
		{
			return UnpackTo(TmpFileName, Body);
		}
		FileSystemUtil.MoveFile(TmpFileName, Body);
		try
		{
			// A modification time the file system cannot store is only logged; the file stays in
			// place and the step still succeeds.
			FileSystemUtil.SetLastWriteTime(Body, Record.Meta.ModifiedOn);
		}
		catch (ArgumentOutOfRangeException ex)
		{
			Logger.Logger.Write(StringResources.GetString(65195) + Record.Meta.ModifiedOn.ToString() + StringResources.GetString(20477) + ex.Message);
		}
		return true;
	}

	/// <summary>
	/// Removes the temporary file, if any, before completing.
	/// </summary>
	public override void Finally()
	{
		// This runs whether Do succeeded or not.
		if (FileSystemUtil.FileExists(TmpFileName))
		{
			FileDeleter.Delete(TmpFileName);
		}
		base.Finally();
	}
}
