/*
 * Builds surrogate TIFF data for Meditech cover-sheet handling by appending an ASCII RetrievalID
 * tag and a trailing length byte to TIFF bytes. It also loads a default surrogate TIFF from an
 * embedded resource on first use.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Reflection;
using System.Web;
using System.Data;

namespace Meldanix.Integrations.Meditech
{
    public static class TiffUtil
    {
        public const string RetrievalIDKeyString = @"RetrievalID=";
        /// <summary>
        /// Example: 243 characters plus the 12-character key prefix give 255 bytes, the most that
        /// the single trailing length byte can hold.
        /// </summary>
        public const int RetrievalIDMaxLength = 243;

        /// <summary>
        /// This handles generating a surrogate tiff for the Meditech INOBHTTP Cover Sheet Handling Functionality 
        /// </summary>
        /// <param name="tiffByteData">The tiff to append data to </param> 
        /// <param name="appendString">the string to append</param>    

        public static System.IO.MemoryStream GenerateSurrogateTiff(byte[] tiffByteData, string appendString)
        {
            // A null appendString fails here on Length, before the ASCII check's own null test is
            // reached.
            if (appendString.Length > RetrievalIDMaxLength)
            {
                throw new ArgumentException("The string being appended to the tiff must be less than " + RetrievalIDMaxLength.ToString() + " characters");
            }
            if (!DoesStringContainOnlyASCIICharacters(appendString))
            {
                throw new ArgumentException("The string being appended contains one or more non-ASCII characters");
            }
            // We do this here because the error checking above involves the original RetrievalID value 
            appendString = appendString.Insert(0, RetrievalIDKeyString);
            // Append must be ASCII safe
            byte[] appendData = new System.Text.ASCIIEncoding().GetBytes(appendString);

            // Layout: the original bytes, then the prefixed ASCII string, then one byte holding
            // the string's byte length. For example, 'abc' adds 'RetrievalID=abc' (15 bytes) and a
            // final byte of 15.
            Byte[] newTiffData = new Byte[tiffByteData.Length + appendData.Length + 1];
            Buffer.BlockCopy(tiffByteData, 0, newTiffData, 0, tiffByteData.Length);
            Buffer.BlockCopy(appendData, 0, newTiffData, tiffByteData.Length, appendData.Length);
            Byte convertToByte = System.Convert.ToByte(appendData.Length);
            newTiffData[newTiffData.Length - 1] = convertToByte;

            MemoryStream ms = new MemoryStream(newTiffData);
            // The stream is returned positioned at its start, ready for reading.
            ms.Seek(0, SeekOrigin.Begin);
            return ms;
        }

        public static bool DoesStringContainOnlyASCIICharacters(string inString)
        {
            if (inString == null)
            {
                throw new ArgumentException("inString must NOT be null");
            }
            bool isValid = true;
            // An empty string passes; any character above 127 ends the scan with false.
            foreach (char c in inString)
            {
                if (c > 127)
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }

        // Reference to the default surrogate tiff image stored in memory
        private static byte[] _defaultSurrogateTiffImage = null;

        private static object _lock = new object();

        public static byte[] DefaultSurrogateTiffImage
        {
            get
            {
                if (null == _defaultSurrogateTiffImage)
                {
                    // The second null check inside the lock stops two threads that both passed the
                    // first check from loading the resource twice.
                    lock (_lock)
                    {
                        if (null == _defaultSurrogateTiffImage)
                        {
                            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"Meldanix.Core.Meditech.Resources.SurrogateImage.tif"))
                            {
                                _defaultSurrogateTiffImage = new byte [stream.Length];
                                stream.Read(_defaultSurrogateTiffImage, 0, (int)stream.Length);
                            }                                              
                        }
                    }
                }
                // Callers receive the shared array itself, so writing into it changes the cached
                // image for every later caller.
                return _defaultSurrogateTiffImage; 
            }
        }
    }
}
