/*
 * A read-only name and value pair that can be written to and read from XML.
 */
namespace Meldanix.Public
{
	public interface IParameter : ISupportCustomXmlFormat
	{
		string Name { get; }
		object Value { get; }
	}
}
