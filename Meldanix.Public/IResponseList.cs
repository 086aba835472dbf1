/*
 * The responses to a batch, found by position or by Guid through GetResponse.
 */
using System;
using System.Collections;

namespace Meldanix.Public
{
	public interface IResponseList : IList, ICollection, IEnumerable, ISupportCustomXmlFormat
	{
        IResponse GetResponse( Guid guid );

		IResponse this[ int i ] { get; }
	}
}
