/*
 * Describes one page as it moves through the pipeline filters: its image stream, detected codes,
 * messages, document assignment, and the user flags that request new documents or deletions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.BarCodes;
using Meldanix.ServiceModel.Messages;
using Meldanix.Types;

namespace Meldanix.Scanning.Pipeline
{
    /// <summary>
    /// Provides information about a single page in a batch.
    /// </summary>
    public interface IPageInfo
    {
        bool IsBlank {get; set;}
        long PageNumber {get;}
        /// <summary>
        /// The detection filters skip a page whose list is already non-empty.
        /// </summary>
        List<BarCode> BarCodes{ get; }
        List<BarCode> PatchCodes {get;}
        IReadOnlyCollection<Element> KeywordRecords {get; set;}
        string UniqueBarCodeKeyTypeNames {get; set;}
        bool HasUniqueBarCodes {get; set;}
        DocumentInfo Document{ get; set; }
        long DocumentTypeID {get;}
        DateTime? DocumentDate {get;}

        bool ShouldStartNewDocument {get; set;}

        /// <summary>
        /// Read-only on the interface, so filters can read these requests but cannot clear them.
        /// </summary>
        bool ShouldDeleteLastPage {get;}

        bool ShouldDeleteLastImage {get;}

        bool ShouldDeleteLastDocument {get;}

        bool IsDuplex {get;}
        bool AdjustDuplex {get;}
        bool IsMarkedForDeletion {get; set;}

        long? PagesPerDocument {get;}
        List<Message> Messages {get;}

        Stream OpenDataStream();
    }
}
