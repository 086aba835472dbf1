#region Using Directives

using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

#endregion

namespace Meldanix.Core.UnityForms.Data
{
    /// <summary>
    /// Data access to the logged form field values of documents.
    /// </summary>
    public class FormFieldLogDataAccess : DataAccessBase, IFormFieldLogDataAccess
    {
        private DatabaseContext _databaseContext;

        /// <summary>
        /// Constructor with required OnBase data source name argument.
        /// </summary>
        /// <param name="datasource">OnBase data source name.</param>
        public FormFieldLogDataAccess(string datasource)
            : base(datasource)
        {
            // A separate database context is kept for the same data source given to the base
            // class.
            _databaseContext = new DatabaseContext(datasource);
        }

        /// <summary>
        /// Gets the form field log entries of a document.
        /// </summary>
        /// <param name="documentid">Document Identifier</param>
        /// <returns>List of original field values</returns>
        public IReadOnlyList<uflog> GetLogEntries(long documentid)
        {
            // Copies the rows into a new list so callers get a snapshot of the log entries for the
            // document.
            return new List<uflog>(GetDocumentFieldLogEntries.ExecuteList(NewDataOperation(), documentid)
                .Select(x => x.GetDataObject<uflog>()));
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
        }

        /// <summary>
        /// Built once and shared; the ITEMNUM value is supplied per call as the document id.
        /// </summary>
        private static readonly IQuery GetDocumentFieldLogEntries =
            Select.Columns(uflog.Columns.All)
                .From<uflog>()
                .Where.Column(uflog.Columns.ITEMNUM).Equals.Value
                .EndQuery;
    }
}
