/*
 * Holds a chart number query value plus an assigning authority and admit and discharge dates. The
 * value and the authority are upper-cased when the data source's chart-field comparison is
 * OrdinalIgnoreCase. Equality matches value and authority ignoring case, plus the field number.
 */
using System;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
	public class ChartNumberQueryField : QueryFieldBase
	{
		private static readonly char[] WildCards = new char[] {'*', '?'};

		private string _assigningAuthority = string.Empty;
		private StringComparison _valueComparison;

		public ChartNumberQueryField(string dataSourceName, string value)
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

		public DateTime AdmitDate { get; set; }
		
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
				return QueryFieldDataType.ChartNumber;
			}
		}

		public DateTime DischargeDate { get; set; }
		

		public bool HasWildcard()
		{
			return Value.IndexOfAny(WildCards) > -1;
		}

		public string Value { get; private set; }
		
		public override bool Equals(QueryFieldBase other)
		{
			var cnqf = other as ChartNumberQueryField;

			if(cnqf == null)
			{
				return false;
			}

			return cnqf.Value.ToLower() == Value.ToLower()
				&& cnqf.AssigningAuthority.ToLower() == AssigningAuthority.ToLower()
				&& cnqf.FieldNum == FieldNum;
		}
	}
}
