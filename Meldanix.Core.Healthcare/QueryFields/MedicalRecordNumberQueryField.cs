/*
 * Holds a medical record number query value and an assigning authority, upper-casing both when the
 * data source's chart-field comparison is OrdinalIgnoreCase. It offers a '*' or '?' wildcard test,
 * and equality matches value and authority ignoring case, plus the field number.
 */
using System;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
	public class MedicalRecordNumberQueryField : QueryFieldBase
	{
		private static readonly char[] WildCards = new char[] {'*', '?'};

		private string _assigningAuthority = string.Empty;
		private StringComparison _valueComparison;

		public MedicalRecordNumberQueryField(string dataSourceName, string value)
		{
			// For a null or empty value the constructor returns early, so Value stays null and
			// _valueComparison keeps its default of CurrentCulture, and AssigningAuthority is then
			// stored without upper-casing.
			if (value.IsNullOrEmpty())
			{
				return;
			}

			_valueComparison = MedicalSystemSettings.GetMedicalSystemSettings(dataSourceName).StringComparisonForCaseSensitiveChartFields;
			if (StringComparison.OrdinalIgnoreCase == _valueComparison)
			{
				value = value.ToUpper();
			}
			Value = value;
		}

		public string AssigningAuthority
		{
			get
			{
				return _assigningAuthority;
			}
			set
			{
				_assigningAuthority = StringComparison.OrdinalIgnoreCase == _valueComparison ? value.ToUpper() : value;
			}
		}

		public override QueryFieldDataType DataType
		{
			get
			{
				return QueryFieldDataType.MedicalRecordNumber;
			}
		}

		public bool HasWildcard()
		{
			return Value.IndexOfAny(WildCards) > -1;
		}

		public string Value { get; private set; }
		
		public override bool Equals(QueryFieldBase other)
		{
			var mrnqf = other as MedicalRecordNumberQueryField;

			if(mrnqf == null)
			{
				return false;
			}

			return mrnqf.Value.ToLower() == Value.ToLower()
				&& mrnqf.AssigningAuthority.ToLower() == AssigningAuthority.ToLower()
				&& mrnqf.FieldNum == FieldNum;
		}
	}
}
