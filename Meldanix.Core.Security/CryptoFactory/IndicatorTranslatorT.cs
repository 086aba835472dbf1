/*
 * Maps the numeric indicators stored for one enum to the cryptographic object types whose names
 * they share, and back again. The constructor builds the map once for each enum type, through the
 * shared Instance. The two lookups scan the map and return the first match. A value that matches
 * nothing throws a CryptoException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Indicator translator of one enum: a member stands for the cryptographic object type of the
    /// same name; its numeric value is the stored indicator.
    /// </summary>
    internal sealed class IndicatorTranslator<ENUM> : IndicatorTranslator
        where ENUM : struct, Enum
    {
        /// <summary>
        /// Each closed generic type has its own instance, built when first used, so every caller
        /// for one ENUM shares a single map that only the constructor writes.
        /// </summary>
        public static IndicatorTranslator<ENUM> Instance { get; } = new IndicatorTranslator<ENUM>();

        private readonly List<KeyValuePair<long, CryptoObjectType>> _map = new List<KeyValuePair<long, CryptoObjectType>>();

        private IndicatorTranslator()
        {
            foreach (ENUM member in Enum.GetValues(typeof(ENUM)))
            {
                CryptoObjectType algorithm;
                // The name match is case-sensitive, and a member whose name is not a defined
                // CryptoObjectType is left out, so its value cannot be translated.
                if (Enum.TryParse(member.ToString(), false, out algorithm) && Enum.IsDefined(typeof(CryptoObjectType), algorithm))
                {
                    // For example, a member Foo = 3 gives the pair (3, Foo). XLatIndicatorToAlg(3)
                    // then returns Foo, and XLatAlgToIndicator(Foo) returns 3.
                    _map.Add(new KeyValuePair<long, CryptoObjectType>(Convert.ToInt64(member), algorithm));
                }
            }
        }

        public override string EnumName
        {
            get { return typeof(ENUM).Name; }
        }

        public override CryptoObjectType XLatIndicatorToAlg(long indicator)
        {
            foreach (var entry in _map)
            {
                if (entry.Key == indicator)
                {
                    return entry.Value;
                }
            }
            // An indicator of 0 that no member maps to also ends here.
            throw new CryptoException(string.Format("The {0} Algorithm ID {1} names no known algorithm.", EnumName, indicator), "UNABLE_TO_DETERMINE_ALGORITHM", Common.Constants.ErrorCodes.ENCRYPTION_ALGORITHM_ZERO);
        }

        public override long XLatAlgToIndicator(CryptoObjectType algorithm)
        {
            foreach (var entry in _map)
            {
                if (entry.Value == algorithm)
                {
                    return entry.Key;
                }
            }
            throw new CryptoException(string.Format("The algorithm {0} has no {1} Algorithm ID.", algorithm, EnumName), "UNABLE_TO_DETERMINE_ALGORITHM", Common.Constants.ErrorCodes.ENCRYPTION_ALGORITHM_ZERO);
        }

        public override List<SupportedAlgorithm> GetAlgorithms()
        {
            // Each entry gets the Undefined version, so the algorithms rank below every real
            // version.
            return _map.Select(e => new SupportedAlgorithm(e.Value, InauguralOnBaseVersion.Undefined)).ToList();
        }
    }
}
