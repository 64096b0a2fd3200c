// Stands in for System.Drawing.Image (System.Drawing.Common runs on Windows only): reads an image and writes it as a BMP,
// handing the decoding and the writing on to StbImageSharp and StbImageWriteSharp.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace System.Drawing
{
	public class Image
	{
		readonly ImageResult pixels;

		Image(ImageResult pixels)
		{
			this.pixels = pixels;
		}

		public static Image FromStream(Stream stream)
		{
			return new Image(ImageResult.FromStream(stream, StbImageSharp.ColorComponents.RedGreenBlueAlpha));
		}

		public void Save(string filename, Imaging.ImageFormat format)
		{
			if (format != Imaging.ImageFormat.Bmp)
				throw new NotSupportedException("only BMP is written");
			using (var file = File.Create(filename))
				new ImageWriter().WriteBmp(pixels.Data, pixels.Width, pixels.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
		}
	}
}

namespace System.Drawing.Imaging
{
	public sealed class ImageFormat
	{
		public static readonly ImageFormat Bmp = new ImageFormat();
	}
}
