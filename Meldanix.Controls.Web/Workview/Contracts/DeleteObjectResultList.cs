/*
 * Typed list of DeleteObjectResult items that serializes to and from a JSON array.
 */
namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class DeleteObjectResultList : DataContractList<DeleteObjectResult>
    {
    }
}
