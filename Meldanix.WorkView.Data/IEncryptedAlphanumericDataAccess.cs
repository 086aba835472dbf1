/*
 * Declares a read by id, insert and update of rmencryptedalpha rows, and delete by id, each
 * against a named data source.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IEncryptedAlphanumericDataAccess
    {
        IEncryptedAlphanumeric GetEncryptedAlphanumericByID(string dataSourceName, long encryptedAlphanumericID);
        void Insert(string dataSourceName, rmencryptedalpha memoContainer);
        void Update(string dataSourceName, rmencryptedalpha memoContainer);
        void Delete(string dataSourceName, long id);
    }
}
