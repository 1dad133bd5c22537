/*
 * Saves a 64x48 drawn bitmap through ImageManipulator.SaveImage under each encoder name, then
 * reads the file back to check its format and size. The format is judged by the decoded image's
 * RawFormat, not by the file extension.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace PixClip.Tests
{
	public class ImageManipulatorTests
	{
		private static Bitmap Clip()
		{
			Bitmap bmp = new Bitmap(64, 48);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				g.FillEllipse(Brushes.RoyalBlue, 4, 4, 50, 36);
				g.DrawString("PixClip", SystemFonts.DefaultFont, Brushes.Red, 2, 2);
			}
			return bmp;
		}

		private static ImageFormat SaveAndReadBack(string sEncoder, int iQuality, string sCompression, out long lSize)
		{
			// The file is named after the encoder, so each case overwrites the previous file with
			// that extension.
			string sFile = Path.Combine(Path.GetTempPath(), "pixclip-test." + sEncoder);
			ImageManipulator.SaveImage(Clip(), sFile, sEncoder, iQuality, sCompression);
			lSize = new FileInfo(sFile).Length;
			using (Image img = Image.FromFile(sFile))
				return img.RawFormat;
		}

		[Theory]
		[InlineData("bmp", "LZW")]
		[InlineData("gif", "LZW")]
		[InlineData("png", "LZW")]
		[InlineData("jpg", "LZW")]
		[InlineData("tif", "LZW")]
		[InlineData("tif", "RLE")]
		[InlineData("tif", "CCITT3")]
		[InlineData("tif", "CCITT4")]
		[InlineData("tif", "unknown")]
		[InlineData("xyz", "LZW")]
		public void SavesInTheFormatOfTheEncoderName(string sEncoder, string sCompression)
		{
			long lSize;
			// An unrecognised encoder name such as "xyz" is expected to give JPEG, and TIFF is
			// expected whatever compression name is passed, "unknown" included.
			ImageFormat expected = sEncoder == "bmp" ? ImageFormat.Bmp : sEncoder == "gif" ? ImageFormat.Gif
				: sEncoder == "png" ? ImageFormat.Png : sEncoder == "tif" ? ImageFormat.Tiff : ImageFormat.Jpeg;
			Assert.Equal(expected, SaveAndReadBack(sEncoder, 100, sCompression, out lSize));
		}

		[Fact]
		public void LowerJpegQualityGivesSmallerFile()
		{
			long lHigh, lLow;
			SaveAndReadBack("jpg", 100, "", out lHigh);
			SaveAndReadBack("jpg", 10, "", out lLow);
			// The same image at quality 10 must come out smaller than at quality 100.
			Assert.True(lLow < lHigh);
		}
	}
}
