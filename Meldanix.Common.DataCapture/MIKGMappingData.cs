namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A keyword type of a multi-instance keyword group mapped to a capture data type.
    /// </summary>
    public class MIKGMappingData
    {
        public MIKGMappingData() { }

        public MIKGMappingData(long keywordTypeId, CaptureDataTypes captureDataType)
        {
            KeywordTypeID = keywordTypeId;
            CaptureDataType = captureDataType;
        }

        public long KeywordTypeID { get; set; }

        public CaptureDataTypes CaptureDataType { get; set; }
    }
}
