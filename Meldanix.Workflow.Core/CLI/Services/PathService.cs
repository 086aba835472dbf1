/*
 * Returns the system temporary folder through IPathService; the class holds no state.
 */
using System.IO;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IPathService))]
    internal class PathService : IPathService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PathService" /> class.
        /// </summary>
        public PathService()
        {
        }

        /// <inheritdoc />
        public string GetTempPath()
        {
            // The returned path ends with a directory separator, so a file name can be appended
            // directly.
            return Path.GetTempPath();
        }
    }
}
