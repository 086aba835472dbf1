using System.Collections.Generic;

namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Gives the content types the host knows.
    /// </summary>
    public interface IContentTypeProviderService
    {
        /// <summary>Gets the content types.</summary>
        IEnumerable<IContentType> ContentTypes { get; }
    }
}
