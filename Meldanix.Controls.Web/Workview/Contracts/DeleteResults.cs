/*
 * Bundles the per-object delete results with a localized confirm label for the client.
 */
using Meldanix.Localization;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class DeleteResults : DataContractBase
    {
        public DeleteResults()
        {
            // The list starts empty, so callers can add results without creating it first.
            ObjectsList = new DeleteObjectResultList();
        }

        public string Confirm
        {
            // The text is looked up on every read, including when the object is serialized.
            get { return Strings.GetString("STR_RC_CONFIRM"); }
        }

        public DeleteObjectResultList ObjectsList { get; set; }
    }
}
