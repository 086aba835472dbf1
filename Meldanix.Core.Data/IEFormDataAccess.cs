/*
 * Exposes one read, GetAllElectronicFormRevisions, which returns an ElectronicFormRevisionList.
 */
namespace Meldanix.Core.Data {
    public interface IEFormDataAccess 
    {
        ElectronicFormRevisionList GetAllElectronicFormRevisions();
    }
}
