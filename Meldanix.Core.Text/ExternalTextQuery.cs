/*
 * Search filters, sorting and display choices are set up on one DocumentQuery, either created in
 * the first constructor or supplied to the second. Every Add method hands its arguments to that
 * query and passes back its Boolean result unchanged, so a false return comes from DocumentQuery
 * itself. The TextSearchProperties are stored and left unused until Execute. Execute then runs the
 * query and wraps the raw results with the session and those properties.
 */
using Meldanix.Types;
using Meldanix.Core.PlatterManagement;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using System;
using System.Collections.Generic;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Text
{
	/// <summary>
	/// Thin wrapper that passes each filter straight to the underlying DocumentQuery and, on
	/// Execute, attaches the text search properties to the results.
	/// </summary>
	public class ExternalTextQuery
	{
        /// <summary>
        /// Kept so each Execute call can hand the same session to the results wrapper.
        /// </summary>
        private Session _session;
        private DocumentQuery _query;
        /// <summary>
        /// Passed to every results wrapper as it is; nothing in this class reads or changes it.
        /// </summary>
        private TextSearchProperties _props;

        /// <summary>
        /// Builds a fresh DocumentQuery on the session, so no filters are set until the Add methods
        /// are called.
        /// </summary>
        public ExternalTextQuery(Session session, TextSearchProperties properties)
        {

            // Both arguments are checked before anything is stored, so a null argument stops
            // construction.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(properties, "properties");

            _session = session;
            _query = new DocumentQuery(session);
            _props = properties;
        }
        /// <summary>
        /// Takes in a DocumentQuery object and wraps the functionality of a
        /// text search query.
        /// </summary>
        /// <param name="session">the current sessions</param>
        /// <param name="query">the DocumentQuery to be wrapped</param>
        public ExternalTextQuery(Session session,
            TextSearchProperties properties,
            DocumentQuery query
        )
        {

            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(query, "query");

            // Execute later runs this supplied query, together with any filters added through this
            // wrapper.
            _session = session;
            _query = query;
            _props = properties;
        }

        /// <summary>
        /// The keyword overloads differ only in how the keyword is identified: by Keyword object,
        /// by id, or by name.
        /// </summary>
        public Boolean AddKeyword(Keyword key)
        {
            return _query.AddKeyword(key);
        }

        public Boolean AddKeyword(Keyword key,
            KeywordOperator op,
            KeywordRelation relation
        )
        {
            return _query.AddKeyword(key, op, relation);
        }

        /// <summary>
        /// The value is passed as a string, and any conversion to the keyword's data type is left
        /// to DocumentQuery.
        /// </summary>
        public Boolean AddKeyword(long id, string value)
        {
            return _query.AddKeyword(id, value);
        }

        public Boolean AddKeyword(long id,
            string value,
            KeywordOperator op,
            KeywordRelation relation
        )
        {
            return _query.AddKeyword(id, value, op, relation);
        }

        public Boolean AddKeyword(string name, string value)
        {
            return _query.AddKeyword(name, value);
        }

        public Boolean AddKeyword(string name,
            string value,
            KeywordOperator op,
            KeywordRelation relation
        )
        {
            return _query.AddKeyword(name, value, op, relation);
        }

        public Boolean AddDocumentType(DocumentType docType)
        {
            return _query.AddDocumentType(docType);
        }

        public Boolean AddDocumentType(long id)
        {
            return _query.AddDocumentType(id);
        }

        public Boolean AddDocumentType(string name)
        {
            return _query.AddDocumentType(name);
        }

        public Boolean AddDocumentTypeGroup(DocumentTypeGroup group)
        {
            return _query.AddDocumentTypeGroup(group);
        }

        public Boolean AddDocumentTypeGroup(long id)
        {
            return _query.AddDocumentTypeGroup(id);
        }

        public Boolean AddDocumentTypeGroup(string name)
        {
            return _query.AddDocumentTypeGroup(name);
        }

        public Boolean AddNoteType(NoteType noteType)
        {
            return _query.AddNoteType(noteType);
        }

        public Boolean AddNoteType(long id)
        {
            return _query.AddNoteType(id);
        }

        public Boolean AddNoteType(string name)
        {
            return _query.AddNoteType(name);
        }

        /// <summary>
        /// Passes the text to AddNoteText, so it is handled as note text.
        /// </summary>
        public Boolean AddNoteText(string text)
        {
            return _query.AddNoteText(text);
        }

        /// <summary>
        /// Unlike the other filter methods, this returns nothing, so callers get no success flag
        /// for an ID range.
        /// </summary>
        public void AddIDRange(long startID, long endID)
        {
            _query.AddIDRange(startID, endID);
        }

        public Boolean AddDateRange(DateTime startDate, DateTime endDate)
        {
            return _query.AddDateRange(startDate, endDate);
        }

        public Boolean AddBatch(long id)
        {
            return _query.AddBatch(id);
        }

        /// <summary>
        /// Sort and display settings go to the same wrapped query, so they shape the results that
        /// Execute returns.
        /// </summary>
        public Boolean AddSortAttribute(
            DisplayItemAttribute attribute,
            DisplayItemOrder order
        )
        {
            return this._query.AddSortAttribute(attribute, order);
        }

        public Boolean AddSortKeywordType(KeywordType keyType, DisplayItemOrder order)
        {
            return this._query.AddSortKeywordType(keyType, order);
        }

        public Boolean AddDisplayAttribute(DisplayItemAttribute attribute)
        {
            return this._query.AddDisplayAttribute(attribute);
        }

        public Boolean AddDisplayKeywordType(KeywordType keyType)
        {
            return this._query.AddDisplayKeywordType(keyType);
        }

        public void ClearSort()
        {
            this._query.ClearSort();
        }

        /// <summary>
        /// Returns whatever list the wrapped query exposes; no copy is made here.
        /// </summary>
        public List<QueryDisplayItem> DisplayItems { get { return this._query.DisplayItems; } }

        /// <summary>
        /// Each call runs the query again and builds a new results wrapper, because no results are
        /// cached here.
        /// </summary>
        public ExternalTextQueryResults Execute()
        {
            return new ExternalTextQueryResults(_session, _query.Execute(), _props);
        }

		/// <summary>
		/// maxResults is passed to the results wrapper, not to the document query itself.
		/// </summary>
		public ExternalTextQueryResults Execute(short maxResults)
		{
            return new ExternalTextQueryResults(_session, _query.Execute(), _props, maxResults);
        }
	}
}
