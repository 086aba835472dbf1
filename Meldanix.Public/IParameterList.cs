/*
 * A list of parameters that serializes to XML and can return a parameter by name as a service
 * object, an element or an element list.
 */
using System.Collections;
using Meldanix.Public.Generic;

namespace Meldanix.Public
{
	public interface IParameterList : IList, ICollection, IEnumerable, ISupportCustomXmlFormat
	{
		/// <summary>
		/// The new() constraint lets an implementation construct TServiceObject itself.
		/// </summary>
		TServiceObject Access<TServiceObject>(string paramName) where TServiceObject : ServiceObject, new();

		IElement AccessElement( string paramName );

		IElementList AccessList( string paramName );

		int Add( IParameter p );

		IParameter this[ int i ] { get; }

		/// <summary>
		/// Values is a non-generic Hashtable, so entries come back as object.
		/// </summary>
		System.Collections.Hashtable Values { get; }
	}
}
