namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A form template and revision as a cache key; a null revision is the active one.
    /// </summary>
    public class TemplateRevisionCacheKey
    {
        public TemplateRevisionCacheKey(long templateId, long? revisionNum)
        {
            TemplateId = templateId;
            RevisionNum = revisionNum;
        }

        public long TemplateId { get; }
        public long? RevisionNum { get; }

        public override bool Equals(object obj)
        {
            return obj is TemplateRevisionCacheKey other && other.TemplateId == TemplateId && other.RevisionNum == RevisionNum;
        }

        public override int GetHashCode()
        {
            return TemplateId.GetHashCode() * 31 + RevisionNum.GetHashCode();
        }
    }
}
