using System;

namespace Meldanix.Core.Mobile
{
	/// <summary>
	/// Flags that control how a document type functions for use within a mobile device
	/// </summary>
	[Flags]
	public enum MobileDocTypeSettingsFlags : int
	{
		/// <summary>
		/// No mobile type mask, all user defined object defs are viewable and creatable
		/// </summary>
		None = 0,
		/// <summary>
		/// This Object Definition (OD) is allowed to be viewed and created on mobile devices
		/// </summary>
		MobileDeviceCreatable = 0x0001
	}

}
