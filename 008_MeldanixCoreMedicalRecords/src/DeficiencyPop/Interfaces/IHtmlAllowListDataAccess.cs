using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop.Interfaces
{
	/// <summary>
	/// Reads and bulk-inserts the allowed HTML element and attribute names.
	/// </summary>
	public interface IHtmlAllowListDataAccess
	{
		IEnumerable<string> GetAllowedHtmlElements();
		IEnumerable<string> GetAllowedHtmlAttributes();
		void BulkInsertHtmlElements(IEnumerable<string> elements);
		void BulkInsertHtmlAttributes(IEnumerable<string> attributes);
	}
}
