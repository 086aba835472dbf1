using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <summary>
    /// Reads, updates and deletes rows of ihesubmissionset, always keyed on the registry object
    /// number column.
    /// </summary>
    internal class IHESubmissionSetDataAccess : ISubmissionSetDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// The constructor for the <see cref="IHESubmissionSetDataAccess" />.
        /// </summary>
        /// <param name="context">The context of the data access.</param>
        public IHESubmissionSetDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <summary>
        /// Finds the IHE Submission Set registry associated with the ID.
        /// </summary>
        /// <param name="ID">The ID to find a submission set with its corresponding <see cref="KeywordContainerCore{T}.ID" />/></param>
        /// <returns>Null if nothing was found; otherwise the submission set data associated.</returns>
        public IHESubmissionSet FromID(long ID)
        {
            // Only the first matching row is used; if several rows share the registry object
            // number, the rest are ignored.
            var item = _databaseContext.Execute(_from, ID).FirstOrDefault();
            if (item != null)
            {
                return new IHESubmissionSet(item.GetDataObject<ihesubmissionset>());
            }
            return null;
        }

        /// <summary>
        /// Updates the availability status of the submission set.
        /// </summary>
        /// <param name="ID">
        /// The submission set ID to update the submission set with the availability.
        /// </param>
        /// <param name="availabilityStatus">
        /// The availability status to set the submission set.
        /// </param>
        public void UpdateAvailabilityStatus(long ID, AvailabilityStatusType availabilityStatus)
        {
            // The parameter order must match the query's placeholders: the status fills the SET
            // value first, then the ID fills the WHERE value.
            _databaseContext.Execute(_updateAvailabilityStatus, availabilityStatus, ID);
        }

        /// <summary>
        /// Deletes a submission set based on the ID.
        /// </summary>
        /// <param name="ID">
        /// The ID of ihesubmissionset to delete.
        /// </param>
        public void Delete(long ID)
        {
            // Removes only the submission set row; attribute and code rows with the same registry
            // object number are deleted through their own data access classes.
            _databaseContext.Execute(_deleteSubmissionSet, ID);
        }

        /// <summary>
        /// The query objects are built once per type and shared by every instance; only the value
        /// bound at execution changes.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _from =
            Meldanix.Data.StaticQuery.Select.From<ihesubmissionset>()
            .Where.Column(ihesubmissionset.Columns.IHEREGISTRYOBJNUM).Equals.Value.EndQuery;

        private static IModifierQuery _deleteSubmissionSet =
            Delete<ihesubmissionset>.Where.Column(ihesubmissionset.Columns.IHEREGISTRYOBJNUM).Equals.Value.EndQuery;

        private static IModifierQuery _updateAvailabilityStatus =
            Update<ihesubmissionset>.Set.Column(ihesubmissionset.Columns.IHEAVAILABILITYSTATUS).Equals.Value
            .Where.Column(ihesubmissionset.Columns.IHEREGISTRYOBJNUM).Equals.Value.EndQuery;
    }
}
