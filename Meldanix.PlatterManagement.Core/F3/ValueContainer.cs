/*
 * Defers parsing of a conversion info value until it is read. The non-generic ValueContainer base
 * lets containers of different value types share one dictionary, while ValueContainer<TValue>
 * keeps the raw string and declares a typed TryGetValue. Each subclass pairs a
 * ConversionInfoValueType with a .NET type and parses with that type's TryParse, returning null on
 * failure. ValueContainerReader looks up a key and returns a value only when the stored container
 * is the subclass the caller asked for.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using System;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Core.F3
{
    /// <summary>
    /// Exposes only the type tag, so callers holding the base type can tell which subclass they
    /// have without parsing.
    /// </summary>
    internal abstract class ValueContainer
    {
        public abstract ConversionInfoValueType InfoValueType { get; }
    }

    internal abstract class ValueContainer<TValue> : ValueContainer
    {
        protected ValueContainer(string unparsedValue)
        {
            _unparsedValue = unparsedValue;
        }

        /// <summary>
        /// Kept unparsed; each TryGetValue call parses it again, so no result is cached.
        /// </summary>
        protected readonly string _unparsedValue;

        /// <summary>
        /// Attempts to parse the given string as the type indicated in the type tag.
        /// </summary>
        /// <returns>Null on a failed cast, otherwise the value parsed as the appropriate type</returns>
        public abstract TValue TryGetValue();
    }

    internal class StringValueContainer : ValueContainer<string>
    {
        public StringValueContainer(string unparsedValue) : base(unparsedValue) { }

        public override ConversionInfoValueType InfoValueType => ConversionInfoValueType.String;

        /// <summary>
        /// No parsing is needed, so the raw text comes back as is, including null or empty.
        /// </summary>
        public override string TryGetValue()
        {
            return _unparsedValue;
        }
    }
    internal class BooleanValueContainer : ValueContainer<bool?>
    {
        public BooleanValueContainer(string unparsedValue) : base(unparsedValue) { }

        public override ConversionInfoValueType InfoValueType => ConversionInfoValueType.Boolean;

        public override bool? TryGetValue()
        {
            // bool.TryParse ignores case and surrounding whitespace, so "true" and " False "
            // parse, while "1" or "yes" gives null.
            if (bool.TryParse(_unparsedValue, out bool retVal))
            {
                return retVal;
            }
            else
            {
                return null;
            }
        }
    }

    internal class Int8ValueContainer : ValueContainer<byte?>
    {
        public Int8ValueContainer(string unparsedValue) : base(unparsedValue) { }

        public override ConversionInfoValueType InfoValueType => ConversionInfoValueType.Int8;

        public override byte? TryGetValue()
        {
            // byte is unsigned, so "255" gives 255 while "256" or "-1" gives null.
            if (byte.TryParse(_unparsedValue, out byte retVal))
            {
                return retVal;
            }
            else
            {
                return null;
            }
        }
    }

    internal class Int16ValueContainer : ValueContainer<short?>
    {
        public Int16ValueContainer(string unparsedValue) : base(unparsedValue) { }

        public override ConversionInfoValueType InfoValueType => ConversionInfoValueType.Int16;

        public override short? TryGetValue()
        {
            // Values outside -32768 to 32767, such as "40000", fail to parse and give null.
            if (short.TryParse(_unparsedValue, out short retVal))
            {
                return retVal;
            }
            else
            {
                return null;
            }
        }
    }

    internal class Int32ValueContainer : ValueContainer<int?>
    {
        public Int32ValueContainer(string unparsedValue) : base(unparsedValue) { }

        public override ConversionInfoValueType InfoValueType => ConversionInfoValueType.Int32;

        public override int? TryGetValue()
        {
            // Parsing follows the current culture's integer rules; text outside the int range
            // gives null.
            if (int.TryParse(_unparsedValue, out int retVal))
            {
                return retVal;
            }
            else
            {
                return null;
            }
        }
    }

    internal class Int64ValueContainer : ValueContainer<long?>
    {
        public Int64ValueContainer(string unparsedValue) : base(unparsedValue) { }

        public override ConversionInfoValueType InfoValueType => ConversionInfoValueType.Int64;

        public override long? TryGetValue()
        {
            if (long.TryParse(_unparsedValue, out long retVal))
            {
                return retVal;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Typed lookups over a dictionary such as the one GetCategoryEntries builds; each pairs a
    /// nullable return type with the container class that produces it, so the generic constraint on
    /// TryReadValue holds.
    /// </summary>
    internal static class ValueContainerReader
    {
        internal static string TryReadStringValue(string key, Dictionary<string, ValueContainer> infoValues)
        {
            return TryReadValue<string, StringValueContainer>(key, infoValues);
        }

        internal static bool? TryReadBooleanValue(string key, Dictionary<string, ValueContainer> infoValues)
        {
            return TryReadValue<bool?, BooleanValueContainer>(key, infoValues);
        }

        internal static byte? TryReadInt8Value(string key, Dictionary<string, ValueContainer> infoValues)
        {
            return TryReadValue<byte?, Int8ValueContainer>(key, infoValues);
        }

        internal static short? TryReadInt16Value(string key, Dictionary<string, ValueContainer> infoValues)
        {
            return TryReadValue<short?, Int16ValueContainer>(key, infoValues);
        }

        internal static int? TryReadInt32Value(string key, Dictionary<string, ValueContainer> infoValues)
        {
            return TryReadValue<int?, Int32ValueContainer>(key, infoValues);
        }

        internal static long? TryReadInt64Value(string key, Dictionary<string, ValueContainer> infoValues)
        {
            return TryReadValue<long?, Int64ValueContainer>(key, infoValues);
        }

        /// <summary>
        /// Given the key to search for, looks up the <see cref="ValueContainer"/> value associated with the key. If the key
        /// is not found, returns the default value for <typeparamref name="TValue"/>. Otherwise, checks that the found <see cref="ValueContainer"/>
        /// is the expected type. If not, returns the default value for <typeparamref name="TValue"/>. Otherwise, reads the value from the ValueContainer
        /// and returns the value
        /// </summary>
        private static TValue TryReadValue<TValue, TValueContainer>(string key, Dictionary<string, ValueContainer> infoValues) where TValueContainer : ValueContainer<TValue>
        {
            // A missing key gives default(TValue), which is null for every type these wrappers
            // use; with a dictionary from GetCategoryEntries the lookup is case-sensitive, since
            // it uses the default string comparer.
            if (!infoValues.TryGetValue(key, out var valueContainer))
            {
                return default;
            }
            // A tag mismatch also gives default; for example an entry tagged Int32 read through
            // TryReadStringValue returns null rather than its text.
            if (!(valueContainer is TValueContainer valContainer))
            {
                return default;
            }

            // A present, matching container can still yield null if its text does not parse.
            return valContainer.TryGetValue();
        }
    }
}
