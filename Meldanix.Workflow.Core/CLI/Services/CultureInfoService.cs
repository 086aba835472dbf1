/*
 * Wraps the current UI culture behind ICultureInfoService. The property reads
 * CultureInfo.CurrentUICulture on every access, so it follows the calling thread's culture at that
 * moment.
 */
using System.Globalization;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    /// <summary>
    /// Has no fields, so one shared instance carries no state between callers.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ICultureInfoService))]
    internal class CultureInfoService : ICultureInfoService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CultureInfoService" /> class.
        /// </summary>
        public CultureInfoService()
        {
        }

        /// <inheritdoc />
        public CultureInfo CurrentUICulture => CultureInfo.CurrentUICulture;
    }
}
