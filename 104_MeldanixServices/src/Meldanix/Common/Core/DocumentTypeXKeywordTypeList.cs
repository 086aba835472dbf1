namespace Meldanix.Common.Core
{
    public class DocumentTypeXKeywordTypeList
    {
        public void Add(object map)
        {
            throw new System.NotImplementedException();
        }
    }
}
