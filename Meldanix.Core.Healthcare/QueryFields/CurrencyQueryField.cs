/*
 * A query field with a decimal currency value; two fields are equal when both are currency fields
 * with the same value and field number.
 */
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare.QueryFields
{
	public class CurrencyQueryField : QueryFieldBase
	{
		public override QueryFieldDataType DataType
		{
			get
			{
				return QueryFieldDataType.Currency;
			}
		}
		
		public decimal Value { get; set; }

		public override bool Equals(QueryFieldBase other)
		{
			var cqf = other as CurrencyQueryField;

			if(cqf == null)
			{
				return false;
			}

			return cqf.Value == Value && cqf.FieldNum == FieldNum;
		}
	}
}
