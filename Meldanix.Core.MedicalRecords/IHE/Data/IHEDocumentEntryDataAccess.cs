/*
 * Reads, updates and deletes rows of the ihedocumententry table through one DatabaseContext,
 * wrapping found rows in IHEDocumentEntry. Rows are looked up by registry object number, entry
 * UUID or unique ID, and lookups return only the first matching row, or null when nothing matches.
 * Update methods bind the new value first and the row's registry object number second, matching
 * the placeholder order of their static queries. IsConflictingUniqueId reuses the unique-ID query
 * to decide whether a unique ID is already taken by content with a different hash or size.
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
    internal class IHEDocumentEntryDataAccess : IDocumentEntryDataAccess
    {
        #region Static Queries
        /// <remarks />
        private static IQuery _fromID = Select
                .From<ihedocumententry>()
                .Where
                .Column(ihedocumententry.Columns.IHEREGISTRYOBJNUM).Equals.Value
                .EndQuery;

        /// <remarks />
        private static IQuery _fromEntryUUID = Select
                .From<ihedocumententry>()
                .Where
                .Column(ihedocumententry.Columns.IHEENTRYUUID).Equals.Value
                .EndQuery;

        /// <remarks />
        private static IModifierQuery _deleteByID = Delete<ihedocumententry>.Where
            .Column(ihedocumententry.Columns.IHEREGISTRYOBJNUM).Equals.Value
            .EndQuery;

        /// <remarks />
        private static IModifierQuery _updateAvailabilityStatus = Update<ihedocumententry>.Set
            .Column(ihedocumententry.Columns.IHEAVAILABILITYSTATUS).Equals.Value
            .Where.Column(ihedocumententry.Columns.IHEREGISTRYOBJNUM).Equals.Value
            .EndQuery;

        /// <remarks />
        private static IModifierQuery _updateDocAvailability = Update<ihedocumententry>.Set
            .Column(ihedocumententry.Columns.IHEDOCAVAILABILITY).Equals.Value
            .Where.Column(ihedocumententry.Columns.IHEREGISTRYOBJNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// This overwrites the whole FLAGS column with the bound value rather than setting or
        /// clearing single bits.
        /// </summary>
        private static IModifierQuery _updateFlag = Update<ihedocumententry>.Set
           .Column(ihedocumententry.Columns.FLAGS).Equals.Value
           .Where.Column(ihedocumententry.Columns.IHEREGISTRYOBJNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Selects all entries sharing a unique ID; FromUniqueID and IsConflictingUniqueId both use
        /// it.
        /// </summary>
        private static IQuery _getIHEDocument = Select
            .From<ihedocumententry>()
            .Where
            .Column(ihedocumententry.Columns.IHEUNIQUEID).Equals.Value
            .EndQuery;

        private static IQuery _getIHEDocumentList = Select
            .From<ihedocumententry>()
            .Where
            .Column(ihedocumententry.Columns.IHEUNIQUEID).Equals.Value
            .EndQuery;
        #endregion
        /// <summary>
        /// This is the only instance state, and every method runs through it.
        /// </summary>
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// IHE Document Entry Data Access Constructor
        /// </summary>
        /// <param name="context">Database Context</param>
        public IHEDocumentEntryDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc />
        public void Delete(long ID)
        {
            // Removes the entry rows whose registry object number equals ID.
            _databaseContext.Execute(_deleteByID, ID);
        }

        /// <inheritdoc />
        public IDocumentEntry FromID(long ID)
        {
            // Only the first row is wrapped; when no row matches, the method returns null.
            var DAO = _databaseContext.Execute(_fromID, ID).FirstOrDefault();
            if (DAO != null)
            {
                var documentEntry = DAO.GetDataObject<ihedocumententry>();
                return new IHEDocumentEntry(documentEntry);
            }

            return null;
        }

        /// <inheritdoc />
        public void UpdateDocumentAvailability(long ID, DocumentAvailabilityType status)
        {
            // The status fills the SET placeholder and the ID fills the WHERE placeholder, so the
            // argument order here must follow the query.
            _databaseContext.Execute(_updateDocAvailability, status, ID);
        }

        /// <inheritdoc />
        public void UpdateAvailabiltyStatus(long ID, AvailabilityStatusType status)
        {
            // This updates the availability status column, separate from the document availability
            // column set by UpdateDocumentAvailability.
            _databaseContext.Execute(_updateAvailabilityStatus, status, ID);
        }

        /// <inheritdoc />
        public IDocumentEntry FromEntryUUID(string entryUUID)
        {
            // The UUID is bound as the single WHERE value.
            AggregateDataObject DAO = _databaseContext.Execute(_fromEntryUUID, entryUUID).FirstOrDefault();

            if (DAO == null)
            {
                return null;
            }

            return new IHEDocumentEntry(DAO.GetDataObject<ihedocumententry>());
        }

        /// <inheritdoc />
        public void UpdateFlag(long flag, long ID)
        {
            // The flag value binds first, to SET, and the ID second, to WHERE, which matches the
            // order of the method's own parameters.
            _databaseContext.Execute(_updateFlag, flag, ID);
        }

        /// <inheritdoc />
        public IDocumentEntry FromUniqueID(string documentUniqueID)
        {
            // Several entries can share a unique ID, as IsConflictingUniqueId expects; this lookup
            // returns only the first one.
            AggregateDataObject DAO = _databaseContext.Execute(_getIHEDocument, documentUniqueID)
                        .FirstOrDefault();

            if (DAO != null)
            {
                var documentEntry = DAO.GetDataObject<ihedocumententry>();
                return new IHEDocumentEntry(documentEntry);
            }

            return null;
        }

        /// <inheritdoc />
        public bool IsConflictingUniqueId(IDocumentEntry docEnt)
        {
            // The projection is deferred, so the sequence is enumerated by each Any call below.
            IEnumerable<IHEDocumentEntry> docEntriesWithUniqueId = _databaseContext.Execute(_getIHEDocument, docEnt.UniqueId)
                                                                                    .Select(ado => new IHEDocumentEntry(ado.GetDataObject<ihedocumententry>()));

            var hashComparer = new HashComparer();
            var sizeComparer = new SizeComparer();

            // If no stored entry has this unique ID, there is nothing to conflict with.
            if (!docEntriesWithUniqueId.Any())
            {
                return false;
            }

            // The result is a conflict only when no stored entry matches both hash and size. For
            // example, stored entries with the same ID and sizes 100 and 200 against an incoming
            // size of 200 with an equal hash give false. If every stored entry differs in hash or
            // size, the result is true.
            return !docEntriesWithUniqueId.Any(de => hashComparer.Equals(de.Hash, docEnt.Hash) && sizeComparer.Equals(de.Size, docEnt.Size));
        }
    }
}
