/*
 * Queries message-item workflow containers by delegating almost all work to the
 * WorkflowTablesQueryWrapper owned by the queue strategy. The constructor adds a
 * MessageItemTypeQueryElement to that wrapper. Display and sort attribute calls are forwarded to
 * the wrapper, while every keyword-type variant is refused by returning false. Execute and
 * ExecuteCount compile SQL from the wrapper with parameterization suppressed and run it through
 * EISMessageItemDataAccess. Execute wraps the open reader in WrappedMessageItemTypeResultsBase
 * inside a MessageItemTypeWorkItemResults. Several flags are fixed values whose setters discard
 * input.
 */
using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Types;
using System.Collections.Generic;
using System.Text;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{

    public class MessageItemTypeWorkItemQuery : IWorkItemQueryImpl
    {
        /// <summary>
        /// Taken from the strategy rather than created here. Elements, display items and sorts
        /// added through this query therefore change the strategy's own wrapper.
        /// </summary>
        private readonly WorkflowTablesQueryWrapper _workflowTablesQueryWrapper;
        private readonly Session _session;
        private readonly Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal _queueQueryStrategy;
    

        public MessageItemTypeWorkItemQuery(ISession session, Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal strategy) : this(session, strategy, null)
        {}
        
        /// <summary>
        /// Both guards run before the casts, so null fails with the guard's error rather than a
        /// NullReferenceException. The session must be a Meldanix.Core.Session, or the cast throws.
        /// </summary>
        public MessageItemTypeWorkItemQuery(ISession session, Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal strategy, object sourceQuery)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));

            _session = (Session)session;
            _queueQueryStrategy = strategy;
            _workflowTablesQueryWrapper = _queueQueryStrategy.WorkflowTablesQueryWrapper;
            // Added at construction, so it is already in the wrapper before Execute, ExecuteCount
            // or GenerateSQL compile anything.
            _workflowTablesQueryWrapper.AddQueryElement( new MessageItemTypeQueryElement());


        }
        
        internal bool   IncludeAssignments
        { get; set; }

        public List<QueryDisplayItem>   DisplayItems
        {
            get { return _workflowTablesQueryWrapper.DisplayItems; }
        }

        public WorkflowTablesQueryWrapper   WorkflowTablesQueryWrapper
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsPartOfCompoundQuery { get; set; }

        void    InitializeSort()
        {
        }

        /// <summary>
        /// This and the following fixed flags ignore assigned values. RespectSecurityKeywords
        /// always reads false.
        /// </summary>
        public bool  RespectSecurityKeywords
        {
            get { return false; } set { }
        }

        public bool RespectAutoFeed
        {
            // Auto-feed is respected only when the strategy is not retrieving assignments. With
            // RetrieveAssignments true, this reads false.
            get { return !Strategy.Settings.RetrieveAssignments; }
        }

        public bool EnforceUserGroupSecurity
        {
            get { return true; } set { }
        }

        public bool ForceDistinctResults
        {
            get { return false; } set { }
        }

        public bool AllowSort
        {
            get { return true; } set { }
        }

        public bool AllowDefaultSort
        {
            get { return true; } set { }
        }

        public IQueueQueryStrategy   Strategy
        {
            get { return (IQueueQueryStrategy)_queueQueryStrategy; }
        }

        public bool AddToHistory
        {
            get { throw new NotImplementedException(); } set { throw new NotImplementedException(); }
        }

        public bool SupportsGenerateQueryMethod
        {
            get { return false; }
        }


        public void AddWorkItemTypeID(long id)
        { }

        public void AddUniqueWorkItemID(long id, long contentclassnum)
        { }

        public Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemResultsImpl Execute()
        {
            // The false flag asks for the row query rather than the count form used by
            // ExecuteCount. Both paths suppress parameterization the same way.
            var             cop     = _workflowTablesQueryWrapper.GenerateSQL(false);
            cop.SuppressParameterization = true;
            return Execute(cop);
        }

        /// <summary>
        /// A caller-supplied operation runs as given, and its parameterization setting is not
        /// changed here. Disposing the returned results disposes the wrapped results that hold this
        /// reader.
        /// </summary>
        public Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemResultsImpl Execute(CompiledOperation cop)
        {
            Guard.VerifyArgumentNotNull(cop, nameof(cop));
            
            var             messageItemdAcess  = new EISMessageItemDataAccess(_session);
            var             reader      = messageItemdAcess.GetDataOperation().ExecuteReader(cop);
            var             results     = new WrappedMessageItemTypeResultsBase(_session, reader, DisplayItems);
            // Gives the results a reference back to this query. MessageItemTypeWorkItemResults
            // exposes it through its Query property.
            results.Query = this;
            return(new MessageItemTypeWorkItemResults(_session, results));
        }

        public long ExecuteCount()
        {
            // The true flag compiles the count form of the same wrapper state, so the count
            // matches what Execute would read.
            CompiledOperation cop = _workflowTablesQueryWrapper.GenerateSQL( true);
            cop.SuppressParameterization = true;
            return new EISMessageItemDataAccess(_session).GetCount(cop);
        }


        public List<ParameterInfo>  GenerateQuery(  StringBuilder queryBuilder)
        {
            throw new NotImplementedException();
        }

        public CompiledOperation    GenerateSQL(bool count)
        {
            // Returns the wrapper's compiled operation unchanged. Unlike Execute and ExecuteCount,
            // it does not suppress parameterization.
            return _workflowTablesQueryWrapper.GenerateSQL(count);
        }

        /// <summary>
        /// Produces a readable SQL string for the session's data source. The AddInstitution setting
        /// it turns off stays false on the shared strategy settings for any later compile.
        /// </summary>
        private string  GenerateSQL()
        {
            ((IQueueQueryStrategy)_queueQueryStrategy).Settings.AddInstitution = false;
            CompiledOperation   cop = _workflowTablesQueryWrapper.GenerateSQL( false);
            cop.SuppressParameterization = true;
            return cop.GetDebugString(Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName));
        }

        public bool AddDisplayAttribute(DisplayItemAttribute attribute)
        {
            return _workflowTablesQueryWrapper.AddDisplayAttribute( attribute);
        }

        public bool AddDisplayItem(QueryDisplayItem item)
        {
            return _workflowTablesQueryWrapper.AddDisplayItem( item);
        }

        /// <summary>
        /// Keyword types do not apply to message items. All of these overloads, and the sort
        /// versions below, return false to report that nothing was added.
        /// </summary>
        public bool AddDisplayKeywordType( KeywordType keytype)
        {
            return false;
        }

        public bool AddDisplayKeywordType( string name)
        {
            return false;
        }

        public bool AddDisplayKeywordType( long id)
        {
            return false;
        }

        /// <summary>
        /// Sort attributes go to the shared wrapper, like display items. ClearSort and
        /// ClearSortAndDisplay undo them there.
        /// </summary>
        public bool AddSortAttribute( DisplayItemAttribute attribute)
        {
            return _workflowTablesQueryWrapper.AddSortAttribute( attribute);
        }

        public bool  AddSortAttribute( DisplayItemAttribute attribute,DisplayItemOrder order)
        {
            return _workflowTablesQueryWrapper.AddSortAttribute(    attribute,order);
        }

        public bool  AddSortKeywordType(    KeywordType keytype)
        {
            return false;
        }

        public bool  AddSortKeywordType(    KeywordType         keytype,
                                            DisplayItemOrder    order)
        {
            return false;
        }

        public bool  AddSortKeywordType(    string              name)
        {
            return false;
        }

        public bool  AddSortKeywordType(    string              name,
                                            DisplayItemOrder    order)
        {
            return false;
        }

        public bool  AddSortKeywordType(    long                id)
        {
            return false;
        }

        public bool AddSortKeywordType(     long                id,
                                            DisplayItemOrder    order)
        {
            return false;
        }

        public void ClearDisplay()
        {
            _workflowTablesQueryWrapper.ClearDisplay();
        }

        public void ClearSort()
        {
            _workflowTablesQueryWrapper.ClearSort();
        }

        public void ClearSortAndDisplay()
        {
            _workflowTablesQueryWrapper.ClearSortAndDisplay();
        }

        /// <summary>
        /// MemberwiseClone is shallow. The clone shares the same session, strategy and wrapper, so
        /// display or sort changes made through either query affect both.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone() as MessageItemTypeWorkItemQuery;
        }
    }
}
