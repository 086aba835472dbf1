namespace Meldanix.Common.Core
{
    public class KeysetValueSkeleton
    {
        public void CopyValueToKeyword(object arg0)
        {
            throw new System.NotImplementedException();
        }
        public object CreateKeyword()
        {
            throw new System.NotImplementedException();
        }
        public string GetLocalizedString()
        {
            throw new System.NotImplementedException();
        }
        public object KeywordType { get; set; }
        public void TrySetNormalizedString(string value)
        {
            throw new System.NotImplementedException();
        }
        public KeysetValueSkeleton()
        {
        }
        public KeysetValueSkeleton(Meldanix.Common.Core.API.ICommonSession session, Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            KeywordType = keywordType;
        }
    }
}
