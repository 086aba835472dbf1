using System;
using Meldanix.Common.Core.ProcessMonitor;
using Meldanix.Core;

namespace Meldanix.Services
{
	/// <summary>
	/// The heartbeats that other processes (ArchiveLink, the fax connector, the scheduler) send to
	/// this server, without a session ("Utility\ProcessMonitor\Heartbeat"). Each is written to the
	/// process monitor as the server's own heartbeat is, licensed or not.
	/// </summary>
	[ServiceClass(typeof(UtilityServiceProvider), "ProcessMonitor")]
	public class ProcessMonitorService : ServiceClassSkeleton
	{
		[ServiceMethod("Heartbeat")]
		[ServiceParameter("heartbeatid", true, ServiceParameterDirection.In)]
		[ServiceParameter("role", true, ServiceParameterDirection.In)]
		[ServiceParameter("workstationid", true, ServiceParameterDirection.In)]
		[ServiceParameter("processid", true, ServiceParameterDirection.In)]
		[ServiceParameter("processname", true, ServiceParameterDirection.In)]
		[ServiceParameter("processrolename", true, ServiceParameterDirection.In)]
		[ServiceParameter("machinename", true, ServiceParameterDirection.In)]
		[ServiceParameter("osname", true, ServiceParameterDirection.In)]
		[ServiceParameter("is64bitos", true, ServiceParameterDirection.In)]
		[ServiceParameter("is64bitprocess", true, ServiceParameterDirection.In)]
		[ServiceParameter("appdomainid", true, ServiceParameterDirection.In)]
		[ServiceParameter("appdomainname", true, ServiceParameterDirection.In)]
		[ServiceParameter("identityname", true, ServiceParameterDirection.In)]
		[ServiceParameter("friendlyname", false, ServiceParameterDirection.In)]
		[ServiceParameter("datasourcename", true, ServiceParameterDirection.In)]
		[ServiceParameter("buildversion", true, ServiceParameterDirection.In)]
		[ServiceParameter("processtime", true, ServiceParameterDirection.In)]
		[ServiceParameter("threadcount", true, ServiceParameterDirection.In)]
		[ServiceParameter("memorysize", true, ServiceParameterDirection.In)]
		[ServiceParameter("firstchanceexceptions", true, ServiceParameterDirection.In)]
		[ServiceParameter("unhandledexceptions", true, ServiceParameterDirection.In)]
		[ServiceParameter("lastheartbeat", true, ServiceParameterDirection.In)]
		[ServiceParameter("heartbeatid", true, ServiceParameterDirection.Output)]
		[ServiceParameter("resetcache", true, ServiceParameterDirection.Output)]
		[ServiceParameter("isdsnvalid", true, ServiceParameterDirection.Output)]
		[ServiceParameter("datasourcename", true, ServiceParameterDirection.Output)]
		private void Heartbeat()
		{
			ReportedRole role = new ReportedRole(Convert.ToString(SoaRequest["role"]));
			ProcessData data = role.Data;
			data.WorkstationID = Convert.ToInt64(SoaRequest["workstationid"]);
			data.ProcessID = Convert.ToInt64(SoaRequest["processid"]);
			data.ProcessName = Convert.ToString(SoaRequest["processname"]);
			data.ProcessRoleName = Convert.ToString(SoaRequest["processrolename"]);
			data.MachineName = Convert.ToString(SoaRequest["machinename"]);
			data.OSName = Convert.ToString(SoaRequest["osname"]);
			data.Is64bitOS = Convert.ToBoolean(SoaRequest["is64bitos"]);
			data.Is64bitProcess = Convert.ToBoolean(SoaRequest["is64bitprocess"]);
			data.AppDomainID = Convert.ToInt64(SoaRequest["appdomainid"]);
			data.AppDomainName = Convert.ToString(SoaRequest["appdomainname"]);
			data.IdentityName = Convert.ToString(SoaRequest["identityname"]);
			data.FriendlyName = Convert.ToString(SoaRequest["friendlyname"]);
			data.DataSourceName = Convert.ToString(SoaRequest["datasourcename"]);
			data.BuildVersion = Convert.ToString(SoaRequest["buildversion"]);
			data.ProcessTime = Convert.ToInt64(SoaRequest["processtime"]);
			data.ThreadCount = Convert.ToInt64(SoaRequest["threadcount"]);
			data.MemorySize = Convert.ToInt64(SoaRequest["memorysize"]);
			data.FirstChanceExceptions = Convert.ToInt64(SoaRequest["firstchanceexceptions"]);
			data.UnhandledExceptions = Convert.ToInt64(SoaRequest["unhandledexceptions"]);
			data.LastHeartbeat = SoaRequest.GetDateTime("lastheartbeat");

			ServerHeartBeatArgs answer = new LocalCoreHeartbeatChannel().SendAndReceiveFeedback(Convert.ToInt64(SoaRequest["heartbeatid"]), role);
			SoaResponse.AddParameter("heartbeatid", answer.HeartbeatId);
			SoaResponse.AddParameter("resetcache", answer.ResetCache);
			SoaResponse.AddParameter("isdsnvalid", answer.IsDSNValid);
			SoaResponse.AddParameter("datasourcename", answer.DataSourceName);
		}

		/// <summary>
		/// The role that the sending process named.
		/// </summary>
		private sealed class ReportedRole : ServerRole
		{
			private readonly string _role;

			internal ReportedRole(string role)
			{
				_role = role;
			}

			public override string Role
			{
				get { return _role; }
			}
		}
	}
}
