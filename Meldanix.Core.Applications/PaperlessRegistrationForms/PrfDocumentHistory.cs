using System;
using Meldanix.Core.Applications.PaperlessRegistrationForms.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// The meldanix core object that represents the document history of a PRF
    /// </summary>
    public sealed class PrfDocumentHistory : DataObjectContainer<prfdocumenthist>
    {
        /// <summary>
        /// Gets/Sets the date signed
        /// </summary>
        public DateTime DateSigned
        {
            // Each property reads and writes the wrapped data object directly, so changes are kept
            // by the next Save.
            get => base.dataObject.datesigned;
            set => base.dataObject.datesigned = value;
        }

        /// <summary>
        /// Gets/Sets the document id
        /// </summary>
        public long DocumentID
        {
            get => base.dataObject.itemnum;
            set => base.dataObject.itemnum = value;
        }

        /// <summary>
        /// Gets/Sets the document type id
        /// </summary>
        public long DocumentTypeID
        {
            get => base.dataObject.itemtypenum;
            set => base.dataObject.itemtypenum = value;
        }

        /// <summary>
        /// Gets/Sets the prf pending set id
        /// </summary>
        public long PrfPendingSetID
        {
            get => base.dataObject.prfpendingsetnum;
            set => base.dataObject.prfpendingsetnum = value;
        }

        /// <summary>
        /// Saves the document history object
        /// </summary>
        /// <param name="dataSourceName">Meldanix sql data source name</param>
        /// <param name="prfDocumentHistory">The doc history object to save</param>
        /// <returns>The result of the insert into the DB</returns>
        public static bool Save(string dataSourceName, PrfDocumentHistory prfDocumentHistory)
        {
            var prfDataAccess = new PaperlessRegistrationFormsDataAccess(dataSourceName);
            // Always inserts a new row; the boolean is the insert result from the data access
            // layer.
            return prfDataAccess.Insert(prfDocumentHistory);
        }
    }
}
