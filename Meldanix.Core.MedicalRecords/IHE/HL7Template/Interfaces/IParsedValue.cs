/*
 * Pairs a value read from a parsed message with the repository field it belongs to. Both members
 * expose getters only, and the interface is internal, so only this assembly can implement or use
 * it.
 */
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
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces
{
    internal interface IParsedValue
    {
        IRepositoryField RepositoryField { get; }
        string Value { get; }
    }
}
