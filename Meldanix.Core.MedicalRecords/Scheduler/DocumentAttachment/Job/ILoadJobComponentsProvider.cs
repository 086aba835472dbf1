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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
	#region Using Directives

	using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
	using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;

	#endregion

	/// <summary>
	/// An interface for creating the components used for job loading.
	/// </summary>
	internal interface ILoadJobComponentsProvider
	{
        /// <summary>
        /// Creates the components required to complete a load job.
        /// </summary>
        /// <param name="job">The <see cref="IDocumentAttachmentJob">DA job</see> that will be loaded.</param>
        /// <returns>An instance of <see cref="ILoadJobComponents"/>.</returns>
        ILoadJobComponents CreateRequiredComponents(IDocumentAttachmentJob job, IDocumentIDLoadProperties loadProperties);

        /// <summary>
        /// Creates the components required to complete a batch load job.
        /// </summary>
        /// <param name="batchJob">The batch <see cref="IDocumentAttachmentJob">DA Job</see>.</param>
        /// <param name="pair">The job pair.</param>
        /// <returns>An instance of <see cref="IBatchLoadJobComponents"/> that contains the required components to execute the batch.</returns>
        IBatchLoadJobComponents CreateRequiredBatchJobComponents(IDocumentAttachmentJob batchJob, IBatchJobPair pair);
	}
}
