using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Meldanix.Core;
using Meldanix.Security.Cryptography;
using Meldanix.Common.Core.Utility;

namespace Meldanix.Core
{
	/// <summary>
	/// This class cannot be inherited. These are internal utility functions.
	/// </summary>
	public static class SignedPropertyUtility
	{
		/// <summary>
		/// The same static key signs and verifies, so strings signed by one process verify only
		/// where the same key is in use.
		/// </summary>
		private static readonly byte[] _key = new byte[64];
		/// <summary>
		/// Seconds-level, 24-hour format with no time zone; both sides must use the same clock
		/// basis, which is why the data source time is used rather than local time.
		/// </summary>
		private static readonly string _dateTimeFormat = "MM-dd-yyyy-H-mm-ss";
		private static readonly string _timestamp = "timeStamp";
		private static readonly string _securityKey = "securityKey";
		/// <summary>
		/// Keyed case-insensitively so data source names differing only in case share one entry.
		/// </summary>
		private static readonly Dictionary<string, TimeSpan> _datasourceToDBTimeOffset = new Dictionary<string, TimeSpan>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// A fixed culture keeps formatting and parsing identical regardless of the thread culture.
		/// </summary>
		private static readonly CultureInfo USCulture = CultureUtility.GetCulture("en-US");

		/// <summary>
		/// Creates a signed property string.
		/// </summary>
		/// <param name="property">Property to sign.</param>
		/// <param name="datasource">Data source of the web application.</param>
		/// <returns>Signed property string.</returns>
		/// <exception cref="T:Meldanix.ConfigurationException">
		/// A Meldanix.Data.Database object does not exist in Meldanix.Data.DataSource.Databases for the given datasource name.
		/// </exception>
		public static string CreateSignedProperty(string property, string datasource)
		{
			// The timestamp comes from the data source clock so it matches the clock used later by
			// VerifySignedProperty.
			return CreateSignedProperty(property, DataSource.GetDataSourceTime(datasource));
		}

		/// <summary>
		/// Creates a signed property string.
		/// </summary>
		/// <param name="property">Property to sign.</param>
		/// <param name="dbTime">The DB time of the context the signed property is going to be verified within.</param>
		/// <returns>Signed property string.</returns>
		public static string CreateSignedProperty(string property, DateTime dbTime)
		{
			return privateCreateSignedProperty(property, formatTime(dbTime));
		}
		#region Private Methods

		// Creates a signed string property string using the formatted time.
		private static string privateCreateSignedProperty(string property, string formattedTime)
		{
			StringBuilder sb;
			byte[] hmac;

			// The signed text is "timeStamp:<time>;<property>"; the property itself is part of the
			// hash, so changing either part breaks verification.
			string propertyString = _timestamp + ":" + formattedTime + ";" + property;
			using (HMACProvider hmacProvider = new HMACProvider(HMACProviderAlgorithm.SHA256, _key))
				hmac = hmacProvider.ComputeHMAC(Encoding.ASCII.GetBytes(propertyString));

			// The result has the form "securityKey:<hex>;timeStamp:<time>;<property>", e.g.
			// "securityKey:0A1F...;timeStamp:03-05-2021-9-07-30;abc".
			sb = new StringBuilder(_securityKey.Length + hmac.Length);
			sb.Append(_securityKey).Append(":");
			// Each byte becomes exactly two hex digits, so a 32-byte SHA-256 value yields 64
			// characters.
			getHexString(hmac, sb);
			sb.Append(";");
			sb.Append(propertyString);
			return sb.ToString();
		}

