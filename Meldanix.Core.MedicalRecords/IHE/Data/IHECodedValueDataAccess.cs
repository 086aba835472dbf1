/*
 * Reads the ihecodedvalue table, either whole or joined to filetypexihecommunity to group
 * MIME-type coded values by community, and inserts new coded values. Reads wrap rows in
 * IHECodedValue, and the insert writes the record held inside an IHECodedValue.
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
    internal class IHECodedValueDataAccess : ICodedValueDataAcccess
    {
        #region Static Queries
        /// <remarks />
        private static IQuery _getFileTypetoMimeTypeMapping = Select
            .Columns(ihecodedvalue.Columns.All, filetypexihecommunity.Columns.IHECOMMUNITYNUM)
            .From<ihecodedvalue>()
            .InnerJoin<filetypexihecommunity>().On
            .Column(filetypexihecommunity.Columns.IHEMIMETYPE).Equals.Column(ihecodedvalue.Columns.IHECODEDVALUENUM)
            .EndQuery;

        /// <remarks />
        private static IQuery _getAllCodedValues = Select
            .From<ihecodedvalue>()
            .EndQuery;
        #endregion

        /// <summary>
        /// This is the shared context for both queries and the insert.
        /// </summary>
        private readonly DatabaseContext _databaseContext;
        /// <summary>
        /// IHE Coded Value Data Access Constructor
        /// </summary>
        /// <param name="context">Database Controller</param>
        public IHECodedValueDataAccess(DatabaseContext context)
        {
            _databaseContext = context;

        }

        /// <inheritdoc />
        public IEnumerable<IHECodedValue> GetAllCodedValues()
        {
            // The list is built eagerly from every row in the table, in the order the database
            // returns them.
            var codedValues = new List<IHECodedValue>();

            var results = _databaseContext.Execute(_getAllCodedValues);
            foreach (AggregateDataObject row in results)
            {
                var value = row.GetDataObject<ihecodedvalue>();
                codedValues.Add(new IHECodedValue(value));
            }

            return codedValues;
        }

        /// <inheritdoc />
        public ILookup<long, IHECodedValue> GetFileTypeToMimeTypeMappingByCommunity()
        {
            // The inner join matches the mapping's MIME type to the coded value number, so coded
            // values with no mapping are dropped and a value mapped in several communities appears
            // under each key. For example, a value 7 mapped in communities 1 and 2 appears in both
            // lookup[1] and lookup[2]; a community with no mappings gives an empty group.
            return _databaseContext.Execute(_getFileTypetoMimeTypeMapping)
                                    .ToLookup(ado => ado.GetDataObject<filetypexihecommunity>().ihecommunitynum,
                                              ado => new IHECodedValue(ado.GetDataObject<ihecodedvalue>()));
        }

        /// <inheritdoc />
        public void Insert(IHECodedValue codedValue)
        {
            // This writes the record held by the wrapper, codedValue.CodedValue, into
            // ihecodedvalue.
            _databaseContext.Insert<ihecodedvalue>(codedValue.CodedValue, false);
        }
    }
}
