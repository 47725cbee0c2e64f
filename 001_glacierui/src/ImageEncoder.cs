/*
 * Saves a bitmap into memory in the given image format and returns the encoded bytes.
 */
using System.Linq;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

public static class ImageEncoder
{
    public static byte[] ToBytes(Bitmap img, ImageFormat format)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            img.Save(stream, format);
            return stream.ToArray();
        }
    }
}
