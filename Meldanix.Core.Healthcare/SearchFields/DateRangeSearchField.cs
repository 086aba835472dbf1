/*
 * A date-range query field whose value type is DateRangeSearchFieldValue.
 */
using Meldanix.Core.Healthcare.QueryFields;

namespace Meldanix.Core.Healthcare.SearchFields
{
	public class DateRangeSearchField : DateRangeQueryField<DateRangeSearchFieldValue>
    {
	}
}
