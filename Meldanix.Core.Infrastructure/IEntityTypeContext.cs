/*
 * Declares four renames. Each takes a numeric key and a new name string and returns a long.
 */
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public interface IEntityTypeContext
    {
        long UpdateEntityDatasetName(long entityDatasetNum, string newName);
        long UpdateEntityFieldDataset(long entityDatasetNum, string newName);
        long UpdateEntityFieldNames(long entityFieldNum, string newName);
        long UpdateEntityTypeNames(long entitytypeNum, string newName);
    }
}
