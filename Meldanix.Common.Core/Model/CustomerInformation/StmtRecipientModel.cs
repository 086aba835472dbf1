namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class StmtRecipientModel
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public Meldanix.Public.IElement BackingElement { get; set; }
        public long DeliveryPriority { get; set; }
        public long DeliveryTimeFrame { get; set; }
        public long DistributionFlags { get; set; }
        public string Email { get; set; }
        public string EmailCc1 { get; set; }
        public string EmailCc2 { get; set; }
        public string FaxNum { get; set; }
        public string FaxNumCc1 { get; set; }
        public string GreetingName { get; set; }
        public string IDKeywords { get; set; }
        public bool InUse { get; set; }
        public long Institution { get; set; }
        public System.DateTime LastDistDate { get; set; }
        public System.DateTime LastUpdate { get; set; }
        public long NumberCopies { get; set; }
        public string PDFPassword { get; set; }
        public string RecipientName { get; set; }
        public long RecipientNum { get; set; }
        public long StatementNum { get; set; }
        public long StmtDelivInfoNum { get; set; }
        public StmtRecipientModel()
        {
        }
        public StmtRecipientModel(Meldanix.Types.Element recipient)
        {
        }
    }
}
