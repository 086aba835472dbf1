/*
 * Opens Open Packaging Conventions packages by path and file mode through IZipPackageService.
 */
using System.IO;
using System.IO.Packaging;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IZipPackageService))]
    internal class ZipPackageService : IZipPackageService
    {
        /// <inheritdoc />
        public Package Open(string path, FileMode mode)
        {
            Guard.VerifyArgumentNotNull(path, nameof(path));
            // Only null is rejected here; the caller must close the returned package to release
            // the file.
            return Package.Open(path, mode);
        }
    }
}
