/*
 * Adapts a Meldanix.Core.DocumentQuery into a work item query. The constructor copies the caller's
 * query, or creates a new one, and then fixes its status and ConsumeQuery flag. Most members then
 * forward directly to that DocumentQuery. Members that need a queue strategy (both Execute
 * overloads, RespectAutoFeed and WorkflowTablesQueryWrapper) throw here and must be overridden by
 * a derived class. Clone gives each copy its own DocumentQuery.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.Query
{
    /// <summary>
    /// Document-backed work item query. All state sits in the wrapped DocumentQuery; this base
    /// throws for members only a derived class can answer.
    /// </summary>
    public class DocumentWorkItemQueryBase : IWorkItemQueryImpl, Meldanix.Core.ISortableQuery, ICloneable, IWorkItemQuery
    {
        /// <summary>
        /// Kept as the concrete Session type, because the constructor and derived classes need
        /// Session members that ISession may not expose.
        /// </summary>
        private readonly Meldanix.Core.Session _session;
        /// <summary>
        /// Every forwarding member reads this field. It is set by the constructor and Clone, and
        /// derived classes can replace it through the protected setter.
        /// </summary>
        private Meldanix.Core.DocumentQuery _documentQuery;

        public DocumentWorkItemQueryBase(ISession session, Meldanix.Core.DocumentQuery documentquery)
        {
            // Only the session is required. A null documentquery is allowed and leads to a fresh
            // DocumentQuery bound to this session.
            Guard.VerifyArgumentNotNull(session, nameof (session), (string) null);
            Guard.DoNotVerify(documentquery);
            // A direct cast, so a session of any other ISession implementation throws
            // InvalidCastException here, before any query is built.
            _session = (Meldanix.Core.Session) session;
            // Security checks are suspended only while the query is built or cloned here, so a
            // caller's query is copied even when the session could not construct it directly.
            using (((Meldanix.Core.Session) session).Security.OverrideDocumentQuerySecurityChecks())
                DocumentQuery = documentquery == null ? new Meldanix.Core.DocumentQuery((Meldanix.Core.Session) session) : documentquery.Clone() as Meldanix.Core.DocumentQuery;
            // Only normal-status documents count as work items, whatever status the passed query
            // had.
            DocumentQuery.DocumentStatus = Meldanix.Core.DocumentQuery.DocumentStatusOption.Normal;
            // ConsumeQuery is turned off on every instance; the flag lives on DocumentQuery.
            DocumentQuery.ConsumeQuery = false;
        }

        protected Meldanix.Core.Session Session => _session;

        public Meldanix.Core.DocumentQuery DocumentQuery
        {
            get => _documentQuery;
            // A query assigned through this setter after construction does not get the Normal
            // status or ConsumeQuery = false that the constructor applies.
            protected set => _documentQuery = value;
        }

        /// <summary>
        /// This is the inverse of IgnoreSecurityKeywords. Setting it to true stores
        /// IgnoreSecurityKeywords = false, and reading it back gives true.
        /// </summary>
        public bool RespectSecurityKeywords
        {
            get => !DocumentQuery.IgnoreSecurityKeywords;
            set => DocumentQuery.IgnoreSecurityKeywords = !value;
        }

        /// <summary>
        /// Any read on a plain DocumentWorkItemQueryBase throws InvalidOperationException, so
        /// callers need a derived instance.
        /// </summary>
        public virtual bool RespectAutoFeed => throw new InvalidOperationException("DocumentWorkItemQueryBase.RespectAutoFeed must be overridden in a derived class");

        public bool EnforceUserGroupSecurity
        {
            // Read-only in effect. The setter discards the value, so this always reports
            // DocumentQuery.Secure.
            get => DocumentQuery.Secure;
            set
            {
            }
        }

        public bool ForceDistinctResults
        {
            get => DocumentQuery.ForceDistinctResults;
            set => DocumentQuery.ForceDistinctResults = value;
        }

        public bool AllowSort
        {
            get => DocumentQuery.AllowSort;
            set => DocumentQuery.AllowSort = value;
        }

        public bool AllowDefaultSort
        {
            get => DocumentQuery.AllowDefaultSort;
            set => DocumentQuery.AllowDefaultSort = value;
        }

        /// <summary>
        /// Throws on read in the base, like RespectAutoFeed; a derived class supplies the wrapper.
        /// </summary>
        public virtual WorkflowTablesQuery.WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper => throw new InvalidOperationException("DocumentWorkItemQueryBase.WorkflowTablesQueryWrapper must be overridden in a derived class");

        /// <summary>
        /// Null in the base. The derived class returns its strategy, and its RespectAutoFeed
        /// depends on that.
        /// </summary>
        public virtual IQueueQueryStrategy Strategy => (IQueueQueryStrategy) null;

        public bool AddToHistory
        {
            get => DocumentQuery.AddToHistory;
            set => DocumentQuery.AddToHistory = value;
        }

        /// <summary>
        /// Always true, because GenerateQuery below is always available through the wrapped
        /// DocumentQuery.
        /// </summary>
        public bool SupportsGenerateQueryMethod => true;

        /// <summary>
        /// A plain auto-property held on this object, not on DocumentQuery. MemberwiseClone in
        /// Clone therefore carries its value to the copy.
        /// </summary>
        public bool IsPartOfCompoundQuery { get; set; }

        public void AddWorkItemTypeID(long doctypeid)
        {
            Guard.DoNotVerify(doctypeid);
            // Each call adds one more document type to the query's type filter.
            DocumentQuery.AddDocumentType(doctypeid);
        }

        public void AddUniqueWorkItemID(long itemid, long contentclassnum)
        {
            Guard.DoNotVerify(itemid);
            Guard.DoNotVerify(contentclassnum);
            // Only itemid is passed to DocumentQuery.AddID.
            DocumentQuery.AddID(itemid);
        }

        /// <summary>
        /// Both Execute overloads throw in the base, so results can only come from a derived class.
        /// </summary>
        public virtual Results.IWorkItemResultsImpl Execute() => throw new InvalidOperationException("DocumentWorkItemQueryBase.Execute(1) must be overridden in a derived class");

        public virtual Results.IWorkItemResultsImpl Execute(CompiledOperation cop)
        {
            Guard.DoNotVerify(cop);
            throw new InvalidOperationException("DocumentWorkItemQueryBase.Execute(2) must be overridden in a derived class");
        }

        /// <summary>
        /// Unlike Execute, counting runs on DocumentQuery, so it works even on the base class.
        /// </summary>
        public long ExecuteCount() => DocumentQuery.ExecuteCount();

        public List<ParameterInfo> GenerateQuery(StringBuilder querybuilder)
        {
            Guard.DoNotVerify(querybuilder);
            // The result is whatever DocumentQuery.GenerateQuery returns for the supplied builder.
            return DocumentQuery.GenerateQuery(querybuilder);
        }

        /// <summary>
        /// The count flag is passed on unchanged to DocumentQuery.GenerateSQL.
        /// </summary>
        public CompiledOperation GenerateSQL(bool count) => DocumentQuery.GenerateSQL(count);

        public List<Meldanix.Core.QueryDisplayItem> DisplayItems => DocumentQuery.DisplayItems;

        public bool AddDisplayAttribute(DisplayItemAttribute attribute)
        {
            // Documents have no queue-name column, so a request for it shows the document name.
            if (attribute == DisplayItemAttribute.WorkflowQueueName)
                attribute = DisplayItemAttribute.DocumentName;
            // Any attribute other than WorkflowQueueName passes through unchanged. The bool result
            // is DocumentQuery's own answer.
            return DocumentQuery.AddDisplayAttribute(attribute);
        }

        public bool AddDisplayItem(Meldanix.Core.QueryDisplayItem item)
        {
            Guard.DoNotVerify(item);
            return DocumentQuery.AddDisplayItem(item);
        }

        public bool AddDisplayKeywordType(Meldanix.Common.Core.Keywords.KeywordType keytype)
        {
            Guard.DoNotVerify(keytype);
            return DocumentQuery.AddDisplayKeywordType(keytype);
        }

        public bool AddDisplayKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return DocumentQuery.AddDisplayKeywordType(name);
        }

        public bool AddDisplayKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return DocumentQuery.AddDisplayKeywordType(id);
        }

        /// <summary>
        /// Sort overloads without an order argument leave the direction to DocumentQuery's own
        /// default. The overloads with one pass the given DisplayItemOrder on.
        /// </summary>
        public bool AddSortAttribute(DisplayItemAttribute attribute)
        {
            Guard.DoNotVerify(attribute);
            return DocumentQuery.AddSortAttribute(attribute);
        }

        public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
        {
            Guard.DoNotVerify(attribute);
            return DocumentQuery.AddSortAttribute(attribute, order);
        }

        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keytype)
        {
            Guard.DoNotVerify(keytype);
            return DocumentQuery.AddSortKeywordType(keytype);
        }

        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keytype, DisplayItemOrder order)
        {
            Guard.DoNotVerify(keytype);
            return DocumentQuery.AddSortKeywordType(keytype, order);
        }

        public bool AddSortKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return DocumentQuery.AddSortKeywordType(name);
        }

        public bool AddSortKeywordType(string name, DisplayItemOrder order)
        {
            Guard.DoNotVerify(name);
            return DocumentQuery.AddSortKeywordType(name, order);
        }

        public bool AddSortKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return DocumentQuery.AddSortKeywordType(id);
        }

        public bool AddSortKeywordType(long id, DisplayItemOrder order)
        {
            Guard.DoNotVerify(id);
            return DocumentQuery.AddSortKeywordType(id, order);
        }

        /// <summary>
        /// Removes display items only. ClearSort and ClearSortAndDisplay below handle sort items or
        /// both.
        /// </summary>
        public void ClearDisplay() => DocumentQuery.ClearDisplay();

        public void ClearSort() => DocumentQuery.ClearSort();

        public void ClearSortAndDisplay() => DocumentQuery.ClearSortAndDisplay();

        public virtual object Clone()
        {
            // MemberwiseClone shares the session and every other field; only the DocumentQuery is
            // copied, so sort and display changes stay separate.
            DocumentWorkItemQueryBase itemQueryBase = this.MemberwiseClone() as DocumentWorkItemQueryBase;
            // Replaces the copied reference, so display and sort changes on either query do not
            // reach the other.
            itemQueryBase.DocumentQuery = this.DocumentQuery.Clone() as Meldanix.Core.DocumentQuery;
            // The returned copy has the same runtime type as this instance, because
            // MemberwiseClone preserves it.
            return (object) itemQueryBase;
        }
    }
}
