using System;
using System.Threading;

using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Analyzes a volume for a volume analysis based off provided job. Checks that all files
    /// are available and unchanged. If there are available copies with bad checksum it will attempt to replace it.
    /// </summary>
    internal interface IVolumeAnalyzer
    {
        /// <summary>
        /// Perform the volume analysis on the volume data index
        /// </summary>
        /// <param name="cancelToken">Token to watch for when cancellation requests are triggered</param>
        /// <param name="progress">Instance of IProgress that will be called with progress info</param>
        /// <param name="parallelism">degree of parallelism for due diligence processing</param>
        VolumeAnalyzerResults PerformAnalysis(CancellationToken cancelToken, IProgress<ProgressInfo> progress = null, int parallelism = 1);
    }
}
