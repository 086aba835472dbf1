using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Common;
    using Logging.Legacy;

    /// <summary>
    /// Medical Meaning Statement for a document type or document
    /// </summary>
    public class MeaningStatement : CoreDataObjectContainerSessionBased<Schema.meaningstatement>
    {		
		/// <summary>
		/// 	The ID of the Medical Meaning Statement	
		/// </summary>
        public long ID
        {
            get 
            {
                return this.dataObject.meanstatementnum;
            }
        }

        /// <summary>
        /// The meaning statement text
        /// </summary>
        public string Text 
        {
            get 
            {
                return this.dataObject.meanstatementtext;
            }
        }

        /// <summary>
        /// Stores the flags used for display options
        /// </summary>
        public long Flags { get; set; }

        /// <summary>
        /// Get a Meaning Statement by an id
        /// </summary>
        public static MeaningStatement GetMeaningStatementForID(Session session, long id)
        {
            MeaningStatementDataAccess accessor = new MeaningStatementDataAccess( session );
            return accessor.GetMeaningStatementForID(id);
        }

        /// <summary>
        /// Get Meaning Statements by docTypeID
        /// </summary>
        public static MeaningStatementList GetMeaningStatementsForDocTypeID(Session session, long docTypeID)
        {
             MeaningStatementDataAccess accessor = new MeaningStatementDataAccess( session );
             return accessor.GetMeaningStatementsForDocTypeID( docTypeID );
        }

        public static bool MeaningStatementsAvailableForDocTypeID(Session session, long docTypeID)
        {
            // Loads the full list just to count it; the result is true only when at least one
            // statement exists.
            return GetMeaningStatementsForDocTypeID(session, docTypeID).Count > 0;
        }
    }
}
