/*
 * Supplies keyset expansion with keysets loaded by ID from the data context and with keyword
 * record type lookups delegated to the document type. The ID and option properties are plain state
 * set by the caller.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal class KeysetExpansionContext : IKeysetExpansionContext
	{
		public IKeysetAdapter GetKeyset(long keysetid)
		{
			return new KeysetAdapter(OnBaseDataContext.GetItemByID<KeySet>(keysetid));
		}

		public bool GetKeywordRecordTypeForKeywordType(IDocumentType doctype, KeywordType keytype, out KeywordRecordType keywordRecordType)
		{
			Meldanix.Keywords.IKeywordRecordType krt = null;
			keywordRecordType = null;
			// The output stays null when no record type is found. When one is found, it is cast to
			// the concrete KeywordRecordType, and the cast throws for any other implementation.
			bool found = doctype.GetKeywordRecordTypeForKeywordType(keytype, out krt);
			if (found)
				keywordRecordType = (KeywordRecordType)krt;
			return found;
		}

		public long KeysetID { get; set; }
		public long KeywordRecordInstanceID { get; set; }
		public KeysetExpansionOptions Options { get; set; }
	}
}
