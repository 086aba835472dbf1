/*
 * Supplies confidentiality code IDs; takes no user or data source argument.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare.Services
{
	public interface IUserGroupXConfidentialityCodeService
	{
		IEnumerable<long> GetConfidentialityCodeIDs();
	}
}
