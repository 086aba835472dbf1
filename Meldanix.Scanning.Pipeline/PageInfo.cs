/*
 * Mutable page record implementing IPageInfo, with each member backed by an auto-property and the
 * code and message lists created with the object.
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
    public class PageInfo : IPageInfo
    {
        /// <summary>
        /// Created once and never replaced, so filters add to these lists in place.
        /// </summary>
        public List<BarCode> BarCodes {get;} = new List<BarCode>();
        public List<BarCode> PatchCodes { get; } = new List<BarCode>();
        
        public List<Message> Messages { get; } = new List<Message>();
        
        public PageInfo()
        {
        }

        public long PageNumber {get; set;}
        public bool IsBlank {get; set;}
        public IReadOnlyCollection<Element> KeywordRecords {get; set;}

        public string UniqueBarCodeKeyTypeNames {get; set;}
        public bool HasUniqueBarCodes {get; set;}

        public DocumentInfo Document {get; set;}

        public long DocumentTypeID {get; set;}
        public DateTime? DocumentDate {get; set;}

        /// <summary>
        /// Not part of IPageInfo, so code holding only the interface cannot see it.
        /// </summary>
        public bool IsFullIndex {get; set;}

        public bool ShouldStartNewDocument {get; set;}

        /// <summary>
        /// Settable here although IPageInfo exposes only a getter, so the code building the page
        /// sets the user requests before filtering.
        /// </summary>
        public bool ShouldDeleteLastPage {get; set;}

        public bool ShouldDeleteLastImage {get; set;}

        public bool ShouldDeleteLastDocument {get; set;}
        public bool IsMarkedForDeletion {get; set;}

        public long? PagesPerDocument {get; set;}

        public bool IsDuplex {get; set;}

        public bool AdjustDuplex {get; set;}

        public Stream OpenDataStream()
        {
            throw new NotImplementedException("todo");
        }
    }
}
