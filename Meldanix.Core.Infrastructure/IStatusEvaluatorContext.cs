/*
 * Declares data access for status evaluators: lookups by scan process, source step, target step or
 * ID, two existence checks, an insert and an update.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IStatusEvaluatorContext
    {
        IEnumerable<statusevaluator> GetEvaluatorsByScanProcessID(long scanProcessID);

        IEnumerable<statusevaluator> GetEvaluatorsBySourceStepInOrder(long sourceStepID);

        IEnumerable<statusevaluator> GetEvaluatorsByTargetStep(long targetStepID);

        statusevaluator GetEvaluatorByID(long id);

        /// <summary>
        /// Unlike the other lookups, this one returns a List of statusstep and takes an
        /// InClauseList of IDs.
        /// </summary>
        List<statusstep> GetStatusStepNamesByTargetID(InClauseList Ids);

        bool EvaluatorExistsByValue(statusevaluator statusEvaluator);

        bool EvaluatorExists(statusevaluator statusEvaluator);

        bool InsertEvaluator(statusevaluator statusEvaluator);

        long UpdateEvaluator(statusevaluator statusEvaluator);
    }
}
