/*
 * Sends one heartbeat for the local process by copying the role's runtime data into a
 * WorkstationMonitor, writing it through WorkstationMonitor.WriteEntry and turning the returned
 * monitor into ServerHeartBeatArgs. The heartbeat ID, reset-cache flag, DSN validity and data
 * source name handed back all come from the returned entry, not from the values that were sent.
 */
using Meldanix.Common.Core.ProcessMonitor;

namespace Meldanix.Core
{
	public sealed class LocalCoreHeartbeatChannel : IHeartbeatChannel
	{
		public ServerHeartBeatArgs SendAndReceiveFeedback(long curheartbeatid, ServerRole role)
		{
			WorkstationMonitor monitor = new WorkstationMonitor();
			SetWorkstationMonitorProperties(monitor, role, curheartbeatid);

			WorkstationMonitor heartBeatReturnMonitor = WorkstationMonitor.WriteEntry(monitor);

			long newHeartbeatId = heartBeatReturnMonitor.HeartbeatId;
			bool resetCache = heartBeatReturnMonitor.ResetCache;
			// ResetCache was read into a local before the stored flag is cleared, so the caller
			// still receives true for this heartbeat while later heartbeats see the cleared flag.
			if (resetCache)
				WorkstationMonitor.ClearResetCacheFlag(heartBeatReturnMonitor);
			return new ServerHeartBeatArgs()
			{
				HeartbeatId = newHeartbeatId,
				ResetCache = resetCache,
				IsDSNValid = heartBeatReturnMonitor.IsDSNValid,
				DataSourceName = heartBeatReturnMonitor.DatasourceName
			};
		}

		/// <summary>
		/// Copies each role.Data value onto the monitor one for one; the incoming heartbeat ID is
		/// the only value not taken from role.Data.
		/// </summary>
		private void SetWorkstationMonitorProperties(WorkstationMonitor monitor, ServerRole role, long curheartbeatid)
		{
			monitor.HeartbeatId = curheartbeatid;
			monitor.AppDomainId = role.Data.AppDomainID;
			monitor.AppDomainName = role.Data.AppDomainName;
			monitor.IdentityName = role.Data.IdentityName;
			monitor.Isx64Machine = role.Data.Is64bitOS;
			monitor.Isx64Process = role.Data.Is64bitProcess;
			monitor.LastHeartbeat = role.Data.LastHeartbeat;
			monitor.MachineName = role.Data.MachineName;
			monitor.MemorySize = role.Data.MemorySize;
			monitor.OSName = role.Data.OSName;
			monitor.ProcessId = role.Data.ProcessID;
			monitor.ProcessRoleName = role.Data.ProcessRoleName;
			monitor.ProcessTime = role.Data.ProcessTime;
			monitor.ThreadCount = role.Data.ThreadCount;
			monitor.WorkstationId = role.Data.WorkstationID;
			monitor.FriendlyName = role.Data.FriendlyName;
			monitor.DatasourceName = role.Data.DataSourceName;
			monitor.BuildVersion = role.Data.BuildVersion;
			monitor.FirstChanceCount = role.Data.FirstChanceExceptions;
			monitor.UnhandledCount = role.Data.UnhandledExceptions;
			monitor.ProcessName = role.Data.ProcessName;
		}
	}
}
