namespace Meldanix.Common.Core.Keywords
{
    public class KeywordControl
    {
        public string ElementName { get; set; }
        public object ElementType { get; set; }
        public object FormResult { get; set; }
        public long InstanceID { get; set; }
        public bool IsValid { get; set; }
        public Meldanix.Common.Core.Keywords.KeywordType KeywordType { get; set; }
    }
}
