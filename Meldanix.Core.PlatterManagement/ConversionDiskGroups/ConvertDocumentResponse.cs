/*
 * Conversion server reply; ErrorMessage is read only when Success is false.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class ConvertDocumentResponse
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }
    }
}
