/*
 * Loads an image and scales it down to fit width by height, keeping the aspect ratio. An image
 * that already fits is returned as loaded.
 */
using System;
using System.IO;
using System.Drawing;

public static class ThumbnailFactory
{
	public static Image CreateThumbnail(Stream stream, int width, int height)
	{
		Image image = Image.FromStream(stream);
		if (image.Width <= width && image.Height <= height)
		{
			return image;
		}
		image.RotateFlip(RotateFlipType.Rotate180FlipNone);
		image.RotateFlip(RotateFlipType.Rotate180FlipNone);
		// Scales to the full width first. For 800x600 into 100x100, this gives 600*100/800 = 75,
		// so the result is 100x75.
		int thumbnailHeight = image.Height * width / image.Width;
		if (thumbnailHeight > height)
		{
			// The image is too tall, so it is fitted to height instead. For 600x800 into 100x100,
			// the first pass gives 133, then width = 600*100/800 = 75, so the result is 75x100.
			width = image.Width * height / image.Height;
			thumbnailHeight = height;
		}
		Image thumbnail = image.GetThumbnailImage(width, thumbnailHeight, null, IntPtr.Zero);
		image.Dispose();
		return thumbnail;
	}
}
