/*
 * Answers whether a medical records privilege is held; no user is passed in.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Healthcare.Services
{
	public interface IPrivilegeService
	{
		bool HasPrivilege(MedicalRecordsPrivilegeType privilege);
	}
}
