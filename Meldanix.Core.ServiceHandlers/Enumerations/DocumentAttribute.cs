/*
 * Bit flags that pick which document attributes to use.
 */
using System;

namespace Meldanix.Core.ServiceHandlers.Enumerations
{
	[Flags]
	public enum DocumentAttribute : long
	{
		None		= 0x0000,
		FileTypeID	= 0x0001,
		Name		= 0x0002,
		/// <summary>
		/// -1 in a long sets all 64 bits, so All also covers any flag added later.
		/// </summary>
		All			= -1
	}
}
