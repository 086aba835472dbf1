/*
 * Returns the EIS serialization rules for the data source with this name.
 */
using System.Collections.Generic;

namespace Meldanix.ContentComposer
{
	public interface ICoreAbsEISSerializationRuleProvider
	{
		IEnumerable<ICoreAbsEISSerializationRule> GetEISSerializationRules( string dataSourceName );
	}
}
