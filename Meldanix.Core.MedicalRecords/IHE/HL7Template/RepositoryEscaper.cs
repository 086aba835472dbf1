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

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
    /// <summary>
    /// Internal implementation of the <see cref="IEscaper"/> interface for escaping values in the repository.
    /// </summary>
    internal sealed class RepositoryEscaper : IEscaper
    {
        /// <inheritdoc />
        public string EscapeValue(string value)
        {
            // Uses the repository escaping rules, as opposed to SourceEscaper.
            return Escaper.RepositoryEscapeValue(value);
        }
    }
}
