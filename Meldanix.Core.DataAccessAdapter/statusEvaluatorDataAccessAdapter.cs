/*
 * Builds status evaluator data access and serves evaluator reads and saves through it. The
 * factory's single-argument Create derives a default context from the session's data source name
 * and passes it to the two-argument overload, which constructs the adapter. The adapter forwards
 * each call to its context and converts the returned statusevaluator rows into Evaluator or
 * EvaluatorList objects using the cached data source name and session. Status step names are
 * fetched in chunks when the ID list exceeds the in-clause limit, and saving chooses between
 * update and insert after an existence check.
 */
using System.Collections.Generic;
using Meldanix.Core.Batch.Routing;
using Meldanix.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory that creates a <see cref="StatusEvaluatorDataAccessAdapter"/>. 
    /// This factory implements IStatusEvaluatorDataAccessFactory.
    /// </summary>
    public class StatusEvaluatorDataAccessAdapterFactory : IStatusEvaluatorDataAccessFactory
    {
        /// <summary>
        /// Initializes a new <see cref="StatusEvaluatorDataAccessAdapter"/> object
        /// using the specified Session, using a default instance of
        /// StatusEvaluatorContext.
        /// </summary>
        /// <param name="session">Session to use for query retrieval.</param>
        /// <returns>Initialized StatusEvaluatorDataAccessAdapter object.</returns>
        public IStatusEvaluatorDataAccess Create(Session session)
        {
            // The default context is bound to the same data source as the session, so its queries
            // and the later conversions target one data source.
            return Create(session, StatusEvaluatorContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// Initializes a new <see cref="StatusEvaluatorDataAccessAdapter"/> object
        /// using the specified Session and StatusEvaluatorContext.
        /// </summary>
        /// <param name="session">Session to use for query retrieval.</param>
        /// <param name = "context">The context to use for data access.</param>
        /// <returns>Initialized StatusEvaluatorDataAccessAdapter object.</returns>
        public IStatusEvaluatorDataAccess Create(Session session, IStatusEvaluatorContext context)
        {
            return new StatusEvaluatorDataAccessAdapter(session, context);
        }
    }

    public class StatusEvaluatorDataAccessAdapter : IStatusEvaluatorDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private IStatusEvaluatorContext _context;

        /// <summary>
        /// Initializes a new instance of the StatusEvaluatorDataAccessAdapter
        /// using the provided Session.
        /// </summary>
        /// <param name="session">Session associated with user.</param>
        public StatusEvaluatorDataAccessAdapter(Session session, IStatusEvaluatorContext context)
        {
            // The data source name is copied once here and reused by every conversion in this
            // adapter.
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }
        public IList<Evaluator> GetEvaluatorsByScanProcessID(long scanProcessID)
        {
            var evaluatorData = _context.GetEvaluatorsByScanProcessID(scanProcessID);
            var list = new List<Evaluator>();
            // Rows are converted one at a time into a plain List, unlike the methods below, which
            // convert the whole query into an EvaluatorList.
            foreach (var evaluator in evaluatorData)
                list.Add(evaluator.ConvertTo<statusevaluator, Evaluator>(_dataSourceName, thisSession: _session));
            return list;
        }

        public EvaluatorList GetEvaluatorsBySourceStepInOrder(long sourceStepID)
        {
            var query = _context.GetEvaluatorsBySourceStepInOrder(sourceStepID);
            return query.ConvertTo<statusevaluator, EvaluatorList>(_dataSourceName, thisSession: _session);
        }

        public EvaluatorList GetEvaluatorsByTargetStep(long targetStepID)
        {
            var query = _context.GetEvaluatorsByTargetStep(targetStepID);
            return query.ConvertTo<statusevaluator, EvaluatorList>(_dataSourceName, thisSession: _session);
        }

        public Evaluator GetEvaluatorByID(long id)
        {
            var query = _context.GetEvaluatorByID(id);
            // An unknown ID gives a null query and therefore a null evaluator, not an exception.
            if (query == null)
                return null;

            return query.ConvertTo<statusevaluator, Evaluator>(_dataSourceName, thisSession: _session);
        }

        public Dictionary<long, string> GetStatusStepNamesByEvaluatorTargets(long[] targetIDs)
        {
            var result = new Dictionary<long, string>();
            // An empty ID array returns an empty dictionary without touching the context.
            if (targetIDs.Length > 0)
            {
                List<statusstep> list = null;
                // Above InClauseLimit the IDs are split by Chunk and each chunk is queried
                // separately; the first chunk's result list becomes the accumulator and later
                // results are appended to it.
                if (targetIDs.Length > BatchDataUtilities.InClauseLimit)
                {
                    foreach (var chunk in
                        BatchDataUtilities.Chunk(targetIDs))
                    {
                        if (list == null)
                        {
                            list = _context.GetStatusStepNamesByTargetID(new InClauseList(chunk));
                        }
                        else
                        {
                            list.AddRange(_context.GetStatusStepNamesByTargetID(new InClauseList(chunk)));
                        }
                    }
                }
                else
                {
                    list = _context.GetStatusStepNamesByTargetID(new InClauseList(targetIDs));
                }
                foreach (var row in list)
                {
                    // A step number seen twice keeps its first name; the check also stops
                    // Dictionary.Add from throwing on a duplicate key.
                    if (!result.ContainsKey(row.statusstepnum))
                        result.Add(row.statusstepnum, row.statusname);
                }
            }
            return result;
        }

        public void SaveEvaluator(Evaluator evaluator)
        {
            bool exists;
            var statusData = evaluator.As<Evaluator, statusevaluator>();
            // An evaluator with a Value is matched by value, otherwise by the plain existence
            // check; a match is updated and anything else is inserted.
            if (evaluator.Value != null)
            {
                exists = _context.EvaluatorExistsByValue(statusData);
            }
            else
            {
                exists = _context.EvaluatorExists(statusData);
            }

            if (exists)
            {
                _context.UpdateEvaluator(statusData);
            }
            else
            {
                _context.InsertEvaluator(statusData);
            }
        }
    }
}
