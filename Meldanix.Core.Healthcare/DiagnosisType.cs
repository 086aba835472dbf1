/*
 * Diagnosis kinds; NotSet, zero, is the enum's default value.
 */
using System.Dynamic;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.Healthcare
{
	public enum DiagnosisType
	{
		NotSet = 0,
		Unknown = 1,
		Admitting = 2,
		Working = 3,
		Final = 4,
		Procedure = 5,
	}
}
