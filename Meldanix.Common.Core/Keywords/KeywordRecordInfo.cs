namespace Meldanix.Common.Core.Keywords
{
    public class KeywordRecordInfo
    {
        public long GroupID { get; set; }
        public object ID { get; set; }
        public object Keywords { get; set; }
    }
}
