/*
 * A non-generic list of elements that serializes to XML and can be searched by property.
 */
using System.Collections;

namespace Meldanix.Public
{
	public interface IElementList : IList, ICollection, IEnumerable, ISupportCustomXmlFormat
	{
		int Add( IElement element );
		/// <summary>
		/// Returns another element list, so the result can be searched again.
		/// </summary>
		IElementList FindByProperty( string Name, string Value );
		string CollectionType { get; set; }
		IElement this[int i] {get;}
	}
}
