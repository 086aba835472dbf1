/*
 * Identifies one object by its class ID, object ID and composite key.
 */
namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class SimpleObject : DataContractBase
    {
        public string ClassId { get; set; }
        public string ObjectId { get; set; }
        public string CompositeKey { get; set; }
    }
}
