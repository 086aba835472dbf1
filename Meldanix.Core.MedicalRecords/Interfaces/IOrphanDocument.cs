/*
 * Describes a document found by ID and by name that carries master patient index, medical record
 * and document type IDs, and that can be attached to a chart's containers or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Common.Core.Healthcare;
using Meldanix;

namespace Meldanix.Core.MedicalRecords.Interfaces
{
    public interface IOrphanDocument : IDataIndexedById, IDataIndexedByName
    {
        long MasterPatientIndexID { get; }
        long MedicalRecordID { get; }

        long DocumentTypeID { get; }

        /// <summary>
        /// Takes the concrete Chart type rather than IChart.
        /// </summary>
        bool AttachToMedicalContainers(Chart chart);
        void Remove();

    }
}
