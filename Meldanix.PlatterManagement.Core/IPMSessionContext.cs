/*
 * Declares per-session state: data source name, user, workstation and session ids, factory, logger
 * and times, plus Clone overloads, one of which takes a logging prefix.
 */
using System;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    internal interface IPMSessionContext
    {
        string DataSourceName { get; }
        IUserPM User { get; }
        long WorkstationID { get; }
        long SessionID { get; }
        IPMFactory Factory { get; }
        IPMLogger Logger { get; }
        DateTime Now { get; }
        DateTime GetDataSourceTime();
        DateTime GetUTCDataSourceTime();

        IPMSessionContext Clone();

        IPMSessionContext Clone(string loggingPrefix);
    }
}
