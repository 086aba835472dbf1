/*
 * A named element with a property bag that can be written to and read from XML.
 */
namespace Meldanix.Public
{
	public interface IElement : ISupportCustomXmlFormat
	{
		string Name { get; set; }

		IPropertyBag Properties { get; set; }
	}
}
