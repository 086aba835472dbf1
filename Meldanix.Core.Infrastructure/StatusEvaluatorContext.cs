/*
 * Reads, checks, inserts and updates status evaluator rows, and looks up status steps, through one
 * DatabaseContext. Reads run static queries built once per type, fill their Value slots in order
 * with the arguments to Execute, and map each row with GetDataObject. The two existence checks
 * count matching rows and report true when the count is above zero; insert and update hand the
 * whole object to the context. The Create methods mirror each other, and the string overload
 * builds a DatabaseContext first.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class StatusEvaluatorContext: IStatusEvaluatorContext
    {

        #region Shared Queries
        private static readonly IQuery _getEvaluatorsByScanProcessID = Select.From<statusevaluator>()
            .Where.Column(statusevaluator.Columns.SCANPROCESSXSQNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Orders by ordinal position ascending, so evaluators leaving a source step come back in
        /// their configured sequence; the target-step query below does the same and backs
        /// GetEvaluatorsByTargetStep.
        /// </summary>
        private static readonly IQuery _getEvaluatorBySourceStepIDInOrder = Select.From<statusevaluator>()
            .Where.Column(statusevaluator.Columns.SOURCENODENUM).Equals.Value
            .OrderAscendingBy.Column(statusevaluator.Columns.ORDINALPOSITION)
            .EndQuery;
        private static readonly IQuery _getEvaluatorByTargetStepIDInOrder = Select.From<statusevaluator>()
            .Where.Column(statusevaluator.Columns.TARGETNODENUM).Equals.Value
            .OrderAscendingBy.Column(statusevaluator.Columns.ORDINALPOSITION)
            .EndQuery;
        private static readonly IQuery _getEvaluatorByID = Select.From<statusevaluator>()
            .Where.Column(statusevaluator.Columns.EVALUATORNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// In.Values takes a whole list in one slot, matching the InClauseList passed by
        /// GetStatusStepNamesByTargetID.
        /// </summary>
        private static readonly IQuery _getStatusStepNamesByTargetIDs = Select.From<statusstep>()
            .Where.Column(statusstep.Columns.STATUSSTEPNUM).In.Values
            .EndQuery;
        /// <summary>
        /// Four slots are filled in the order evaluatornum, evaluatortype, evaluatorvalue,
        /// valuenum; the argument order in EvaluatorExistsByValue must match this Where order, or
        /// the values land on the wrong columns.
        /// </summary>
        private static readonly IQuery _getRowSelectedEvaluatorValue = Select.Columns(statusevaluator.Columns.EVALUATORNUM).From<statusevaluator>()
            .Where.Column(statusevaluator.Columns.EVALUATORNUM).Equals.Value
            .And.Column(statusevaluator.Columns.EVALUATORTYPE).Equals.Value
            .And.Column(statusevaluator.Columns.EVALUATORVALUE).Equals.Value
            .And.Column(statusevaluator.Columns.VALUENUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Same match as above without the evaluator value, so a row with the same number, type and
        /// value number counts even if its evaluator value differs.
        /// </summary>
        private static readonly IQuery _getRowSelectedEvaluator = Select.Columns(statusevaluator.Columns.EVALUATORNUM).From<statusevaluator>()
            .Where.Column(statusevaluator.Columns.EVALUATORNUM).Equals.Value
            .And.Column(statusevaluator.Columns.EVALUATORTYPE).Equals.Value
            .And.Column(statusevaluator.Columns.VALUENUM).Equals.Value
            .EndQuery;

        #endregion
        private DatabaseContext _context;
        internal StatusEvaluatorContext(DatabaseContext context)
        {
            _context = context;
        }
        public static IStatusEvaluatorContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IStatusEvaluatorContext Create(DatabaseContext context)
        {
            return new StatusEvaluatorContext(context);
        }

        public IEnumerable<statusevaluator> GetEvaluatorsByScanProcessID(long scanProcessID)
        {
            return _context.Execute(_getEvaluatorsByScanProcessID, scanProcessID).Select(x => x.GetDataObject<statusevaluator>());
        }

        public IEnumerable<statusevaluator> GetEvaluatorsBySourceStepInOrder(long sourceStepID)
        {
            return _context.Execute(_getEvaluatorBySourceStepIDInOrder, sourceStepID).Select(x => x.GetDataObject<statusevaluator>());
        }

        public IEnumerable<statusevaluator> GetEvaluatorsByTargetStep(long targetStepID)
        {
            return _context.Execute(_getEvaluatorByTargetStepIDInOrder, targetStepID).Select(x => x.GetDataObject<statusevaluator>());
        }

        public statusevaluator GetEvaluatorByID(long id)
        {
            return _context.Execute(_getEvaluatorByID, id).Select(x => x.GetDataObject<statusevaluator>()).FirstOrDefault();
        }
        /// <summary>
        /// True when at least one row equals the evaluator on all four checked fields; for example,
        /// a count of 1 gives true and a count of 0 gives false.
        /// </summary>
        public bool EvaluatorExistsByValue(statusevaluator statusEvaluator)
        {
            return  _context.ExecuteCount(_getRowSelectedEvaluatorValue, statusEvaluator.evaluatornum, statusEvaluator.evaluatortype, statusEvaluator.evaluatorvalue, statusEvaluator.valuenum)>0;
        }
        public bool EvaluatorExists(statusevaluator statusEvaluator)
        {
            return _context.ExecuteCount(_getRowSelectedEvaluator, statusEvaluator.evaluatornum, statusEvaluator.evaluatortype, statusEvaluator.valuenum) > 0;
        }
        public bool InsertEvaluator(statusevaluator statusEvaluator)
        {
            return _context.Insert(statusEvaluator, false);
        }
        public long UpdateEvaluator(statusevaluator statusEvaluator)
        {
            return _context.Update(statusEvaluator);
        }

        /// <summary>
        /// ToList maps every row before returning, unlike the other list methods, which return the
        /// Select projection unevaluated.
        /// </summary>
        public List<statusstep> GetStatusStepNamesByTargetID(InClauseList Ids)
        {
            return _context.Execute(_getStatusStepNamesByTargetIDs, Ids).Select(x=>x.GetDataObject<statusstep>()).ToList();
        }
    }
}
