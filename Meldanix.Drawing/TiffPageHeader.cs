/*
 * Reads a few per-page fields from a TIFF image held in a seekable stream, which may be embedded
 * at some offset inside a larger stream. ProcessTIFFStream reads the 8-byte header to learn the
 * byte order. It then walks the chain of image file directories (IFDs) to the requested page and
 * scans that page's 12-byte entries, handing the orientation, photometric interpretation and
 * bits-per-sample values to setter delegates on a new instance. Offsets from the file are added to
 * the start offset, and multi-byte values are byte-swapped when the file's order differs from the
 * host's. An optional cursor remembers the last page reached so a later call can resume from it,
 * and the caller's stream position is restored afterward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Holds three optional values found in one page's IFD; a value stays unset when its tag is
    /// missing or its data has a length the setter rejects.
    /// </summary>
    public class TiffPageHeader
    {
        #region Members
        /// <summary>
        /// Cached size in bytes of one IFD entry, computed on first use by IFDFieldSize.
        /// </summary>
        private static int? _ifdFieldSize;
        /// <summary>
        /// Setter that receives a field's value bytes, already in host byte order, and stores what
        /// it can use.
        /// </summary>
        private delegate void SetField(byte[] ba);
        /// <summary>
        /// Version word a header must carry after byte-order correction; any other value makes
        /// header validation throw.
        /// </summary>
        private const UInt16 TIFF_VERSION = 42;
        /// <summary>
        /// Null until the matching tag is seen in the page's IFD; the other two fields follow the
        /// same rule.
        /// </summary>
        private UInt16? _orientation;
        private UInt16? _inverted;
        private UInt16? _bitsPerSample;
        #endregion

        #region Private Properties

        /// <summary>
        /// Marshal.SizeOf on the four-field struct gives 2+2+4+4 = 12 bytes, matching the 12 bytes
        /// readIFDFieldEntryFromStream reads per entry; skipToSpecificIFD multiplies it by an entry
        /// count to jump over a whole directory.
        /// </summary>
        private static int IFDFieldSize
        {
            get
            {
                if (!_ifdFieldSize.HasValue)
                    _ifdFieldSize = Marshal.SizeOf(typeof(IFDFieldEntry));
                return _ifdFieldSize.Value;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Accepts only a 2-byte buffer, that is a single 16-bit value; anything else leaves the
        /// orientation unset.
        /// </summary>
        private void SetOrientation(byte[] ba)
        {
            if (ba != null && ba.Length == 2)
                _orientation = BitConverter.ToUInt16(ba, 0);
        }

        /// <summary>
        /// Takes the photometric interpretation value; like orientation it must be exactly one
        /// 16-bit value.
        /// </summary>
        private void SetInverted(byte[] ba)
        {
            if (ba != null && ba.Length == 2)
                _inverted = BitConverter.ToUInt16(ba, 0);
        }

        /// <summary>
        /// Any even length is accepted and only the first 16-bit value is kept; getFieldValue never
        /// returns an empty buffer, so an even length here means at least two bytes.
        /// </summary>
        private void SetBitsPerSample(byte[] ba)
        {
            if (ba != null && ba.Length % 2 == 0)
                _bitsPerSample = BitConverter.ToUInt16(ba, 0);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false with 0 when the tag was not found in the page's IFD.
        /// </summary>
        public bool TryGetOrientation(out UInt16 orientation)
        {
            orientation = _orientation.GetValueOrDefault();
            return _orientation.HasValue;
        }

        public bool TryGetInverted(out UInt16 inverted)
        {
            inverted = _inverted.GetValueOrDefault();
            return _inverted.HasValue;
        }

        public bool TryGetBitsPerSample(out UInt16 bitsPerSample)
        {
            bitsPerSample = _bitsPerSample.GetValueOrDefault();
            return _bitsPerSample.HasValue;
        }

        #endregion

        /// <summary>
        /// Private so instances are made only by getTiffPageHeader.
        /// </summary>
        private TiffPageHeader()
        {
        }

        #region Static Public Methods
        /// <summary>
        /// Returns null when the first two bytes at tiffStartOffset are not a byte-order mark, and
        /// throws InvalidDataException for a wrong version, a truncated stream or a page beyond the
        /// last IFD. pageNum is zero-based. When ifdPosition is given it is updated to the page
        /// read.
        /// </summary>
        public static TiffPageHeader ProcessTIFFStream(Stream stream, long tiffStartOffset,
            long pageNum, TIFFHeaderIFDPosition ifdPosition)
        {
            TiffPageHeader retVal = null;

            Guard.VerifyArgumentNotNull(stream, "stream");

            if (!stream.CanSeek)
                throw new ArgumentException("Only streams that allow seeking are allowed", "stream");

            if (pageNum < 0)
                throw new ArgumentException("Page number must be 0 or higher", "pageNum");

            if (tiffStartOffset < 0 || tiffStartOffset > stream.Length)
                throw new ArgumentException("Invalid offset specified", "tiffStartOffset");

            // Saved so the finally block can put the stream back where the caller left it, even
            // when parsing throws.
            long savedStreamPosition = stream.Position;

            // Every offset stored in the TIFF data is relative to this point.
            stream.Position = tiffStartOffset;
            try
            {
                bool isLittleEndian;
                TiffHeader header = readAndValidateHeader(stream, out isLittleEndian);
                // Null means the stream does not start with "II" or "MM"; no page is read and null
                // is returned.
                if (header != null)
                {
                    UInt16 numberOfEntries = 0;
                    long ifdPos = 0;
                    // A new cursor has Position -1, so it falls through to the walk from the first
                    // IFD.
                    if (ifdPosition != null && ifdPosition.Position >= 0 && ifdPosition.PageNumber <= pageNum)
                    {
                        // The cursor's Position points at the entry-count word of the IFD for
                        // cursor PageNumber, so the page delta is counted from there. A requested
                        // page earlier than the cursor page walks from the first IFD instead.
                        stream.Position = ifdPosition.Position;
                        numberOfEntries = skipToSpecificIFD(stream, pageNum - ifdPosition.PageNumber,
                            tiffStartOffset, isLittleEndian, out ifdPos);
                    }
                    else
                    {
                        seekToFirstIFD(stream, tiffStartOffset, header);
                        numberOfEntries = skipToSpecificIFD(stream, pageNum,
                            tiffStartOffset, isLittleEndian, out ifdPos);
                    }
                    // The stream now sits on the first entry of the requested IFD. Orientation
                    // (0x112) is the highest of the three handled tags, so the scan may stop once
                    // a larger tag appears.
                    retVal = getTiffPageHeader(stream, tiffStartOffset, isLittleEndian, numberOfEntries, (UInt16)Tag.Orientation);
                    // Stores the page just reached and its entry-count position, so a later call
                    // for this page or a later one skips the pages already walked.
                    if (ifdPosition != null)
                    {
                        ifdPosition.PageNumber = pageNum;
                        ifdPosition.Position = ifdPos;
                    }
                }
            }
            finally
            {
                // Restoring here also undoes every seek made while parsing.
                stream.Position = savedStreamPosition;
            }
            return retVal;
        }

        #endregion

        #region Private Static Methods

        //Retrieves the field values for a specified tag out of the IFD
        private static TiffPageHeader getTiffPageHeader(Stream stream, long tiffStartOffset, bool isLittleEndian,
            UInt16 numberOfEntries, UInt16 lastTagToCheck)
        {
            TiffPageHeader retVal = new TiffPageHeader();

            // Each entry read advances 12 bytes, and getFieldValue returns to its saved position
            // after an out-of-line read, so the loop stays in step with the directory.
            for (uint i = 0; i < numberOfEntries; i++)
            {
                IFDFieldEntry entry = readIFDFieldEntryFromStream(stream);
                entry.Tag = swapBytes(entry.Tag, isLittleEndian);

                    // Relies on entries being stored in ascending tag order; with lastTagToCheck
                    // 0x112, an entry tagged 0x115 ends the scan and later entries are never read.
                    if (entry.Tag > lastTagToCheck)
                        break;

                // Tags without a setter are skipped without reading their value, so their type
                // code is never checked.
                SetField setMethod = getSetField(retVal, entry.Tag);
                if (setMethod != null)
                {
                    byte[] fieldValue = getFieldValue(stream, tiffStartOffset, isLittleEndian, entry);
                    setMethod(fieldValue);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps the three handled tag codes to a setter bound to the given instance; any other tag
        /// yields null.
        /// </summary>
        private static TiffPageHeader.SetField getSetField(TiffPageHeader tiffPageHeader, UInt16 tag)
        {
            SetField retVal = null;
            switch (tag)
            {
                case (UInt16)Tag.Orientation:
                    retVal = new SetField(tiffPageHeader.SetOrientation);
                    break;

                case (UInt16)Tag.PhotometricInterpretation:
                    retVal = new SetField(tiffPageHeader.SetInverted);
                    break;

                case (UInt16)Tag.BitsPerSample:
                    retVal = new SetField(tiffPageHeader.SetBitsPerSample);
                    break;
            }

            return retVal;
        }

        //Determines the size of the value(s) from the entry and then retrieves the value from the stream
        //If the size is less then or equal to 4 bytes the value stored in the entry is the "value".  if the
        //data is more then 4 bytes then the offset is to where the value is stored.
        private static byte[] getFieldValue(Stream stream, long tiffStartOffset, bool isLittleEndian, IFDFieldEntry entry)
        {
            // Tag was swapped by the caller; Count and Type are swapped here, while Offset stays
            // as read because it may hold inline data.
            entry.Count = swapBytes(entry.Count, isLittleEndian);
            entry.Type = swapBytes(entry.Type, isLittleEndian);

            // A value of up to 4 bytes lives inline in the entry's last field; anything larger is
            // stored elsewhere and that field holds its offset from the TIFF start.
            ulong count = getSizeOfEntry(entry);

            if (count < 1)
                throw new InvalidDataException("The Tag entry for tag: " + ((Tag)entry.Tag).ToString() + " has length to be zero.");

            byte[] retVal;
            if (count <= 4)
            {
                // Offset was built from the file bytes in host order, so GetBytes gives back those
                // four file bytes. For a big-endian file holding one 16-bit value of 1 on a
                // little-endian host, 00 01 00 00 is cut to 00 01 and later reversed to 01 00,
                // which reads as 1.
                retVal = BitConverter.GetBytes(entry.Offset);
                if (count < 4)
                {
                    byte[] correctSizedData = new byte[count];
                    Buffer.BlockCopy(retVal, 0, correctSizedData, 0, (int)count);
                    retVal = correctSizedData;
                }
            }
            else
            {
                // Only the out-of-line case swaps Offset, since here it is an address rather than
                // data.
                uint offset = swapBytes(entry.Offset, isLittleEndian);
                if (tiffStartOffset + offset >= stream.Length)
                    throw new InvalidDataException("Reached end of file before reaching the value of tag: " + ((Tag)entry.Tag).ToString());

                // Checks that all count bytes fit between the value's start and the end of the
                // stream before allocating the buffer.
                if (count > (ulong)(stream.Length - (tiffStartOffset + offset)))
                    throw new InvalidDataException("Reached end of file before reaching the value of tag: " + ((Tag)entry.Tag).ToString());

                retVal = new byte[count];

                long savedPos = stream.Position;
                stream.Position = tiffStartOffset + offset;
                ulong bytesRead = 0;
                // Stream.Read takes an int length, so a value over Int32.MaxValue bytes is read in
                // two parts, the second only if the first filled completely.
                if (count > Int32.MaxValue)
                {
                    bytesRead += Convert.ToUInt64(stream.Read(retVal, 0, Int32.MaxValue));
                    if (bytesRead == Int32.MaxValue)
                        bytesRead += Convert.ToUInt64(stream.Read(retVal, Int32.MaxValue, (int)(count - Int32.MaxValue)));
                }
                else
                    bytesRead += Convert.ToUInt64(stream.Read(retVal, 0, (int)count));
                
                if (bytesRead != count)
                    throw new InvalidDataException("Reached end of file before reaching the value of tag: " + ((Tag)entry.Tag).ToString());

                // Returns to the next directory entry so the caller's loop continues in place.
                stream.Position = savedPos;
            }

            // The whole buffer is reversed, not each element, so for several values the element
            // order is reversed along with the bytes; three 16-bit eights from a big-endian file
            // become 08 00 08 00 08 00.
            if (BitConverter.IsLittleEndian != isLittleEndian)
                Array.Reverse(retVal);

            return retVal;
        }

        //Reads 2 bytes from the specified stream
        private static UInt16 readUShortFromFileStream(Stream stream, bool isLittleEndian)
        {
            // Used for IFD entry counts; a short read throws InvalidDataException.
            byte[] ba = new byte[sizeof(UInt16)];

            if (stream.Read(ba, 0, sizeof(UInt16)) != sizeof(UInt16))
                throw new InvalidDataException("Unable to read 2 bytes from stream.");

            if (BitConverter.IsLittleEndian != isLittleEndian)
                Array.Reverse(ba);

            return BitConverter.ToUInt16(ba, 0);
        }

        //Reads 4 bytes from the specified stream
        private static UInt32 readUIntFromFileStream(Stream stream, bool isLittleEndian)
        {
            // Used for next-IFD links; a short read throws InvalidDataException.
            byte[] ba = new byte[sizeof(UInt32)];

            if (stream.Read(ba, 0, sizeof(UInt32)) != sizeof(UInt32))
                throw new InvalidDataException("Unable to read 4 bytes from stream.");

            if (BitConverter.IsLittleEndian != isLittleEndian)
                Array.Reverse(ba);

            return BitConverter.ToUInt32(ba, 0);
        }

        //Swaps the bytes of a UInt16
        private static UInt16 swapBytes(UInt16 val, bool isLittleEndian)
        {
            // Swaps only when the file order differs from the host's; a big-endian version word 00
            // 2A read on a little-endian host as 0x2A00 becomes 0x002A, which is 42.
            if (BitConverter.IsLittleEndian != isLittleEndian)
            {
                return (UInt16)(
                    ((val & 0x00ff) << 8) |
                    ((val & 0xff00) >> 8));
            }
            else
                return val;
        }

        //Swaps the bytes of a UInt32
        private static UInt32 swapBytes(UInt32 val, bool isLittleEndian)
        {
            // Reverses all four bytes, so 0x08000000 becomes 0x00000008.
            if (BitConverter.IsLittleEndian != isLittleEndian)
            {
                return
                    ((val & 0x000000ff) << 24) |
                    ((val & 0x0000ff00) << 8) |
                    ((val & 0x00ff0000) >> 8) |
                    ((val & 0xff000000) >> 24);
            }
            else
                return val;
        }

        //Gets the size of an entry
        private static ulong getSizeOfEntry(IFDFieldEntry entry)
        {
            // Converts an element count into a byte size, so three 2-byte values give 6 bytes and
            // take the out-of-line path; a type code outside 1 to 12 throws.
            switch (entry.Type)
            {
                case (UInt16)TagDataType.Byte:
                    return entry.Count;

                case (UInt16)TagDataType.ASCII:
                    return entry.Count;

                case (UInt16)TagDataType.UShort:
                    return entry.Count * 2;

                case (UInt16)TagDataType.ULong:
                    return entry.Count * 4;

                case (UInt16)TagDataType.URational:
                    return entry.Count * 8;

                case (UInt16)TagDataType.Char:
                    return entry.Count;

                case (UInt16)TagDataType.Undefined:
                    return entry.Count;

                case (UInt16)TagDataType.Short:
                    return entry.Count * 2;

                case (UInt16)TagDataType.Long:
                    return entry.Count * 4;

                case (UInt16)TagDataType.Rational:
                    return entry.Count * 8;

                case (UInt16)TagDataType.Float:
                    return entry.Count * 4;

                case (UInt16)TagDataType.Double:
                    return entry.Count * 8;

                default:
                    throw new InvalidDataException("Invalid Type: " + entry.Type.ToString() + " found on IFD entry for tag: " + entry.Tag.ToString());
            }
        }

        /// <summary>
        /// Mirrors one 12-byte IFD entry as read in host order; Tag, Type and Count are swapped
        /// later, and Offset is either the value itself or the position of the value.
        /// </summary>
        private struct IFDFieldEntry
        {
            public UInt16 Tag;
            public UInt16 Type;
            public UInt32 Count;
            public UInt32 Offset;
        }

        /// <summary>
        /// Caller-owned cursor shared across calls: PageNumber names a page and Position the
        /// absolute stream position of its entry-count word, not a position relative to the TIFF
        /// start.
        /// </summary>
        public class TIFFHeaderIFDPosition
        {
            public long PageNumber;
            public long Position = -1;
        }
        #endregion

        #region TIFF Header Structure
        /// <summary>
        /// The 8-byte TIFF header; readAndValidateHeader stores IFDOffset swapped into host order
        /// but only compares Version after swapping, leaving the field raw.
        /// </summary>
        private class TiffHeader
        {
            public byte ID1;
            public byte ID2;
            public UInt16 Version;
            public UInt32 IFDOffset;
        }
        #endregion

        #region Enumerations
        /// <summary>
        /// Tag codes as 16-bit values, used to pick setters and to name tags in error messages;
        /// casting an unnamed code gives its number in the message.
        /// </summary>
        private enum Tag
        {
            SubfileType = 0xff,
            ImageWidth = 0x100,
            ImageLength = 0x101,
            BitsPerSample = 0x0102,
            Compression = 0x0103,
            PhotometricInterpretation = 0x0106,
            Threshholding = 0x0107,
            CellWidth = 0x0108,
            CellLength = 0x0109,
            FillOrder = 0x010a,
            DocumentName = 0x010d,
            ImageDescription = 0x010e,
            Make = 0x010f,
            Model = 0x0110,
            StripOffsets = 0x0111,
            Orientation = 0x0112,
            SamplesPerPixel = 0x0115,
            RowsPerStrip = 0x0116,
            StripByteCounts = 0x0117,
            MinSampleValue = 0x0118,
            MaxSampleValue = 0x0119,
            XResolution = 0x011a,
            YResolution = 0x011b,
            PlanarConfiguration = 0x011c,
            PageName = 0x011d,
            XPosition = 0x011e,
            YPosition = 0x011f,
            FreeOffsets = 0x0120,
            FreeByteCounts = 0x0121,
            GrayResponseUnit = 0x0122,
            GrayResponseCurve = 0x0123,
            Group3Options = 0x0124,
            Group4Options = 0x0125,
            ResolutionUnit = 0x0128,
            PageNumber = 0x0129,
            ColorResponseUnit = 0x012c,
            ColorResponseCurves = 0x012d,
        }

        /// <summary>
        /// Starts at 1 so each member's value equals the type code found in an entry.
        /// </summary>
        private enum TagDataType
        {
            Byte = 1,
            ASCII,
            UShort,
            ULong,
            URational,
            Char,
            Undefined,
            Short,
            Long,
            Rational,
            Float,
            Double
        }
        #endregion

        #region Read and Validate TIFF Header from File

        private static TiffHeader readAndValidateHeader(Stream stream, out bool isLittleEndian)
        {
            TiffHeader header = readTiffHeaderFromStream(stream);

            // Accepts only "II" or "MM"; mixed pairs such as "IM" are rejected as well.
            if ((header.ID1 != (byte)'I' || header.ID2 != (byte)'I') &&
                (header.ID1 != (byte)'M' || header.ID2 != (byte)'M'))
            {
                // Assigned only because an out parameter must be; ProcessTIFFStream does not use
                // it when null is returned.
                isLittleEndian = false;
                return null;
            }
            else
                isLittleEndian = header.ID1 == (byte)'I';

            // "II" marks little-endian data and "MM" big-endian.
            if (swapBytes(header.Version, isLittleEndian) != TIFF_VERSION)
                throw new InvalidDataException("The file stream is not a valid TIFF file.");

            // Swapped once here so seekToFirstIFD can add it directly to the start offset.
            header.IFDOffset = swapBytes(header.IFDOffset, isLittleEndian);

            return header;
        }

        //Reads the actual data from the stream into the tiff header structure
        private static TiffHeader readTiffHeaderFromStream(Stream stream)
        {
            TiffHeader retVal = new TiffHeader();

            byte[] buff = new byte[8];

            if (stream.Read(buff, 0, 8) != 8)
                throw new InvalidDataException("Reached end of file before reading the TIFF header");

            retVal.ID1 = buff[0];
            retVal.ID2 = buff[1];
            // Read in host order; readAndValidateHeader swaps once the byte order is known.
            retVal.Version = BitConverter.ToUInt16(buff, 2);
            retVal.IFDOffset = BitConverter.ToUInt32(buff, 4);

            return retVal;
        }

        /// <summary>
        /// Reads 12 raw bytes with no swapping; callers swap each field when they use it.
        /// </summary>
        private static IFDFieldEntry readIFDFieldEntryFromStream(Stream stream)
        {
            IFDFieldEntry retVal = new IFDFieldEntry();
            byte[] buff = new byte[12];
            if (stream.Read(buff, 0, 12) != 12)
                throw new InvalidDataException("Reached end of file before reading the IFD field entry.");

            retVal.Tag = BitConverter.ToUInt16(buff, 0);
            retVal.Type = BitConverter.ToUInt16(buff, 2);
            retVal.Count = BitConverter.ToUInt32(buff, 4);
            retVal.Offset = BitConverter.ToUInt32(buff, 8);

            return retVal;
        }
        #endregion

        /// <summary>
        /// Header offsets are relative to the TIFF start, so the start offset is added; an offset
        /// at or past the end of the stream throws.
        /// </summary>
        private static void seekToFirstIFD(Stream stream, long tiffStartOffset, TiffHeader header)
        {
            if (tiffStartOffset + header.IFDOffset >= stream.Length)
                throw new InvalidDataException("TIFF IFD offset was beyond the length of the file.");

            stream.Position = tiffStartOffset + header.IFDOffset;
        }

        private static UInt16 skipToSpecificIFD(Stream stream, long pageNum, long tiffStartOffset, bool isLittleEndian, out long ifdPosition)
        {
            // Records the entry-count word's position; each hop below updates it, so the out value
            // names the IFD whose count is returned.
            ifdPosition = stream.Position;
            UInt16 numberOfEntries = readUShortFromFileStream(stream, isLittleEndian);

            // pageNum here counts hops from the current IFD, not an absolute page; 0 reads only
            // the current directory's count.
            for (int count = 0; count < pageNum; count++)
            {
                // Jumps over the entries to the 4-byte next-IFD link; 10 entries give 10 × 12 =
                // 120 bytes.
                long skipBytes = numberOfEntries * IFDFieldSize;
                if (stream.Position + skipBytes >= stream.Length)
                    throw new InvalidDataException("Reached end of file before reaching the required page");

                stream.Position += skipBytes;

                uint IFDOffset = readUIntFromFileStream(stream, isLittleEndian);

                // A zero link marks the last IFD, so asking for a page past the end throws here.
                if (IFDOffset == 0)
                    throw new InvalidDataException("Reached end of file before reaching the required page");

                if (tiffStartOffset + IFDOffset >= stream.Length)
                    throw new InvalidDataException("TIFF IFD offset was beyond the length of the file.");

                stream.Position = tiffStartOffset + IFDOffset;
                ifdPosition = stream.Position;
                numberOfEntries = readUShortFromFileStream(stream, isLittleEndian);
            }

            return numberOfEntries;
        }


    }


    /*******************************************************************************
    *
    *  See http://partners.adobe.com/public/developer/en/tiff/TIFF6.pdf#page=35
    *  for information on how to parse a TIFF file.
    *
    ********************************************************************************/
}
