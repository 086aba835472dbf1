using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using Meldanix.Keywords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Base class for all query-related entities.
    /// </summary>
    /// <typeparam name="TqueryState"></typeparam>
    /// <typeparam name="Tresults"></typeparam>
    public abstract class QueryBase<TqueryState, Tresults> : QueryBase, ICloneable
        where TqueryState : QueryState, new()
        where Tresults : DataObjectResultsSkeleton
    {
        /// <summary>
        /// Executes the query and return the results.
        /// </summary>
        /// <returns></returns>
        public abstract Tresults Execute();
        /// <summary>
        /// Executes the query and return the results.
        /// </summary>
        /// <returns></returns>
        public abstract TcustomResults Execute<TcustomResults>()
            where TcustomResults : Tresults, new();

        protected QueryBase(Session session)
            : base(session, new TqueryState())
        {
        }

        /// <summary>
        /// Typed view of the base state; it returns null if the state was replaced with another
        /// state type.
        /// </summary>
        protected internal new TqueryState State
        {
            get
            {
                return base.State as TqueryState;
            }
            set
            {
                base.State = value;
            }
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // A memberwise copy would share the state, so the state is cloned separately.
            QueryBase<TqueryState, Tresults> qb = this.MemberwiseClone() as QueryBase<TqueryState, Tresults>;
            qb.State = this.State.Clone() as TqueryState;
            qb.GeneratorOptions = this.GeneratorOptions;
            return qb;
        }
    }

    public abstract class QueryBase : ICloneable
    {
        #region Member Variables

        private readonly Session _session;
        private QueryState _state;
        /// <summary>
        /// New queries start secure; Clear instead sets Secure only when the session's signed
        /// properties ask for query security.
        /// </summary>
        private QueryGeneratorOptions _options = QueryGeneratorOptions.AllowSort|QueryGeneratorOptions.Secure|QueryGeneratorOptions.AllowDefaultSort;

        #endregion //Member Variables

        /// <summary>
        /// Builds the query (typically build with <see cref="GenerateQuery"/>)
        /// </summary>
        /// <param name="query">The Dynamic Query.</param>
        public abstract void GenerateDynamicQuery(DynamicQuery query);

        /// <summary>
        /// Builds the query using the query's state.
        /// </summary>
        /// <param name="query">A string builder to store the query in.</param>
        /// <returns>Query parameters.</returns>
        public abstract List<ParameterInfo> GenerateQuery(StringBuilder query);


        #region C-Tors

        protected QueryBase(Session session, QueryState state)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(state, "state");

            this._session = session;
            this._state = state;
        }
        #endregion //C-Tors

        #region Properties

        /// <summary>
        /// Counts this query against the session's query consumption.
        /// </summary>
        protected void consumeQuery()
        {
            _session.ConsumeQuery();
        }

        internal Session Session
        {
            get
            {
                return _session;
            }
        }

        internal QueryGeneratorOptions GeneratorOptions
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
            }
        }

        protected internal QueryState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Generates the SQL for this query using the dynamic query layer.
        /// </summary>
        /// <param name="count">Whether it's a count query or not.</param>
        /// <returns></returns>
        public IQuery GenerateDynamicSQL(bool count)
        {
            // Count is set only while this query is generated and removed after, so later plain
            // queries are not counts; if generation throws the flag stays set.
            if (count)
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.Count, true);
            }

            DynamicQuery query = new DynamicQuery();
            GenerateDynamicQuery(query);
            IQuery iquery = query.Compile();
            iquery.SuppressParameterization = true;


            if (count)
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.Count, false);
            }
            return iquery;
        }

        /// <summary>
        /// Builds the query and returns a CompiledOperation with the query and parameters.
        /// </summary>
        public virtual CompiledOperation GenerateSQL(bool count)
        {
            if (count)
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.Count, true);
            }

            // An equal match on a synonym type can match one row many times, so Distinct is turned
            // on; unlike Count it stays on after generation.
            foreach (QueryKeyword qk in this.State.QueryKeywords)
            {
                if (qk.KeywordType.IsSynonym && qk.Operator == KeywordOperator.Equal)
                {
                    GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.Distinct, true);
                    break;
                }
            }

            StringBuilder sb = new StringBuilder(128);
            List<ParameterInfo> p = GenerateQuery(sb);

            if (count)
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.Count, false);
            }
            return new CompiledOperation(sb, p) { SuppressParameterization = true };
        }

        public virtual void Clear()
        {
            // Resets options to sorting only, dropping Distinct, history and other flags set
            // before.
            GeneratorOptions = QueryGeneratorOptions.AllowSort | QueryGeneratorOptions.AllowDefaultSort;
            if (Session.Authentication.SignedProperties.QuerySecurity)
            {
                GeneratorOptions |= QueryGeneratorOptions.Secure;
            }
            this.State.Clear();
        }


        #region Query Generator Options

        /// <summary>
        /// Determines if security should be applied to this query or not.
        /// </summary>
        public virtual bool Secure
        {
            get
            {
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.Secure);
            }
            protected set
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.Secure, value);
            }
        }

        /// <summary>
        /// Specifies if security keywords should be ignored during security.
        /// </summary>
        public virtual bool IgnoreSecurityKeywords
        {
            get
            {
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.IgnoreSecurityKeywords);
            }
            set
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.IgnoreSecurityKeywords, value);
            }
        }

        /// <summary>
        /// Specifies distinctness of the query.
        /// </summary>
        public virtual bool Distinct
        {
            get
            {
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.Distinct);
            }
            set
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.Distinct, value);
            }
        }

        /// <summary>
        /// Specifies whether or not to always select distinct, or only when necessary. This is used when filters
        /// are applied to this query.
        /// </summary>
        public virtual bool ForceDistinctResults
        {
            get
            {
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.ForceDistinctResults);
            }
            set
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.ForceDistinctResults, value);
            }
        }

        /// <summary>
        /// Determines if column display options should be respected in the query.
        /// </summary>
        public virtual bool CountDisplayColumns
        {
            get
            {
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.CountDisplayTokens);
            }
            set
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.CountDisplayTokens, value);
            }
        }

        /// <summary>
        /// Determines if sort options should be respected in the query.
        /// </summary>
        public virtual bool AllowSort
        {
            get
            {
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.AllowSort);
            }
            set
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.AllowSort, value);
            }
        }

        /// <summary>
        /// Determines if the default sort options should be respected.
        /// </summary>
        public virtual bool AllowDefaultSort
        {
            get { 
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.AllowDefaultSort); 
            }
            set {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.AllowDefaultSort, value);
            }
        }

        /// <summary>
        /// Determines if the query should be added to the history.
        /// </summary>
        public virtual bool AddToHistory
        {
            get 
            { 
                // History is never added for queries without security, whatever the flag says.
                if (!this.Secure)
                {
                    return false;
                }
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.AddToHistory);
            }
            set
            {
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.AddToHistory, value);
            }
        }

        /// <summary>
        /// Determines if the query should remove the query consumption count.
        /// </summary>
        public virtual bool ConsumeQuery
        {
            get 
            {
                return FlagUtility.IsFlagSet(GeneratorOptions, QueryGeneratorOptions.ConsumeQuery); 
            }
            set 
            { 
                GeneratorOptions = FlagUtility.SetFlag(GeneratorOptions, QueryGeneratorOptions.ConsumeQuery, value); 
            }
        }

        #endregion //Query Generator Options

        #endregion //Properties

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            QueryBase qb = this.MemberwiseClone() as QueryBase;
            qb._state = this._state.Clone() as QueryState;
            qb._options = this._options;

            return qb;
        }

        /// <summary>
        /// Returns the default value for null, so optional members can be cloned without a check.
        /// </summary>
        protected T cloneIfNotNull<T>(T obj) where T : ICloneable
        {
            if (obj != null)
            {
                return (T)obj.Clone();
            }
            return default(T);
        }
    }
}
