/*
 * Serializes to an object whose Success is always true.
 */
namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class EmptyResult : DataContractBase
    {
        public bool Success { get { return true; } }
    }
}
