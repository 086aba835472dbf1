/*
 * Builds the heartbeat request from the role's process data, sends it through the subclass's
 * Execute and turns the reply into ServerHeartBeatArgs. The request reads role.Data as it stands,
 * so the caller fills that data first, as ServerHeartbeat does before each send. An error in the
 * reply reaches the caller only as an exception, never as a result.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// A heartbeat channel that sends the heartbeat as a service request; subclasses say how the
    /// request is executed.
    /// </summary>
    public abstract class HeartbeatChannel : IHeartbeatChannel
    {
        /// <summary>
        /// Every heartbeat request is addressed to this provider and method.
        /// </summary>
        private const string ServiceProviderName = "Utility";
        private const string HeartbeatMethodName = "ProcessMonitor\\Heartbeat";

        public abstract Response Execute(Request r);

        public ServerHeartBeatArgs SendAndReceiveFeedback(long curheartbeatid, ServerRole role)
        {
            ProcessData data = role.Data;
            Request request = new Request();
            request.ServiceProvider = ServiceProviderName;
            request.Name = HeartbeatMethodName;
            // The id from the previous answer is sent back; ServerHeartbeat starts it at 0 for the
            // first send.
            request["heartbeatid"] = curheartbeatid;
            request["role"] = role.Role;
            request["workstationid"] = data.WorkstationID;
            request["processid"] = data.ProcessID;
            request["processname"] = data.ProcessName;
            request["processrolename"] = data.ProcessRoleName;
            request["machinename"] = data.MachineName;
            request["osname"] = data.OSName;
            request["is64bitos"] = data.Is64bitOS;
            request["is64bitprocess"] = data.Is64bitProcess;
            request["appdomainid"] = data.AppDomainID;
            request["appdomainname"] = data.AppDomainName;
            request["identityname"] = data.IdentityName;
            request["friendlyname"] = data.FriendlyName;
            request["datasourcename"] = data.DataSourceName;
            request["buildversion"] = data.BuildVersion;
            request["processtime"] = data.ProcessTime;
            request["threadcount"] = data.ThreadCount;
            request["memorysize"] = data.MemorySize;
            request["firstchanceexceptions"] = data.FirstChanceExceptions;
            request["unhandledexceptions"] = data.UnhandledExceptions;
            request["lastheartbeat"] = data.LastHeartbeat;

            Response response = Execute(request);
            // A reply with an Error becomes an InvalidOperationException carrying the error's
            // text.
            if (response.Error != null)
            {
                throw new InvalidOperationException(response.Error.ToString());
            }

            // If the reply holds null for a field, Convert gives 0, false or an empty string
            // instead of throwing.
            return new ServerHeartBeatArgs
            {
                HeartbeatId = Convert.ToInt64(response["heartbeatid"]),
                ResetCache = Convert.ToBoolean(response["resetcache"]),
                IsDSNValid = Convert.ToBoolean(response["isdsnvalid"]),
                DataSourceName = Convert.ToString(response["datasourcename"])
            };
        }
    }
}
