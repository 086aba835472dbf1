/*
 * Plain data holder for one keyword record: its group ID, its own ID and a keyword list that
 * starts empty.
 */
namespace Meldanix.Common.Core.Keywords
{
    public class KeywordRecordInfo
    {
        public long GroupID { get; set; }
        public long ID { get; set; }
        public Meldanix.Common.Core.DocumentComposition.KeywordInfoList Keywords { get; set; } = new Meldanix.Common.Core.DocumentComposition.KeywordInfoList();
    }
}
