/*
 * Reads configured relationship types through a static query built once per class, which selects
 * the link rows whose request type number is zero, running it on a new data operation for each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data {
    internal class RelationshipTypeDataAccess : DataAccessBase {

        internal RelationshipTypeDataAccess( string datasourceName )
            : base( datasourceName ) { }    // main constructor

        #region read

        internal RelationshipTypeList GetConfiguredRelationshipTypes( ) {
            // No argument is passed because the query's only filter is a constant.
            return _getConfiguredRelationshipTypes.ExecuteListAs<RelationshipTypeList>( NewDataOperation() );
        }
        #endregion

        #region queries
        #region reads

        /// <summary>
        /// The zero is fixed in the query rather than left as a parameter, so every call returns
        /// the same set.
        /// </summary>
        private static IQuery _getConfiguredRelationshipTypes = Select.From<relxrequesttype>()
                .Where.Column( relxrequesttype.Columns.ROIREQUESTTYPENUM ).Equals.ConstantValue( 0L )
                .EndQuery;
        #endregion
        #endregion

    }
}
