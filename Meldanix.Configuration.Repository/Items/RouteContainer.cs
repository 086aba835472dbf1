/*
 * Builds a snapshot of a scan process's status steps and their evaluators, then sorts the steps
 * into source and target sets by their document action, so routing can read them without asking
 * the scan process again. The constructor is private, so instances come only from CreateAsync,
 * which fills every collection before returning. The setters are private, so the sets stay fixed
 * after creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Routing;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Stores a copy of all of the scan process steps and evaluators for optimized routing
    /// </summary>
	internal sealed class RouteContainer
	{
	    public IReadOnlyCollection<StatusStep> StatusSteps { get; private set; }
        public IReadOnlyCollection<Evaluator> Evaluators { get; private set; }
        public IReadOnlyCollection<StatusStep> SourceSteps { get; private set;}
        public IReadOnlyCollection<StatusStep> TargetSteps { get; private set; }

        /// <summary>
        /// Actions that make a step a routing target: the cross-batch copy, the copy to another
        /// source folder, and each move-to-other-application variant. CreateAsync checks each
        /// step's action against this list.
        /// </summary>
        private static readonly BatchDocumentAction[] _targetActions =
        {
            BatchDocumentAction.CopyCrossBatch, BatchDocumentAction.CopyToOtherSourceFolder,
            BatchDocumentAction.MoveToOtherApplicationNoImport, BatchDocumentAction.MoveToOtherApplicationWithImport,
            BatchDocumentAction.MoveToOtherApplicationExternalCheckIn, BatchDocumentAction.MoveToOtherApplicationWithTransaction,
            BatchDocumentAction.MoveToOtherApplicationWithDocumentPointerImport
        };

        private RouteContainer()
        {}

        public static async Task<RouteContainer> CreateAsync(ScanProcess scanProcess, CancellationToken cancellation = default(CancellationToken))
        {
            var container = new RouteContainer();

            container.StatusSteps = (await scanProcess.GetStatusStepsAsync(CancellationToken.None).ConfigureAwait(false)).ToArray();

            var evaluatorList = new List<Evaluator>();
            foreach (var statusStep in container.StatusSteps)
            {
                // Cancellation is checked only between steps, before each evaluator fetch. The
                // fetch itself is given CancellationToken.None.
                cancellation.ThrowIfCancellationRequested();
                evaluatorList.AddRange(await statusStep.GetEvaluatorsAsync(CancellationToken.None).ConfigureAwait(false));
            }
            // Steps can share evaluators, so DistinctBy keeps only the first one seen for each
            // NodeID, in step order. Example: if steps A and B both return node 7, one entry
            // remains.
            container.Evaluators = evaluatorList.DistinctBy(eval => eval.NodeID).ToList();

            // MoveNoImport is not in _targetActions, so no step is both a source and a target. A
            // step with any other action is neither.
            container.SourceSteps = container.StatusSteps.Where(step => step.Action == BatchDocumentAction.MoveNoImport).ToList();
            container.TargetSteps = container.StatusSteps.Where(step => _targetActions.Contains(step.Action)).ToList();

            return container;
        }
	}
}
