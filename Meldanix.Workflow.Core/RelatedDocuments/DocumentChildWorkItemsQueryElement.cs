/*
 * Adds a filter to a generated query that keeps only work items linked as children of one parent
 * document. The constructor rejects any work item that is not a document. GetFromClause joins the
 * child link table to the primary element, then joins the parent table through a shared child
 * batch number. GetWhereClause pins that parent row to the document's ID. Equality and hashing use
 * the parent's ID, class ID and work item type, so elements built from different objects for the
 * same document compare equal.
 */
using System;
using Meldanix.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
    /// <summary>
    /// A query element to return all the child work items for a given parent document.
    /// </summary>
    internal class DocumentChildWorkItemsQueryElement : CustomQueryElementBase, IEquatable<DocumentChildWorkItemsQueryElement>
    {
        /// <summary>
        /// The parent document to search on.
        /// </summary>
        private IWorkItem _parentDocument;

        /// <summary>
        /// Constructor with document reference.
        /// </summary>
        /// <param name="document">The parent document.</param>
        public DocumentChildWorkItemsQueryElement(IWorkItem document)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // Only documents are accepted; any other work item type throws, with the item's short
            // identification in the message.
            if (document.WorkItemType != WorkItemType.Document)
            {
                throw new Exception(document.IdentificationStringShort + " was passed, but a document is required");
            }

            this._parentDocument = document;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            var clone = this.MemberwiseClone() as DocumentChildWorkItemsQueryElement;
            clone._parentDocument = this._parentDocument;

            return clone;
        }

        /// <inheritdoc />
        public override string Alias
        {
            get { return "wfpxc"; }
        }

        /// <inheritdoc />
        public override string TableName
        {
            get { return "dranerel.workitemparentxchild"; }
        }

        /// <inheritdoc />
        public override bool JoinToPrimary
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // The alias is handed to the query state before any join text that uses it is
            // appended.
            queryState.CheckTableAlias(this.Alias);
            // The first join matches the primary element's itemnum to contentnum in the child link
            // rows. The second reaches the parent rows that share the same wfchildbatchnum, which
            // GetWhereClause then filters.
            queryState.Builder.Append("INNER JOIN " + this.TableName + " " + this.Alias +
            " ON (" + this.Alias + ".contentnum = " + this.PrimaryElement.Alias + ".itemnum AND " + this.Alias + ".wfcontenttype = 1) ");
            queryState.Builder.Append("INNER JOIN dranerel.workitemparent wfpi ON (wfpi.wfchildbatchnum = " + this.Alias + ".wfchildbatchnum) ");

            return true;
        }

        /// <inheritdoc />
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // The parent ID is written straight into the SQL text, so a document with ID 42
            // appends wfpi.contentnum = 42 AND wfpi.wfcontenttype = 1.
            queryState.Builder.Append(string.Format("wfpi.contentnum = {0} AND wfpi.wfcontenttype = 1", this._parentDocument.ID));

            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            int hash = 0;
            int basis = 1;

            // Each value is multiplied by a growing power of 29 (1, 29, 841) before being XORed
            // in, so the same number in a different field gives a different hash. Small
            // non-negative longs hash to themselves, so ID 10 and class ID 3 give 10 ^ 87 = 93
            // after two steps.
            long[] ids = { this._parentDocument.ID, this._parentDocument.ClassID, (int)this._parentDocument.WorkItemType };
            foreach (long id in ids)
            {
                hash ^= id.GetHashCode() * basis;
                basis *= 29;
            }

            return hash;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);
            return Equals<DocumentChildWorkItemsQueryElement>(obj, this);
        }

        /// <inheritdoc />
        public bool Equals(DocumentChildWorkItemsQueryElement other)
        {
            Guard.DoNotVerify(other);

            // These are the same three fields GetHashCode uses, so elements that are equal here
            // always hash alike.
            if (this._parentDocument.ID != other._parentDocument.ID ||
            this._parentDocument.ClassID != other._parentDocument.ClassID ||
            this._parentDocument.WorkItemType != other._parentDocument.WorkItemType)
            {
                return false;
            }

            return true;
        }
    }
}
