namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// What was learned from one EOB document for its payor: the header field and keyword tags and the claim table layout.
    /// </summary>
    public class EOBLearnedDataPackage
    {
        public long PayorItemNumber { get; set; }

        public long DocumentTypeID { get; set; }

        public long DocumentCaptureTypeNum { get; set; }

        public ClaimTableLearnedData ClaimTableData { get; set; }

        public ICEOBLearnedTagList EOBFieldLearnedTagList { get; set; }

        public ICEOBLearnedTagList EOBKeywordLearnedTagList { get; set; }
    }
}
