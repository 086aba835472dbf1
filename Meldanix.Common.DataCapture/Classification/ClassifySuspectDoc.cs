using System.Collections.Generic;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A document the classifier marked as suspect: one row of the classifysuspectdocs table.
    /// </summary>
    public class ClassifySuspectDoc : CoreDataObjectContainerDataSourceBased<classifysuspectdocs>
    {
        public ClassifySuspectDoc() { }

        /// <summary>
        /// A null entry date leaves the row's date unset (a suspect made only to carry the
        /// classifier's scores for an image).
        /// </summary>
        public ClassifySuspectDoc(long docId, long originalDocId, long originalDocPosition, long batchId, long systemId, long imageOffset, long reason, System.DateTime? entryDate)
        {
            base.dataObject.itemnum = docId;
            base.dataObject.originalitemnum = originalDocId;
            base.dataObject.originaldocposition = originalDocPosition;
            base.dataObject.batchnum = batchId;
            base.dataObject.clsystemnum = systemId;
            base.dataObject.imageoffset = imageOffset;
            base.dataObject.suspectreason = reason;
            if (entryDate.HasValue)
            {
                base.dataObject.entrydate = entryDate.Value;
            }
        }

        public long ID
        {
            get { return base.dataObject.clsuspectdocnum; }
            set { base.dataObject.clsuspectdocnum = value; }
        }

        /// <summary>The position of the suspect page's image in its batch.</summary>
        public long ImageOffset
        {
            get { return base.dataObject.imageoffset; }
            set { base.dataObject.imageoffset = value; }
        }

        /// <summary>
        /// The confidence the classifier gave each document type for the suspect's image; filled
        /// by the caller, not stored in the row.
        /// </summary>
        public List<DocTypeConfidenceResult> ClassificationResults { get; } = new List<DocTypeConfidenceResult>();

        /// <summary>
        /// The suspect as document preparation sends it: the row's values and its classification
        /// results, each with its document type and confidence.
        /// </summary>
        public static readonly ElementSerializer<ClassifySuspectDoc> Serializer = ElementSerializerFactory.BuildSerializer<ClassifySuspectDoc>()
            .AddValue<long>("id", s => s.ID)
            .AddValue<long>("docid", s => s.dataObject.itemnum)
            .AddValue<long>("originaldocid", s => s.dataObject.originalitemnum)
            .AddValue<long>("originaldocposition", s => s.dataObject.originaldocposition)
            .AddValue<long>("batchid", s => s.dataObject.batchnum)
            .AddValue<long>("imageoffset", s => s.ImageOffset)
            .AddValue<long>("reason", s => s.dataObject.suspectreason)
            .AddValue<ElementList>("classificationresults", s =>
            {
                ElementList results = new ElementList("classificationresult");
                foreach (DocTypeConfidenceResult result in s.ClassificationResults)
                {
                    Element element = new Element("classificationresult");
                    element["doctypeid"] = result.DocumentTypeID;
                    element["confidence"] = result.Confidence;
                    results.Add(element);
                }
                return results;
            })
            .CreateSerializer();
    }
}
