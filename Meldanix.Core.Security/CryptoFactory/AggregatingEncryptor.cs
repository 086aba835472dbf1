using Meldanix.Common.Core;
using Meldanix.Core.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Meldanix.Core.Security.CryptoFactory.AggregatingEncryptor;

namespace Meldanix.Core.Security.CryptoFactory
{
    public class AggregatingEncryptor
    {
        CryptoDataAccessProvider DataAccess { get; }
        NormalizedDataCollection _consumerValues = new NormalizedDataCollection();
        int _decryptedDataIndex;

        /// <summary>
        /// Constructor of an instance of AggregatingEncryptor
        /// </summary>
        /// <param name="dataAccessProvider">Provides access to the data layer</param>
        public AggregatingEncryptor(CryptoDataAccessProvider dataAccessProvider)
        {
            DataAccess = dataAccessProvider;
        }

        /// <summary>
        /// Resets the instance to its constructed state.
        /// </summary>
        public void Reset()
        {
            _consumerValues.Clear();
            Rewind();
        }

        /// <summary>
        /// Resets the decrypted data read pointer to the beginning
        /// of the deserialized data.
        /// </summary>
        public void Rewind()
        {
            _decryptedDataIndex = 0;
        }

        /// <summary>
        /// Add a value to aggregation
        /// </summary>
        /// <param name="value">The value to add the aggregation.</param>
        public AggregatingEncryptor Put(byte value)
        {
            return put<byte>(value);
        }

        /// <summary>
        /// Add a value to aggregation
        /// </summary>
        /// <param name="value">The value to add the aggregation.</param>
        public AggregatingEncryptor Put(short value)
        {
            return put<short>(value);
        }

        /// <summary>
        /// Add a value to aggregation
        /// </summary>
        /// <param name="value">The value to add the aggregation.</param>
        public AggregatingEncryptor Put(ushort value)
        {
            return put<ushort>(value);
        }

        /// <summary>
        /// Add a value to aggregation
        /// </summary>
        /// <param name="value">The value to add the aggregation.</param>
        public AggregatingEncryptor Put(int value)
        {
            return put<int>(value);
        }

        /// <summary>
        /// Add a value to aggregation
        /// </summary>
        /// <param name="value">The value to add the aggregation.</param>
        public AggregatingEncryptor Put(long value)
        {
            return put<long>(value);
        }

        /// <summary>
        /// Add a value to aggregation
        /// </summary>
        /// <param name="value">The value to add the aggregation.</param>
        public AggregatingEncryptor Put(string value)
        {
            return put<string>(value);
        }

