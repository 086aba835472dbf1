/*
 * Exposes one keyword record read-only: its document, its own ID, its record type and storage
 * kind, and its keywords.
 */
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core
{
	// Represents an entity in the Document DataSource
	internal interface IKeywordRecord
	{
		long DocumentID { get; }
		long ID { get; }
		long KeywordRecordTypeID { get; }
		KeywordStorageType Type { get; }
		Meldanix.Common.Core.Keywords.KeywordList Keywords { get; }
		Meldanix.Common.Core.Keywords.KeywordRecordType KeywordRecordType { get; }
	}
}
