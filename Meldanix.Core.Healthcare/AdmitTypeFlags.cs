/*
 * Combinable bit flags saying whether coding or analysis is required, at admit or after it.
 */
using System;

namespace Meldanix.Core.Healthcare
{
	[Flags]
	public enum AdmitTypeFlags
	{
		RequiresCoding = 0x00000001,
		RequiresAnalysis = 0x00000002,
		RequiresCodingAfterAdmit = 0x00000004,
		RequiresAnalysisAfterAdmit = 0x00000008
	}
}
