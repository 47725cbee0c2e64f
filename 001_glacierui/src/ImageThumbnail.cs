/*
 * Loads an image from a stream and shrinks it to fit a target box while keeping its aspect ratio.
 * Images that already fit are returned as loaded.
 */
using System;

using System.Drawing;
using System.IO;

public static class ImageThumbnail
{
    public static Image CreateThumbnail(Stream imgPath, int targetWidth, int targetHeight)
    {
        int scaledHeight;

        Image orginal = Image.FromStream(imgPath);
        Image thumb = orginal;

        if (thumb.Width > targetWidth || thumb.Height > targetHeight)
        {
            thumb.RotateFlip(RotateFlipType.Rotate180FlipNone);
            thumb.RotateFlip(RotateFlipType.Rotate180FlipNone);

            // Width is fitted first. A 400x300 image into 100x100 gives height 75. A 300x400 image
            // would give height 133, so its width is refitted to 300*100/400 = 75 and its height
            // set to 100.
            scaledHeight = (thumb.Height * targetWidth) / thumb.Width;
            if (scaledHeight > targetHeight)
            {
                targetWidth = (thumb.Width * targetHeight) / thumb.Height;
                scaledHeight = targetHeight;
            }

            Image retThumb = thumb.GetThumbnailImage(targetWidth, scaledHeight, null, IntPtr.Zero);
            // The loaded image is disposed once the thumbnail exists; in the other branch the
            // caller owns it.
            thumb.Dispose();

            return retThumb;
        }
        else
        {
            return thumb;
        }
    }
}
