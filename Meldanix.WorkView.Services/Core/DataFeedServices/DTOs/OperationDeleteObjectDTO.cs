/*
 * Holds the session plus the class, object and operation IDs, all as strings, for a delete-object
 * request.
 */
using Meldanix.Core;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.DTOs
{
    public class OperationDeleteObjectDTO
    {
        public Session Session { get; set; }
        public string ClassId { get; set; }
        public string ObjectId { get; set; }
        public string OperationId { get; set; }
    }
}
