using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Contains one or more AutomaticDocumentDeficiencyTypes.
    /// </summary>
    public class AutomaticDocumentDeficiencyTypeList : DataObjectList<AutomaticDocumentDeficiencyType>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// Implicitly calls DataObjectListBase() constructor.
        /// </summary>
        public AutomaticDocumentDeficiencyTypeList()
        {
        }

        #endregion Constructors
    }
}
