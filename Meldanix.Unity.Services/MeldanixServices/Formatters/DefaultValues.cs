/*
 * Holds fallback constants for reading and writing element properties, each equal to the zero,
 * empty or null value of its type. DefaultDateTime is static readonly because a DateTime cannot be
 * const, so it stays default(DateTime).
 */
using System;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
	/// <summary>
	/// Default values for serialization and deserialization.
	/// </summary>
	internal static class DefaultValues
	{
		public const bool DefaultBool = false;
		public const CurrencyFlags DefaultCurrencyFlag = CurrencyFlags.None;
		public static readonly DateTime DefaultDateTime;
		public const decimal DefaultDecimal = 0M;
		public const double DefaultDouble = (double)0;
		public const long DefaultID = 0L;
		public const int DefaultInt = 0;
		public const long DefaultLong = 0L;
		public const string DefaultName = "";
		public const string DefaultString = null;
		public const QueryWarningLevel DefaultWarningLevel = QueryWarningLevel.WarnNone;
	}
}
