using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Core.MedicalRecords.ROI.Data;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// A collection of RequestType
    /// </summary>
    public class RequestTypeList : DataObjectList<RequestType>
    {
        /// <summary>
        /// Initializes a new instance of the <c>RequestTypeList</c> class, using default values for the properties.
        /// </summary>
        public RequestTypeList()
            : base()
        {
        }
    }
}
