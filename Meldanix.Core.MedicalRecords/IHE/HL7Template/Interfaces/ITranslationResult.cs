/*
 * Reports the outcome of a translation as a flag and a string. IValueTranslationProvider.Translate
 * returns this type, so callers check ValueTranslated before deciding whether to use Value.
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
namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces
{
    public interface ITranslationResult
    {
        bool ValueTranslated { get; }
        string Value { get; }
    }
}
