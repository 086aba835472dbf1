/*
 * Typed list of MasterPatientIndex records that skips any record whose ID it already holds when
 * the record arrives through Add.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System.Collections.Generic;
    using Meldanix.Core.MedicalRecords.Data;

    /// <summary>
    /// List of Master Patient Indexes
    /// </summary>
    public class MasterPatientIndexList : Meldanix.Data.Legacy.DataObjectList<MasterPatientIndex>
    {
        public override void Add( MasterPatientIndex item )
        {
            // A second record with an ID already present, say 42, is dropped silently. The first
            // stays in place, and nothing signals the skip.
            if( !ContainsID( item.ID ) )
            {
                base.Add( item );
            }
        }

        #region Constructor
        /// <summary>
        /// Creates an empty list. The duplicate check applies from the first Add onward.
        /// </summary>
        public MasterPatientIndexList()
        {
        }
        #endregion
    }
}
