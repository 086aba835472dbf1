using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <summary>
    /// Reads and deletes ihesubmissionsetxcode rows matched on their registry object number.
    /// </summary>
    internal class IHESubmissionSetXCodeDataAccess : ISubmissionSetXCodeDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// The constructor for the <see cref="IHESubmissionSetXCodeDataAccess" />.
        /// </summary>
        /// <param name="context">The context of the data access.</param>
        public IHESubmissionSetXCodeDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <summary>
        /// Deletes the xcode based on the id.
        /// </summary>
        /// <param name="ID">The ID of ihesubmissionsetxcode to delete.</param>
        public void Delete(long ID)
        {
            _databaseContext.Execute(_deleteSubmissionSetXCode, ID);
        }

        /// <summary>
        /// Obtains the XCodes based on the id.
        /// </summary>
        /// <param name="ID">
        /// The ID to filter the result set of xcodes with the specific ihesubmissionsetxcode.
        /// </param>
        /// <returns>A set of xcodes; otherwise an empty collection.</returns>
        public IEnumerable<IHESubmissionSetXCode> FromID(long ID)
        {
            // Lazy projection: each enumeration converts again, and an ID with no matches yields
            // an empty sequence.
            return _databaseContext.Execute(_from, ID)
                .Select(x => new IHESubmissionSetXCode(x.GetDataObject<ihesubmissionsetxcode>()));
        }

        private static IModifierQuery _deleteSubmissionSetXCode =
            Delete<ihesubmissionsetxcode>.Where.Column(ihesubmissionsetxcode.Columns.IHEREGISTRYOBJNUM).Equals.Value.EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _from =
            Meldanix.Data.StaticQuery.Select.From<ihesubmissionsetxcode>()
            .Where.Column(ihesubmissionsetxcode.Columns.IHEREGISTRYOBJNUM).Equals.Value
            .EndQuery;
    }
}
