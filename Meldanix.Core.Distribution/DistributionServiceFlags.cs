using System;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Bit flags combined with bitwise OR, so each new member needs an unused power of two. Several
	/// can be set at once, for example 0x3 means SSL with authentication.
	/// </summary>
	[Flags()]
	public enum DistributionServiceFlags : long
	{
		/// <summary>
		/// Use a secure connection when sending email
		/// </summary>
		UseSSL					= 0x00000001,  // SMTP SSL Connection
		/// <summary>
		/// Use a specified login when sending email
		/// </summary>
		UseAuthentication		= 0x00000002,  // SMTP Server requires Authentication
		/// <summary>
		/// End the generated message with a delimeter and overlay information
		/// </summary>
		AddOverlay				= 0x00000004,  // Add Overlay to the Email message
		/// <summary>
		/// End the generated message with a delimiter and note information
		/// </summary>
		AddNotes				= 0x00000008,  // Add notes to the email message
	}
}
