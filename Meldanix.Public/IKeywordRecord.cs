/*
 * A keyword record: an element with group and record ids that holds keywords through
 * IKeywordCollection.
 */
using Meldanix.Types;

namespace Meldanix.Public
{
	public interface IKeywordRecord : IElement, ISupportCustomXmlFormat, IKeywordCollection
	{
		long GroupId { get; set; }

		long Id { get; set; }
	}
}
