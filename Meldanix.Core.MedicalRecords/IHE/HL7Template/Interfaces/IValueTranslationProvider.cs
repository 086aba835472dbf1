/*
 * Turns a raw value into a translated one, using a numeric table ID to choose the lookup.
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
    public interface IValueTranslationProvider
    {
        /// <summary>
        /// Returns an ITranslationResult rather than a bare string, so the caller can tell a
        /// translated value from one that was passed through.
        /// </summary>
        ITranslationResult Translate(long tableID, string value);
    }
}
