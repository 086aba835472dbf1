/*
 * Splits a document set among the source step's evaluators. Each document goes to the first
 * evaluator, in the step's order, that accepts it, and documents with no match are kept as
 * unrouted. Each group then gets either the original set or, when the set is split, a newly
 * created set with the split logged.
 */
using System.Linq;
using System.Collections.Generic;

namespace Meldanix.Core.Batch.Routing.Strategies
{
	class DefaultRoutingStrategy : IRoutingStrategy
	{
		public RoutingResult DetermineRoutes( Session session, BatchDocumentSet sourceSet, BatchDocumentStep sourceStep, bool isManualTransition )
		{
			var evaluators = sourceStep.GetEvaluatorsInOrder( session ).ToList();
			var routingResult = new RoutingResult();
			foreach ( var document in sourceSet.GetDocuments( session ) )
			{
				// Order matters: a document that two evaluators would accept goes only to the
				// earlier one.
				var targetEvaluator = evaluators.FirstOrDefault( eval => eval.Evaluate( session, document ) );
				if ( targetEvaluator != null )
				{
					var group = routingResult.RoutingGroups.SingleOrDefault( group2 => ( group2.TargetEvaluator == targetEvaluator ) );
					if ( group == null )
					{
						group = new RoutingGroup( targetEvaluator );
						routingResult.RoutingGroups.Add( group );
					}
					group.Documents.Add( document );
				}
				else
				{
					routingResult.UnroutedDocuments.Add( document );
				}
				// The ad hoc target is cleared for every document, routed or not.
				document.AdHocTargetId = 0L;
			}
			foreach ( var group in routingResult.RoutingGroups )
			{
				group.DocumentSet = sourceSet;
				// Example: 5 documents that all match one evaluator keep the source set. If 1 is
				// unrouted or a second group exists, every group gets its own new set.
				if ( routingResult.RoutingGroups.Count > 1 || routingResult.UnroutedDocuments.Any() )
				{
					group.DocumentSet = BatchDocumentSet.Create( session, sourceStep.ID, sourceSet.BatchID, sourceSet.ScanQueueID, group.Documents );
					DocumentSetTransitionLog.LogMitosis( session, group.Documents, sourceSet, group.DocumentSet, sourceStep );
				}
			}

			return routingResult;
		}
	}

	internal class RoutingGroup
	{
		internal RoutingGroup( IEvaluator targetEvaluator )
		{
			TargetEvaluator = targetEvaluator;
			Documents = new List<BatchDocument>();
		}

		public IEvaluator TargetEvaluator { get; private set; }
		public BatchDocumentSet DocumentSet { get; internal set; }
		public List<BatchDocument> Documents { get; private set; }
	}

	internal class RoutingResult
	{
		internal RoutingResult()
		{
			RoutingGroups = new List<RoutingGroup>();
			UnroutedDocuments = new List<BatchDocument>();
		}

		public List<RoutingGroup> RoutingGroups { get; private set; }
		public List<BatchDocument> UnroutedDocuments { get; private set; }
	}
}
