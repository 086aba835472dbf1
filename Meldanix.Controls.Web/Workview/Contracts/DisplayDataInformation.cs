/*
 * Pairs an ID with a Prompt flag for JSON serialization.
 */
namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class DisplayDataInformation : DataContractBase
    {
        public string ID { get; set; }
        public bool Prompt { get; set; }
    }
}
