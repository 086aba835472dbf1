using System;
using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    ///     Creates relationships from a given PendingItem (ASM from ITI-47)
    ///     Allows us to abstract the inner workings of relationship building.  A visitor is a super heavyweight setup
    ///     to perhaps pass a simple condition for selecting ParameterSets which should be collected
    /// </summary>
    public interface IRelationshipBuilder
    {

        /// <summary>
        ///     Builds the Relationship and returns the ObjectRelationship
        /// </summary>
        /// <returns></returns>
        IDocumentRelationship Build();

    }
}
