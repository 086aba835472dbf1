/*
 * A keyword element with a type id and name, a string value and a currency format.
 */
namespace Meldanix.Public
{
	public interface IKeyword : IElement, ISupportCustomXmlFormat
	{
		long TypeId { get; set; }

		string TypeName { get; set; }

		string Value { get; set; }

        long CurrencyFormat { get; set; }
	}
}
