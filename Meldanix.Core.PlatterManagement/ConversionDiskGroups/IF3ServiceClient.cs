/*
 * Sends one conversion request to a conversion service and returns its response.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3ServiceClient
    {
        ConvertDocumentResponse ConvertDocument(ConvertDocumentRequest convertDocumentRequest);
    }
}
