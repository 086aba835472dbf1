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
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a list of orphan documents
    /// </summary>
    public class OrphanDocumentList : Meldanix.Data.Legacy.DataObjectList<OrphanDocument>
    { }
}
