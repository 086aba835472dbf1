using System;
using System.Linq;
using System.Text;
using Meldanix.Data;
using Meldanix.Localization;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Internal holder class for all System Event log items.
    /// </summary>
    public static class LogSystemItem
    {
        /// <summary>
        /// Log item used to when resetting the Application cache.
        /// </summary>
        internal class ResetAppServerCache : StandardSystemLogItem
        {
            public string FromApplicationName { get; set; }

            internal override SystemLogAuditEntry.SystemLogEvent LogAction { get { return SystemLogAuditEntry.SystemLogEvent.ResetAppServerCache; } }

            /// <summary>
            /// Method that formats the item to a string.
            /// </summary>
            /// <returns>formatted string with item details</returns>
            protected sealed override string FormatMessage()
            {
                // Whitespace-only names count as missing and use the message without an
                // application name.
                if (String.IsNullOrWhiteSpace(FromApplicationName))
                {
                    // STR_RC_LOGX_RESETAPPLICATIONSERVER2 = Application server cache reset."
                    return Strings.GetString("STR_RC_LOGX_RESETAPPLICATIONSERVER2");
                }
                
                // STR_RC_LOGX_RESETAPPLICATIONSERVER_APPNAME = Application server cache reset from {0}."
                return Strings.GetString("STR_RC_LOGX_RESETAPPLICATIONSERVER_APPNAME", FromApplicationName);
            }
        }
    }
}
