/*
 * A date-range query field generic over its value type; equality checks only the type and the
 * field number, so different ranges on one field compare equal.
 */
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
	public class DateRangeQueryField<TDateRangeQueryFieldValue> : QueryFieldBase
    {
		public override QueryFieldDataType DataType
		{
			get
			{
				return QueryFieldDataType.DateRange;
			}
		}

		public TDateRangeQueryFieldValue Value { get; set; }

		public override bool Equals(QueryFieldBase other)
		{
			var drqf = other as DateRangeQueryField<TDateRangeQueryFieldValue>;

			if(drqf == null)
			{
				return false;
			}

			return drqf.FieldNum == FieldNum;
		}
	}
}
