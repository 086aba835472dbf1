using System;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Bits of a document type to clinical container link's flags column (DocumentTypeXContainer).
	/// </summary>
	[Flags]
	public enum ContainerTypeFlags : long
	{
		OptionalForChart = 0x00000001
	}
}
