/*
 * Exposes a sequence of codes of type T. U is limited to DataObject types with a public
 * parameterless constructor, and IDocumentEntry binds U to ihedocumententryxcode.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface ICodeContainer<T,U> where U : DataObject, new()
    {
        IEnumerable<T> Codes { get; }
    }
}
