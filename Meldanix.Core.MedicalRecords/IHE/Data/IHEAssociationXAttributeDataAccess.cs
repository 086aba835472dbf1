/*
 * Loads and deletes rows of iheassociationxattr keyed by the association's registry object number,
 * wrapping each row in an IHEAssociationXAttribute. One number can match several rows, so reads
 * return a sequence and a delete removes every matching row.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <remarks />
    internal class IHEAssociationXAttributeDataAccess : IAssociationXAttributeDataAccess
    {
        #region Static Queries
        /// <remarks />
        private static IQuery _fromID = Select
            .From<iheassociationxattr>()
            .Where
            .Column(iheassociationxattr.Columns.IHEREGISTRYOBJNUM)
            .Equals.Value
            .EndQuery;

        /// <remarks />
        private static IModifierQuery _deleteAssociationXAttribute = Delete<iheassociationxattr>.Where
            .Column(iheassociationxattr.Columns.IHEREGISTRYOBJNUM)
            .Equals.Value
            .EndQuery;
        #endregion

        /// <summary>
        /// This is the only state an instance holds; the two queries are static and shared by all
        /// instances.
        /// </summary>
        private readonly DatabaseContext _databaseContext;
        /// <summary>
        /// IHE Association X Attribute Data Access Constructor
        /// </summary>
        /// <param name="context">Database Controller</param>
        public IHEAssociationXAttributeDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc />
        public IEnumerable<IHEAssociationXAttribute> FromID(long ID)
        {
            // The projection is deferred, so wrappers are created only when the caller enumerates
            // the result, and a new set is created on each enumeration. With no matching rows the
            // sequence is empty, never null.
            return _databaseContext.Execute(_fromID, ID)
                .Select(x =>
                {
                    var associationXAttribute = x.GetDataObject<iheassociationxattr>();
                    return new IHEAssociationXAttribute(associationXAttribute);
                });
        }

        /// <inheritdoc />
        public void Delete(long ID)
        {
            // Deletes every attribute row with this registry object number, which may be zero, one
            // or many rows.
            _databaseContext.Execute(_deleteAssociationXAttribute, ID);
        }
    }
}
