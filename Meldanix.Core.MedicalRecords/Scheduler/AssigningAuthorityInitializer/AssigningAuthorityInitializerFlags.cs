using System;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
	/// <summary>
	/// Bits of a root initializer error row's flags column (RootInitializerError): which kind of
	/// error the row records.
	/// </summary>
	[Flags]
	public enum AssigningAuthorityInitializerFlags : long
	{
		DocumentLockError = 0x00000001,
		DocumentStorageError = 0x00000002
	}
}
