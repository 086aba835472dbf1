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
namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// collection of PreviewFormDocument objects
    /// </summary>
    public class PreviewFormDocumentCollection : System.Collections.ObjectModel.Collection<PreviewFormDocument>
    {
        //NOTE: This class exists to create a specialized collection which can hold our new PreviewFormDocument object
    }

}
