/*
 * Default factory that opens a UnityFormDataAccess bound to the given data source name.
 */
namespace Meldanix.Core.Forms.Data
{
    internal class UnityFormDataAccessFactory : IUnityFormDataAccessFactory
    {
        public IUnityFormDataAccess Create(string dataSource)
        {
            return new UnityFormDataAccess(dataSource);
        }
    }
}
