/*
 * An alphanumeric search field that adds nothing and passes both arguments straight to
 * AlphaNumericQueryField.
 */
using Meldanix.Core.Healthcare.QueryFields;

namespace Meldanix.Core.Healthcare.SearchFields
{
	public class AlphaNumericSearchField : AlphaNumericQueryField
	{
		public AlphaNumericSearchField(string dataSourceName, string value)
			: base(dataSourceName, value)
		{
		}
	}
}
