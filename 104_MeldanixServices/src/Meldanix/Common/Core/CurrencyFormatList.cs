namespace Meldanix.Common.Core
{
    public class CurrencyFormatList
    {
        public void AddRange(object arg0)
        {
            throw new System.NotImplementedException();
        }
        public Meldanix.ICurrencyFormat Find(long id)
        {
            throw new System.NotImplementedException();
        }
        public void Load(object arg0)
        {
            throw new System.NotImplementedException();
        }
        public void SortByNameLocalized()
        {
            throw new System.NotImplementedException();
        }
    }
}
