using System;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// The state bits of a catalog's flags column, beside the <see cref="Meldanix.Common.Core.FullText.CatalogFlags"/>
	/// bits the same column holds.
	/// </summary>
	[Flags]
	public enum IndexFlags : long
	{
		/// <summary>
		/// The index takes new work and is offered for searching.
		/// </summary>
		Active = 0x4,

		/// <summary>
		/// The index is due a compression run.
		/// </summary>
		RunCompression = 0x8
	}
}
