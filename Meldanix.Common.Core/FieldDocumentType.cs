/*
 * The flag tells whether MaximumAgeInSeconds holds a set age; they start as false and zero.
 */
namespace Meldanix.Common.Core
{
    public class FieldDocumentType
    {
        public bool HasDocumentMaximumAgeDefined { get; set; }
        public long MaximumAgeInSeconds { get; set; }
    }
}
