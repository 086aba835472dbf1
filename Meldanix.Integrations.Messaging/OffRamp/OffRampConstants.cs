using System;
using Meldanix.Common.Core;
using Meldanix.WorkView.Shared.Attributes;
using Meldanix.Localization;

namespace Meldanix.Integrations.Messaging.OffRamp
{
	/// <summary>
	/// Authentication style to use for this service
	/// </summary>
	public enum WsdlServiceAuthenticationStyle
	{
		/// <summary>
		/// Localized wrapper
		/// </summary>
		[Localization("STR_RC_NONE")]
		None,

		/// <summary>
		/// Localized wrapper
		/// </summary>
		[Localization("STR_RC_OFFRAMP_HTTPBASIC")]
		HttpBasic,

		/// <summary>
		/// Localized wrapper
		/// </summary>
		[Localization("STR_RC_OFFRAMP_HTTPBASICPREAUTH")]
		HttpBasicWithPreAuth,

		/// <summary>
		/// Localized wrapper
		/// </summary>
		[Localization("STR_RC_OFFRAMP_WSSE")]
		Wsse,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		Basic = 4,
	}

	/// <summary>
	/// Version of SOAP supported
	/// </summary>
	public enum SoapVersion
	{
		/// <summary>
		/// Soap11
		/// </summary>
		Soap11,
		/// <summary>
		/// Soap12
		/// </summary>
		Soap12,
		/// <summary>
		/// Soap11
		/// </summary>
		Soap11Addressing10,
		/// <summary>
		/// Soap 11
		/// </summary>
		Soap11AddressingAug2004,
		/// <summary>
		/// Soap12
		/// </summary>
		Soap12Addressing10,
		/// <summary>
		/// Soap12
		/// </summary>
		Soap12AddressingAug2004,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		Soap11WSAddressing10 = 6,
		Soap11WSAddressingAugust2004 = 7,
		Soap12WSAddressing10 = 8,
		Soap12WSAddressingAugust2004 = 9,
	}
}
