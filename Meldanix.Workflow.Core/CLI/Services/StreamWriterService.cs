/*
 * Opens text writers on files and writes values through IStreamWriterService; the caller disposes
 * each writer it receives.
 */
using System.IO;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.CLI.Services
{
    [ExcludeFromUnitTestCodeCoverage("This class exists to remove the requirement of using MS fakes from our test projects.")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IStreamWriterService))]
    internal class StreamWriterService : IStreamWriterService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamWriterService" /> class.
        /// </summary>
        public StreamWriterService()
        { }

        /// <inheritdoc />
        public StreamWriter CreateStreamWriter(string path, bool append)
        {
            Guard.StringIsNotNullOrWhitespace(path, nameof(path));
            // With append false an existing file is overwritten, with true text is added at its
            // end; in both cases a missing file is created.
            return new StreamWriter(path, append);
        }

        /// <inheritdoc />
        public void Write(StreamWriter streamWriter, object value)
        {
            Guard.VerifyArgumentNotNull(streamWriter, nameof(streamWriter));
            Guard.VerifyArgumentNotNull(value, nameof(value));
            // Writes the value's ToString text; output may stay in the writer's buffer until it is
            // flushed or disposed.
            streamWriter.Write(value);
        }
    }
}
