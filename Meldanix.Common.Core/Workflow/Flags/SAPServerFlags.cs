using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// The bits of an SAP server's flags column (sapserver.flags), as the workflow core's
    /// SAPServer reads them (SAPServer.Flags).
    /// </summary>
    [Flags]
    public enum SAPServerFlags : long
    {
        UseSSL = 0x1,
    }
}
