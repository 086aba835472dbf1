/*
 * Receives a heartbeat from another process and copies each reported figure into the process data
 * of a role object that reports the sender's own role name. It hands that role to the local core
 * heartbeat channel. The channel's reply fills the four output parameters: the caller's heartbeat
 * id, whether to reset its cache, whether its data source name is valid, and which data source
 * name to use.
 */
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
		/// <summary>
		/// Heartbeatid and datasourcename are declared both as input and as output, so the caller
		/// sends its current values and gets back the ones the channel answers with. Of the inputs,
		/// only friendlyname is optional.
		/// </summary>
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
			// A missing role parameter gives an empty role name, which the role object reports
			// unchanged because nothing here rejects it.
			ReportedRole role = new ReportedRole(GetRequestProperty("role", string.Empty));
			ProcessData data = role.Data;
			// Each read passes a typed fallback (0L, empty string, false or default DateTime). The
			// fallback's type selects which GetRequestProperty overload is called and so the type
			// the value is read as. For lastheartbeat, default(DateTime) is DateTime.MinValue.
			data.WorkstationID = GetRequestProperty("workstationid", 0L);
			data.ProcessID = GetRequestProperty("processid", 0L);
			data.ProcessName = GetRequestProperty("processname", string.Empty);
			data.ProcessRoleName = GetRequestProperty("processrolename", string.Empty);
			data.MachineName = GetRequestProperty("machinename", string.Empty);
			data.OSName = GetRequestProperty("osname", string.Empty);
			data.Is64bitOS = GetRequestProperty("is64bitos", false);
			data.Is64bitProcess = GetRequestProperty("is64bitprocess", false);
			data.AppDomainID = GetRequestProperty("appdomainid", 0L);
			data.AppDomainName = GetRequestProperty("appdomainname", string.Empty);
			data.IdentityName = GetRequestProperty("identityname", string.Empty);
			data.FriendlyName = GetRequestProperty("friendlyname", string.Empty);
			data.DataSourceName = GetRequestProperty("datasourcename", string.Empty);
			data.BuildVersion = GetRequestProperty("buildversion", string.Empty);
			data.ProcessTime = GetRequestProperty("processtime", 0L);
			data.ThreadCount = GetRequestProperty("threadcount", 0L);
			data.MemorySize = GetRequestProperty("memorysize", 0L);
			data.FirstChanceExceptions = GetRequestProperty("firstchanceexceptions", 0L);
			data.UnhandledExceptions = GetRequestProperty("unhandledexceptions", 0L);
			data.LastHeartbeat = GetRequestProperty("lastheartbeat", default(DateTime));

			// The incoming heartbeatid, read with a 0L fallback, goes to the channel together with
			// the filled role. Every output value comes from the reply object, not from the
			// request, including the heartbeatid and datasourcename sent back.
			ServerHeartBeatArgs answer = new LocalCoreHeartbeatChannel().SendAndReceiveFeedback(GetRequestProperty("heartbeatid", 0L), role);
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
			/// <summary>
			/// Holds the role name exactly as the sender reported it, including an empty string.
			/// </summary>
			private readonly string _role;

			internal ReportedRole(string role)
			{
				_role = role;
			}

			/// <summary>
			/// Returns the stored name, so the heartbeat carries the role that the sending process
			/// named rather than one this class chooses.
			/// </summary>
			public override string Role
			{
				get { return _role; }
			}
		}
	}
}
