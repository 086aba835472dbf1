/*
 * Carries a single error string back to the client as JSON.
 */
namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class ErrorObject : DataContractBase
    {
        public string Error { get; set; }
    }
}
