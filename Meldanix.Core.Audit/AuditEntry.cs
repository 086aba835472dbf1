using System.Web;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Class to aid in generation of audit entries
    /// </summary>
    public class AuditEntry
    {

        // Explicit static constructor to tell C# compiler
        // not to mark type as beforefieldinit
        static AuditEntry()
        {
        }

        /// <summary>
        /// Private constructor - this is essentially a static class
        /// </summary>
        private AuditEntry() { }

        /// <summary>
        /// Convienience function "factory" for creating new audit 
        /// log entries. Sets several properties which would otherwise
        /// have to be typed repeatedly when the Session is known.
        /// </summary>
        public static T NewEntry<T>(Session session) where T : ICoreSessionState, new()
        {
            // Only SessionObject is set; other fields keep their defaults until Save fills them.
            var auditLog = new T();
            auditLog.SessionObject = session;
            return auditLog;
        }

        /// <summary>
        /// Convienience function "factory" for creating new audit 
        /// log entries. Sets several properties which would otherwise
        /// have to be typed repeatedly when the data source name is known.
        /// </summary>
        public static T NewEntry<T>(string datasourcename) where T : IDatasourceState,
            new()
        {
            // For entries without a session; Save and the field setup then use this data source
            // name.
            var auditLog = new T();
            auditLog.DataSourceName = datasourcename;
            return auditLog;
        }
    }
}
