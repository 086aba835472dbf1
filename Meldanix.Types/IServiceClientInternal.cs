/*
 * Adds to the public client a Ping, Execute overloads on concrete list types, an optional
 * performance callback, a connection flag and a settable token.
 */
using System;
using Meldanix.Core.ServiceHandlers.Enumerations;

namespace Meldanix.Types
{
    public interface IServiceClientInternal : Meldanix.Public.IServiceClient
    {
        string Ping();

        ResponseList Execute(RequestList requestList);

        /// <summary>
        /// The action receives performance data for the Execute call.
        /// </summary>
        ResponseList Execute(RequestList requestList, Action<ExecutePerformanceProfileArgs> action);

        bool IsAlwaysConnected { get; }
        string OB_Token { get; set; }
    }
}
