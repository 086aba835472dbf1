/*
 * Holds a lock key made from a key value and a lock type, stamped when it is created; all three
 * values are set once and then only read.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsGenericLockKey : ICoreAbsGenericLockKey
	{
		public long LockKeyID { get; private set; }
		public LockType LockType { get; private set; }
		public DateTime LockTime { get; private set; }

		public CoreAbsGenericLockKey(long keyvalue, LockType keytype)
		{
			LockKeyID = keyvalue;
			LockType = keytype;
			// Takes local time, not UTC, at the moment the key is built.
			LockTime = DateTime.Now;
		}
	}
}
