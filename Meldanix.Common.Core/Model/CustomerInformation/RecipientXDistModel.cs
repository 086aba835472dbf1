namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class RecipientXDistModel
    {
        public long Accounts { get; set; }
        public Meldanix.Types.Element BackingElement { get; set; }
        public string CustomerID { get; set; }
        public long DistProcessNum { get; set; }
        public long DistributionFlags { get; set; }
        public string IDKeywords { get; set; }
        public long NumberCopies { get; set; }
        public long ProcessClassNum { get; set; }
        public long RecipientNum { get; set; }
        public string SiteCode { get; set; }
        public long StmtDelivInfoNum { get; set; }
        public RecipientXDistModel()
        {
        }
        public RecipientXDistModel(Meldanix.Types.Element recipientXDist)
        {
        }
    }
}
