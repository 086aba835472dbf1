/*
 * A query condition over a keyword record, named or by id, with its own connector.
 */
using Meldanix.Types;

namespace Meldanix.Public
{
	public interface IQueryRecord : IQueryKeywordCollection
	{
		string KeywordRecordName { get; set; }

		long KeywordRecordId { get; set; }

		string Connector { get; set; }
	}
}
