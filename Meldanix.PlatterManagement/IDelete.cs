/*
 * Removes a page from every platter; the overloads add entire-file and secure switches.
 */
namespace Meldanix.PlatterManagement
{
    public interface IDelete
    {
        void DeletePageFromAllPlatters(DGPageInfo pageInfo, bool bSecure = false);
        void DeletePageFromAllPlatters(DGPageInfo pageInfo, bool bEntireFile, bool bSecure);
    }
}
