/*
 * A query keyword: a keyword plus Operator and Connector strings for its use as a query condition.
 */
namespace Meldanix.Public
{
	public interface IQueryKeyword : IKeyword, IElement, ISupportCustomXmlFormat
	{
		string Connector { get; set; }

		string Operator { get; set; }
	}
}
