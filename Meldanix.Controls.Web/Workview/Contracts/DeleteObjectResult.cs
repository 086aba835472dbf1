/*
 * Adds a per-object message to the class ID, object ID and composite key from SimpleObject.
 */
namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class DeleteObjectResult : SimpleObject
    {
        public string Message { get; set; }
    }
}
