/*
 * Reads an image's GDI+ property items once, in the constructor, into a dictionary keyed by
 * MetadataID, and answers all later queries from that dictionary without touching the stream
 * again. Typed getters look up the item, compare its stored type code with the requested
 * MetadataType through ThrowIfIncorrectType, and convert the raw Value bytes with BitConverter.
 * Array getters divide Len by the element size and read consecutive slots. GetRational and
 * GetRationalArray choose the signed or unsigned getter from the stored type. Callers should check
 * HasMetadata first, because every other lookup uses the dictionary indexer and throws
 * KeyNotFoundException for an absent id.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Meldanix.Core.Implementation
{
    public class ImageMetadataProvider : IImageMetadataProvider
    {
        /// <summary>
        /// Filled once by the constructor and only read afterwards, so the provider reflects the
        /// image as it was when constructed.
        /// </summary>
        private Dictionary<MetadataID, PropertyItem> _propertyItems;

        /// <summary>
        /// Create an ImageMetadataProvider from a Stream.
        /// </summary>
        public ImageMetadataProvider(Stream stream)
        {
            // The two false arguments turn off embedded color management and full image-data
            // validation, so the image is opened mainly to reach its property items.
            using (var image = System.Drawing.Image.FromStream(stream, false, false))
            {
                // The dictionary is built inside the using block so the property items are taken
                // while the image is still open.
                _propertyItems = createPropertyItemDictionary(image.PropertyItems);
            }
        }

        private Dictionary<MetadataID, PropertyItem> createPropertyItemDictionary(PropertyItem[] items)
        {
            var dict = new Dictionary<MetadataID, PropertyItem>();
            foreach (var item in items)
            {
                // Indexer assignment instead of Add means a repeated Id does not throw; the item
                // that comes later in the array replaces the earlier one.
                dict[(MetadataID)item.Id] = item;
            }
            return dict;
        }

        /// <summary>
        /// Shared guard for the typed getters. It compares the raw numeric type code and throws a
        /// bare InvalidOperationException on any mismatch, before any bytes are read.
        /// </summary>
        private void ThrowIfIncorrectType(PropertyItem item, MetadataType type)
        {
            if (item.Type != (int)type)
            {
                throw new InvalidOperationException(); 
            }
        }

        public bool HasMetadata(MetadataID id)
        {
            return _propertyItems.ContainsKey(id);
        }

        public MetadataType GetMetadataType(MetadataID id)
        {
            return (MetadataType)(_propertyItems[id].Type);
        }

        /// <summary>
        /// Decides by comparing the byte length with one element's size. For example, Unsigned16bit
        /// with Len 6 holds three values and returns true, while Len 2 returns false. ASCII strings
        /// and unlisted types always count as single values.
        /// </summary>
        public bool IsMetadataAnArray(MetadataID id)
        {
            var item = _propertyItems[id];
            var type = (MetadataType)item.Type;
            switch (type)
            {
                case MetadataType.UnsignedByte:
                    return item.Len > 1;
                case MetadataType.ASCIINulTerminated:
                    return false;
                case MetadataType.Signed32bit:
                case MetadataType.Unsigned32bit:
                    return item.Len > 4;
                case MetadataType.Unsigned16bit:
                    return item.Len > 2;
                case MetadataType.SignedRational:
                case MetadataType.UnsignedRational:
                    return item.Len > 8;
                default:
                    return false;
            }
        }

        public byte[] GetUnsignedByteArray(MetadataID id)
        {
            return _propertyItems[id].Value;
        }

        public byte GetUnsignedByte(MetadataID id)
        {
            return _propertyItems[id].Value[0];
        }

        public int GetSigned32bit(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.Signed32bit);
            return BitConverter.ToInt32(item.Value, 0);
        }

        public int[] GetSigned32bitArray(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.Signed32bit);
            //Byte to int is 4:1.
            var array = new int[item.Len / 4];
            // The element count is Len divided by 4, rounded down. Len 12 gives three ints at
            // offsets 0, 4 and 8. Len 10 gives two ints, and the last two bytes are not read.
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = BitConverter.ToInt32(item.Value, i * 4);
            }
            return array;
        }

        public uint GetUnsigned32bit(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.Unsigned32bit);
            return BitConverter.ToUInt32(item.Value, 0);
        }

        public uint[] GetUnsigned32bitArray(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.Unsigned32bit);
            //Byte to uint is 4:1.
            var array = new uint[item.Len / 4];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = BitConverter.ToUInt32(item.Value, i * 4);
            }
            return array;
        }

        public ushort GetUnsigned16bit(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.Unsigned16bit);
            return BitConverter.ToUInt16(item.Value, 0);
        }

        public ushort[] GetUnsigned16bitArray(MetadataID id)
        {
            var item = _propertyItems[id];
           ThrowIfIncorrectType(item, MetadataType.Unsigned16bit);
            //Byte to u-short is 2:1.
            var array = new ushort[item.Len / 2];
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = BitConverter.ToUInt16(item.Value, i * 2);
            }
            return array;
        }

        public String GetString(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.ASCIINulTerminated);
            // The stored string ends in a NUL byte, so trailing '\0' characters are removed after
            // ASCII decoding.
            return Encoding.ASCII.GetString(item.Value).TrimEnd('\0');
        }

        public SignedRational GetSignedRational(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.SignedRational);
            // A rational takes 8 bytes: the numerator in bytes 0 to 3, then the denominator in
            // bytes 4 to 7.
            var numerator = BitConverter.ToInt32(item.Value, 0);
            var denominator = BitConverter.ToInt32(item.Value, 4);
            return new SignedRational(numerator, denominator);
        }

        public SignedRational[] GetSignedRationalArray(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.SignedRational);
            //Byte to rational pair is 8:1.
            var array = new SignedRational[item.Len/8];
            // Each pair starts at i*8. With Len 16, pair 0 reads offsets 0 and 4, and pair 1 reads
            // offsets 8 and 12.
            for (var i = 0; i < array.Length; i++)
            {
                var n = BitConverter.ToInt32(item.Value, i*8);
                var d = BitConverter.ToInt32(item.Value, i*8 + 4);
                array[i] = new SignedRational(n, d);
            }
            return array;
        }

        public UnsignedRational GetUnsignedRational(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.UnsignedRational);
            var numerator = BitConverter.ToUInt32(item.Value, 0);
            var denominator = BitConverter.ToUInt32(item.Value, 4);
            return new UnsignedRational(numerator, denominator);
        }

        public UnsignedRational[] GetUnsignedRationalArray(MetadataID id)
        {
            var item = _propertyItems[id];
            ThrowIfIncorrectType(item, MetadataType.UnsignedRational);
            //Byte to rational pair is 8:1.
            var array = new UnsignedRational[item.Len / 8];
            for (int i = 0; i < array.Length; i++)
            {
                var n = BitConverter.ToUInt32(item.Value, i * 8);
                var d = BitConverter.ToUInt32(item.Value, i * 8 + 4);
                array[i] = new UnsignedRational(n, d);
            }
            return array;
        }

        /// <summary>
        /// Get a rational number based on the type of the metadata.
        /// </summary>
        public IRational GetRational(MetadataID id)
        {
            // The stored type selects the typed getter. That getter checks the type again and
            // passes, so only non-rational types reach the default branch and throw.
            var type = (MetadataType)(_propertyItems[id].Type);
            switch (type)
            {
                case MetadataType.UnsignedRational:
                    return GetUnsignedRational(id);
                case MetadataType.SignedRational:
                    return GetSignedRational(id);
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Get an array of rational numbers based on the type of the metadata.
        /// </summary>
        public IRational[] GetRationalArray(MetadataID id)
        {
            var type = (MetadataType)(_propertyItems[id].Type);
            switch (type)
            {
                case MetadataType.UnsignedRational:
                    return GetUnsignedRationalArray(id);
                case MetadataType.SignedRational:
                    return GetSignedRationalArray(id);
                default:
                    throw new InvalidOperationException();
            }

        }
    }
}
