/*
 * Loads every mapping belonging to one template id.
 */
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Configuration
{
	public interface ITemplateMappingDataAccess
	{
		IEnumerable<ITemplateMapping> GetByTemplateID(long templateID);
	}
}
