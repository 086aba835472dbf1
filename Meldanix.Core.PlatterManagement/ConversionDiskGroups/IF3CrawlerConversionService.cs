using System;
using Meldanix.Configuration;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing;
using Meldanix.Logging;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// This interface is for the the core transaction-independent
/// logic for processing queued documents from the TPCF Query Virtual Document Service
/// We're using this seperate interface because this service
/// needs to be mockable for unit tests.
/// </summary>
internal interface IF3CrawlerConversionService :
    IDisposable
{
    /// <summary>
    /// Executes the conversion and then writes results to the database.
    /// </summary>
    /// <param name="queuedDocument">queueview of the document with row in crawlerqueue</param>
    /// <returns>ProcessQueuedDocuments result</returns>
    ProcessQueuedDocumentResult ProcessQueuedDocument( FenteLor.tpcfdocqueue queuedDocument );
}
