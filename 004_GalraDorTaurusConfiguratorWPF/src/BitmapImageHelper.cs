/*
 * Converts images between files, raw byte arrays and WPF BitmapImage objects. A file is loaded
 * with GDI+, turned upright according to its Exif orientation tag, re-encoded to PNG in memory and
 * decoded into a frozen BitmapImage. Raw bytes are decoded directly, and a BitmapImage can be
 * encoded back into PNG bytes. Both decoders use OnLoad caching, so their streams can be disposed
 * as soon as EndInit returns.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace GalraDor.TaurusConfigurator.WPF
{
    internal static class BitmapImageHelper
    {
        #region Fields

        /// <summary>
        /// Exif orientation tag, whose value is a code from 1 to 8 saying how the stored pixels
        /// must be rotated or mirrored to appear upright.
        /// </summary>
        private const int EXIF_TAG_ID_ORIENTATION = 0x0112;

        #endregion Fields

        #region Methods

        public static BitmapImage CreateFromFile(string fileName)
        {
            Debug.Assert(fileName != null);
            var img = new System.Drawing.Bitmap(fileName);

            // Handle Exif metadata stored by image for orientation
            // https://stackoverflow.com/questions/6222053/c-sharp-and-converting-to-bitmapsource-and-dealing-with-different-orientations
            if (img.PropertyItems.Length > 0)
            {
                // Array.Find returns null when no property matches, so images without the tag skip
                // all rotation.
                var prop = Array.Find(img.PropertyItems, (pi) => pi.Id == EXIF_TAG_ID_ORIENTATION);
                if (prop != null)
                {
                    // The orientation code is read from the first two bytes of the property value.
                    ushort val = BitConverter.ToUInt16(prop.Value, 0);
                    // Codes outside 1 to 8 match no case and leave the image as stored; for
                    // example, code 6 rotates it 90 degrees clockwise.
                    switch (val)
                    {
                        case 1:
                            img.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipNone); // 'no rotation' actually
                            break;
                        case 2:
                            img.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
                            break;
                        case 3:
                            img.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                            break;
                        case 4:
                            img.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
                            break;
                        case 5:
                            img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipX);
                            break;
                        case 6:
                            img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            break;
                        case 7:
                            img.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipX);
                            break;
                        case 8:
                            img.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                            break;
                    }
                }
            }

            BitmapImage bitmapImg = null;
            using (var memoryStream = new MemoryStream())
            {
                // Re-encoding bakes the rotation into the pixels, since the WPF decoder below only
                // sees this stream and not the GDI+ bitmap.
                img.Save(memoryStream, ImageFormat.Png);
                // Save leaves the position at the end, so without rewinding the decoder would find
                // no data.
                memoryStream.Position = 0;

                // These steps are needed from the following side to avoid GDI+ runtime errors
                // https://docs.microsoft.com/en-us/dotnet/api/system.windows.media.imaging.bitmapimage?view=netframework-4.8
                bitmapImg = new BitmapImage();
                bitmapImg.BeginInit();
                bitmapImg.StreamSource = memoryStream;
                bitmapImg.CacheOption = BitmapCacheOption.OnLoad; // Needed to avoid locking of the source file
                bitmapImg.EndInit();
                // Freezing makes the image read-only and lets it be used from threads other than
                // the one that created it.
                bitmapImg.Freeze();
            }
            img.Dispose();
            return bitmapImg;
        }

        public static BitmapImage CreateFromRawBytes(byte[] rawBytes)
        {
            Debug.Assert(rawBytes != null);
            BitmapImage bitmapImg = null;
            // OnLoad makes EndInit read the whole array, so the stream can be disposed before the
            // image is used.
            using (var memoryStream = new MemoryStream(rawBytes))
            {
                // These steps are needed from the following side to avoid GDI+ runtime errors
                // https://docs.microsoft.com/en-us/dotnet/api/system.windows.media.imaging.bitmapimage?view=netframework-4.8
                bitmapImg = new BitmapImage();
                bitmapImg.BeginInit();
                bitmapImg.StreamSource = memoryStream;
                bitmapImg.CacheOption = BitmapCacheOption.OnLoad; // Needed to avoid locking of the source file
                // This result is not frozen, so it stays modifiable and bound to the creating
                // thread.
                bitmapImg.EndInit();
            }
            return bitmapImg;
        }

        public static byte[] GetPngEncodedRawBytes(BitmapImage image)
        {
            Debug.Assert(image != null);
            byte[] rawBytes = null;
            using (var memoryStream = new MemoryStream())
            {
                // In the following adapted from https://stackoverflow.com/questions/8126415/convert-bitmap-image-into-a-byte-array-in-wpf
                BitmapEncoder encoder = new PngBitmapEncoder();
                // The image is wrapped as a single frame, and its current pixels are written out
                // as PNG.
                BitmapFrame outputFrame = BitmapFrame.Create(image);
                encoder.Frames.Add(outputFrame);
                encoder.Save(memoryStream);
                // ToArray copies the written bytes, so the returned array stays valid after the
                // stream is disposed.
                rawBytes = memoryStream.ToArray();
            }
            return rawBytes;
        }

        #endregion Methods
    }
}
