/*
 * Holds a composite key string together with an object ID and class ID.
 */
namespace Meldanix.WorkView.Shared.Models
{
    public class CompositeKeyModel
    {
        public string CompositeKey { get; set; }
        public long ObjectId { get; set; }
        public long ClassId { get; set; }
    }
}
