/*
 * Extends the default message with a document ID, a status code, and archival-status and error
 * texts.
 */
namespace Meldanix.Core.ERS.DefaultImpl
{
    public class ERSMeditechMessage : ERSDefaultMessage
    {
        public long DocumentId { get; set; }
        public long StatusCode { get; set; }
        public string ArchivalStatusMessage { get; set; }
        public string ErrorMessage { get; set; }
    }
}
