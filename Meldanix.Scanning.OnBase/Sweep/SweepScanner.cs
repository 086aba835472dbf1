/*
 * Acts as a scanner that feeds files already on disk into the page pipeline instead of acquiring
 * paper, passing each file in the given collection to the page target as one ScannedFile, in
 * order. After each file it can report percent complete weighted by bytes. It has no configuration
 * or user interface and accepts only empty configuration data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Scanning.Messages;
using Meldanix.Scanning.OnBase;
using Meldanix.Localization;
using System.IO;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.Scanning.OnBase.Sweep
{
    // Threading: Thread safety is not guaranteed on this type for any publicly accessible members
    // (public static members included) unless otherwise noted by InternalsVisibile
    public sealed class SweepScanner : BasicScanner
    {
        #region ctors
        public SweepScanner(IReadOnlyCollection<FileInfo> filesToSweep, ILogger logger) 
            : base(logger)
        {
            FilesToSweep = filesToSweep;
        }
        #endregion ctors

        #region properties
        private IReadOnlyCollection<FileInfo> FilesToSweep { get; }
        #endregion properties

        #region IScanner
        public override ScannerDetails Details
        {
            get
            {
                // A new details object is built on each read.
                return new ScannerDetails(Strings.GetString("STR_UC_SWEEP"), ScannerProtocol.FileSystem, null);
            }
        }

        /// <summary>
        /// Optional; when unset, progress reports are skipped.
        /// </summary>
        public IAsyncMessageTarget<FileSweptMessage> MessageTarget { private get; set; }

        protected override async Task ScanInternalAsync(ScanSettings settings, PageTarget pageTarget, CancellationToken token)
        {
            long bytesProcessed = 0;
            // Summed up front so progress can be weighted by file size.
            long totalBytes = FilesToSweep.Sum(file => file.Length);

            foreach (FileInfo file in FilesToSweep)
            {
                // Cancellation is checked between files only, not while a page is being sent.
                token.ThrowIfCancellationRequested();

                Logger?.WriteMessage($"Sweeping file {file} ({file.Extension.TrimStart('.')} - {file.Length} bytes)");

                var scannedFile = new ScannedFile(file);
                // If the page target throws, the ScannedFile is disposed here before the exception
                // is rethrown; after a successful send it is not disposed here.
                try
                {
                    await pageTarget(scannedFile).ConfigureAwait(false);
                }
                catch
                {
                    scannedFile.Dispose();

                    throw;
                }

                bytesProcessed += file.Length;

                // Files of 100 and 300 bytes report 25 then 100 percent; a null MessageTarget
                // yields a completed task so the await still works.
                await (MessageTarget?.SendAsync(new FileSweptMessage(file) { PercentComplete = 100.0 * bytesProcessed / totalBytes }) ?? Task.CompletedTask).ConfigureAwait(false);
            }
        }

        public override Task<byte[]> GetConfigurationDataAsync(ScannerConfigurationSettings settings)
        {
           return Task.FromResult(new byte[0]);
        }

        public override Task SetConfigurationDataAsync(byte[] data)
        {
            // Only empty configuration data is accepted, matching the empty array
            // GetConfigurationDataAsync returns; any other content throws NotSupportedException.
            if (data.Length != 0)
            {
                throw new NotSupportedException();
            }

            return Task.CompletedTask;
        }

        public override Task ShowUserInterfaceAsync()
        {
            throw new NotSupportedException();
        }
        #endregion IScanner
    }
}
