namespace Meldanix.Common.Core
{
    public class PageDataList
    {
        public void Add(object pageData)
        {
            throw new System.NotImplementedException();
        }
        public void Dispose()
        {
            throw new System.NotImplementedException();
        }
        public object First()
        {
            throw new System.NotImplementedException();
        }
        public void Insert(object destination, object pageData)
        {
            throw new System.NotImplementedException();
        }
    }
}
