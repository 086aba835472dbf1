using System;

namespace Meldanix.Core.Wopi
{
	/// <summary>
	/// The operation a WOPI URL is made for, passed to the WOPI server with the URL. Zero is a
	/// view of a stored document.
	/// </summary>
	[Flags]
	public enum WopiOperationFlags
	{
		/// <summary>
		/// Edit a stored document.
		/// </summary>
		Edit = 0x1,

		/// <summary>
		/// View a temporary file held for the client.
		/// </summary>
		ClientView = 0x2,

		/// <summary>
		/// Edit a temporary file held for the client.
		/// </summary>
		ClientEdit = 0x4
	}
}
