using System;
using System.Collections.Generic;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Batch details used to bridge data between
    /// client and server
    /// </summary>
    public class BatchDetails
    {
        //---------------------------------------
        //Public Methods
        //---------------------------------------
        #region Public Methods

        /// <summary>
        /// Batch constructor.
        /// </summary>
        /// <param name="batchName">Name of Batch</param>
        /// <param name="startDate">Batch Start Date</param>
        public BatchDetails(string batchName, DateTime startDate, long batchID, List<Document> documentList)
        {
            // Arguments are stored as given, so a null name or list replaces the field defaults
            // and is returned as null by the properties.
            _name = batchName;
            _startDate = startDate;
            _batchID = batchID;
            // The list is kept by reference, so changes the caller makes to it later show up
            // through Documents.
            _documents = documentList;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Name of Batch.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Batch Start Date.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
        }

        /// <summary>
        /// The ID of the batch.
        /// </summary>
        public long BatchID
        {
            get
            {
                return _batchID;
            }
        }

        /// <summary>
        /// The list of documents in this batch.
        /// </summary>
        public List<Document> Documents
        {
            get
            {
                return _documents;
            }
        }

        #endregion
        //---------------------------------------
        //Private Variables
        //---------------------------------------
        #region Private Variables

        private string _name = "";
        private DateTime _startDate;

        /// <summary>
        /// Stays -1 only when no constructor sets it; the only constructor shown always overwrites
        /// it.
        /// </summary>
        private long _batchID = -1;
        private List<Document> _documents = new List<Document>();

        #endregion
    }
}
