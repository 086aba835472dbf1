/*
 * Restricts a generated query to items whose itemnum is in a fixed list of document IDs. The list
 * comes either from the Document_Link system keywords on a given document or directly from the
 * caller. GetWhereClause turns it into an IN list with one numeric parameter per ID. Clone copies
 * the list, and both equality and hashing depend on the IDs and their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
    /// <summary>
    /// The document handle query element.
    /// </summary>
    internal class DocumentHandleQueryElement : CustomQueryElementBase, IEquatable<DocumentHandleQueryElement>
    {
        /// <summary>
        /// Document item numbers.
        /// </summary>
        private List<long> _documentIDs;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentHandleQueryElement" /> class.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="document">The parent document.</param>
        public DocumentHandleQueryElement(string dataSourceName, IWorkItem document)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(document);

            // The keyword type is resolved for the data source so that only Document_Link keywords
            // on the document are read. The document must implement IWorkItemWithKeywords, or the
            // cast below throws.
            KeywordType keywordType = KeywordType.GetSystemKeywordType(dataSourceName, Meldanix.Keywords.SystemKeywordTypes.Document_Link);
            KeywordList keywords = new KeywordList();
            keywords.AddRange(((IWorkItemWithKeywords)document).GetKeywordsOfType(keywordType).Cast<Keyword>());
            this._documentIDs = new List<long>();

            foreach (Keyword keyword in keywords)
            {
                // Null and blank keywords are skipped; each remaining raw value becomes a long ID,
                // in keyword order.
                if (keyword != null && !keyword.IsBlank)
                {
                    this._documentIDs.Add(Convert.ToInt64(keyword.RawValue));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentHandleQueryElement" /> class.
        /// </summary>
        /// <param name="documentIDs">The document IDs.</param>
        public DocumentHandleQueryElement(IEnumerable<long> documentIDs)
        {
            Guard.DoNotVerify(documentIDs);
            this._documentIDs = new List<long>();
            // The IDs are copied into a new list, so later changes to the caller's collection do
            // not reach this element.
            this._documentIDs.AddRange(documentIDs);
        }

        #region Overrides

        /// <inheritdoc />
        public override string TableName
        {
            get { return string.Empty; }
        }

        /// <inheritdoc />
        public override bool JoinToPrimary
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override object Clone()
        {
            var clone = this.MemberwiseClone() as DocumentHandleQueryElement;
            // MemberwiseClone alone would share the list, so a new copy keeps the clone's IDs
            // independent of this element's.
            clone._documentIDs = new List<long>(this._documentIDs);

            return clone;
        }

        /// <inheritdoc />
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            return false;
        }

        /// <inheritdoc />
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // With no IDs, nothing is appended and false is returned, so an empty IN list is never
            // written.
            if (this._documentIDs.Count == 0)
            {
                return false;
            }

            QueryGeneratorState state = queryState;
            // Each ID becomes a ? placeholder with a numeric parameter added in the same order.
            // IDs 7 and 9 produce alias.itemnum in ( ?, ? ) with parameters 7, then 9.
            state.Builder.AppendFormat("{0}.itemnum in ( ", this.PrimaryElement.Alias);
            bool first = true;
            foreach (long id in this._documentIDs)
            {
                if (!first)
                {
                    state.Builder.Append(", ");
                }
                else
                {
                    first = false;
                }

                state.Builder.Append('?');
                state.AddParameter(DataType.Numeric, id);
            }

            state.Builder.Append(" )");
            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            int hash = 0;
            int basis = 1;

            foreach (long id in this._documentIDs)
            {
                // Each ID is cut to its low 32 bits and weighted by a growing power of 29. IDs 7
                // then 9 give 7 ^ 261 = 258, while 9 then 7 give 9 ^ 203 = 194, so order changes
                // the hash.
                var x = (int)id;
                hash ^= x * basis;
                basis *= 29;
            }

            return hash;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);
            return Equals<DocumentHandleQueryElement>(obj, this);
        }

        /// <inheritdoc />
        public bool Equals(DocumentHandleQueryElement other)
        {
            Guard.DoNotVerify(other);
            // Lists are equal only with the same length and the same IDs in the same positions,
            // matching the order-sensitive hash.
            if (this._documentIDs.Count != other._documentIDs.Count)
            {
                return false;
            }

            for (int i = 0; i < this._documentIDs.Count; i++)
            {
                if (this._documentIDs[i] != other._documentIDs[i])
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
