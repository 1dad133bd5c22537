/*******************************************************************************
* 
* ImageManipulator 
* -----------------------------------------------------------------------------
* Image manipulation class, implements static method to save files
*
/******************************************************************************/
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PixClip
{
    /// <summary>
    /// Static helper that maps a format name to an installed GDI+ encoder plus its parameters, then
    /// writes the file.
    /// </summary>
    public sealed class ImageManipulator
    {
        #region Image Save Method

        /// <summary>
        ///  Static method that saves bitmaps to several file encodings/extensions taking the image quality into account
        /// </summary>
        /// <param name="bmpImage"></param>
        /// <param name="sFilename"></param>
        /// <param name="sEncoder"></param>
        /// <param name="iImageQuality"></param>
        /// <param name="sTiffCompressionMethod"></param>
        public static void SaveImage(Bitmap bmpImage, string sFilename, string sEncoder, int iImageQuality, string sTiffCompressionMethod)
        {
            ImageCodecInfo iciSaveCodec;
            Encoder encSaveQuality;
            EncoderParameter epsSaveQuality;
            EncoderParameters epSaveFile;


            // set save encoder information and encoder parameters depending on the
            // sEncoder type (which equals the file extension in most cases)
            switch (sEncoder)
            {
                // Quality goes to the JPEG encoder, which uses a 0 to 100 scale; lower values give
                // smaller files.
                case "jpg":
                    iciSaveCodec = GetEncoderInfo("image/jpeg");
                    encSaveQuality = Encoder.Quality;
                    epSaveFile = new EncoderParameters(1);
                    epsSaveQuality = new EncoderParameter(encSaveQuality, iImageQuality);
                    epSaveFile.Param[0] = epsSaveQuality;
                    break;

                // BMP, GIF and PNG take no parameters here, so iImageQuality and
                // sTiffCompressionMethod are ignored for them.
                case "bmp":
                    iciSaveCodec = GetEncoderInfo("image/bmp");
                    epSaveFile = new EncoderParameters(0);
                    break;

                case "gif":
                    iciSaveCodec = GetEncoderInfo("image/gif");
                    epSaveFile = new EncoderParameters(0);
                    break;

                case "png":
                    iciSaveCodec = GetEncoderInfo("image/png");
                    epSaveFile = new EncoderParameters(0);
                    break;

                case "tif":
                    iciSaveCodec = GetEncoderInfo("image/tiff");
                    encSaveQuality = Encoder.Compression;
                    epSaveFile = new EncoderParameters(1);

                    switch (sTiffCompressionMethod)
                    {
                        case "RLE":
                            epsSaveQuality = new EncoderParameter(encSaveQuality, (long)EncoderValue.CompressionRle);
                            break;

                        case "CCITT3":
                            epsSaveQuality = new EncoderParameter(encSaveQuality, (long)EncoderValue.CompressionCCITT3);
                            break;

                        case "CCITT4":
                            epsSaveQuality = new EncoderParameter(encSaveQuality, (long)EncoderValue.CompressionCCITT4);
                            break;

                        case "LZW":
                            epsSaveQuality = new EncoderParameter(encSaveQuality, (long)EncoderValue.CompressionLZW);
                            break;

                        // A null or unknown compression name falls back to LZW, the same as an
                        // explicit "LZW".
                        default:
                            epsSaveQuality = new EncoderParameter(encSaveQuality, (long)EncoderValue.CompressionLZW);
                            break;
                    }

                    epSaveFile.Param[0] = epsSaveQuality;
                    break;

                // Any other sEncoder, including null or an unrecognized name, saves as JPEG with
                // the given quality. The file name is left as passed, so its extension may not
                // match the content.
                default:
                    iciSaveCodec = GetEncoderInfo("image/jpeg");
                    encSaveQuality = Encoder.Quality;
                    epSaveFile = new EncoderParameters(1);
                    epsSaveQuality = new EncoderParameter(encSaveQuality, iImageQuality);
                    epSaveFile.Param[0] = epsSaveQuality;
                    break;
            }


            // save bitmap object 
            bmpImage.Save(sFilename, iciSaveCodec, epSaveFile);


        }

        #endregion

        #region Image Codec Determining Method

        /// <summary>
        /// Static method that scans the installed codecs (i.e. image encodings) for one matching the passed mime type
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;

            // query all installed image codecs and loop though the codec array
            encoders = ImageCodecInfo.GetImageEncoders();
            // Linear scan of the installed encoders. The match is an exact, case-sensitive MIME
            // string comparison, and the first hit wins.
            for (j = 0; j < encoders.Length; ++j)
            {
                // return correct codec, if mime type matches
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            // Null when no installed encoder has this MIME type.
            return null;
        }

        #endregion
    }
}
