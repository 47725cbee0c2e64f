/*
 * Encodes a Bitmap in the given format and returns the bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

public static class ImageEncoder
{
	public static byte[] ToImageBytes(Bitmap bitmap, ImageFormat format)
	{
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			bitmap.Save(memoryStream, format);
			// ToArray copies the buffer, so the array stays valid after the stream is disposed.
			return memoryStream.ToArray();
		}
		finally
		{
			if (memoryStream != null)
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
	}
}
