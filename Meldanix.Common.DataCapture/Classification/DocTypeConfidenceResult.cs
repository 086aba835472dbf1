namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// The confidence the classifier gave one document type for the page at an image offset of a
    /// batch.
    /// </summary>
    public class DocTypeConfidenceResult
    {
        public DocTypeConfidenceResult(long confidence, long imageOffset, long documentTypeID)
        {
            Confidence = confidence;
            ImageOffset = imageOffset;
            DocumentTypeID = documentTypeID;
        }

        public long Confidence { get; private set; }

        public long ImageOffset { get; private set; }

        public long DocumentTypeID { get; private set; }
    }
}
