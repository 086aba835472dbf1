using System;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Bits of the third medical system settings flags column (MedicalSystemSettings.Flags3).
	/// </summary>
	[Flags]
	public enum MedSystemSettings3 : long
	{
		AutofillLegacyHl7Gender = 0x00000001
	}
}
