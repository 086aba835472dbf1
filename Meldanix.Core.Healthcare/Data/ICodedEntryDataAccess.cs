/*
 * Data access contract behind CodedEntryCache: fetch all coded entries, one type's entries or one
 * entry by ID, and bulk-insert HL7 coded entry maps.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	internal interface ICodedEntryDataAccess
	{
		IEnumerable<CodedEntry> GetCodedEntries();

		IEnumerable<CodedEntry> GetCodedEntriesByType(CodedEntryType type);

		CodedEntry GetCodedEntriesByID(long ID);

		void BulkInsert(IEnumerable<hl7codedentrymap> hl7codedentrymaps);
	}
}
