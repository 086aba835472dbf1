using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ServiceModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace Meldanix.BarCodes
{
    /// <summary>
    /// Enumerates all available BarCode Types.
    /// </summary>
    [DataContract]
    public sealed class BarCodeType : IEquatable<BarCodeType>
    {
        private BarCodeType(
            string name)
        {
            // Name must be non-blank because hashing and equality depend on it.
            RContract.RequiresNotNullOrWhiteSpace(
                name,
                "name");
            Name = name;
        }

        /// <summary>
        /// A human-readable name for the BarCodeType.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; private set; }

        /// <summary>
        /// Gets whether or not this BarCodeType is one of the Patch codes.
        /// </summary>
        public bool IsPatchCode
        {
            get
            {
                // Builds a new array on each call, and membership is tested by Name.
                return EnumeratePatchTypes().Contains(this);
            }
        }

        /// <summary>
        /// Enumerates all BarCodeTypes.
        /// </summary>
        /// <returns>All of the available BarCodeTypes.</returns>
        public static IEnumerable<BarCodeType> EnumerateTypes()
        {
            // Picks up every public static BarCodeType field, so adding a declaration adds it
            // here. Reflection gives no guaranteed field order.
            foreach (var field in typeof(BarCodeType).GetFields(BindingFlags.Static | BindingFlags.Public))
            {
                if (field.FieldType == typeof(BarCodeType))
                {
                    yield return (BarCodeType)field.GetValue(null);
                }
            }
        }

        /// <summary>
        /// Returns the name of the BarCodeType.
        /// </summary>
        /// <returns>The name of the BarCodeType.</returns>
        public override string ToString()
        {
            return Name;
        }

        #region BarCodeType Declarations

        /// <summary>
        /// Code 39.
        /// </summary>
        public static readonly BarCodeType Code39 = new BarCodeType("Code 39(3 of 9)");

        /// <summary>
        /// Code 39 Extended.
        /// </summary>
        public static readonly BarCodeType Code39Extended = new BarCodeType("Code 39 Extended");

        /// <summary>
        /// Interleaved 2 of 5.
        /// </summary>
        public static readonly BarCodeType Interleaved2Of5 = new BarCodeType("Interleaved 2 of 5");

        /// <summary>
        /// Linear 2 of 5.
        /// </summary>
        public static readonly BarCodeType Linear2Of5 = new BarCodeType("Linear 2 of 5");

        /// <summary>
        /// Code 128.
        /// </summary>
        public static readonly BarCodeType Code128 = new BarCodeType("Code 128");

        /// <summary>
        /// EAN.
        /// </summary>
        public static readonly BarCodeType EAN = new BarCodeType("EAN 9 and 13");

        /// <summary>
        /// UPC-A.
        /// </summary>
        public static readonly BarCodeType UPCA = new BarCodeType("UPC-A");

        /// <summary>
        /// UPC-E.
        /// </summary>
        public static readonly BarCodeType UPCE = new BarCodeType("UPC-E");

        /// <summary>
        /// Codabar.
        /// </summary>
        public static readonly BarCodeType Codabar = new BarCodeType("Codabar");

        /// <summary>
        /// Code 93.
        /// </summary>
        public static readonly BarCodeType Code93 = new BarCodeType("Code 93");

        /// <summary>
        /// Postnet.
        /// </summary>
        public static readonly BarCodeType Postnet = new BarCodeType("Postnet");

        /// <summary>
        /// Aztec.
        /// </summary>
        public static readonly BarCodeType Aztec = new BarCodeType("Aztec");

        /// <summary>
        /// PDF 417.
        /// </summary>
        public static readonly BarCodeType PDF417 = new BarCodeType("PDF417");

        /// <summary>
        /// Data Matrix.
        /// </summary>
        public static readonly BarCodeType DataMatrix = new BarCodeType("DataMatrix");

        /// <summary>
        /// Maxi Code.
        /// </summary>
        public static readonly BarCodeType MaxiCode = new BarCodeType("MaxiCode");

        /// <summary>
        /// QR.
        /// </summary>
        public static readonly BarCodeType QR = new BarCodeType("QR");

        /// <summary>
        /// Intelligent Mail.
        /// </summary>
        public static readonly BarCodeType IntelligentMail = new BarCodeType("Intelligent Mail");

        /// <summary>
        /// Interleaved Two of Five.
        /// </summary>
        public static readonly BarCodeType ITF = new BarCodeType("ITF");

        /// <summary>
        /// Patch I.
        /// </summary>
        public static readonly BarCodeType Patch1 = new BarCodeType("Patch I");

        /// <summary>
        /// Patch II.
        /// </summary>
        public static readonly BarCodeType Patch2 = new BarCodeType("Patch II");

        /// <summary>
        /// Patch III.
        /// </summary>
        public static readonly BarCodeType Patch3 = new BarCodeType("Patch III");

        /// <summary>
        /// Patch IV.
        /// </summary>
        public static readonly BarCodeType Patch4 = new BarCodeType("Patch IV");

        /// <summary>
        /// Patch VI.
        /// </summary>
        public static readonly BarCodeType Patch6 = new BarCodeType("Patch VI");

        /// <summary>
        /// Patch T.
        /// </summary>
        public static readonly BarCodeType PatchT = new BarCodeType("Patch T");

        #endregion

        #region Equality Comparisons

        /// <summary>
        /// Hashes the name of the type, as it is unique.
        /// </summary>
        /// <returns>The object's hash code.</returns>
        public override int GetHashCode()
        {
            // Hashes Name to stay consistent with the name-based equality operators.
            return Name.GetHashCode();
        }

        /// <summary>
        /// Tests for equality between this object and another.
        /// </summary>
        /// <param name="obj">The other object to test for equality.</param>
        /// <returns>Whether or not the objects are equal.</returns>
        public override bool Equals(object obj)
        {
            // Arguments that are not a BarCodeType become null here and so compare unequal.
            return (this == (obj as BarCodeType));
        }

        /// <summary>
        /// Tests for equality between this object and another BarCodeType.
        /// </summary>
        /// <param name="other">The other BarCodeType to test for equality.</param>
        /// <returns>Whether or not the objects are equal.</returns>
        public bool Equals(BarCodeType other)
        {
            return this == other;
        }

        /// <summary>
        /// Tests for equality between two BarCodeTypes.
        /// </summary>
        /// <param name="left">The first BarCodeType to test for equality.</param>
        /// <param name="right">The other BarCodeType to test for equality.</param>
        /// <returns>Whether or not the BarCodeTypes are equal.</returns>
        public static bool operator ==(BarCodeType left, BarCodeType right)
        {
            // Equality compares Name only, so a deserialized copy equals the matching static
            // instance, and any two types that share a name compare equal. Two nulls are equal. A
            // null against an instance is unequal, since an instance's Name is never null.
            return left?.Name == right?.Name;
        }

        /// <summary>
        /// Tests for in-equality between two BarCodeTypes.
        /// </summary>
        /// <param name="left">The first BarCodeType to test for in-equality.</param>
        /// <param name="right">The other BarCodeType to test for in-equality.</param>
        /// <returns>Whether or not the BarCodeTypes are in-equal.</returns>
        public static bool operator !=(BarCodeType left, BarCodeType right)
        {
            return !(left == right);
        }

        #endregion

        #region Raw Value Conversions

        /// <summary>
        /// Enumerates the BarCodeTypes that are contained within the given raw value.
        /// </summary>
        /// <param name="rawBarCodeType">The raw BarCodeType value from the server.</param>
        /// <returns>BarCodeTypes that match the raw value.</returns>
        public static IEnumerable<BarCodeType> EnumerateBarCodeTypesFromRawValue(long rawBarCodeType)
        {
            // Each key is tested as a flag against the raw value, and a single key can yield
            // several types.
            return _rawValuesToBarCodeTypes
                .Where(kvp => FlagHelper.IsFlagSet<int>(rawBarCodeType, kvp.Key))
                    .SelectMany(kvp => kvp.Value);
        }

        /// <summary>
        /// Returns the raw value of the given BarCodeType.
        /// </summary>
        /// <param name="barCodeType">The BarCodeType to get a raw value for.</param>
        /// <returns>The raw value for the BarCodeType.</returns>
        public static int RawValueFromBarCodeType(BarCodeType barCodeType)
        {
            // Types absent from the map, such as ITF and the patch types, give 0. SingleOrDefault
            // throws if a type is listed under more than one key.
            return _rawValuesToBarCodeTypes
                .Where(v => v.Value.Contains(barCodeType))
                    .Select(v => v.Key)
                        .SingleOrDefault();
        }

        /// <summary>
        /// Must stay below the BarCodeType fields. Static initializers run in text order, so if
        /// this map were placed above them its arrays would hold null. Keys are single bits and the
        /// server value is a sum of them: 5 = 1 + 4 selects Code39, Code39Extended and Code128.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, BarCodeType[]> _rawValuesToBarCodeTypes = new Dictionary<int, BarCodeType[]>()
        {
            { 1, new BarCodeType[] { Code39, Code39Extended } },
            { 2, new BarCodeType[] { Interleaved2Of5 } },
            { 4, new BarCodeType[] { Code128 } },
            { 8, new BarCodeType[] { EAN } },
            { 16, new BarCodeType[] { UPCA } },
            { 32, new BarCodeType[] { UPCE } },
            { 64, new BarCodeType[] { Codabar } },
            { 128, new BarCodeType[] { Code93 } },
            { 256, new BarCodeType[] { Postnet } },
            { 512, new BarCodeType[] { Linear2Of5 } },
            { 1024, new BarCodeType[] { Aztec } },
            { 2048, new BarCodeType[] { PDF417 } },
            { 4096, new BarCodeType[] { DataMatrix } },
            { 8192, new BarCodeType[] { MaxiCode } },
            { 16384, new BarCodeType[] { QR } },
            { 65536, new BarCodeType[] { IntelligentMail } },
        };

        #endregion

        #region Patch Raw Value Conversions

        /// <summary>
        /// Enumerates all the Patch BarCodeTypes.
        /// </summary>
        /// <returns>The valid Patch code BarCodeTypes.</returns>
        public static IEnumerable<BarCodeType> EnumeratePatchTypes()
        {
            return new BarCodeType[] { Patch1, Patch2, Patch3, Patch4, Patch6, PatchT };
        }

        /// <summary>
        /// Enumerates the BarCodeTypes that should be used for Patch codes.
        /// </summary>
        /// <param name="patchExclude">The mask of patch codes that should not be performed.</param>
        /// <returns>The list of BarCodeTypes that should be used for patch codes.</returns>
        public static IEnumerable<BarCodeType> EnumeratePatchCodeTypesFromPatchExclude(long patchExclude)
        {
            // The mask lists the patches to skip, so each set bit removes a type. For example, 9
            // (8 + 1) leaves Patch II, Patch T, Patch IV and Patch VI.
            return _patchValuesToBarCodeType
                .Where(kvp => !FlagHelper.IsFlagSet<short>(patchExclude, kvp.Key))
                    .Select(kvp => kvp.Value);
        }

        /// <summary>
        /// Gets the appropriate BarCode type for the given Patch raw value.
        /// </summary>
        /// <param name="rawPatch">The raw value of the Patch.</param>
        /// <returns>The appropriate BarCodeType for the raw Patch value.</returns>
        public static BarCodeType GetPatchCodeType(short rawPatch)
        {
            // Throws KeyNotFoundException for any value other than the six single-bit keys,
            // including 0 and combined values such as 3.
            return _patchValuesToBarCodeType[rawPatch];
        }

        /// <summary>
        /// Must also follow the Patch fields, for the same initialization-order reason. The bit
        /// order does not follow the numerals: bit 1 is Patch III and bit 8 is Patch I.
        /// </summary>
        private static readonly IReadOnlyDictionary<short, BarCodeType> _patchValuesToBarCodeType = new Dictionary<short, BarCodeType>()
        {
             { 1, Patch3 },
             { 2, Patch2 },
             { 4, PatchT },
             { 8, Patch1 },
             { 16, Patch4 },
             { 32, Patch6 },
        };

        #endregion
    }
}
