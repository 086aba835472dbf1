/*
 * Steps for relating a document to an existing one, whose parameters set the order:
 * GetRelatedDocument's result feeds FindAssociationType, and both results go into
 * GetRelationshipBuilder.
 */
using System;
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Finds the related document and its association type, then makes a builder for the
    /// relationship.
    /// </summary>
    public interface IDocumentRelationshipProcessor 
    {
        IRepositoryDocument GetRelatedDocument();
        IAssociationTypeResult FindAssociationType(IRepositoryDocument relatedDocument);

        /// <summary>
        /// Also needs the transaction root and the document entry, which the two earlier steps do
        /// not take.
        /// </summary>
        IRelationshipBuilder GetRelationshipBuilder(
            TransactionRoot root,
            IRepositoryDocument relatedDocument, 
            IDocumentEntry documentEntry, 
            IAssociationTypeResult type);
    }
}
