using System;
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
    /// <summary>
    /// A list of types of transcriptions.
    /// </summary>
    public class TranscriptionTypeList : Meldanix.Data.Legacy.DataObjectList<TranscriptionType>
    {
        /// <summary>
        /// Initializes a new instance of TranscriptionTypeList.
        /// </summary>
        public TranscriptionTypeList()
        : base()
        {
            // intentionally not logging interop logging due to coreobject comparison
        }     
    }
}
