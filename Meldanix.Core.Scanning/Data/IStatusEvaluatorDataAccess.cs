/*
 * Loads evaluators by scan process, by source step in order, by target step or by ID. It also maps
 * target step IDs to step names and saves an evaluator.
 */
using System.Collections.Generic;
using Meldanix.Core.Batch.Routing;

namespace Meldanix.Core.Scanning.Data
{
    public interface IStatusEvaluatorDataAccess
    {
        IList<Evaluator> GetEvaluatorsByScanProcessID(long scanProcessID);
        EvaluatorList GetEvaluatorsBySourceStepInOrder(long sourceStepID);
        EvaluatorList GetEvaluatorsByTargetStep(long targetStepID);
        Evaluator GetEvaluatorByID(long id);
        Dictionary<long, string> GetStatusStepNamesByEvaluatorTargets(long[] targetIDs);
        void SaveEvaluator(Evaluator evaluator);
    }
}
