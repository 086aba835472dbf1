/*
 * A chart number search field whose constructor only forwards to ChartNumberQueryField.
 */
using Meldanix.Core.Healthcare.QueryFields;

namespace Meldanix.Core.Healthcare.SearchFields
{
	public class ChartNumberSearchField : ChartNumberQueryField
	{
		public ChartNumberSearchField(string dataSourceName, string value)
			: base(dataSourceName, value)
		{
		}
	}
}
