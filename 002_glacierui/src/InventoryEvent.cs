/*
 * Downloads one item's data, streams it through a hashing copy into a temporary file, moves that
 * file into the vault directory and parses it as folder information. The constructor stores the
 * record and its size, and Do returns false only when the base step does.
 */
using System;
using System.Web;
using System.Net;
using System.IO;
using System.Xml.Serialization;

public class InventoryEvent : ItemAddEvent
{
	public FolderInfo Data {
		get {return this.data;}
	}
	FolderInfo data = new FolderInfo();

	public InventoryEvent(TaskContext p_mapping, ItemRecord p_record) : base(p_mapping)
	{
		update = p_record;
		// TotalSize comes from the record's Size.
		TotalSize = update.Size;
		AssignStatus();
	}

	protected override void AssignStatus()
	{
Status = string.Format (StringTable2.Get (50207), Mapping.Name, Mapping.Cloud);
	}

	public override bool Do()
	{
bool loop = base.Do();
if (!loop) {
	return false;
}
// Cancelled events report success without downloading.
if (Cancelled) {
	return true;
}
PrepareRequest();
WebResponse webResponse = GetRequest(StringTable2.Get(18463), StringTable2.Get(50977) + update.Id + StringTable2.Get(50221)).GetResponse();
try {
string sanitized = VaultFileStore.GetVaultDirectory(RootPath, Mapping);
string tmpPath = sanitized + StringTable2.Get(50213);
// Reads at most Length bytes of the response.
LimitedStream hashReader = new LimitedStream(webResponse.GetResponseStream(), (long)Length);
try {
	FileStream fileStream = FileHelper.OpenForWrite(tmpPath);
try {
		CopyWithHashing(hashReader, fileStream, true); fileStream.Close();fileStream.Dispose();}
finally {
if (fileStream != null) {
((IDisposable)fileStream).Dispose();
}
}
	hashReader.Close(); hashReader.Dispose();}
finally {
if (hashReader != null) {
((IDisposable)hashReader).Dispose();
}
}
// The target is replaced only after the copy has finished.
FileHelper.MoveFile(tmpPath, sanitized);
var messageStream = FileHelper.OpenForRead(sanitized); try{
var sr = new StreamReader(messageStream); try{
	// The parsed result replaces the empty FolderInfo exposed by Data.
	data = FolderInfo.Read(sr); sr.Close();sr.Dispose();}
finally {
if (sr != null) {
((IDisposable)sr).Dispose();
}
}
	messageStream.Close(); messageStream.Dispose();}
finally {
if (messageStream != null) {
((IDisposable)messageStream).Dispose();
}
}
webResponse.Close();
} finally {
	if (webResponse != null) {
		((IDisposable)webResponse).Dispose();
	}
}
// Checked again because cancellation may occur during the download.
if (!Cancelled) {
	Log(string.Format(StringTable2.Get(50266), Data.Id.ToString(), Mapping.Name, NameFormatter.Default.Unsanitize(Mapping.Cloud)));
}
return true;
	}
}
