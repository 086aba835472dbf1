using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Class that gets/sets the properties for the DisplayDocumentList method.
    /// </summary>
    /// <seealso cref="UnityClientAutomation.DisplayDocumentList"/>
    public sealed class DisplayDocumentListProperties : QueryDateRangeBase<DisplayDocumentListProperties>
    {
        #region Fields

        private CustomQuery _customQuery;
        private IEnumerable<DocumentType> _documentTypes;

        #endregion

        #region Constructor

        internal DisplayDocumentListProperties() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the custom query to execute.
        /// </summary>
        /// <remarks>Setting this property will also set the <see cref="QueryType"/> property to
        /// <see cref="Automation.QueryType.CustomQuery"/>.</remarks>
        public CustomQuery CustomQuery
        {
            get { return _customQuery; }
            // Setting this switches QueryType, so whichever of CustomQuery and DocumentTypes was
            // set last decides the query that runs.
            internal set
            {
                _customQuery = value;
                this.QueryType = QueryType.CustomQuery;
            }
        }

        /// <summary>
        /// Gets a collection of document types that a document can be.
        /// </summary>
        public IEnumerable<DocumentType> DocumentTypes
        {
            get { return _documentTypes; }
            // The sequence is kept, not copied, so later changes to the caller's collection show
            // up when the IDs are read.
            internal set
            {
                _documentTypes = value;
                this.QueryType = QueryType.DocumentTypeQuery;
            }
        }

        /// <summary>
        /// Gets the document type ID's.
        /// </summary>
        internal IEnumerable<long> DocumentTypeIDs
        {
            // Lazy projection that is read when the request is sent. It throws if only a custom
            // query was set, because the list is then null.
            get { return _documentTypes.Select(dt => dt.ID); }
        }

        /// <summary>
        /// Stays Unknown until a factory sets one of the two queries. With Unknown,
        /// DisplayDocumentList sends nothing.
        /// </summary>
        internal QueryType QueryType { get; private set; }

        #endregion
    }
}
