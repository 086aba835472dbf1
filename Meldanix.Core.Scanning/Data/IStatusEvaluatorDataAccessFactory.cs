/*
 * Creates status evaluator data access for a given session.
 */
namespace Meldanix.Core.Scanning.Data
{
    public interface IStatusEvaluatorDataAccessFactory
    {
        IStatusEvaluatorDataAccess Create(Session session);
    }
}
