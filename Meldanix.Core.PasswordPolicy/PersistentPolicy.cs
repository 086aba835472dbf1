/*
 * Base for policies loaded from a stored pswdpolicy record, whose clone becomes dataObject.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
	public class PersistentPolicy : Policy
	{
		protected PersistentPolicy(pswdpolicy policy)
		{
			dataObject = policy.Clone() as pswdpolicy;
		}
	}
}
