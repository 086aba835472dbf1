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
    /// Reads and deletes ihesubmissionsetxattr rows matched on their registry object number.
    /// </summary>
    internal class IHESubmissionSetXAttributeDataAccess : ISubmissionSetXAttributeDataAccess
    {
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// The constructor for the <see cref="IHESubmissionSetXAttributeDataAccess" />.
        /// </summary>
        /// <param name="context">The context of the data access.</param>
        public IHESubmissionSetXAttributeDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <summary>
        /// Finds the xattributes associated with the ID.
        /// </summary>
        /// <param name="ID">The ID to find a xattribute with its corresponding <see cref="KeywordContainerCore{T}.ID" />.</param>
        /// <returns>An empty collection if nothing was found; otherwise the xattribute data associated.</returns>
        public IEnumerable<IHESubmissionSetXAttribute> FromID(long ID)
        {
            // The result is a lazy projection, so each enumeration runs the conversion again; an
            // ID with no rows yields an empty sequence, not null.
            return _databaseContext.Execute(_from, ID)
                .Select(x => new IHESubmissionSetXAttribute(x.GetDataObject<ihesubmissionsetxattr>()));
        }

        /// <summary>
        /// Deletes a xattribute based on the ID.
        /// </summary>
        /// <param name="ID">The ID of ihesubmissionsetxattr to delete.</param>
        public void Delete(long ID)
        {
            _databaseContext.Execute(_deleteSubmissionSetXAttribute, ID);
        }

        private static Meldanix.Data.StaticQuery.IQuery _from =
            Meldanix.Data.StaticQuery.Select.From<ihesubmissionsetxattr>()
            .Where.Column(ihesubmissionsetxattr.Columns.IHEREGISTRYOBJNUM).Equals.Value.EndQuery;

        /// <summary>
        /// The WHERE column is taken from the ihesubmissionsetxattr schema type, the same table
        /// the delete targets.
        /// </summary>
        private static IModifierQuery _deleteSubmissionSetXAttribute =
            Delete<ihesubmissionsetxattr>.Where.Column(ihesubmissionsetxattr.Columns.IHEREGISTRYOBJNUM).Equals.Value.EndQuery;
    }
}
