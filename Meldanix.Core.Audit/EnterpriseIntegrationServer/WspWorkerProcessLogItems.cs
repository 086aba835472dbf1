/*
 * Builds enterprise integration server log entries for the WSP module. The two abstract bases fix
 * the module and a Warning severity. The concrete entry adds a project and a service, which fill
 * its translated message. WspLogger creates one such entry, fills it and saves it.
 */
using Meldanix.Types;

namespace Meldanix.Core.Audit.EnterpriseIntegrationServer
{
	public abstract class WspTxLogItemBase : EisTxLogItem
	{
		protected sealed override long OpModule
		{
			get { return (long)EisTxLogModule.WSP; }
		}
	}

	public abstract class WspTxLogMessageBase : WspTxLogItemBase
	{
		protected sealed override long OpSeverity
		{
			get { return (long)EisTxLogSeverity.Warning; }
		}
	}

	public class LowestSecurityServiceBlocked : WspTxLogMessageBase
	{
		public string Project { get; set; }
		public string Service { get; set; }

		protected sealed override long OpSubAction
		{
			get { return (long)WspTxLogAction.LowestSecurityServiceBlocked; }
		}

		protected sealed override string FormatMessage()
		{
			return GetTranslatedString("STR_RC_WSP_LOWESTSEC_UNSUPPORTED", Project, Service);
		}
	}

	public class WspLogger
	{
		public static void LogLowestSecurityServiceBlocked(string dataSourceName, string project,
			string service)
		{
			// The entry is bound to the named data source when it is created, and both fields are
			// set before Save is called.
			var entry = AuditEntry.NewEntry<LowestSecurityServiceBlocked>(dataSourceName);
			entry.Project = project;
			entry.Service = service;
			entry.Save();
		}
	}
}