		/// <summary>
		/// Verifies a signed property.
		/// </summary>
		/// <param name="signedString">String to verify.</param>
		/// <param name="datasource">Data source of the web application.</param>
		/// <exception cref="T:System.InvalidOperationException">Thrown if validation fails.</exception>
		/// <exception cref="T:System.InvalidOperationException">Signed property string does not meet minimum length requirements.</exception>
		/// <exception cref="T:System.InvalidOperationException">The security key does not exist at the beginning of the signed property string.</exception>
		/// <exception cref="T:System.InvalidOperationException">The timestamp is missing from the signed property string.</exception>
		/// <exception cref="T:System.InvalidOperationException">The signed property string has exceeded the time window.</exception>
		/// <exception cref="T:Meldanix.ConfigurationException">
		/// A Meldanix.Data.Database object does not exist in Meldanix.Data.DataSource.Databases for the given datasource name.
		/// </exception>
		public static void VerifySignedProperty(string signedString, string datasource)
		{
			byte[] signature;
			DateTime dbDateTime;

			// Splitting on both separators gives [securityKey, hex, timeStamp, time, ...]; any ';'
			// or ':' inside the property only adds more entries, which is why only the first four
			// are checked.
			string[] splitString = signedString.Split(';', ':');
			if (splitString.Length < 4)
				throw new InvalidOperationException("Property string does not meet minimum length requirements.");
			if (splitString[0] != _securityKey)
				throw new InvalidOperationException("securityKey not present at beginning of signedProperties string.");
			if (splitString[2] != _timestamp)
				throw new InvalidOperationException("timeStamp is missing from signedProperties string.");

			// Throws ArgumentException or FormatException, not InvalidOperationException, when the
			// hex part has odd length or bad digits.
			signature = getByteArrayFromHex(splitString[1]);

			dbDateTime = DataSource.GetDataSourceTime(datasource);
			// Parsing throws FormatException if the time field is not in the exact format.
			TimeSpan span = dbDateTime - parseTime(splitString[3]);
			// The window is two minutes either side of the data source time, e.g. a string stamped
			// 10:00:00 verifies until 10:02:00 and is also accepted if stamped up to two minutes
			// ahead.
			if ((span.TotalMinutes > 2) || (span.TotalMinutes < -2))
			{
				throw new InvalidOperationException(string.Format("Signed Property String has exceeded time window. Minutes = '{0}', Token Date was '{1}', Database Date was '{2}'",
																   span.TotalMinutes, splitString[3], dbDateTime.ToString(_dateTimeFormat)));
			}

			// Skips "securityKey:" plus the hex and its trailing ';'; with 64 hex digits the
			// offset is 11 + 64 + 2 = 77, leaving exactly the text that was hashed.
			int headerOffset = _securityKey.Length + splitString[1].Length + 2;
			//include semicolon and colon
			string compareString = signedString.Substring(headerOffset);

			bool verified;
			using (HMACProvider hmacProvider = new HMACProvider(HMACProviderAlgorithm.SHA256, _key))
				verified = hmacProvider.VerifyHMAC(Encoding.ASCII.GetBytes(compareString), signature);
			if (!verified)
				throw new InvalidOperationException("Message does not match signature. Failed signed signature validation.");
		}

		// Converts a hex string into a byte array.
		private static byte[] getByteArrayFromHex(string hex)
		{
			var numChars = hex.Length;

			// Two characters per byte, so an odd count cannot be decoded.
			if (numChars % 2 != 0)
			{
				throw new ArgumentException("Hex string should be even number");
			}

			var bytes = new byte[numChars / 2];

			for (var i = 0; i < numChars; i += 2)
			{
				bytes[i / 2] = byte.Parse(hex.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
			}

			return bytes;
		}

		// Append hex values to byte array to help create string signature.
		private static void getHexString(byte[] bytes, StringBuilder sb)
		{
			foreach (byte b in bytes)
			{
				// Values below 16 print as one hex digit, so a leading zero is added to keep two
				// digits per byte, e.g. 0x0A becomes "0A".
				if (Convert.ToInt64(b) < 16)
					sb.AppendFormat("0{0:X}", b);
				else
					sb.AppendFormat("{0:X}", b);
			}
		}

		// Returns a date time object given the time as a string.
		private static DateTime parseTime(string s)
		{
			// ParseExact rejects any variation of the format, so the signer and verifier must
			// share _dateTimeFormat.
			return DateTime.ParseExact(s, _dateTimeFormat, USCulture);
		}

		// Returns the time as a string given the date time object.
		private static string formatTime(DateTime dt)
		{
			return dt.ToString(_dateTimeFormat, USCulture);
		}
		#endregion
	}
}
