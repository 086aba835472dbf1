using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Enumerated list of StoreDocumentOptions values.
	/// </summary>
	[Flags]
	public enum StoreDocumentOptions
	{
		/// <summary>Use defaults</summary>
		AddToAll = 0,

		/// <summary>Load the document without firing the add event.</summary>
		SkipWorkflow = 0x1,

		/// <summary>Store the document to final storage prior.</summary>
		[Obsolete("This option was removed and is no longer supported.", error: true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		SkipFullText = 0x2,

		/// <summary>Don't copy folder keywords to the document</summary>
		SkipAutoFoldering = 0x10,
	}
}
