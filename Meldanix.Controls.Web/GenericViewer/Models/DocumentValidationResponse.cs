/*
 * Holds a validity flag, a load flag and an optional, nullable error message.
 */
namespace Meldanix.Controls.Web.GenericViewer.Models
{
#nullable enable
    class DocumentValidationResponse
    {
        public bool IsValid { get; set; }

        public bool CanLoadDocument { get; set; }

        public string? ErrorMessage { get; set; }
    }
#nullable disable
}
