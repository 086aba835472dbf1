/*
 * Bundles the document ID load properties, a component provider and a load/insert job core, so
 * that load components for each job can be created from one object. CreateRequiredComponents
 * passes each job, together with the stored load properties, to the provider.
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
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    internal sealed class LoadItemsProperties : ILoadItemsProperties
    {
        /// <summary>
        /// All three dependencies are required; a null argument fails in the guard before anything
        /// is stored.
        /// </summary>
        public LoadItemsProperties(
          IDocumentIDLoadProperties loadProperties,
          ILoadJobComponentsProvider loadJobPropertiesProvider,
          ILoadInsertJobCore loadJobCore)
        {
            Guard.VerifyArgumentNotNull(loadProperties, nameof (loadProperties));
            Guard.VerifyArgumentNotNull(loadJobPropertiesProvider, nameof (loadJobPropertiesProvider));
            Guard.VerifyArgumentNotNull(loadJobCore, nameof (loadJobCore));
            this.DocumentIDLoadProperties = loadProperties;
            this.LoadJobPropertiesProvider = loadJobPropertiesProvider;
            this.LoadJobCore = loadJobCore;
        }

        private ILoadJobComponentsProvider LoadJobPropertiesProvider { get; }

        private IDocumentIDLoadProperties DocumentIDLoadProperties { get; }

        /// <summary>
        /// Public while the other two properties are private, so callers reach the provider only
        /// through CreateRequiredComponents.
        /// </summary>
        public ILoadInsertJobCore LoadJobCore { get; }

        /// <summary>
        /// The same load properties go to the provider for every job; only the job argument varies
        /// between calls.
        /// </summary>
        public ILoadJobComponents CreateRequiredComponents(
          IDocumentAttachmentJob job)
        {
            Guard.VerifyArgumentNotNull(job, nameof (job));
            return this.LoadJobPropertiesProvider.CreateRequiredComponents(job, this.DocumentIDLoadProperties);
        }
    }
}
