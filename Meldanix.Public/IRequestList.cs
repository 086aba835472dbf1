/*
 * A batch of requests sent together, with one authentication token kept on the list.
 */
using System.Collections;

namespace Meldanix.Public
{
	public interface IRequestList : IList, ICollection, IEnumerable, ISupportCustomXmlFormat
	{
		int Add( IRequest request );

		IRequest this[ int i ] { get; }

		IAuthenticationToken AuthenticationToken { get; set; }
	}
}
