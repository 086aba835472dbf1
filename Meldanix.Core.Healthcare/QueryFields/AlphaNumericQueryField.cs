/*
 * A query field holding a text value that is upper-cased at construction when the data source
 * compares chart fields with OrdinalIgnoreCase. It offers a '*' or '?' wildcard test, and its
 * equality ignores case and also requires the same field number.
 */
using System;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
	public class AlphaNumericQueryField : QueryFieldBase
	{
		private static readonly char[] WildCards = new char[] {'*', '?'};

		public AlphaNumericQueryField(string dataSourceName, string value)
		{
			StringComparison currentComparison = MedicalSystemSettings.GetMedicalSystemSettings(dataSourceName).StringComparisonForCaseSensitiveChartFields;
			// A null or empty value skips the settings check and is stored as it came.
			if (value.IsNotNullOrEmpty() && StringComparison.OrdinalIgnoreCase == currentComparison)
			{
				value = value.ToUpper();
			}
			Value = value;
		}

		public override QueryFieldDataType DataType
		{
			get
			{
				return QueryFieldDataType.Alphanumeric;
			}
		}

		public bool HasWildcard()
		{
			return Value.IndexOfAny(WildCards) > -1;
		}

		public string Value { get; private set; }
		
		public override bool Equals(QueryFieldBase other)
		{
			var anqf = other as AlphaNumericQueryField;

			if(anqf == null)
			{
				return false;
			}

			return anqf.Value.ToLower() == Value.ToLower() && anqf.FieldNum == FieldNum;
		}
	}
}
