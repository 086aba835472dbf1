/*
 * Starts external processes through IProcessService after a null check on the start information.
 */
using System.Diagnostics;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IProcessService))]
    internal class ProcessService : IProcessService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessService" /> class.
        /// </summary>
        public ProcessService()
        {
        }

        /// <inheritdoc />
        public Process Start(ProcessStartInfo startInfo)
        {
            Guard.VerifyArgumentNotNull(startInfo, nameof(startInfo));
            // Process.Start can return null when no new process is started, such as when shell
            // execution hands the request to an existing process, so callers must check the
            // result.
            return Process.Start(startInfo);
        }
    }
}
