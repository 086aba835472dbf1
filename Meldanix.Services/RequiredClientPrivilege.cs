/*
 * Holds the ClientPrivilege list from a RequiredClientPrivilegeAttribute or from the caller,
 * keeping that same list instance rather than a copy.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Services
{
	public class RequiredClientPrivilege
	{
		private List<ClientPrivilege> _priv;

		internal RequiredClientPrivilege(RequiredClientPrivilegeAttribute Attribute)
		{
			_priv = Attribute.Privilege;
		}

		internal RequiredClientPrivilege(List<ClientPrivilege> Privilege)
		{
			_priv = Privilege;
		}

		public List<ClientPrivilege> Privilege { get { return _priv; } }
	}
}
