/*
 * Looks up coded entries in a data source: by ID for the entry, its code or its description; by
 * type for the list; or by type and code for a description.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Healthcare.Services
{
	public interface ICodedEntryService
	{
		string GetCodedEntryDescription(string dataSourceName, long codedEntryID);
		CodedEntryList GetCodedEntriesByType(string dataSourceName, CodedEntryType codedEntryType);
		string GetCodedEntryCode(string dataSourceName, long codedEntryID);
		CodedEntry GetCodedEntry(string dataSourceName, long codedEntryID);
		string GetCodedEntryDescription(string dataSourceName, CodedEntryType codedEntryType, string codedEntryCode);
	}
}
