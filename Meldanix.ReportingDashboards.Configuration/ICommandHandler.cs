using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Core.Enumerations;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Interface for custom command parser implementations.
    /// </summary>
    public interface ICommandHandler
    {
        /// <summary>
        /// Gets the command associated with this handler.
        /// </summary>
        CommandType CommandType { get; }
        /// <summary>
        /// Gets the command tag associated with this handler.
        /// </summary>
        string CommandTag { get; }

        /// <summary>
        /// Executes a pre-command.
        /// </summary>
        void PreExecute(ExecuteCommandArgs args);
        /// <summary>
        /// Executes the command for this handler.
        /// </summary>
        void Execute(ExecuteCommandArgs args);

        /// <summary>
        /// Releases the scope lock this handler holds for the given session; call it on completion
        /// or failure so later commands are not blocked.
        /// </summary>
        void ReleaseScopeLock(ICoreAbsSession session);
    }
}
