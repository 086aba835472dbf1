/*
 * Base class for medical records services. It exposes an MRMModule built from the service's
 * session and a helper that fills each document's RenditionID from a rendition lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
#region Using Directives

using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Core.MedicalRecords.Facade;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Core.Canvas;
using System.Web;

#endregion

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Abstract class that provides basic implementation for a Medical Records Service
    /// </summary>
    public abstract class MRMServiceClassBase : ServiceClassBase
    {
        #region Constructors
        internal MRMServiceClassBase() : base()
        {

        }
        #endregion
        #region Properties

        internal MRMModule MRMModule
        {
            // A new MRMModule is built on every read, from whatever Session holds at that moment;
            // nothing is cached.
            get { return new MRMModule(this.Session); }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Changes the documents in place and returns the same list it was given, doing one
        /// rendition lookup per document.
        /// </summary>
        protected MedicalRecordsDocumentList updateRenditionId(Session session, MedicalRecordsDocumentList documents)
        {
            foreach (MedicalRecordsDocument document in documents)
            {
                Rendition oData = Meldanix.Core.Canvas.DocumentHelper.GetRenditionFromIds(session, document.ID, -1, -1, false, false);
                // RenditionID receives the rendition's FileTypeID.
                document.RenditionID = oData.FileTypeID;
            }
            return documents;
        }
        #endregion
    }
}
