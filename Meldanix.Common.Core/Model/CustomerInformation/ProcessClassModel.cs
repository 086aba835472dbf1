namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class ProcessClassModel
    {
        public Meldanix.Public.IElement BackingElement { get; set; }
        public long DistProcessNum { get; set; }
        public long DistributionFlags { get; set; }
        public string ExternalClassName { get; set; }
        public long ID { get; set; }
        public long Institution { get; set; }
        public string Name { get; set; }
        public string SiteCode { get; set; }
        public long StatementNum { get; set; }
        public long StmtDelivInfoNum { get; set; }
        public long StmtFormatNum { get; set; }
        public ProcessClassModel()
        {
        }
        public ProcessClassModel(Meldanix.Types.Element arg0)
        {
        }
    }
}
