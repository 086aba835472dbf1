/*
 * Typed list of DocCheckout wrappers that adds nothing to its base list type.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class DocCheckoutList : DataObjectList<DocCheckout>
	{
	}
}
