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
using Meldanix.Common.MedicalRecords;
using Meldanix.Services;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Physician Administration module of the MRM Facade
    /// </summary>
    internal class PhysicianAdminModule : MRMModuleBase
    {
        internal PhysicianAdminModule(Session session)
            : base(session, MedicalRecordsContextType.PhysicianAdmin)
        { }

        #region Column Management

        /// <summary>
        /// Gets the physician hold display columns
        /// </summary>
        /// <returns>Column List</returns>
        internal Meldanix.Common.Canvas.DisplayColumnList GetPhysicianHoldDisplayColumns() =>
            DisplayColumns.PhysicianHold;

        #endregion Column Management

        #region Physician Management

        /// <summary>
        /// Returns holds that are currently active or start in the future, as selected by
        /// PhysicianOnHold.
        /// </summary>
        internal PhysicianOnHoldList GetActiveAndFutureHolds() => PhysicianOnHold.GetActiveAndFutureHolds(Session);

        /// <summary>
        /// Gets an "empty" Physician On Hold object, which is backed by a new model record.
        /// </summary>
        /// <returns>Temporary POH object</returns>
        internal PhysicianOnHold GetEmptyHold() => new PhysicianOnHold(Session);

        /// <summary>
        /// Adds a physician hold
        /// </summary>
        /// <param name="physicianHold">Physician Hold to add</param>
        /// <returns>True/False</returns>
        internal bool AddPhysicianHold(PhysicianOnHold physicianHold, out Physician physician)
        {
            // The physician is set only when the insert succeeds, so callers must check the return
            // value before using it.
            physician = null;
            bool temp = physicianHold.TryInsert();
            if (temp)
            {
                // The lookup uses the hold's UserID, so that ID must be set before calling this.
                physician = Physician.FromID(Session, physicianHold.UserID, false);
            }
            return temp;
        }

        /// <summary>
        /// Updates a physician hold
        /// </summary>
        /// <param name="physicianHold">Physician Hold to update</param>
        /// <param name="originalStart">The original start date for the official physician hold</param>
        /// <param name="originalEnd">The original end date for the official physician hold</param>
        /// <returns>True/False</returns>
        internal bool UpdatePhysicianHold(PhysicianOnHold physicianHold, long originalStart, long originalEnd) => physicianHold.TryUpdate(Public.Utility.EpochToDateTime(originalStart), Public.Utility.EpochToDateTime(originalEnd));

        /// <summary>
        /// Deletes a physician hold
        /// </summary>
        /// <param name="physicianHold">Physician Hold to delete</param>
        /// <returns>True/False</returns>
        internal bool DeletePhysicianHold(PhysicianOnHold physicianHold) => physicianHold.Delete();

        /// <summary>
        /// Gets all Physician Holds for a particular physician, without any filters applied.
        /// </summary>
        /// <param name="physNumber">The OnBase user ID of the physician to get the holds for.</param>
        /// <returns>Holds for the desired physician</returns>
        internal PhysicianOnHoldList GetHolds(long physNumber) => PhysicianOnHold.GetHolds(Session, physNumber);

        /// <summary>
        /// Gets the physician list
        /// </summary>
        /// <returns>Physician List</returns>
        internal PhysicianList GetPhysicians() => Physician.GetAllPhysicians(Session, true);

        #endregion Physician Management
    }
}
