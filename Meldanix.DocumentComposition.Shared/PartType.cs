/*
 * Identifies which kind of document part content belongs to.
 */
namespace Meldanix.DocumentComposition.Shared
{    
    public enum PartType
    {
        UnknownType     = 0,
        MainDocumentPart = 1,
        HeaderPart = 2,
        FooterPart = 3
    }
}
