using System.Collections.Generic;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// Represents custom data saved to a case-document relationship.
    /// </summary>
    public class CaseXItemData
    {
        /// <summary>
        /// The wrapped row is shared by reference, so setters change the row the caller passed in.
        /// </summary>
        private readonly mrcasexitemdata _dataObject;

        /// <summary>
        /// A constructor that creates a new <see cref="CaseXItemData"/> for a specific <see cref="mrcasexitemdata"/>.
        /// </summary>
        /// <param name="dataObject">The specific <see cref="mrcasexitemdata"/> data object.</param>
        public CaseXItemData(mrcasexitemdata dataObject)
        {
            // No null check is made here, so a null row only fails on the first property access.
            _dataObject = dataObject;
        }

        /// <summary>
        /// Get or set the case ID for this <see cref="CaseXItemData"/> object.
        /// </summary>
        public long CaseID
        {
            get { return _dataObject.casenum; }
            set { _dataObject.casenum = value; }
        }

        /// <summary>
        /// Get or set the document ID for this <see cref="CaseXItemData"/> object.
        /// </summary>
        public long DocumentID
        {
            get { return _dataObject.itemnum; }
            set { _dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets the custom <see cref="CaseXItemData"/> object for the provided case ids.
        /// </summary>
        /// <param name="dataSourceName">Datasource to query for case x item data.</param>
        /// <param name="caseIDs">Case IDs to retrieve data for.</param>
        /// <returns>List of <see cref="CaseXItemData"/> for the provided case ids.</returns>
        public static IEnumerable<CaseXItemData> GetCaseXItemData(string dataSourceName, IEnumerable<long> caseIDs)
        {
            // A new database context is created on each call, and results are not cached.
            return new CaseXItemDataDataAccess(new DatabaseContext(dataSourceName)).GetCaseXItemData(caseIDs);
        }

        /// <summary>
        /// Removes a document from all cases.
        /// </summary>
        /// <param name="dataSourceName">The datasource to remove the item from.</param>
        /// <param name="documentID">The document to remove.</param>
        public static void RemoveDocumentFromCases(string dataSourceName, long documentID)
        {
            // This removes the document from every case in the data source, not from one case.
            new CaseXItemDataDataAccess(new DatabaseContext(dataSourceName)).RemoveDocumentFromCases(documentID);
        }
    }
}
