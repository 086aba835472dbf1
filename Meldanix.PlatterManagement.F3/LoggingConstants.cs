/*
 * Holds shared string keys, each set through nameof to its own identifier. TaskId, for example,
 * holds "TaskId", so renaming a constant also changes the string it carries.
 */
using Meldanix.PlatterManagement.F3;

namespace Meldanix.PlatterManagement.F3
{
    public static class LoggingConstants
    {
        public const string CorrelationId = nameof(CorrelationId);
        public const string Datasource = nameof(Datasource);
        public const string Hostname = nameof(Hostname);
        public const string ProgramVersion = nameof(ProgramVersion);
        public const string TaskId = nameof(TaskId);
        public const string ItemNum = nameof(ItemNum);

        /// <summary>
        /// This group names conversion disk group and plugin fields.
        /// </summary>
        public const string ConversionDiskGroupNum = nameof(ConversionDiskGroupNum);
        public const string PluginName = nameof(PluginName);
        public const string PluginType = nameof(PluginType);
        public const string PluginVersion = nameof(PluginVersion);
        public const string PluginNum = nameof(PluginNum);

        /// <summary>
        /// This group names queue size and diagnostics timing fields.
        /// </summary>
        public const string NumOfQueuedDocuments = nameof(NumOfQueuedDocuments);
        public const string TotalDiagnosticsDuration = nameof(TotalDiagnosticsDuration);
    }
}
