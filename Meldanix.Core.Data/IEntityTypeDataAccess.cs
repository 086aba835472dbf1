/*
 * Renames entity types, fields and datasets by number; UpdateEntityFieldDataset and
 * UpdateEntityDatasetName take identical parameters.
 */
namespace Meldanix.Core.Data {
    public interface IEntityTypeDataAccess {

        void UpdateEntityTypeNames(long entitytypeNum, string newName);

        void UpdateEntityFieldNames(long entityFieldNum, string newName);

        void UpdateEntityFieldDataset(long entityDatasetNum, string newName);

        void UpdateEntityDatasetName(long entityDatasetNum, string newName);
    }
}
