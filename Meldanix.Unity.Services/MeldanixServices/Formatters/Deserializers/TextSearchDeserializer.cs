/*
 * Maps text-search hit Elements to TextSearchItem objects and gathers them, in element order, into
 * a TextSearchResults list. Unlike the other deserializers it holds no application, so each item
 * is built with no application attached.
 */
using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.TextSearchItem.
    /// </summary>
    internal class TextSearchDeserializer : IElementListDeserializer<TextSearchItem, TextSearchResults>
    {
    	/// <inheritdoc />
    	public TextSearchItem Deserialize(Element element)
    	{
            // Position, size and line fields are read as nullable longs with no fallback argument.
            // LineText falls back to null.
            return new TextSearchItem()
            {
                Length = element.GetNullableLong("Length"),
                Line = element.GetNullableLong("Line"),
                LineIndex = element.GetNullableLong("LineIndex"),
                Page = element.GetNullableLong("Page"),
                SizeX = element.GetNullableLong("SizeX"),
                SizeY = element.GetNullableLong("SizeY"),
                XPos = element.GetNullableLong("XPos"),
                YPos = element.GetNullableLong("YPos"),
                LineText = element.GetString("LineText", null),
            };
    	}

        /// <inheritdoc />
	    public TextSearchResults CreateItemList()
	    {
            // Each call hands out a new, separate empty result list.
            return new TextSearchResults();
	    }

        /// <inheritdoc />
	    public TextSearchResults DeserializeList(ElementList elementList)
	    {
            // A fresh result list is built on every call, and an empty element list yields an
            // empty result.
            TextSearchResults ctsli = new TextSearchResults();
            foreach (Element element in elementList)
            {
                ctsli.Add(Deserialize(element));
            }
            return ctsli;
	    }
    }
}
