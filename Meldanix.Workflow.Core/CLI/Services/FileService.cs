/*
 * Exposes File.Exists through IFileService, with no guard on the file name.
 */
using System.IO;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IFileService))]
    internal class FileService : IFileService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileService" /> class.
        /// </summary>
        public FileService()
        {
        }

        /// <inheritdoc />
        public bool Exists(string fileName)
        {
            // Returns false rather than throwing for null, empty or invalid paths and when the
            // caller lacks permission, so false does not prove the file is absent.
            return File.Exists(fileName);
        }
    }
}
