/*
 * Loads and deletes rows of iheassociationxcode keyed by the association's registry object number,
 * wrapping each row in an IHEAssociationXCode. Both operations use the same key column, so a
 * delete removes exactly the rows FromID would return.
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
    internal class IHEAssociationXCodeDataAccess : IAssociationXCodeDataAccess
    {
        #region Static Queries
        /// <remarks />
        private static IModifierQuery _deleteByID = Delete<iheassociationxcode>.Where
            .Column(iheassociationxcode.Columns.IHEREGISTRYOBJNUM)
            .Equals.Value
            .EndQuery;

        /// <remarks />
        private static IQuery _from = Select
            .From<iheassociationxcode>()
            .Where
            .Column(iheassociationxcode.Columns.IHEREGISTRYOBJNUM)
            .Equals.Value
            .EndQuery;
        #endregion

        /// <summary>
        /// This context is shared by both methods; the queries themselves are static.
        /// </summary>
        private readonly DatabaseContext _databaseContext;
        /// <summary>
        /// IHE Association X Codes Data Access Constructor
        /// </summary>
        /// <param name="context">Database Controller</param>
        public IHEAssociationXCodeDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        /// <inheritdoc />
        public void Delete(long ID)
        {
            // Removes all code rows for this association number in one statement.
            _databaseContext.Execute(_deleteByID, ID);
        }

        /// <inheritdoc />
        public IEnumerable<IHEAssociationXCode> FromID(long ID)
        {
            // The result is lazily projected, so wrappers are built only during enumeration, and
            // again each time the sequence is enumerated. It is empty, not null, when the
            // association has no codes.
            return _databaseContext.Execute(_from, ID)
                .Select(x =>
                {
                    var xCode = x.GetDataObject<iheassociationxcode>();
                    return new IHEAssociationXCode(xCode); ;
                });
        }
    }
}
