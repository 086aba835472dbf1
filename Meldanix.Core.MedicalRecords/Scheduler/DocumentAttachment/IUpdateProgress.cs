/*
 * Receives progress reports for document attachment as a free-text status and as the ID of the
 * document type currently being handled.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    internal interface IUpdateProgress
    {

        void UpdateProgressInformation(String status);

        /// <summary>
        /// Takes a numeric type ID; IDocTypeName.GetDocumentTypeName can turn such an ID into a
        /// name.
        /// </summary>
        void UpdateCurrentDocumentType(long docTypeID);
    }
}
