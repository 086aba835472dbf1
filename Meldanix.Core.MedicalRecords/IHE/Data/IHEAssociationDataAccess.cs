/*
 * Reads, updates and deletes rows of the iheassociation table through one DatabaseContext,
 * wrapping each row found in an IHEAssociation. All queries are built once as static objects with
 * positional placeholders, and each method binds its arguments in the order those placeholders
 * appear. The lookups that filter by association type pass an InClauseList for the IN clause and
 * keep only the first row returned, giving null when nothing matches. Deletes and availability
 * updates key on the registry object number column.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <remarks />
    internal class IHEAssociationDataAccess : IAssociationDataAccess
    {
        // Static Database Queries
        /// <remarks />
        private static readonly IEnumerable<InClauseList> associationTypesForDocumentRelationship = new List<InClauseList>()
        {
            new InClauseList(new List<AssociationType>() { AssociationType.Replaces,
                                                           AssociationType.Transforms,
                                                           AssociationType.HasTransformReference,
                                                           AssociationType.Summarizes,
                                                           AssociationType.HasQueryTransform,
                                                           AssociationType.HasSummaryReference })
        };

        /// <summary>
        /// Holds a single InClauseList, so the loop in GetDocumentEntryHasMember runs its query
        /// exactly once, matching any of BelongsTo, ContainedIn or HasMember.
        /// </summary>
        private static readonly IEnumerable<InClauseList> associationTypesForDocumentEntryHasMember = new List<InClauseList>()
        {
            new InClauseList(new List<AssociationType>() { AssociationType.BelongsTo, AssociationType.ContainedIn, AssociationType.HasMember })
        };

        /// <summary>
        /// Selects every column of the association whose registry object number equals the one
        /// bound value.
        /// </summary>
        private static readonly IQuery _fromID = Select
        .From<iheassociation>()
        .Where
        .Column(iheassociation.Columns.IHEREGISTRYOBJNUM)
        .Equals.Value
        .EndQuery;

        private static readonly IQuery _getSourceIDfromTargetID = Select
        .Distinct
        .Columns(iheassociation.Columns.IHETARGETNUM, iheassociation.Columns.IHESOURCENUM)
        .From<iheassociation>()
        .Where
        .Column(iheassociation.Columns.IHESOURCENUM)
        .Equals.Value
        .EndQuery;

        /// <summary>
        /// The bound value is compared with the source column. Only replacement associations
        /// (RPLC and RPLC_XFRM, as DocumentDeprecationProvider counts them) match, and only the
        /// first row is used.
        /// </summary>
        private static readonly IQuery _getReplacedTarget = Select
        .Columns(iheassociation.Columns.IHETARGETNUM, iheassociation.Columns.IHESOURCENUM)
        .From<iheassociation>()
        .Where
        .Column(iheassociation.Columns.IHESOURCENUM)
        .Equals.Value
        .And.Column(iheassociation.Columns.IHEASSOCIATIONTYPE).In.Values
        .EndQuery;

        #region Modifier Queries

        /// <remarks />
        private static readonly IModifierQuery _deleteAssociation = Delete<iheassociation>.Where
            .Column(iheassociation.Columns.IHEREGISTRYOBJNUM).Equals.Value
            .EndQuery;

        /// <remarks />
        private static readonly IModifierQuery _updateAvailabilityStatus = Update<iheassociation>.Set
            .Column(iheassociation.Columns.IHEAVAILABILITYSTATUS).Equals.Value
            .Where.Column(iheassociation.Columns.IHEREGISTRYOBJNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Data Query

        /// <summary>
        /// The entry ID is matched against the target column, so this finds associations pointing
        /// at the entry, limited to the types bound to the IN list.
        /// </summary>
        private static readonly IQuery _getDocumentEntryHasMember = Select
        .From<iheassociation>()
        .Where
        .Column(iheassociation.Columns.IHETARGETNUM).Equals.Value
        .And.Column(iheassociation.Columns.IHEASSOCIATIONTYPE).In.Values
        .EndQuery;

        /// <summary>
        /// The same shape as the query above but matched on the source column, so it finds
        /// associations leading away from the entry.
        /// </summary>
        private static readonly IQuery _getDocumentRelationshipBySourceID = Select
        .From<iheassociation>()
        .Where
        .Column(iheassociation.Columns.IHESOURCENUM).Equals.Value
        .And.Column(iheassociation.Columns.IHEASSOCIATIONTYPE).In.Values
        .EndQuery;

        #endregion

        /// <summary>
        /// Every query in this class runs through this context, and the constructor does not check
        /// it for null.
        /// </summary>
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// IHE Association Data Access Class
        /// </summary>
        /// <param name="context">Database Controller </param>
        public IHEAssociationDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc />
        public IAssociation FromID(long ID)
        {
            // With no matching row the method returns null; if several rows share the number, only
            // the first is wrapped.
            var DAO = _databaseContext.Execute(_fromID, ID).FirstOrDefault();

            if (DAO != null)
            {
                var association = DAO.GetDataObject<iheassociation>();
                return new IHEAssociation(association);
            }

            return null;
        }

        /// <inheritdoc />
        public IAssociation GetDocumentEntryHasMember(long documentEntryID)
        {
            var associationTypes = associationTypesForDocumentEntryHasMember;
            // Each InClauseList is a separate query, tried in order, and the first one that yields
            // a row wins. Because the set holds one list, this is one query in practice.
            foreach (InClauseList associations in associationTypes)
            {
                // The arguments bind in placeholder order: documentEntryID goes to the target
                // column value and the list goes to the type IN clause.
                AggregateDataObject entity = _databaseContext.Execute(_getDocumentEntryHasMember, documentEntryID, associations).FirstOrDefault();

                if (entity != null)
                {
                    return new IHEAssociation(entity.GetDataObject<iheassociation>());
                }
            }

            // Reached when no list matched any association, so callers must handle null.
            return null;
        }

        /// <inheritdoc />
        public IAssociation GetDocumentRelationshipBySourceID(long documentEntryID)
        {
            // This uses the six-type set (Replaces, Transforms, HasTransformReference, Summarizes,
            // HasQueryTransform, HasSummaryReference), again as one IN list and therefore one
            // query.
            var associationTypes = associationTypesForDocumentRelationship;
            foreach (InClauseList associations in associationTypes)
            {
                // documentEntryID is bound to the source column, then the list to the type IN
                // clause. Only the first matching row is used, whichever of the six types it has.
                AggregateDataObject entity = _databaseContext.Execute(_getDocumentRelationshipBySourceID, documentEntryID, associations).FirstOrDefault();

                if (entity != null)
                {
                    return new IHEAssociation(entity.GetDataObject<iheassociation>());
                }
            }

            return null;
        }

        /// <inheritdoc />
        public IMetadataRelationship GetReplacedTargetID(long targetID)
        {
            // Unlike the other lookups, the IN list is built fresh on each call instead of being
            // held in a static field. targetID fills the first placeholder.
            AggregateDataObject dbResult = _databaseContext.Execute(_getReplacedTarget, targetID,
                                                                    new InClauseList(new List<AssociationType>() { AssociationType.RPLC, AssociationType.RPLC_XFRM }))
                                                           .FirstOrDefault();

            // No replacement association exists for this ID.
            if (dbResult == null)
            {
                return null;
            }

            iheassociation association = dbResult.GetDataObject<iheassociation>();

            // This guards against a returned row that carries no iheassociation part; that case
            // also yields null rather than an empty wrapper.
            if (association == null)
            {
                return null;
            }

            return new IHEAssociation(association);
        }

        /// <inheritdoc />
        public void UpdateAvailabilityStatus(long ID, AvailabilityStatusType availabilityStatus)
        {
            // Arguments follow placeholder order: the status fills the SET value and the ID fills
            // the WHERE value. Swapping them would write the ID into the status column of
            // whichever row has the status as its number.
            _databaseContext.Execute(_updateAvailabilityStatus, availabilityStatus, ID);
        }

        /// <inheritdoc />
        public void Delete(long ID)
        {
            // Removes the association rows whose registry object number equals ID. It touches only
            // iheassociation, not the attribute or code tables keyed by the same number.
            _databaseContext.Execute(_deleteAssociation, ID);
        }
    }
}