        /// <summary>
        /// Add a value to aggregation
        /// </summary>
        /// <param name="value">The value to add the aggregation.</param>
        public AggregatingEncryptor Put(byte[] value)
        {
            return put<byte[]>(value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="value">The next byte value in the aggregation</param>
        public AggregatingEncryptor Get(out byte value)
        {
            return get(out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="value">The next short value in the aggregation</param>
        /// <returns>Self reference for method chaining</returns>
        public AggregatingEncryptor Get(out short value)
        {
            return get(out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="value">The next ushort value in the aggregation</param>
        /// <returns>Self reference for method chaining</returns>
        public AggregatingEncryptor Get(out ushort value)
        {
            return get(out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="value">The next int value read from an encrypted aggregation</param>
        /// <returns>Self reference for method chaining</returns>
        public AggregatingEncryptor Get(out int value)
        {
            return get(out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="value">The next long in the aggregation</param>
        /// <returns>Self reference for method chaining</returns>
        public AggregatingEncryptor Get(out long value)
        {
            return get(out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="value">The next string value in the aggregation</param>
        /// <returns>Self reference for method chaining</returns>
        public AggregatingEncryptor Get(out string value)
        {
            return get(out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="value">The next byte[] value in the aggregation</param>
        /// <returns>Self reference for method chaining</returns>
        public AggregatingEncryptor Get(out byte[] value)
        {
            return get(out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="index">The zero-based index of the next encrypted value in the aggregation</param>
        /// <param name="value">The value from the aggregation</param>
        public void Get(int index, out byte value)
        {
            get(index, out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="index">The zero-based index of the next encrypted value in the aggregation</param>
        /// <param name="value">The value from the aggregation</param>
        public void Get(int index, out short value)
        {
            get(index, out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="index">The zero-based index of the next encrypted value in the aggregation</param>
        /// <param name="value">The value from the aggregation</param>
        public void Get(int index, out ushort value)
        {
            get(index, out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="index">The zero-based index of the next encrypted value in the aggregation</param>
        /// <param name="value">The value from the aggregation</param>
        public void Get(int index, out int value)
        {
            get(index, out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="index">The zero-based index of the next encrypted value in the aggregation</param>
        /// <param name="value">The value from the aggregation</param>
        public void Get(int index, out long value)
        {
            get(index, out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="index">The zero-based index of the next encrypted value in the aggregation</param>
        /// <param name="value">The value from the aggregation</param>
        public void Get(int index, out string value)
        {
            get(index, out value);
        }

        /// <summary>
        /// Extracts the next value read from an encrypted aggregation
        /// </summary>
        /// <param name="index">The zero-based index of the next encrypted value in the aggregation</param>
        /// <param name="value">The value from the aggregation</param>
        public void Get(int index, out byte[] value)
        {
            get(index, out value);
        }

        /// <summary>
        /// Encrypts the aggregated values and returns the results.
        /// To retrieve the cyphertext as a base64 encded string, see the 
        /// other overloaded variant of this method
        /// </summary>
        /// <param name="result">The encrypted aggregation</param>
        public void Encrypt(out byte[] result, int maxLength = -1)
        {
            if (_consumerValues.Count == 0)
                throw new CryptoException("Encrypt called with no data to encrypt", "UNABLE_TO_ENCRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_ENCRYPT);

            // Serialize the data
            ByteArrayWriter writer = new ByteArrayWriter();
            // The consumer values are serialized without a leading count; the count travels in the
            // header and is checked after decryption.
            writer.Put(_consumerValues);
            byte[] aggregatedVal = writer.GetBytes();
            // Encrypt the results. 

            byte[] encrytedByteArray = null;
            byte[] entropy = null;
            AggregatingEncryptorCryptoType algID = 0;
            string keylocator = null;
            // The encryptor works on base64 strings, so the serialized values go in as base64 and
            // each byte result is decoded back from base64 in its callback.
            new Encryptor(DataAccess).EncryptedValue(v => encrytedByteArray = Convert.FromBase64String(v))
                                     .Entropy(v => entropy = Convert.FromBase64String(v))
                                     .AlgorithmID<AggregatingEncryptorCryptoType>(v => algID = v)
                                     .KeyLocator(v => keylocator = v, DynamicKeyType.DEK, DynamicKeyContext.GeneralPurpose)
                                     .Encrypt(Convert.ToBase64String(aggregatedVal));

            // Package up the parts
            NormalizedDataCollection packagedData = new NormalizedDataCollection();
            // Payloads are found again by content type, not position, so their order here matters
            // only for the byte layout.
            packagedData.Add(new CryptotypePayload((short)algID));
            packagedData.Add(new EntropyPayload(entropy));
            // The key locator payload is written only when one was issued; decryption reads it as
            // optional.
            if (!string.IsNullOrEmpty(keylocator))
                packagedData.Add(new KeyLocatorPayload(keylocator));
            packagedData.Add(new EncryptedDataPayload(encrytedByteArray));

            // Again, serialize
            writer.Reset();
            writer.Put(packagedData);
            byte[] secContainer = writer.GetBytes();

            // Construct the header
            EncryptionHeader header = new EncryptionHeader()
            {
                PayloadCount = (byte)packagedData.Count,
                EncryptedDataLength = secContainer.Length,
                EncryptedValueCount = (byte)_consumerValues.Count
            };

            // Serialize the payload
            writer.Reset();
            // The header goes before the container, and its total length covers both parts.
            writer.Put(header).Put(secContainer);

            // And return
            result = writer.GetBytes();

            // The limit is checked only after all the work is done; a negative maxLength means no
            // limit.
            if (maxLength >= 0 && result.Length > maxLength)
            {
                throw new CryptoException($"Encryption results longer than specified maximum.  Maximum: {maxLength}, Actual: {result.Length}", "UNABLE_TO_ENCRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_ENCRYPT);
            }
        }

        /// <summary>
        /// Encrypts the aggregated values and returns the results.
        /// To retrieve the cyphertext as a byte[], see the 
        /// other overloaded variant of this method
        /// </summary>
        /// <param name="result">The encrypted aggregation encoded as a base64 string</param>
        public void Encrypt(out string result, int maxLength = -1)
        {
            byte[] bytes;
            // maxLength is not passed on, so the limit applies to the base64 length, which is
            // about 4/3 of the byte length. For example, 30 bytes become 40 characters.
            Encrypt(out bytes);
            result = Convert.ToBase64String(bytes);

            if (maxLength >= 0 && result.Length > maxLength)
            {
                throw new CryptoException($"Encryption results longer than specified maximum.  Maximum: {maxLength}, Actual: {result.Length}", "UNABLE_TO_ENCRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_ENCRYPT);
            }
        }

        /// <summary>
        /// Decrypts a previously encrypted aggregation.
        /// </summary>
        /// <param name="encryptedval">An encrypted aggregation byte[]</param>
        /// <returns>Returns self for method chaining</returns>
        public AggregatingEncryptor Decrypt(byte[] encryptedval)
        {
            // Previous values and the read position are cleared first, so a failed decryption
            // leaves the instance empty rather than half filled.
            Reset();

            ByteArrayReader reader = new ByteArrayReader(encryptedval);
            EncryptionHeader header = new EncryptionHeader();
            reader.Get(header);

            NormalizedDataCollection container = new NormalizedDataCollection();
            // The container is read to the end of the stream, so every byte after the header must
            // be a normalized data item.
            reader.Get(container);

            // This check catches an extra or missing payload before any decryption is attempted.
            if (container.Count != header.PayloadCount)
            {
                throw new CryptoException($"Incorrect payload size.  Expected {header.PayloadCount}, Actual: {container.Count}", "UNABLE_TO_DECRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
            }

            CryptotypePayload algIDPayload = new CryptotypePayload();
            container.GetData(algIDPayload);

            EntropyPayload entropyPayload = new EntropyPayload();
            container.GetData(entropyPayload);

            EncryptedDataPayload encryptedPayload = new EncryptedDataPayload();
            container.GetData(encryptedPayload);

            KeyLocatorPayload keyLocatorPayload = new KeyLocatorPayload();
            // false: an aggregation written without a key locator is still accepted.
            container.GetData(keyLocatorPayload, false);

            string valToDecrypt = Convert.ToBase64String(encryptedPayload.Value);
            string entropy = Convert.ToBase64String(entropyPayload.Value);

            byte[] array = Convert.FromBase64String(new Decryptor(DataAccess).EncryptedValue(valToDecrypt)
                                                             .Entropy(entropy)
                                                             .AlgorithmID<AggregatingEncryptorCryptoType>((AggregatingEncryptorCryptoType)algIDPayload.Value)
                                                             .KeyLocator(keyLocatorPayload.Value)
                                                             .Decrypt());
            // The reader is rebound to the plaintext, so the values are read from the decrypted
            // bytes, not the outer blob.
            reader.Bind(array);

            reader.Get(_consumerValues);

            // The header count is checked again after decryption so a truncated or padded
            // plaintext is rejected.
            if (_consumerValues.Count != header.EncryptedValueCount)
            {
                throw new CryptoException($"Incorrect payload size.  Expected {header.EncryptedValueCount}, Actual: {_consumerValues.Count}", "UNABLE_TO_DECRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
            }

            return this;
        }

        /// <summary>
        /// Decrypts a previously encrypted aggregation.
        /// </summary>
        /// <param name="encryptedval">An encrypted aggregation encoded as a base64 string</param>
        /// <returns>Returns self for method chaining</returns>
        public AggregatingEncryptor Decrypt(string encryptedval)
        {
            return Decrypt(Convert.FromBase64String(encryptedval));
        }

        /// <summary>
        /// Converters are keyed by the hash code of the C# type and are shared by all instances.
        /// </summary>
        static ConverterDictionary Converters
        {
            get;
        } = new ConverterDictionary();

        class CryptotypePayload : TNormalizedData<short>
        {
            public CryptotypePayload(short algID) : base(NormalizedDataContentType.CryptoType, algID)
            {
            }

            public CryptotypePayload() : base(NormalizedDataContentType.CryptoType)
            {
            }
        }

        class EntropyPayload : TNormalizedData<byte[]>
        {
            public EntropyPayload(byte[] entropy) : base(NormalizedDataContentType.Entropy, entropy)
            {
            }

            public EntropyPayload() : base(NormalizedDataContentType.Entropy)
            {
            }
        }

        class EncryptedDataPayload : TNormalizedData<byte[]>
        {
            public EncryptedDataPayload(byte[] encryptedVal) : base(NormalizedDataContentType.EncryptedBlock, encryptedVal)
            {
            }

            public EncryptedDataPayload() : base(NormalizedDataContentType.EncryptedBlock)
            {
            }
        }

        class KeyLocatorPayload : TNormalizedData<string>
        {
            public KeyLocatorPayload(string keyLocator) : base(NormalizedDataContentType.KeyLocator, keyLocator)
            {
            }

            public KeyLocatorPayload() : base(NormalizedDataContentType.KeyLocator)
            {
            }
        }

        class EncryptionHeader : ISerializable
        {
            public byte PayloadCount { get; set; }
            public int EncryptedDataLength { get; set; }
            public byte EncryptedValueCount { get; set; }

            /// <summary>
            /// Field order here must match unpack exactly. The header takes 7 bytes (2+1+2+1+1),
            /// since the struct is packed with Pack = 1.
            /// </summary>
            public void pack(ByteArrayWriter writer)
            {
                Header header;
                header.signature = signature;
                header.packingmethod = (byte)PackingMethod.Method1;
                // The total length is stored as a ushort, so a blob longer than 65535 bytes wraps
                // and will fail the length check on read.
                header.totallength = (ushort)(this.EncryptedDataLength + Header.SizeOf);
                header.payloadcount = this.PayloadCount;
                header.encryptedvaluecount = this.EncryptedValueCount;

                writer.Put(header.signature)
                      .Put(header.packingmethod)
                      .Put(header.totallength)
                      .Put(header.payloadcount)
                      .Put(header.encryptedvaluecount);

            }

            public void unpack(ByteArrayReader reader)
            {
                Header header;

                reader.Get(out header.signature)
                      .Get(out header.packingmethod)
                      .Get(out header.totallength)
                      .Get(out header.payloadcount)
                      .Get(out header.encryptedvaluecount);
                    
                if (header.signature != signature)
                {
                    var ss = String.Format("Invalid encryption signature {0:X} found when unpacking encryption header", header.signature);
                    throw new CryptoException(ss, "UNABLE_TO_DECRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
                }

                if (header.packingmethod != (byte)PackingMethod.Method1)
                {
                    var ss = String.Format("Unknown packing method {0} found in encryption header", header.packingmethod);
                    throw new CryptoException(ss, "UNABLE_TO_DECRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
                }

                // The whole blob must be exactly header plus container, so any trailing or missing
                // byte is rejected.
                if (header.totallength != reader.TotalBytes)                    
                {
                    string errMsg = string.Format("Data length mismatch when unpacking encrypted header.  " +
                                                  "Expected {0} bytes, found {1} bytes", header.totallength, reader.TotalBytes);
                    throw new CryptoException(errMsg, "UNABLE_TO_DECRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
                }

                this.PayloadCount = header.payloadcount;
                this.EncryptedValueCount = header.encryptedvaluecount;
                // For example, a total length of 107 gives 107 - 7 = 100 bytes of container.
                this.EncryptedDataLength = header.totallength - Header.SizeOf;
            }

            static ushort signature = 41514;

            enum PackingMethod : byte { Method1 = 1 }

            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
            unsafe struct Header
            {
                public ushort signature;          
                public byte packingmethod;        
                public ushort totallength;        
                public byte payloadcount;         
                public byte encryptedvaluecount;  

                /// <summary>
                /// This size is the layout written by pack, which keeps the length arithmetic in
                /// step with it.
                /// </summary>
                public static unsafe int SizeOf => sizeof(Header);
            }
        }

        /// <summary>
        /// A base class for all data type converters used with the aggregating encryptor
        /// </summary>
        class DataConverter
        {
            /// <summary>
            /// The normalized data type the converter will process
            /// </summary>
            public NormalizedDataType DataType { get; set; }

            /// <summary>
            /// The size of the data, when the type is fixed.  Otherwise, zero
            /// </summary>
            public int DataSize { get; }

            /// <summary>
            /// Provides access to type sizing information for the normalized datat type
            /// </summary>
            public bool IsFixedSize => DataSize != 0;

            protected DataConverter(NormalizedDataType dt, int fixedDataSize)
            {
                DataType = dt;
                DataSize = fixedDataSize;
            }
        }

        /// <summary>
        /// A concrete implementation of a DataCoverter that is designed to support specific 
        /// data types
        /// </summary>
        abstract class TDataConverter<T> : DataConverter
        {
            /// <summary>
            /// The type's hash code is the key into ConverterDictionary, so lookups must use
            /// typeof(T).GetHashCode() in the same way.
            /// </summary>
            static int _id = typeof(T).GetHashCode();

            /// <summary>
            /// An ID that uniquely identifies the C# type in the system
            /// </summary>
            public int ID => _id;

            public TDataConverter(NormalizedDataType dt, int fixedDataSize = 0) : base(dt, fixedDataSize)
            {
            }

            /// <summary>
            /// Converts a serialized byte array into a strongly defined type
            /// </summary>
            /// <param name="bytes">The serialized byte.</param>
            public abstract T FromBytes(byte[] bytes);
            
            /// <summary>
            /// Converts a strongly defined type into a serialized byte array
            /// </summary>
            /// <param name="value">Value to be converted</param>
            public abstract byte[] ToBytes(T value);
        }

        /// <summary>
        /// Converts a byte to and from a byte[]
        /// </summary>
        class ByteConverter : TDataConverter<byte>
        {
            public ByteConverter() : base(NormalizedDataType.DT_Int8, 1)
            {
            }

            public override byte FromBytes(byte[] bytes)
            {
                return bytes[0];
            }

            public override byte[] ToBytes(byte value)
            {
                return new byte[] {value};
            }
        }

        /// <summary>
        /// Converts a short to and from a byte[]
        /// </summary>
        class ShortConverter : TDataConverter<short>
        {
            public ShortConverter() : base(NormalizedDataType.DT_Int16, 2)
            {
            }

            public override short FromBytes(byte[] bytes)
            {
                // BitConverter uses the machine's byte order, so blobs are portable only between
                // machines with the same endianness.
                return BitConverter.ToInt16(bytes, 0);
            }

            public override byte[] ToBytes(short value)
            {
                return BitConverter.GetBytes(value);
            }
        }
        
        /// <summary>
        /// Converts an unsigned short to and from a byte[]
        /// </summary>
        class UShortConverter : TDataConverter<ushort>
        {
            /// <summary>
            /// The ushort converter shares DT_Int16 with the short converter, so a stored ushort
            /// can be read back as a short and the reverse.
            /// </summary>
            public UShortConverter() : base(NormalizedDataType.DT_Int16, 2)
            {
            }

            public override ushort FromBytes(byte[] bytes)
            {
                return BitConverter.ToUInt16(bytes, 0);
            }

            public override byte[] ToBytes(ushort value)
            {
                return BitConverter.GetBytes(value);
            }
        }

        /// <summary>
        /// Converts an int to and from a byte[]
        /// </summary>
        class IntConverter : TDataConverter<int>
        {
            public IntConverter() : base(NormalizedDataType.DT_Int32, 4)
            {
            }

            public override int FromBytes(byte[] bytes)
            {
                return BitConverter.ToInt32(bytes, 0);
            }

            public override byte[] ToBytes(int value)
            {
                return BitConverter.GetBytes(value);
            }
        }

        /// <summary>
        /// Converts a long to and from a byte[]
        /// </summary>
        class LongConverter : TDataConverter<long>
        {
            public LongConverter() : base(NormalizedDataType.DT_Int64, 8)
            {
            }

            public override long FromBytes(byte[] bytes)
            {
                return BitConverter.ToInt64(bytes, 0);
            }

            public override byte[] ToBytes(long value)
            {
                return BitConverter.GetBytes(value);
            }
        }

        /// <summary>
        /// Converts a string to an from a byte[]
        /// </summary>
        class StringConverter : TDataConverter<string>
        {
            public StringConverter() : base(NormalizedDataType.DT_UTF8, 0)
            {
            }

            public override string FromBytes(byte[] bytes)
            {
                return Encoding.UTF8.GetString(bytes);
            }

            public override byte[] ToBytes(string value)
            {
                return Encoding.UTF8.GetBytes(value);
            }
        }

        /// <summary>
        /// Converts a byte[] to and from a byte[]
        /// </summary>
        class ByteArrayConverter : TDataConverter<byte[]>
        {
            public ByteArrayConverter() : base(NormalizedDataType.DT_Bytearray, 0)
            {
            }

            /// <summary>
            /// The array is returned as is, not copied.
            /// </summary>
            public override byte[] FromBytes(byte[] bytes)
            {
                return bytes;
            }

            public override byte[] ToBytes(byte[] value)
            {
                return value;
            }
        }

        /// <summary>
        /// Supports all the currently provided NormalizedDataTypes
        /// </summary>
        class ConverterDictionary : Dictionary<int, DataConverter>
        {
            private void Add<T>(TDataConverter<T> converter)
            {
                Add(converter.ID, converter);
            }

            public ConverterDictionary()
            {
                Add(new ByteConverter());
                Add(new ShortConverter());
                Add(new UShortConverter());
                Add(new IntConverter());
                Add(new LongConverter());
                Add(new StringConverter());
                Add(new ByteArrayConverter());
            }

            /// <summary>
            /// Returns a native NormalizedDataType DataConverter based on the native type
            /// </summary>
            /// <param name="value">The value of the native type - used only to resolve the correct 
            /// generic signature for the GetConverter() method.</param>
            public TDataConverter<T> GetConverter<T>(T value)
            {
                DataConverter converter = null;
                // Only the seven registered types are accepted; any other T throws here, including
                // when writing.
                if (!TryGetValue(typeof(T).GetHashCode(), out converter))
                {
                    var ss = string.Format("No data converter registered for datatype '{0}'", typeof(T).Name);
                    throw new CryptoException(ss, "CRYPTO_EXCEPTION", MeldanixErrorCodeIndexes.Crypto_LIB_ERROR);
                }

                return (TDataConverter<T>)converter;
            }
        }

        /// <summary>
        /// Represents a super-type that makes it possible to normalize, serialize, encrypt, 
        /// decrypt, deserialize and denormalize data in a well-defined and controlled manner.
        /// </summary>
        class NormalizedData : ISerializable
        {
            public NormalizedDataContentType ContentType { get; protected set; }
            public NormalizedDataType DataType { get; protected set; }
            protected byte[] Data { get; set; } = new byte[0];

            bool isCompatible(NormalizedData other)
            {
                // Unknown on the receiving side acts as a wildcard, so an empty payload object
                // accepts any matching stored item.
                return (ContentType == NormalizedDataContentType.Unspecified || this.ContentType == other.ContentType)
                       &&
                       (DataType == NormalizedDataType.DT_None || DataType == other.DataType);
            }

            public void Copy(NormalizedData other)
            {
                if (isCompatible(other))
                {
                    ContentType = other.ContentType;
                    DataType = other.DataType;

                    Data = new byte[other.Data.Length];
                    Array.Copy(other.Data, Data, other.Data.Length);
                }
                else
                    throw new CryptoException("NormalizedData types do not match, cannot copy.", "CRYPTO_EXCEPTION", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
            }

            public void Value<T>(out T val)
            {
                var converter = Converters.GetConverter<T>(default(T));

                // For a fixed-size type the stored length must match exactly. For example, an int
                // needs 4 bytes.
                if (DataType == converter.DataType && (!converter.IsFixedSize || (Data.Length == converter.DataSize)))
                {
                    val = converter.FromBytes(Data);
                }
                else
                {
                    var ss = string.Format("Invalid data type or size.  No data converter defined for {0} with length of {1}", typeof(T).Name, Data.Length);
                    throw new CryptoException(ss, "CRYPTO_EXCEPTION", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
                }
            }

            public void pack(ByteArrayWriter writer)
            {
                // Item layout: content type byte, data type byte, a 2-byte length, then the data.
                // Data over 65535 bytes has its length truncated, which corrupts the stream.
                writer.Put((byte)ContentType)
                      .Put((byte)DataType)
                      .Put((ushort)Data.Length)
                      .Put(Data);
            }

            public void unpack(ByteArrayReader reader)
            {
                byte normalizedDataContent;
                byte normalizedDataType;
                ushort len;
                byte[] data;

                reader.Get(out normalizedDataContent)
                      .Get(out normalizedDataType)
                      .Get(out len)
                      .Get(out data, len);

                ContentType = (NormalizedDataContentType)normalizedDataContent;
                DataType = (NormalizedDataType)normalizedDataType;
                Data = data;
            }
        }

        /// <summary>
        /// A strongly typed NormalizedData instance
        /// </summary>
        class TNormalizedData<T> : NormalizedData
        {
            public TNormalizedData(NormalizedDataContentType contenttype, T value = default(T))
            {
                var converter = Converters.GetConverter<T>(value);

                DataType = converter.DataType;
                ContentType = contenttype;

                // A null value leaves Data empty, so a null string or array is written with length
                // 0 and read back as empty.
                if (value != null)
                    Data = converter.ToBytes(value);
            }

            public T Value
            {
                get
                {
                    T value;
                    Value(out value);
                    return value;
                }
            }
        }

        /// <summary>
        /// A list of normalized data
        /// </summary>
        class NormalizedDataCollection : List<NormalizedData>, ISerializable
        {
            /// <summary>
            /// Attempts to extract the first value from the list that matches the expected data type
            /// </summary>
            /// <param name="payload">A normalized data instance to receive the data from the matching instance</param>
            /// <param name="bThrowIfMissing">True to throw an exception if no matching item is found</param>
            /// <returns>True when an item is found.  False , otherwise</returns>
            public bool GetData(NormalizedData payload, bool bThrowIfMissing = true)
            {
                // Only the first item with the matching content type is used; later duplicates are
                // ignored.
                var found = Find(e => e.ContentType == payload.ContentType);
                if (found != null)
                    payload.Copy(found);
                else if (bThrowIfMissing)
                    throw new Exception($"NormalizedData of the specified content type is missing");

                return found != null;
            }

            public bool GetData(int index, out NormalizedData payload, bool bThrowIfMissing = true)
            {
                payload = null;

                // A negative index is not caught here and fails in the list indexer.
                if (index < Count)
                {
                    payload = this[index];
                    return true;
                }
                else if (bThrowIfMissing)
                    throw new Exception($"NormalizedData index is out of bounds");

                return false;
            }

            public void pack(ByteArrayWriter writer)
            {
                foreach (var serializable in this)
                    writer.Put(serializable);
            }

            public void unpack(ByteArrayReader reader)
            {
                // The loop reads items until the stream ends, so this collection must be the last
                // thing in its stream.
                while (reader.HasMoreData)
                {
                    NormalizedData item = new NormalizedData();
                    reader.Get(item);
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// Provides a byte[] writer that can be used to serialize data
        /// </summary>
        class ByteArrayWriter
        {
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(100);

            public void Reset()
            {
                memStream.Position = 0;
            }

            public ByteArrayWriter Put<T>(T val)
            {
                if (val is ISerializable)
                {
                    ((val as ISerializable)).pack(this);
                }
                else
                {
                    var converter = Converters.GetConverter<T>(val);
                    var bytes = converter.ToBytes(val);
                    if (converter.IsFixedSize && bytes.Length != converter.DataSize)
                    {
                        var ss = string.Format("Datatype size mismatch. Expecting: {0}, Actual: {1}", converter.DataSize, bytes.Length);
                        throw new CryptoException(ss, "UNABLE_TO_ENCRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_ENCRYPT);
                    }
                    memStream.Write(bytes, 0, bytes.Length);
                }
                return this;
            }

            /// <summary>
            /// Retrieves serialized data from the writer in the form of a byte[]
            /// </summary>
            public byte[] GetBytes()
            {
                return memStream.ToArray();
            }
        }

        /// <summary>
        /// Provides a byte[] reader that can be used to read data 
        /// serialized with ByteArrayWriter
        /// </summary>
        class ByteArrayReader
        {
            System.IO.MemoryStream memStream;

            /// <summary>
            /// Constructor of an instance of ByteArrayReader
            /// </summary>
            /// <param name="bytes">The serialized bytes to be read</param>
            public ByteArrayReader(byte[] bytes)
            {
                Bind(bytes);
            }

            /// <summary>
            /// True if there are more bytes to be read
            /// </summary>
            public bool HasMoreData => (memStream.Position < memStream.Length);

            /// <summary>
            /// The overall length of the serialized data
            /// </summary>
            public long TotalBytes => memStream.Length;

            /// <summary>
            /// Binds the reader to an array of bytes resetting the instance to
            /// that of it's initial state.
            /// </summary>
            /// <param name="bytes"></param>
            public void Bind(byte[] bytes)
            {
                memStream = new System.IO.MemoryStream(bytes);
            }

            public ByteArrayReader Get<T>(out T val, int datalen = -1)
            {
                var converter = Converters.GetConverter<T>(default(T));

                // An explicit length wins; otherwise a fixed-size type reads its own size, and a
                // variable-size type takes everything that remains.
                int len = datalen >= 0 ? datalen :
                          converter.IsFixedSize ? converter.DataSize : (int)(memStream.Length - memStream.Position);

                byte[] bytes = new byte[len];

                int nRead = memStream.Read(bytes, 0, len);

                // A short read means a truncated blob, which is reported as a decryption failure.
                if (nRead != len)
                {
                    var ss = string.Format("Insuffient data remaining in memory stream. Required: {0}, Read: {1}", len, nRead);
                    throw new CryptoException(ss, "UNABLE_TO_DECRYPT", MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT);
                }

                val = converter.FromBytes(bytes);
                return this;
            }

            public ByteArrayReader Get(ISerializable obj)
            {
                obj.unpack(this);
                return this;
            }
        }

        interface ISerializable
        {
            void pack(ByteArrayWriter writer);
            void unpack(ByteArrayReader reader);
        }

        /// <summary>
        /// Convenience methods that 'type tag' the values when serialized.
        /// </summary>
        private AggregatingEncryptor put<T>(T value)
        {
            _consumerValues.Add(new TNormalizedData<T>(NormalizedDataContentType.ConsumerData, value));
            return this;
        }

        private AggregatingEncryptor get<T>(out T val)
        {
            NormalizedData normalizedData;
            // The read position advances even if conversion then fails, so a failed typed read
            // skips that value.
            _consumerValues.GetData(_decryptedDataIndex++, out normalizedData);
            normalizedData.Value(out val);
            return this;
        }

        private void get<T>(int index, out T val)
        {
            NormalizedData normalizedData;
            _consumerValues.GetData(index, out normalizedData);
            normalizedData.Value(out val);
        }
    }
}
