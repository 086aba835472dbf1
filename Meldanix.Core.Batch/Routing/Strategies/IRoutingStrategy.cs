/*
 * Computes a RoutingResult for a batch document set leaving a given step.
 */
namespace Meldanix.Core.Batch.Routing.Strategies;

interface IRoutingStrategy
{
    RoutingResult DetermineRoutes(Session session,
        BatchDocumentSet sourceSet,
        BatchDocumentStep sourceStep,
        bool isManualTransition);
}
