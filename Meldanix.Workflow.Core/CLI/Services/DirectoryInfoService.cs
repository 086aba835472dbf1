/*
 * Wraps DirectoryInfo construction, existence checks and directory creation behind
 * IDirectoryInfoService, rejecting null arguments before each call.
 */
using System.IO;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IDirectoryInfoService))]
    internal class DirectoryInfoService : IDirectoryInfoService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryInfoService" /> class.
        /// </summary>
        public DirectoryInfoService()
        {
        }

        /// <inheritdoc />
        public DirectoryInfo NewDirectoryInfo(string networkLocation)
        {
            // Building a DirectoryInfo does not touch the file system, so a path that does not
            // exist is accepted here.
            Guard.VerifyArgumentNotNull(networkLocation, nameof(networkLocation));
            return new DirectoryInfo(networkLocation);
        }

        /// <inheritdoc />
        public bool Exists(DirectoryInfo dirInfo)
        {
            Guard.VerifyArgumentNotNull(dirInfo, nameof(dirInfo));
            // DirectoryInfo caches its state once read, so this can be stale if the directory
            // changed after the object first looked.
            return dirInfo.Exists;
        }

        /// <inheritdoc />
        public void Create(DirectoryInfo dirInfo)
        {
            Guard.VerifyArgumentNotNull(dirInfo, nameof(dirInfo));
            // Does nothing if the directory already exists, and also creates any missing parent
            // directories.
            dirInfo.Create();
        }
    }
}
