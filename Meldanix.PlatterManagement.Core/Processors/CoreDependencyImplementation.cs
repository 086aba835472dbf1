/*
 * Adapts the platter deletion dependencies to the session factory. Marking a platter deleted is
 * passed to the ID file access object, and the volume analysis step builds an analysis
 * configuration from the job, runs the volume analyzer and reduces its result to a flag.
 */
using Meldanix.PlatterManagement.Core.Processors.Analysis;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors
{
    internal class CoreDependencyImplementation : PlatterDeletionDependencies
    {
        public bool DeletePlatterInIDFile( IPMSessionContext context, PhysicalPlatter platter )
        {
            return context.Factory.GetIDFileAccess().SetPlatterDeleted( platter );
        }

        public bool VolumeAnalyzerAnalysis( IPMSessionContext context
            , AutoDeletionJob job
            , System.Threading.CancellationToken cancellationToken )
        {
            var config = new AnalysisJobConfiguration( context, job );
            var volumeAnalyzer = context.Factory.Analysis.GetVolumeAnalyzer( config );
            var results = volumeAnalyzer.PerformAnalysis( cancellationToken, null, 1 );
            // Warning passes just like Success, and any other result returns false.
            return results.Result == Common.Core.Model.PlatterManagement.AnalysisResult.Success
                || results.Result == Common.Core.Model.PlatterManagement.AnalysisResult.Warning;
        }
    }
}
