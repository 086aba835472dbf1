using Schema = FenteLor;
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
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using Data;
    using Logging.Legacy;

    /// <summary>
    ///     Loose Document Reanalysis Rules for binding ImageRight Chart types
    ///     to facilities and document type ids that are re-analyzed when added to a
    ///     chart as a loose document.
    /// </summary>
    internal class LooseDocReanalysisRule
        : CoreDataObjectContainerSessionBased<Schema.loosedocitrules>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById,
        ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, ICoreObjectIndexedByName
    {
        /// <summary>
        ///     Default Constructor
        /// </summary>
        public LooseDocReanalysisRule()
        {
        }

        /// <summary>
        /// 		The ID of the reanalysis Rule
        /// 	
        /// </summary>
        public long ID
        {
            get
            {
                // The ID is loosedocitrulenum, so lookups through ICoreObjectIndexedById key on
                // this number.
                return this.dataObject.loosedocitrulenum;
            }
        }

        /// <summary>
        /// 		The name of the Reanalysis Rule, currently empty string, used for ICoreObjectIndexed
        /// 	
        /// </summary>
        public string Name
        {
            get
            {
                // Always empty, so this rule can be looked up by ID but never told apart by name.
                return string.Empty;
            }
        }

        /// <summary>
        /// 		The ID of the Facility the rule is for
        /// 	
        /// </summary>
        public long FacilityID
        {
            get
            {
                return this.dataObject.facilitynum;
            }
        }

        /// <summary>
        /// 		The ID of the Document Type the rule is for
        /// 	
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return this.dataObject.itemtypenum;
            }
        }

        /// <summary>
        /// 		Whether or not Loose Documents that match the given facility, and document type should be re-analyzed.
        /// 	
        /// </summary>
        public bool RequiresReanalysis
        {
            get
            {
                // Only bit 0 of flags is read; any other bits set in the column have no effect on
                // whether a loose document is re-analyzed.
                return ((this.dataObject.flags & 1L) != 0L);
            }
        }
    }
}
