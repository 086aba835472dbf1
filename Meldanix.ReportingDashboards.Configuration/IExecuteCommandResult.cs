using System;
using Meldanix.Public;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Contains response or error information for an executed command.
    /// </summary>
    public interface IExecuteCommandResult
    {
        /// <summary>
        /// Sets the response information returned by the specified command handler.
        /// </summary>
        void SetResponse(ICommandHandler handler, IElement elem);

        /// <summary>
        /// Sets the error information returned by the specified command handler.
        /// </summary>
        void SetError(ICommandHandler handler, Exception ex);

        /// <summary>
        /// Serializes the response into an XML document.
        /// </summary>
        IElement Serialize();
    }
}
