/*
 * Combines several sub-queries into one SQL statement joined by UNION ALL and runs it through a
 * subclass's executeSQL. GenerateQuery pushes the compound's display items and its count and sort
 * flags down into each sub-query, then concatenates their SQL and parameters. It also records
 * whether any sub-query asked for secure or distinct results. The Secure and ForceDistinctResults
 * getters only report that recorded value, so they reflect the most recent generation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public abstract class CompoundQuery<TqueryState, Tresults> : SortableQuery<TqueryState, Tresults>
        where TqueryState : QueryState, new()
        where Tresults : DataObjectResultsSkeleton
    {
        private List<QueryBase> _queries = new List<QueryBase>();
        /// <summary>
        /// Starts true, so Secure reads true until GenerateQuery has run once; after that it holds
        /// the OR of the sub-queries' Secure flags.
        /// </summary>
        private bool _secure = true;
        private bool _forceDistinctResults = false;

        protected CompoundQuery(Session session) : base (session) { }

        protected abstract Tresults executeSQL(CompiledOperation cop);

        public override bool Secure
        {
            get { return _secure; }
        }

        public override bool ForceDistinctResults
        {
            get { return _forceDistinctResults; }
        }

        public void AddQuery(QueryBase query)
        {
            _queries.Add(query);
        }

        public long QueryCount
        {
            get { return _queries.Count;}
        }

        // Public method to execute a query with custom info in results object
        public override Tresults Execute()
        {
            StringBuilder queryString = new StringBuilder(128);
            var ps = GenerateQuery(queryString);
            // Empty SQL means no sub-query produced anything, so nothing is executed and null is
            // returned.
            if (queryString.Length == 0)
                return null;
            CompiledOperation cop = new CompiledOperation(queryString, ps);
            cop.SuppressParameterization = true;
            return executeSQL(cop);
        }

        // Public method to execute a query and return the count
        public long ExecuteCount()
        {
            CompiledOperation cop = GenerateSQL(true);
            var dataAccess = new DocumentDataAccess(Session);
            return dataAccess.GetCount(cop);
        }

        public override void Clear()
        {
            foreach (QueryBase query in _queries)
                query.Clear();
            _queries.Clear();
        }

        public override List<ParameterInfo> GenerateQuery(StringBuilder queryString)
        {
            bool secure = false;
            bool forceDistinctResults = false;
            bool useCount = false;

            // The capacity is only an initial size; the list grows to hold whatever each sub-query
            // returns.
            List<ParameterInfo> ps = new List<ParameterInfo>(_queries.Count * 5);

            for (int i = 0; i < _queries.Count; ++i)
            {
                // The separator is appended before the sub-query is generated, and these two
                // lengths let the loop remove it when that sub-query adds nothing. For example,
                // with "SELECT a" (8 chars) already built, the 13-character separator takes the
                // length to 21; if the next sub-query appends nothing, the length stays 21 and is
                // cut back to 8.
                int lengthBeforeSeparator = queryString.Length;
                if (i > 0 && queryString.Length > 0)
                    queryString.Append("\n\nUNION ALL\n\n");
                int lengthAfterSeparator = queryString.Length;

                _queries[i].State.DisplayItems.Clear();
                _queries[i].State.DisplayItems.AddRange(State.DisplayItems);

                // The count option comes from the compound's own options, not the sub-query's, and
                // every sub-query is then set to match it.
                if (GeneratorOptions.IsFlagSet(QueryGeneratorOptions.Count))
                    useCount = true;

                if (_queries[i].GeneratorOptions.IsFlagSet(QueryGeneratorOptions.Secure))
                    secure = true;

                if (_queries[i].GeneratorOptions.IsFlagSet(QueryGeneratorOptions.ForceDistinctResults))
                    forceDistinctResults = true;

                if (useCount)
                {
                    foreach (DocumentQuery query in _queries)
                        query.GeneratorOptions = query.GeneratorOptions.SetFlag(QueryGeneratorOptions.Count, true);
                }
                else
                {
                    foreach (DocumentQuery query in _queries)
                        query.GeneratorOptions = query.GeneratorOptions.SetFlag(QueryGeneratorOptions.Count, false);
                }

                // Only the last sub-query may get AllowSort, and only when the compound allows
                // sorting, there are display items and no count is wanted; every other sub-query,
                // and the last one when any condition fails, has sorting turned off.
                if (i == _queries.Count - 1 && GeneratorOptions.IsFlagSet(QueryGeneratorOptions.AllowSort)
                    && State.DisplayItems.Count > 0 && !useCount)
                    _queries[_queries.Count - 1].GeneratorOptions = _queries[_queries.Count - 1].GeneratorOptions.SetFlag(QueryGeneratorOptions.AllowSort, true);
                else
                    _queries[i].GeneratorOptions = _queries[i].GeneratorOptions.SetFlag(QueryGeneratorOptions.AllowSort, false);

                ps.AddRange(_queries[i].GenerateQuery(queryString));
                if (queryString.Length == lengthAfterSeparator)
                    queryString.Length = lengthBeforeSeparator;
            }

            _secure = secure;
            _forceDistinctResults = forceDistinctResults;
            return ps;
        }
    }
}
